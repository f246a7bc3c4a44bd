// Stand-in for FairyGUI's display list: DisplayObject, Container, GoWrapper, NTexture, UpdateContext (replacement for the FairyGUI library).
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// A node of the display list. Each one owns an engine GameObject (kept across scene loads) that
    /// is parented under its container's GameObject, so wrapped objects live in the same hierarchy.
    /// </summary>
    public class DisplayObject : EventDispatcher
    {
        GameObject _gameObject;

        public string name;
        public GObject gOwner;
        public bool visible = true;
        public bool touchable = true;

        public DisplayObject()
        {
            _gameObject = new GameObject(GetType().Name);
            Object.DontDestroyOnLoad(_gameObject);
        }

        public Container parent { get; internal set; }
        public GameObject gameObject { get { return _gameObject; } }
        public Transform cachedTransform { get { return _gameObject != null ? _gameObject.transform : null; } }
        public bool isDisposed { get; private set; }

        /// <summary>True when this object is attached (through its containers) to the stage.</summary>
        public bool stage
        {
            get
            {
                DisplayObject p = this;
                while (p.parent != null)
                    p = p.parent;
                return p is Stage;
            }
        }

        public string gameObjectName
        {
            get { return _gameObject != null ? _gameObject.name : null; }
            set
            {
                if (_gameObject != null)
                    _gameObject.name = value;
            }
        }

        internal override EventDispatcher bubbleParent { get { return parent; } }

        public void RemoveFromParent()
        {
            if (parent != null)
                parent.RemoveChild(this);
        }

        internal void AttachGameObject(Transform parentTransform)
        {
            if (_gameObject == null)
                return;
            _gameObject.transform.SetParent(parentTransform, false);
            if (parentTransform == null)
                Object.DontDestroyOnLoad(_gameObject);
        }

        public virtual void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;
            RemoveFromParent();
            RemoveEventListeners();
            if (_gameObject != null)
                Object.Destroy(_gameObject);
            _gameObject = null;
        }
    }

    public class Container : DisplayObject
    {
        readonly List<DisplayObject> _children = new List<DisplayObject>();

        public int numChildren { get { return _children.Count; } }

        public DisplayObject AddChild(DisplayObject child)
        {
            return AddChildAt(child, _children.Count);
        }

        public DisplayObject AddChildAt(DisplayObject child, int index)
        {
            if (child.parent == this)
            {
                SetChildIndex(child, index);
                return child;
            }
            child.RemoveFromParent();
            // An index below zero or above numChildren is clamped in this stub, unlike FairyGUI's
            // AddChildAt, which throws for it.
            index = System.Math.Max(0, System.Math.Min(index, _children.Count));
            _children.Insert(index, child);
            child.parent = this;
            child.AttachGameObject(cachedTransform);
            return child;
        }

        public bool Contains(DisplayObject child)
        {
            return _children.Contains(child);
        }

        public DisplayObject GetChildAt(int index)
        {
            return _children[index];
        }

        public DisplayObject GetChild(string name)
        {
            return _children.Find(c => c.name == name);
        }

        public int GetChildIndex(DisplayObject child)
        {
            return _children.IndexOf(child);
        }

        public void SetChildIndex(DisplayObject child, int index)
        {
            int old = _children.IndexOf(child);
            // An object that is not a child is ignored in this stub, unlike FairyGUI's
            // SetChildIndex, which throws an ArgumentException for it.
            if (old < 0)
                return;
            _children.RemoveAt(old);
            index = System.Math.Max(0, System.Math.Min(index, _children.Count));
            _children.Insert(index, child);
        }

        public DisplayObject RemoveChild(DisplayObject child)
        {
            return RemoveChild(child, false);
        }

        public DisplayObject RemoveChild(DisplayObject child, bool dispose)
        {
            int index = _children.IndexOf(child);
            if (index < 0)
                return child;
            return RemoveChildAt(index, dispose);
        }

        public DisplayObject RemoveChildAt(int index)
        {
            return RemoveChildAt(index, false);
        }

        public DisplayObject RemoveChildAt(int index, bool dispose)
        {
            var child = _children[index];
            _children.RemoveAt(index);
            child.parent = null;
            if (dispose)
                child.Dispose();
            else
                child.AttachGameObject(null);
            return child;
        }

        public void RemoveChildren()
        {
            RemoveChildren(0, -1, false);
        }

        /// <summary>Removes the children from beginIndex to endIndex inclusive (a negative or too large end means the last).</summary>
        public void RemoveChildren(int beginIndex, int endIndex, bool dispose)
        {
            if (endIndex < 0 || endIndex >= _children.Count)
                endIndex = _children.Count - 1;
            for (int i = beginIndex; i <= endIndex; ++i)
                RemoveChildAt(beginIndex, dispose);
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;
            for (int i = _children.Count - 1; i >= 0; --i)
                if (i < _children.Count)
                    RemoveChildAt(i, true);
            base.Dispose();
        }
    }

    /// <summary>Hosts an engine GameObject (a model, an effect) inside the UI: the target is parented under the wrapper.</summary>
    public class GoWrapper : DisplayObject
    {
        GameObject _wrapTarget;

        public GoWrapper()
        {
        }

        public GoWrapper(GameObject go)
        {
            wrapTarget = go;
        }

        public bool supportStencil;

        public GameObject wrapTarget
        {
            get { return _wrapTarget; }
            set { SetWrapTarget(value, false); }
        }

        /// <summary>
        /// The cloneMaterial argument is ignored in this stub; in FairyGUI it makes the wrapper use
        /// copies of the target's materials.
        /// </summary>
        public void SetWrapTarget(GameObject target, bool cloneMaterial)
        {
            if (ReferenceEquals(_wrapTarget, target))
                return;
            if (_wrapTarget != null && cachedTransform != null && _wrapTarget.transform.parent == cachedTransform)
            {
                _wrapTarget.transform.SetParent(null, false);
            }
            _wrapTarget = target;
            if (target != null && cachedTransform != null)
                target.transform.SetParent(cachedTransform, false);
        }
    }

    public class NTexture
    {
        public NTexture(Texture texture)
        {
            nativeTexture = texture;
        }

        public Texture nativeTexture { get; private set; }

        public void Dispose()
        {
            nativeTexture = null;
        }
    }

    /// <summary>Passed to render targets on update; carries no data in the stand-in.</summary>
    public class UpdateContext
    {
    }
}
