// Stand-in for FairyGUI's Stage, StageCamera and the stage's frame driver (replacement for the FairyGUI library).
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// The top container. Its GameObject carries the hidden driver whose Update advances tweens
    /// and transitions. There is no input device: tests feed touches with the stand-in-only
    /// SimulateTouchBegin / SimulateTouchMove / SimulateTouchEnd / SimulateClick (stage coordinates),
    /// which hit-test the GRoot tree, set touchTarget and isTouchOnUI, move dragged objects and fire
    /// onDragStart/onDragMove/onDragEnd and onClick (bubbling to the parents).
    /// </summary>
    public class Stage : Container
    {
        class TouchInfo
        {
            public int id;
            public Vector2 begin, pos;
            public GObject beginTarget, dragCandidate;
            public bool moved;
        }

        class DragInfo
        {
            public GObject obj;
            public int touchId;
        }

        static Stage _inst;
        static bool _isTouchOnUI;

        readonly List<TouchInfo> _touches = new List<TouchInfo>();
        readonly List<DragInfo> _drags = new List<DragInfo>();
        Vector2 _lastTouchPosition;
        bool _driverAdded;
        int _screenWidth, _screenHeight;

        /// <summary>The stage; made again (with fresh tweens) when the engine's objects were destroyed.</summary>
        public static Stage inst
        {
            get
            {
                if (alive == null)
                {
                    GTween.Clear();
                    Transition.Clear();
                    _isTouchOnUI = false;
                    _inst = new Stage();
                }
                return _inst;
            }
        }

        /// <summary>
        /// The stage if it exists and is alive, without making one (for disposal paths). A stage made
        /// while an engine reset was tearing objects down is left out of the new engine state; its
        /// (DontDestroyOnLoad) scene is then no longer valid.
        /// </summary>
        internal static Stage alive
        {
            get { return _inst != null && _inst.gameObject != null && _inst.gameObject.scene.IsValid() ? _inst : null; }
        }

        /// <summary>Whether the last touch is over a UI object; tests may also set it.</summary>
        public static bool isTouchOnUI
        {
            get { DropDead(); return _isTouchOnUI; }
            set { DropDead(); _isTouchOnUI = value; }
        }

        /// <summary>Forgets a stage the engine reset destroyed, with its touch state.</summary>
        static void DropDead()
        {
            if (_inst != null && alive == null)
            {
                _inst = null;
                _isTouchOnUI = false;
            }
        }

        Stage()
        {
            name = "Stage";
            gameObjectName = "Stage";
            EnsureDriver();
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
        }

        internal void EnsureDriver()
        {
            if (!_driverAdded && gameObject != null)
            {
                gameObject.AddComponent<StageEngine>();
                _driverAdded = true;
            }
        }

        internal void Tick(float dt)
        {
            if (_screenWidth != Screen.width || _screenHeight != Screen.height)
            {
                _screenWidth = Screen.width;
                _screenHeight = Screen.height;
                GRoot.inst.ApplyContentScaleFactor();
            }
            GTween.Update(dt);
            Transition.UpdateAll(dt);
        }

        public float width { get { return Screen.width; } }
        public float height { get { return Screen.height; } }
        public int touchCount { get { return _touches.Count; } }
        public GObject focus { get; set; }
        internal GObject touchTargetObject { get; private set; }

        /// <summary>The display object under the last touch, or null.</summary>
        public DisplayObject touchTarget { get { return touchTargetObject != null ? touchTargetObject.displayObject : null; } }

        public Vector2 touchPosition { get { return _lastTouchPosition; } }

        /// <summary>The position of that touch; -1 (or an unknown id) gives the last touch position.</summary>
        public Vector2 GetTouchPosition(int touchId)
        {
            var t = FindTouch(touchId);
            return t != null ? t.pos : _lastTouchPosition;
        }

        TouchInfo FindTouch(int touchId)
        {
            foreach (var t in _touches)
                if (t.id == touchId)
                    return t;
            return null;
        }

        GObject HitTest(Vector2 pos)
        {
            var root = GRoot.inst;
            return root.HitTest(root.ParentToLocal(pos));
        }

        void UpdateTarget(Vector2 pos)
        {
            _lastTouchPosition = pos;
            touchTargetObject = HitTest(pos);
            _isTouchOnUI = touchTargetObject != null;
        }

        // ---- drag bookkeeping ----
        internal bool IsDragging(GObject obj)
        {
            return _drags.Exists(d => d.obj == obj);
        }

        internal void AddDrag(GObject obj, int touchId)
        {
            RemoveDrag(obj);
            _drags.Add(new DragInfo { obj = obj, touchId = touchId });
        }

        internal void RemoveDrag(GObject obj)
        {
            _drags.RemoveAll(d => d.obj == obj);
        }

        static InputEvent MakeInput(TouchInfo t)
        {
            return new InputEvent { x = t.pos.x, y = t.pos.y, touchId = t.id, clickCount = 1 };
        }

        // ---- stand-in-only touch feeding ----
        public void SimulateTouchBegin(Vector2 position, int touchId = 0)
        {
            SimulateTouchEnd(touchId);
            UpdateTarget(position);
            var t = new TouchInfo { id = touchId, begin = position, pos = position, beginTarget = touchTargetObject };
            for (var o = touchTargetObject; o != null; o = o.parent)
                if (o.draggable)
                {
                    t.dragCandidate = o;
                    break;
                }
            _touches.Add(t);
        }

        public void SimulateTouchMove(Vector2 position, int touchId = 0)
        {
            var t = FindTouch(touchId);
            if (t == null)
            {
                UpdateTarget(position);
                return;
            }
            Vector2 last = t.pos;
            t.pos = position;
            if (System.Math.Abs(position.x - t.begin.x) > 2 || System.Math.Abs(position.y - t.begin.y) > 2)
                t.moved = true;
            UpdateTarget(position);
            var input = MakeInput(t);
            if (t.moved && t.dragCandidate != null && !t.dragCandidate.isDisposed && !IsDragging(t.dragCandidate))
            {
                var obj = t.dragCandidate;
                t.dragCandidate = null;
                if (!obj.DispatchWithInput("onDragStart", touchId, input))
                    AddDrag(obj, touchId);
            }
            foreach (var d in _drags.ToArray())
            {
                if (d.touchId != -1 && d.touchId != touchId)
                    continue;
                var obj = d.obj;
                if (obj.isDisposed)
                {
                    RemoveDrag(obj);
                    continue;
                }
                Vector2 a = obj.parent != null ? obj.parent.GlobalToLocal(last) : last;
                Vector2 b = obj.parent != null ? obj.parent.GlobalToLocal(position) : position;
                obj.SetXY(obj.x + b.x - a.x, obj.y + b.y - a.y);
                obj.DispatchWithInput("onDragMove", null, input);
            }
        }

        public void SimulateTouchEnd(int touchId = 0)
        {
            var t = FindTouch(touchId);
            if (t == null)
                return;
            _touches.Remove(t);
            UpdateTarget(t.pos);
            var input = MakeInput(t);
            bool dragged = false;
            foreach (var d in _drags.ToArray())
            {
                if (d.touchId != -1 && d.touchId != touchId)
                    continue;
                dragged = true;
                RemoveDrag(d.obj);
                if (!d.obj.isDisposed)
                    d.obj.DispatchWithInput("onDragEnd", null, input);
            }
            var target = touchTargetObject;
            if (!dragged && !t.moved && target != null && target == t.beginTarget && !target.isDisposed)
                target.BubbleEvent("onClick", null, input);
        }

        /// <summary>A touch that begins and ends at the position (a click or tap).</summary>
        public void SimulateClick(Vector2 position, int touchId = 0)
        {
            SimulateTouchBegin(position, touchId);
            SimulateTouchEnd(touchId);
        }
    }

    /// <summary>Hidden component on the stage's GameObject: advances the UI's tweens and transitions each frame.</summary>
    class StageEngine : MonoBehaviour
    {
        void Update()
        {
            if (ReferenceEquals(Stage.inst.gameObject, gameObject))
                Stage.inst.Tick(Time.deltaTime);
        }
    }

    /// <summary>The camera the UI is drawn with: a "Stage Camera" GameObject carrying a Camera, made on first use.</summary>
    public class StageCamera : MonoBehaviour
    {
        static Camera _main;

        public Camera cachedCamera;

        public static Camera main
        {
            get
            {
                if (_main == null)
                {
                    var go = new GameObject("Stage Camera");
                    Object.DontDestroyOnLoad(go);
                    _main = go.AddComponent<Camera>();
                    go.AddComponent<StageCamera>().cachedCamera = _main;
                }
                return _main;
            }
        }
    }
}
