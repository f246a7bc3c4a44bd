// Stand-in for FairyGUI's GObject, the base of every UI object (replacement for the FairyGUI library).
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// A UI object: name, place in the tree, geometry (position, size, pivot, scale; no rotation in
    /// hit tests), visibility, events, drag and tweens. Nothing is drawn.
    /// </summary>
    public class GObject : EventDispatcher
    {
        float _x, _y, _width, _height, _pivotX, _pivotY, _scaleX = 1, _scaleY = 1, _alpha = 1, _rotation;
        bool _pivotAsAnchor, _visible = true, _touchable = true;
        int _sortingOrder;
        DisplayObject _displayObject;
        EventListener _onClick, _onDragStart, _onDragMove, _onDragEnd;

        public string name = string.Empty;
        public string id;
        public object data;
        public bool draggable;

        public GObject()
        {
            CreateDisplayObject();
        }

        protected virtual void CreateDisplayObject()
        {
            displayObject = new DisplayObject();
        }

        public GComponent parent { get; internal set; }
        public PackageItem packageItem { get; internal set; }
        public bool isDisposed { get; private set; }

        public DisplayObject displayObject
        {
            get { return _displayObject; }
            protected set
            {
                _displayObject = value;
                if (value != null)
                {
                    value.gOwner = this;
                    value.visible = _visible;
                    value.touchable = _touchable;
                }
            }
        }

        public string gameObjectName
        {
            get { return _displayObject != null ? _displayObject.gameObjectName : null; }
            set
            {
                if (_displayObject != null)
                    _displayObject.gameObjectName = value;
            }
        }

        public bool onStage { get { return _displayObject != null && _displayObject.stage; } }

        public GRoot root
        {
            get
            {
                GObject p = this;
                while (p.parent != null)
                    p = p.parent;
                return p as GRoot;
            }
        }

        internal override EventDispatcher bubbleParent { get { return parent; } }

        internal override void AfterDispatch(EventContext context)
        {
            // A click on a list item (fired by a touch or by onClick.Call) also selects it in the list.
            var list = parent as GList;
            if (list != null && context.type == "onClick")
                list.ItemClicked(this);
        }

        // ---- geometry ----
        public float x { get { return _x; } set { SetXY(value, _y); } }
        public float y { get { return _y; } set { SetXY(_x, value); } }
        public Vector2 xy { get { return new Vector2(_x, _y); } set { SetXY(value.x, value.y); } }
        public Vector3 position { get { return new Vector3(_x, _y, 0); } set { SetXY(value.x, value.y); } }
        /// <summary>
        /// In this stub the values are only stored. FairyGUI also moves the display object and
        /// dispatches onPositionChanged.
        /// </summary>
        public void SetXY(float xv, float yv) { _x = xv; _y = yv; }
        /// <summary>
        /// The z value is ignored in this stub, unlike FairyGUI, which keeps it on the display
        /// object's position.
        /// </summary>
        public void SetPosition(float xv, float yv, float zv) { SetXY(xv, yv); }

        public float width { get { return _width; } set { SetSize(value, _height); } }
        public float height { get { return _height; } set { SetSize(_width, value); } }
        public Vector2 size { get { return new Vector2(_width, _height); } set { SetSize(value.x, value.y); } }

        /// <summary>
        /// In this stub this only clamps negative sizes to zero and stores them. FairyGUI also
        /// resizes the display object and dispatches onSizeChanged.
        /// </summary>
        public void SetSize(float wv, float hv)
        {
            _width = wv < 0 ? 0 : wv;
            _height = hv < 0 ? 0 : hv;
        }

        public void SetSize(float wv, float hv, bool ignorePivot) { SetSize(wv, hv); }

        public float pivotX { get { return _pivotX; } set { SetPivot(value, _pivotY, _pivotAsAnchor); } }
        public float pivotY { get { return _pivotY; } set { SetPivot(_pivotX, value, _pivotAsAnchor); } }
        public Vector2 pivot { get { return new Vector2(_pivotX, _pivotY); } set { SetPivot(value.x, value.y, _pivotAsAnchor); } }
        public bool pivotAsAnchor { get { return _pivotAsAnchor; } }
        public void SetPivot(float xv, float yv) { SetPivot(xv, yv, false); }

        /// <summary>The pivot is a fraction of the size; as an anchor, x/y name the pivot's place in the parent.</summary>
        public void SetPivot(float xv, float yv, bool asAnchor)
        {
            _pivotX = xv;
            _pivotY = yv;
            _pivotAsAnchor = asAnchor;
        }

        /// <summary>
        /// Scale, alpha and rotation are only stored in this stub, while FairyGUI applies them to
        /// the display object. Rotation is also left out of the coordinate conversions below.
        /// </summary>
        public float scaleX { get { return _scaleX; } set { _scaleX = value; } }
        public float scaleY { get { return _scaleY; } set { _scaleY = value; } }
        public Vector2 scale { get { return new Vector2(_scaleX, _scaleY); } set { SetScale(value.x, value.y); } }
        public void SetScale(float sx, float sy) { _scaleX = sx; _scaleY = sy; }
        public float alpha { get { return _alpha; } set { _alpha = value; } }
        public float rotation { get { return _rotation; } set { _rotation = value; } }

        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                if (_displayObject != null)
                    _displayObject.visible = value;
            }
        }

        public bool touchable
        {
            get { return _touchable; }
            set
            {
                _touchable = value;
                if (_displayObject != null)
                    _displayObject.touchable = value;
            }
        }

        /// <summary>Children with a non-zero sorting order are kept above the others, in ascending order.</summary>
        public int sortingOrder
        {
            get { return _sortingOrder; }
            set
            {
                if (value < 0)
                    value = 0;
                if (_sortingOrder == value)
                    return;
                _sortingOrder = value;
                if (parent != null)
                    parent.ChildSortingOrderChanged();
            }
        }

        public virtual string text { get { return null; } set { } }
        public virtual string icon { get { return null; } set { } }

        /// <summary>Point in this object's coordinates to its parent's coordinates.</summary>
        internal Vector2 LocalToParent(Vector2 p)
        {
            // This uses only pivot, position and scale. FairyGUI converts through the display
            // objects' transforms, which also include rotation.
            float px = _pivotX * _width, py = _pivotY * _height;
            float ox = _pivotAsAnchor ? _x - px : _x, oy = _pivotAsAnchor ? _y - py : _y;
            return new Vector2(ox + px + (p.x - px) * _scaleX, oy + py + (p.y - py) * _scaleY);
        }

        internal Vector2 ParentToLocal(Vector2 p)
        {
            float px = _pivotX * _width, py = _pivotY * _height;
            float ox = _pivotAsAnchor ? _x - px : _x, oy = _pivotAsAnchor ? _y - py : _y;
            return new Vector2(px + (p.x - ox - px) / (_scaleX == 0 ? 1 : _scaleX),
                py + (p.y - oy - py) / (_scaleY == 0 ? 1 : _scaleY));
        }

        /// <summary>Stage (screen) coordinates to this object's coordinates.</summary>
        public Vector2 GlobalToLocal(Vector2 pt)
        {
            if (parent != null)
                pt = parent.GlobalToLocal(pt);
            return ParentToLocal(pt);
        }

        public Vector2 LocalToGlobal(Vector2 pt)
        {
            GObject p = this;
            while (p != null)
            {
                pt = p.LocalToParent(pt);
                p = p.parent;
            }
            return pt;
        }

        /// <summary>The deepest visible, touchable object under the local point, or null.</summary>
        internal virtual GObject HitTest(Vector2 local)
        {
            if (!_visible || !_touchable)
                return null;
            return local.x >= 0 && local.y >= 0 && local.x < _width && local.y < _height ? this : null;
        }

        // ---- casts ----
        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GGraph asGraph { get { return this as GGraph; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GList asList { get { return this as GList; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GImage asImage { get { return this as GImage; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }

        // ---- events ----
        public EventListener onClick { get { return _onClick ?? (_onClick = new EventListener(this, "onClick")); } }
        public EventListener onDragStart { get { return _onDragStart ?? (_onDragStart = new EventListener(this, "onDragStart")); } }
        public EventListener onDragMove { get { return _onDragMove ?? (_onDragMove = new EventListener(this, "onDragMove")); } }
        public EventListener onDragEnd { get { return _onDragEnd ?? (_onDragEnd = new EventListener(this, "onDragEnd")); } }

        // ---- drag ----
        GObject _home;

        /// <summary>The object this one is centred in by default (kept, no layout is done).</summary>
        public void SetHome(GObject home)
        {
            _home = home;
        }

        public bool dragging { get { return Stage.alive != null && Stage.alive.IsDragging(this); } }

        /// <summary>Follows the touch touchId (-1: any touch) until it ends (onDragEnd) or StopDrag.</summary>
        public void StartDrag(int touchId = -1)
        {
            if (!onStage)
                return;
            Stage.inst.AddDrag(this, touchId);
        }

        public void StopDrag()
        {
            var stage = Stage.alive;
            if (stage != null)
                stage.RemoveDrag(this);
        }

        public void RequestFocus()
        {
            Stage.inst.focus = this;
        }

        public void MakeFullScreen()
        {
            SetSize(GRoot.inst.width, GRoot.inst.height);
        }

        // ---- tree ----
        public void RemoveFromParent()
        {
            if (parent != null)
                parent.RemoveChild(this);
        }

        public GTweener TweenMove(Vector2 endValue, float duration)
        {
            return GTween.To(xy, endValue, duration).SetTarget(this, TweenPropType.XY);
        }

        public virtual void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;
            RemoveFromParent();
            var stage = Stage.alive;
            if (stage != null)
                stage.RemoveDrag(this);
            GTween.Kill(this);
            RemoveEventListeners();
            if (_displayObject != null)
                _displayObject.Dispose();
        }

        public override string ToString()
        {
            return GetType().Name + "(" + name + ")";
        }
    }
}
