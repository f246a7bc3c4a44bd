// Stand-in for DOTween's Tween and Tweener with their chained settings (replacement for DOTween).
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onUpdate;

        internal bool active = true;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased;
        internal float duration;
        internal float elapsed;
        bool started;

        /// <summary>Captures the start value (DOTween reads it when the tween first runs).</summary>
        internal abstract void Setup();

        /// <summary>Distance between start and end, the base of a speed-based duration.</summary>
        internal abstract float Distance();

        /// <summary>Writes the value at eased progress k (0..1).</summary>
        internal abstract void Apply(float k);

        /// <summary>The object the tween acts on; when it is destroyed the tween stops silently.</summary>
        internal abstract Object Target { get; }

        /// <summary>Stops the tween; with complete = true it first jumps to the end and fires OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            active = false;
        }

        /// <summary>Jumps to the end value and fires OnComplete once; safe from inside OnUpdate.</summary>
        public void Complete()
        {
            if (!active)
            {
                return;
            }
            Start();
            elapsed = duration;
            active = false;
            if (!TargetGone())
            {
                Apply(1f);
            }
            onComplete?.Invoke();
        }

        internal void Step(float deltaTime)
        {
            if (!active)
            {
                return;
            }
            if (TargetGone())
            {
                active = false;
                return;
            }
            Start();
            elapsed += deltaTime;
            bool done = elapsed >= duration;
            Apply(done ? 1f : Evaluate(elapsed / duration));
            onUpdate?.Invoke();
            // OnUpdate may have completed or killed this tween.
            if (!active || !done)
            {
                return;
            }
            active = false;
            onComplete?.Invoke();
        }

        void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            Setup();
            if (speedBased)
            {
                // The duration given was a speed in units per second.
                duration = duration > 0f ? Distance() / duration : 0f;
            }
        }

        bool TargetGone()
        {
            Object target = Target;
            return !ReferenceEquals(target, null) && target == null;
        }

        float Evaluate(float k)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return k;
                default:
                    return k * (2f - k);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly System.Action setup;
        readonly System.Func<float> distance;
        readonly System.Action<float> apply;
        readonly Object target;

        internal Tweener(float duration, System.Action setup, System.Func<float> distance, System.Action<float> apply, Object target)
        {
            this.duration = duration;
            this.setup = setup;
            this.distance = distance;
            this.apply = apply;
            this.target = target;
        }

        internal override void Setup()
        {
            setup();
        }

        internal override float Distance()
        {
            return distance();
        }

        internal override void Apply(float k)
        {
            apply(k);
        }

        internal override Object Target
        {
            get { return target; }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Makes the duration argument a speed (units per second); the duration becomes distance / speed.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            t.speedBased = true;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
