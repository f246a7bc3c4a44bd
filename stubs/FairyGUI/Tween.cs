// Stand-in for FairyGUI's tweens and transitions: GTween, GTweener, TweenValue, Transition (replacement for the FairyGUI library).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Imitates FairyGUI's tweening. GTween keeps the running GTweener objects, and the stage's
    /// Tick advances them and every playing Transition by the frame time, dropping killed tweens
    /// after each pass. A tweener eases from startValue to endValue over its first size components
    /// and writes the result to the GObject property that propType picks. A Transition only counts
    /// time until its plays are over.
    /// </summary>
    public class TweenValue
    {
        public float x, y, z, w;

        public Vector2 vec2 { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
        public Vector3 vec3 { get { return new Vector3(x, y, z); } set { x = value.x; y = value.y; z = value.z; } }

        public float this[int index]
        {
            // Any index other than 0 to 2 reads or writes w in this stub, whereas FairyGUI's
            // TweenValue throws for an index outside 0 to 3.
            get { return index == 0 ? x : index == 1 ? y : index == 2 ? z : w; }
            set
            {
                if (index == 0) x = value;
                else if (index == 1) y = value;
                else if (index == 2) z = value;
                else w = value;
            }
        }
    }

    /// <summary>One running tween, advanced every frame by the stage (Time.deltaTime).</summary>
    public class GTweener
    {
        internal bool _killed;
        int _size;
        float _elapsed;
        bool _started;
        GTweenCallback _onStart0, _onUpdate0, _onComplete0;
        GTweenCallback1 _onStart1, _onUpdate1, _onComplete1;
        ITweenListener _listener;

        internal GTweener(int size, float duration)
        {
            _size = size;
            this.duration = duration;
            startValue = new TweenValue();
            endValue = new TweenValue();
            value = new TweenValue();
            deltaValue = new TweenValue();
        }

        public TweenValue startValue { get; private set; }
        public TweenValue endValue { get; private set; }
        public TweenValue value { get; private set; }
        public TweenValue deltaValue { get; private set; }
        public object target { get; private set; }
        public TweenPropType propType { get; private set; }
        public object userData { get; private set; }
        public float delay { get; private set; }
        public float duration { get; private set; }
        public bool completed { get; private set; }
        public float normalizedTime { get; private set; }

        public GTweener SetDelay(float value) { delay = value; return this; }
        public GTweener SetDuration(float value) { duration = value; return this; }
        public GTweener SetTarget(object value) { return SetTarget(value, TweenPropType.None); }

        public GTweener SetTarget(object value, TweenPropType prop)
        {
            target = value;
            propType = prop;
            return this;
        }

        public GTweener SetUserData(object value) { userData = value; return this; }
        public GTweener SetListener(ITweenListener value) { _listener = value; return this; }
        public GTweener OnStart(GTweenCallback callback) { _onStart0 = callback; return this; }
        public GTweener OnStart(GTweenCallback1 callback) { _onStart1 = callback; return this; }
        public GTweener OnUpdate(GTweenCallback callback) { _onUpdate0 = callback; return this; }
        public GTweener OnUpdate(GTweenCallback1 callback) { _onUpdate1 = callback; return this; }
        public GTweener OnComplete(GTweenCallback callback) { _onComplete0 = callback; return this; }
        public GTweener OnComplete(GTweenCallback1 callback) { _onComplete1 = callback; return this; }

        /// <summary>Stops the tween; with complete it first jumps to the end and reports completion.</summary>
        public void Kill(bool complete = false)
        {
            if (_killed)
                return;
            if (complete && !completed)
            {
                if (!_started)
                    Start();
                Apply(1);
                Finish();
            }
            _killed = true;
        }

        void Start()
        {
            _started = true;
            if (_listener != null) _listener.OnTweenStart(this);
            if (_onStart1 != null) _onStart1(this);
            if (_onStart0 != null) _onStart0();
        }

        void Finish()
        {
            completed = true;
            _killed = true;
            if (_listener != null) _listener.OnTweenComplete(this);
            if (_onComplete1 != null) _onComplete1(this);
            if (_onComplete0 != null) _onComplete0();
        }

        /// <summary>Sets the value for the eased fraction t (quadratic ease-out) and writes it to the target's property.</summary>
        void Apply(float t)
        {
            normalizedTime = t;
            float e = 1 - (1 - t) * (1 - t);
            for (int i = 0; i < _size; ++i)
            {
                float v = startValue[i] + (endValue[i] - startValue[i]) * e;
                deltaValue[i] = v - value[i];
                value[i] = v;
            }
            var obj = target as GObject;
            if (obj == null || obj.isDisposed)
                return;
            switch (propType)
            {
                case TweenPropType.X: obj.x = value.x; break;
                case TweenPropType.Y: obj.y = value.x; break;
                case TweenPropType.XY:
                case TweenPropType.Position: obj.SetXY(value.x, value.y); break;
                case TweenPropType.Width: obj.width = value.x; break;
                case TweenPropType.Height: obj.height = value.x; break;
                case TweenPropType.Size: obj.SetSize(value.x, value.y); break;
                case TweenPropType.ScaleX: obj.scaleX = value.x; break;
                case TweenPropType.ScaleY: obj.scaleY = value.x; break;
                case TweenPropType.Scale: obj.SetScale(value.x, value.y); break;
                case TweenPropType.Rotation: obj.rotation = value.x; break;
                case TweenPropType.Alpha: obj.alpha = value.x; break;
                case TweenPropType.Progress:
                    var bar = obj as GProgressBar;
                    if (bar != null) bar.value = value.x;
                    break;
            }
        }

        internal void Update(float dt)
        {
            if (_killed)
                return;
            _elapsed += dt;
            if (_elapsed < delay)
                return;
            if (!_started)
                Start();
            if (_killed)
                return;
            float t = duration <= 0 ? 1 : Math.Min(1, (_elapsed - delay) / duration);
            Apply(t);
            if (_listener != null) _listener.OnTweenUpdate(this);
            if (_onUpdate1 != null) _onUpdate1(this);
            if (_onUpdate0 != null) _onUpdate0();
            if (t >= 1 && !_killed)
                Finish();
        }

        internal void SetValues(TweenValue start, TweenValue end)
        {
            for (int i = 0; i < 4; ++i)
            {
                startValue[i] = start[i];
                endValue[i] = end[i];
                value[i] = start[i];
            }
        }
    }

    /// <summary>Creates tweens; they run on the stage's frame update.</summary>
    public static class GTween
    {
        static readonly List<GTweener> _active = new List<GTweener>();

        static GTweener Add(int size, float duration, TweenValue start, TweenValue end)
        {
            var t = new GTweener(size, duration);
            t.SetValues(start, end);
            Stage.inst.EnsureDriver();
            _active.Add(t);
            return t;
        }

        public static GTweener To(Vector2 startValue, Vector2 endValue, float duration)
        {
            return Add(2, duration, new TweenValue { vec2 = startValue }, new TweenValue { vec2 = endValue });
        }

        public static void Kill(object target)
        {
            Kill(target, false);
        }

        public static void Kill(object target, bool complete)
        {
            foreach (var t in _active.ToArray())
                if (!t._killed && t.target == target)
                    t.Kill(complete);
        }

        internal static void Update(float dt)
        {
            foreach (var t in _active.ToArray())
                t.Update(dt);
            _active.RemoveAll(t => t._killed);
        }

        internal static void Clear()
        {
            _active.Clear();
        }
    }

    /// <summary>
    /// A named animation of a component. The stand-in has no keyframes: a play lasts the transition's
    /// duration (times repeats, -1 forever, after the delay) and then calls the completion callback.
    /// </summary>
    public class Transition
    {
        static readonly List<Transition> _playing = new List<Transition>();

        float _elapsed, _delay;
        int _times;
        PlayCompleteCallback _onComplete;

        public Transition(GComponent owner, string name, float duration)
        {
            this.owner = owner;
            this.name = name;
            this.duration = duration;
        }

        public string name { get; private set; }
        public GComponent owner { get; private set; }
        public float duration { get; private set; }
        public bool playing { get; private set; }
        public float timeScale = 1;
        public bool autoPlay;
        public int autoPlayTimes = 1;
        public float autoPlayDelay;

        public void Play() { Play(1, 0, null); }
        public void Play(PlayCompleteCallback onComplete) { Play(1, 0, onComplete); }

        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            Stop(true, true);
            _times = times == 0 ? 1 : times;
            _delay = delay;
            _elapsed = 0;
            _onComplete = onComplete;
            playing = true;
            if (_times > 0 && _delay <= 0 && duration <= 0)
            {
                Complete();
                return;
            }
            Stage.inst.EnsureDriver();
            _playing.Add(this);
        }

        public void Stop() { Stop(true, false); }

        /// <summary>Stops a play; processCallback runs the completion callback of that play.</summary>
        public void Stop(bool setToComplete, bool processCallback)
        {
            // The setToComplete argument is ignored in this stub, since it has no keyframes to
            // jump to. FairyGUI applies the final values of every item when it is true.
            if (!playing)
                return;
            playing = false;
            _playing.Remove(this);
            var cb = _onComplete;
            _onComplete = null;
            if (processCallback && cb != null)
                cb();
        }

        void Complete()
        {
            playing = false;
            _playing.Remove(this);
            var cb = _onComplete;
            _onComplete = null;
            if (cb != null)
                cb();
        }

        void Update(float dt)
        {
            if (!playing)
                return;
            _elapsed += dt * timeScale;
            if (_times > 0 && _elapsed >= _delay + duration * _times)
                Complete();
        }

        internal static void UpdateAll(float dt)
        {
            foreach (var t in _playing.ToArray())
                t.Update(dt);
        }

        internal static void Clear()
        {
            _playing.Clear();
        }
    }
}
