// Stand-in for FairyGUI's GComponent and GRoot (replacement for the FairyGUI library).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        readonly List<GObject> _children = new List<GObject>();
        readonly List<Transition> _transitions = new List<Transition>();
        EventListener _onDrop;

        /// <summary>
        /// Only stored in this stub; in FairyGUI, setting fairyBatching turns on batching for the
        /// component's container.
        /// </summary>
        public bool fairyBatching;
        /// <summary>When true the component's own area catches touches; otherwise only its children do.</summary>
        public bool opaque = true;

        protected override void CreateDisplayObject()
        {
            displayObject = new Container();
        }

        public Container container { get { return (Container)displayObject; } }
        /// <summary>
        /// In this stub this returns the same object as container. In FairyGUI, container becomes
        /// an inner child of rootContainer once the component scrolls or clips its content.
        /// </summary>
        public Container rootContainer { get { return (Container)displayObject; } }
        public int numChildren { get { return _children.Count; } }
        public EventListener onDrop { get { return _onDrop ?? (_onDrop = new EventListener(this, "onDrop")); } }

        public GObject AddChild(GObject child)
        {
            return AddChildAt(child, _children.Count);
        }

        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child == null)
                throw new ArgumentNullException("child");
            if (child == this)
                throw new ArgumentException("cannot add a component to itself");
            if (child.parent == this)
            {
                SetChildIndex(child, index);
                return child;
            }
            child.RemoveFromParent();
            index = Math.Max(0, Math.Min(index, _children.Count));
            _children.Insert(index, child);
            child.parent = this;
            PlaceDisplayObject(index);
            if (child.sortingOrder != 0 || HasSortedChildren())
                ChildSortingOrderChanged();
            return child;
        }

        bool HasSortedChildren()
        {
            foreach (var c in _children)
                if (c.sortingOrder != 0)
                    return true;
            return false;
        }

        /// <summary>Puts the child's display object after the display object of its nearest earlier sibling.</summary>
        void PlaceDisplayObject(int index)
        {
            var d = _children[index].displayObject;
            if (d == null)
                return;
            int pos = 0;
            for (int i = index - 1; i >= 0; --i)
            {
                var prev = _children[i].displayObject;
                if (prev != null && prev.parent == container)
                {
                    pos = container.GetChildIndex(prev) + 1;
                    break;
                }
            }
            container.AddChildAt(d, pos);
        }

        /// <summary>Stable sort: order-0 children keep their places below the ordered ones.</summary>
        internal void ChildSortingOrderChanged()
        {
            var sorted = new List<GObject>(_children);
            var keyed = new List<KeyValuePair<int, GObject>>();
            for (int i = 0; i < sorted.Count; ++i)
                keyed.Add(new KeyValuePair<int, GObject>(i, sorted[i]));
            keyed.Sort((a, b) =>
            {
                int c = a.Value.sortingOrder.CompareTo(b.Value.sortingOrder);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            _children.Clear();
            foreach (var kv in keyed)
                _children.Add(kv.Value);
            SyncDisplayOrder();
        }

        void SyncDisplayOrder()
        {
            int pos = 0;
            foreach (var c in _children)
            {
                var d = c.displayObject;
                if (d == null || d.parent != container)
                    continue;
                container.SetChildIndex(d, pos);
                pos = container.GetChildIndex(d) + 1;
            }
        }

        public GObject GetChild(string name)
        {
            foreach (var c in _children)
                if (c.name == name)
                    return c;
            return null;
        }

        public GObject GetChildAt(int index)
        {
            return _children[index];
        }

        public int GetChildIndex(GObject child)
        {
            return _children.IndexOf(child);
        }

        public GObject[] GetChildren()
        {
            return _children.ToArray();
        }

        public void SetChildIndex(GObject child, int index)
        {
            int old = _children.IndexOf(child);
            if (old < 0)
                throw new ArgumentException("not a child of this component");
            if (child.sortingOrder != 0)
                return;
            int limit = 0;
            while (limit < _children.Count && _children[limit].sortingOrder == 0)
                limit++;
            _children.RemoveAt(old);
            index = Math.Max(0, Math.Min(index, limit - 1));
            _children.Insert(index, child);
            SyncDisplayOrder();
        }

        public GObject RemoveChild(GObject child)
        {
            return RemoveChild(child, false);
        }

        public GObject RemoveChild(GObject child, bool dispose)
        {
            int index = _children.IndexOf(child);
            if (index >= 0)
                RemoveChildAt(index, dispose);
            return child;
        }

        public GObject RemoveChildAt(int index)
        {
            return RemoveChildAt(index, false);
        }

        public virtual GObject RemoveChildAt(int index, bool dispose)
        {
            var child = _children[index];
            _children.RemoveAt(index);
            child.parent = null;
            var d = child.displayObject;
            if (d != null && d.parent == container)
                container.RemoveChild(d);
            if (dispose)
                child.Dispose();
            return child;
        }

        public void RemoveChildren()
        {
            RemoveChildren(0, -1, false);
        }

        /// <summary>Removes the children from beginIndex to endIndex inclusive; a negative or too large end means the last child.</summary>
        public void RemoveChildren(int beginIndex, int endIndex, bool dispose)
        {
            if (endIndex < 0 || endIndex >= _children.Count)
                endIndex = _children.Count - 1;
            for (int i = beginIndex; i <= endIndex; ++i)
                RemoveChildAt(beginIndex, dispose);
        }

        public Transition GetTransition(string name)
        {
            foreach (var t in _transitions)
                if (t.name == name)
                    return t;
            return null;
        }

        public Transition GetTransitionAt(int index)
        {
            return _transitions[index];
        }

        public Transition[] Transitions { get { return _transitions.ToArray(); } }

        internal void AddTransition(Transition t)
        {
            _transitions.Add(t);
        }

        internal override GObject HitTest(Vector2 local)
        {
            if (!visible || !touchable)
                return null;
            for (int i = _children.Count - 1; i >= 0; --i)
            {
                var c = _children[i];
                var hit = c.HitTest(c.ParentToLocal(local));
                if (hit != null)
                    return hit;
            }
            return opaque ? base.HitTest(local) : null;
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;
            foreach (var t in _transitions)
                t.Stop(false, false);
            for (int i = _children.Count - 1; i >= 0; --i)
                if (i < _children.Count)
                    RemoveChildAt(i, true);
            base.Dispose();
        }
    }

    /// <summary>The root of the UI: a component on the stage, scaled by the content scale factor.</summary>
    public class GRoot : GComponent
    {
        static GRoot _inst;
        int _designWidth, _designHeight;

        public static float contentScaleFactor { get; private set; } = 1;

        /// <summary>The one root; made again when the engine's objects were destroyed (engine reset).</summary>
        public static GRoot inst
        {
            get
            {
                var stage = Stage.inst;
                if (_inst == null || _inst.isDisposed || _inst.displayObject.gameObject == null || _inst.displayObject.parent != stage)
                {
                    _inst = new GRoot();
                    stage.AddChild(_inst.displayObject);
                }
                return _inst;
            }
        }

        public GRoot()
        {
            name = "GRoot";
            gameObjectName = "GRoot";
            opaque = false;
            contentScaleFactor = 1;
            ApplySize();
        }

        /// <summary>The object under the last touch (simulated through Stage), or null.</summary>
        public GObject touchTarget { get { return Stage.inst.touchTargetObject; } }

        /// <summary>Scales the root so a designWidth x designHeight layout fits the screen.</summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY)
        {
            _designWidth = designResolutionX;
            _designHeight = designResolutionY;
            ApplyContentScaleFactor();
        }

        public void SetContentScaleFactor(float constantScaleFactor)
        {
            _designWidth = _designHeight = 0;
            contentScaleFactor = constantScaleFactor > 0 ? constantScaleFactor : 1;
            ApplySize();
        }

        internal void ApplyContentScaleFactor()
        {
            float sw = Stage.inst.width, sh = Stage.inst.height;
            if (_designWidth > 0 && _designHeight > 0 && sw > 0 && sh > 0)
            {
                // A portrait design on a landscape screen (or the reverse) is matched turned.
                float dw = _designWidth, dh = _designHeight;
                if ((dw < dh) != (sw < sh))
                {
                    dw = _designHeight;
                    dh = _designWidth;
                }
                contentScaleFactor = Math.Min(sw / dw, sh / dh);
            }
            ApplySize();
        }

        void ApplySize()
        {
            SetScale(contentScaleFactor, contentScaleFactor);
            SetSize(Stage.inst.width / contentScaleFactor, Stage.inst.height / contentScaleFactor);
        }
    }
}
