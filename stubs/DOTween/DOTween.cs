// Stand-in for DOTween's static entry class, callback delegate and enums (replacement for DOTween).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
    }

    [System.Flags]
    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16,
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Active = new List<Tween>();
        static TweenRunner s_Runner;

        /// <summary>Tweens the value read by getter to endValue over duration seconds, writing it through setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            var t = new Tweener(duration,
                () => start = getter(),
                () => System.Math.Abs(endValue - start),
                k => setter(start + (endValue - start) * k),
                null);
            Add(t);
            return t;
        }

        internal static void Add(Tween t)
        {
            // The runner dies with the engine objects (scene change, Engine.Reset); tweens of a
            // destroyed runner are stale and dropped with it.
            if (s_Runner == null)
            {
                s_Active.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<TweenRunner>();
            }
            s_Active.Add(t);
        }

        /// <summary>Advances every active tween by deltaTime seconds; tweens added meanwhile start next frame.</summary>
        internal static void Update(float deltaTime)
        {
            int count = s_Active.Count;
            for (int i = 0; i < count && i < s_Active.Count; i++)
            {
                s_Active[i].Step(deltaTime);
            }
            s_Active.RemoveAll(t => !t.active);
        }
    }

    /// <summary>Hidden object whose Update drives all tweens with the engine clock.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
