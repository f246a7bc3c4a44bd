// Stand-in for FairyGUI's widgets: GButton, GList, GProgressBar, GGraph, GLoader, GTextField, GImage (replacement for the FairyGUI library).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>A button; a child text field named "title" (if any) shows the title.</summary>
    public class GButton : GComponent
    {
        string _title = string.Empty;
        string _icon;
        EventListener _onChanged;

        /// <summary>
        /// A plain field here; in FairyGUI, setting selected also switches the button's state
        /// controller.
        /// </summary>
        public bool selected;

        public string title
        {
            get { return _title; }
            set
            {
                _title = value ?? string.Empty;
                var tf = GetChild("title") as GTextField;
                if (tf != null)
                    tf.text = _title;
            }
        }

        public override string text { get { return title; } set { title = value; } }
        /// <summary>
        /// Only stored here; FairyGUI's button also passes the icon to its child icon loader.
        /// </summary>
        public override string icon { get { return _icon; } set { _icon = value; } }
        public EventListener onChanged { get { return _onChanged ?? (_onChanged = new EventListener(this, "onChanged")); } }
    }

    /// <summary>Progress bar; a child text field named "title" (if any) shows the value as titleType says.</summary>
    public class GProgressBar : GComponent
    {
        double _min, _max = 100, _value;
        ProgressTitleType _titleType = ProgressTitleType.Percent;

        public double min { get { return _min; } set { _min = value; Refresh(); } }
        public double max { get { return _max; } set { _max = value; Refresh(); } }
        public double value { get { return _value; } set { _value = value; Refresh(); } }
        public ProgressTitleType titleType { get { return _titleType; } set { _titleType = value; Refresh(); } }

        /// <summary>The fraction of the range the value covers, between 0 and 1.</summary>
        public float percent
        {
            get
            {
                double range = _max - _min;
                return range <= 0 ? 0 : (float)Math.Max(0, Math.Min(1, (_value - _min) / range));
            }
        }

        /// <summary>The title text for the current value.</summary>
        public string title
        {
            get
            {
                switch (_titleType)
                {
                    case ProgressTitleType.ValueAndMax: return Math.Round(_value) + "/" + Math.Round(_max);
                    case ProgressTitleType.Value: return Math.Round(_value).ToString();
                    case ProgressTitleType.Max: return Math.Round(_max).ToString();
                    default: return Math.Round(percent * 100) + "%";
                }
            }
        }

        public override string text { get { return title; } set { } }

        /// <summary>
        /// Only the title text follows the value here; FairyGUI's progress bar also resizes or
        /// fills its bar child.
        /// </summary>
        internal void Refresh()
        {
            var tf = GetChild("title") as GTextField;
            if (tf != null)
                tf.text = title;
        }
    }

    /// <summary>A list: items come from a pool keyed by resource URL (null = defaultItem).</summary>
    public class GList : GComponent
    {
        readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();
        EventListener _onClickItem;

        public string defaultItem;
        public ListItemRenderer itemRenderer;
        public ListItemProvider itemProvider;
        /// <summary>
        /// A plain field here; in FairyGUI, setting selectedIndex also changes which items show as
        /// selected.
        /// </summary>
        public int selectedIndex = -1;

        public EventListener onClickItem { get { return _onClickItem ?? (_onClickItem = new EventListener(this, "onClickItem")); } }

        string KeyOf(string url)
        {
            return UIPackage.NormalizeURL(string.IsNullOrEmpty(url) ? defaultItem : url) ?? string.Empty;
        }

        public GObject GetFromPool(string url)
        {
            string key = KeyOf(url);
            Queue<GObject> q;
            GObject obj = null;
            if (_pool.TryGetValue(key, out q))
            {
                while (q.Count > 0 && (obj == null || obj.isDisposed))
                    obj = q.Dequeue();
            }
            if (obj == null || obj.isDisposed)
                obj = UIPackage.CreateObjectFromURL(key);
            if (obj != null)
                obj.visible = true;
            return obj;
        }

        public void ReturnToPool(GObject obj)
        {
            string key = obj.packageItem != null ? UIPackage.NormalizeURL(obj.packageItem.url) : KeyOf(null);
            Queue<GObject> q;
            if (!_pool.TryGetValue(key, out q))
                _pool.Add(key, q = new Queue<GObject>());
            q.Enqueue(obj);
        }

        public GObject AddItemFromPool()
        {
            return AddItemFromPool(null);
        }

        public GObject AddItemFromPool(string url)
        {
            var obj = GetFromPool(url);
            return obj != null ? AddChild(obj) : null;
        }

        public void RemoveChildToPool(GObject child)
        {
            RemoveChild(child);
            ReturnToPool(child);
        }

        public void RemoveChildToPoolAt(int index)
        {
            RemoveChildToPool(GetChildAt(index));
        }

        public void RemoveChildrenToPool()
        {
            while (numChildren > 0)
                RemoveChildToPoolAt(0);
        }

        /// <summary>Adds or removes pooled items to reach the count, then renders every item.</summary>
        public int numItems
        {
            get { return numChildren; }
            set
            {
                while (numChildren > value)
                    RemoveChildToPoolAt(numChildren - 1);
                while (numChildren < value)
                {
                    var obj = AddItemFromPool(itemProvider != null ? itemProvider(numChildren) : null);
                    if (obj == null)
                        throw new InvalidOperationException("GList '" + name + "': no item resource for '" + KeyOf(null) + "'");
                }
                if (itemRenderer != null)
                    for (int i = 0; i < value; ++i)
                        itemRenderer(i, GetChildAt(i));
            }
        }

        internal void ItemClicked(GObject item)
        {
            selectedIndex = GetChildIndex(item);
            onClickItem.Call(item);
        }
    }

    /// <summary>A shape, or the host of a native display object (GoWrapper) put in its place.</summary>
    public class GGraph : GObject
    {
        public Color color = Color.white;

        /// <summary>
        /// The object replaces the graph's display object at the same place in the parent container; the
        /// former one is disposed (a wrapper's target is detached first). Null puts back a plain shape.
        /// </summary>
        public void SetNativeObject(DisplayObject obj)
        {
            if (obj == null)
                obj = new DisplayObject();
            var old = displayObject;
            if (ReferenceEquals(old, obj))
                return;
            Container pc = old != null ? old.parent : null;
            int index = pc != null ? pc.GetChildIndex(old) : -1;
            if (old != null)
            {
                var wrapper = old as GoWrapper;
                if (wrapper != null)
                    wrapper.wrapTarget = null;
                old.gOwner = null;
                old.Dispose();
            }
            obj.RemoveFromParent();
            displayObject = obj;
            if (pc != null)
                pc.AddChildAt(obj, index);
        }
    }

    public class GLoader : GObject
    {
        string _url;

        public NTexture texture;
        public FillType fill;
        public bool autoSize;
        public AlignType align;
        public VertAlignType verticalAlign;
        public Color color = Color.white;

        /// <summary>
        /// Only stored here; FairyGUI's loader starts loading the content when the url is set,
        /// while here texture stays as assigned.
        /// </summary>
        public string url { get { return _url; } set { _url = value; } }
        public override string icon { get { return _url; } set { _url = value; } }
    }

    public class GTextField : GObject
    {
        string _text = string.Empty;

        public Color color = Color.black;
        public AlignType align;
        public VertAlignType verticalAlign;

        public override string text { get { return _text; } set { _text = value ?? string.Empty; } }
    }

    public class GImage : GObject
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }
}
