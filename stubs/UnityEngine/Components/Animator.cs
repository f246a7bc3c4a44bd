// Stand-in for UnityEngine's Animator and animation data (replacement for the Unity engine): plays states by name in time, fires clip events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        private AnimationEvent[] m_Events = new AnimationEvent[0];

        public AnimationClip()
        {
        }

        public float length { get; set; } = 1f;
        public bool isLooping { get; set; }

        public AnimationEvent[] events
        {
            get { return (AnimationEvent[])m_Events.Clone(); }
            set { m_Events = value != null ? (AnimationEvent[])value.Clone() : new AnimationEvent[0]; }
        }

        public void AddEvent(AnimationEvent evt)
        {
            List<AnimationEvent> list = new List<AnimationEvent>(m_Events) { evt };
            m_Events = list.ToArray();
        }
    }

    public class AnimationEvent
    {
        public AnimationEvent()
        {
        }

        public string stringParameter { get; set; } = string.Empty;
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public string functionName { get; set; } = string.Empty;
        public float time { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController()
        {
        }

        // stand-in: the clips are set by whoever builds the controller
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public float weight
        {
            // Always 1 in this stub, unlike Unity, which reports the clip's blend weight in the
            // playing state.
            get { return 1f; }
        }
    }

    public class Animator : Behaviour
    {
        private AnimationClip m_Current;
        private float m_StateTime;
        private bool m_FireFromStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        // name of the state playing (the clip of that name), null before any Play
        public string currentStateName { get; private set; }

        public float currentStateTime
        {
            get { return m_StateTime; }
        }

        private AnimationClip FindClip(string stateName)
        {
            if (runtimeAnimatorController == null)
            {
                return null;
            }
            foreach (AnimationClip c in runtimeAnimatorController.animationClips)
            {
                if (c != null && c.name == stateName)
                {
                    return c;
                }
            }
            return null;
        }

        private AnimationClip Current
        {
            get
            {
                // Until Play is called, the first clip in the controller plays as the state, where
                // Unity starts the controller's default state.
                if (m_Current == null && runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0)
                {
                    m_Current = runtimeAnimatorController.animationClips[0];
                    m_FireFromStart = true;
                }
                return m_Current;
            }
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = Current;
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { m_Clip = clip } };
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        /// <summary>
        /// The layer argument is ignored in this stub: a state is just the clip of that name, with
        /// no layers or transitions.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimationClip clip = FindClip(stateName);
            if (clip == null)
            {
                Debug.LogWarning("Animator.Play: state '" + stateName + "' could not be found");
                return;
            }
            currentStateName = stateName;
            m_Current = clip;
            m_StateTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * clip.length;
            m_FireFromStart = true;
        }

        // Advances the playing clip by deltaTime seconds and sends the clip events it passes.
        public void Update(float deltaTime)
        {
            AnimationClip clip = Current;
            if (clip == null)
            {
                return;
            }
            float from = m_StateTime;
            float to = m_StateTime + deltaTime * speed;
            bool inclusive = m_FireFromStart;
            m_FireFromStart = false;
            foreach (AnimationEvent evt in clip.events)
            {
                if ((inclusive ? evt.time >= from : evt.time > from) && evt.time <= to)
                {
                    Fire(evt);
                }
            }
            m_StateTime = clip.isLooping && clip.length > 0f && to >= clip.length ? to % clip.length : System.Math.Min(to, clip.length);
            if (clip.isLooping && to >= clip.length)
            {
                m_FireFromStart = true;
            }
        }

        private void Fire(AnimationEvent evt)
        {
            if (string.IsNullOrEmpty(evt.functionName) || gameObject == null)
            {
                return;
            }
            // Unlike Unity, which passes the parameter that matches the receiving method's
            // signature, this stub sends the first set value among string, object, int and float,
            // or else the event itself.
            object arg = !string.IsNullOrEmpty(evt.stringParameter) ? evt.stringParameter
                : evt.objectReferenceParameter != null ? evt.objectReferenceParameter
                : evt.intParameter != 0 ? evt.intParameter
                : evt.floatParameter != 0f ? (object)evt.floatParameter : evt;
            gameObject.SendMessage(evt.functionName, arg, SendMessageOptions.DontRequireReceiver);
        }

        internal override bool HasEngineUpdate
        {
            get { return true; }
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (isActiveAndEnabled)
            {
                Update(deltaTime);
            }
        }

        internal override void CopyBuiltinFrom(Component source)
        {
            Animator a = (Animator)source;
            runtimeAnimatorController = a.runtimeAnimatorController;
            speed = a.speed;
        }
    }
}
