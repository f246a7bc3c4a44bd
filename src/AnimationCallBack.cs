using UnityEngine;

public class AnimationCallBack : MonoBehaviour {
    public delegate void AnimStartCallback(GameObject go, string anim);
    public AnimStartCallback animStartCallback;

    // Use this for initialization
    public void Awake () {

        // Objects without an Animator get no start events, and OnAnimStart is then never called.
        Animator animator = gameObject.GetComponent<Animator>();
        if (animator == null)
            return;

        //动画开始事件支持
        if (animator.runtimeAnimatorController != null)
        {
            AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
            for (int i = 0; i < clips.Length; i++)
            {
                AnimationEvent evt = new AnimationEvent();
                evt.stringParameter = clips[i].name;
                // Time 0 fires the event as each clip begins, passing the clip name as the
                // argument.
                evt.time = 0;
                evt.functionName = "OnAnimStart";
                // Added beside the clip's own events, and only once: clips are shared assets, so
                // another object using the same clip may have added it already.
                if (!System.Array.Exists(clips[i].events, e => e.functionName == evt.functionName && e.stringParameter == evt.stringParameter))
                    clips[i].AddEvent(evt);
            }
        }
    }

    void AnimeCallBack(string state)
    {
    }

    void AniemCallBack(string state)
    {
    }

    /// <summary>
    /// Receives the Animator event added in Awake; the name must stay "OnAnimStart" to match the
    /// functionName string.
    /// </summary>
    void OnAnimStart(string anim)
    {
        if (animStartCallback != null)
            animStartCallback(gameObject, anim);
    }
}
