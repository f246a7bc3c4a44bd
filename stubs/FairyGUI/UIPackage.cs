// Stand-in for FairyGUI's UIPackage, PackageItem, AsyncCreationHelper and UIConfig (replacement for the FairyGUI library).
//
// Package file format (stand-in; one XML file per package, found from the path given to AddPackage:
// the path itself, path + ".xml", then both relative to Engine.AssetRoot and <AssetRoot>/Assets/Resources):
//
//   <package name="Loading">                               name defaults to the file name
//     <component name="Main" width="720" height="1280">    a component resource (CreateObject("Main"))
//       <text name="ver" text="v1" x="10" y="20"/>         children, by FairyGUI object type:
//       <progressbar name="bar" max="100" value="0" titleType="Percent"/>
//       <button name="btnOK" title="OK"/>
//       <component name="box" ref="Box"/>                  nested component: a copy of resource Box
//       <button name="btn2" ref="ui://Common/Btn"/>        ref may name another package's resource
//       <graph name="ef_Fire"/> <loader name="icon" url="ui://Common/Icon"/> <image name="bg"/>
//       <list name="items" defaultItem="Item"/>            GetFromPool(null) creates resource Item
//       <transition name="t0" duration="0.5" autoPlay="false" autoPlayTimes="1"/>
//     </component>
//     <button name="Item" width="100" height="40"> <text name="title"/> </button>
//   </package>
//
// Top-level elements are resources: component, button, progressbar or list (the tag is the type of
// what CreateObject returns). Child tags: component, button, progressbar, list, text (also richtext,
// input), graph, loader, image, transition. A child with ref takes the resource's attributes (except
// name), children and transitions, then its own; tag "component" with ref takes the resource's type.
// Attributes: name, x, y, width, height, visible, touchable, sortingOrder, opaque, draggable,
// text/title, url/icon, value, min, max, titleType (ProgressTitleType name), defaultItem;
// transitions: name, duration (seconds), autoPlay, autoPlayTimes (-1 = forever), autoPlayDelay.
// A button's or progress bar's child text named "title" shows its title. URLs read "ui://Package/Resource".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace FairyGUI
{
    public class UIPackage
    {
        public delegate void CreateObjectCallback(GObject result);

        const string URL_PREFIX = "ui://";
        static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();

        readonly Dictionary<string, PackageItem> _items = new Dictionary<string, PackageItem>();
        readonly List<PackageItem> _itemList = new List<PackageItem>();

        public string name { get; private set; }
        public string id { get { return name; } }
        public string assetPath { get; private set; }

        /// <summary>Loads the package file found from the path; a package of the same name already added is returned as it is.</summary>
        public static UIPackage AddPackage(string assetPath)
        {
            string file = FindFile(assetPath);
            if (file == null)
                throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "'");
            XElement root = XDocument.Load(file).Root;
            if (root == null || root.Name.LocalName != "package")
                throw new FormatException("FairyGUI: '" + file + "' is not a package file (root element must be <package>)");
            string pkgName = (string)root.Attribute("name") ?? Path.GetFileNameWithoutExtension(file);
            UIPackage existing;
            if (_packages.TryGetValue(pkgName, out existing))
                return existing;
            var pkg = new UIPackage { name = pkgName, assetPath = assetPath };
            foreach (var e in root.Elements())
            {
                ObjectType type = TypeOfTag(e.Name.LocalName, file);
                if (type != ObjectType.Component && type != ObjectType.Button && type != ObjectType.ProgressBar && type != ObjectType.List)
                    throw new FormatException("FairyGUI: '" + file + "': top-level <" + e.Name.LocalName + "> is not a component resource");
                string itemName = (string)e.Attribute("name");
                if (string.IsNullOrEmpty(itemName))
                    throw new FormatException("FairyGUI: '" + file + "': a resource has no name");
                var item = new PackageItem(pkg, itemName, type, e);
                pkg._items[itemName] = item;
                pkg._itemList.Add(item);
            }
            _packages.Add(pkgName, pkg);
            return pkg;
        }

        static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var candidates = new List<string> { path, path + ".xml" };
            string root = UnityEngine.StandIn.Engine.AssetRoot;
            if (!Path.IsPathRooted(path) && !string.IsNullOrEmpty(root))
            {
                foreach (var dir in new[] { root, Path.Combine(root, "Assets", "Resources") })
                {
                    candidates.Add(Path.Combine(dir, path));
                    candidates.Add(Path.Combine(dir, path + ".xml"));
                }
            }
            foreach (var c in candidates)
                if (File.Exists(c))
                    return c;
            return null;
        }

        public static UIPackage GetByName(string name)
        {
            UIPackage pkg;
            return name != null && _packages.TryGetValue(name, out pkg) ? pkg : null;
        }

        public static UIPackage GetById(string id)
        {
            return GetByName(id);
        }

        public static void RemovePackage(string packageIdOrName)
        {
            if (!_packages.Remove(packageIdOrName))
                throw new Exception("FairyGUI: invalid package name/id: " + packageIdOrName);
        }

        public static void RemoveAllPackages()
        {
            _packages.Clear();
        }

        public static List<UIPackage> GetPackages()
        {
            return new List<UIPackage>(_packages.Values);
        }

        public PackageItem GetItemByName(string itemName)
        {
            PackageItem item;
            return itemName != null && _items.TryGetValue(itemName, out item) ? item : null;
        }

        public List<PackageItem> GetItems()
        {
            return new List<PackageItem>(_itemList);
        }

        /// <summary>Builds a new object tree of the named resource, or null if the package has no such resource.</summary>
        public GObject CreateObject(string resName)
        {
            var item = GetItemByName(resName);
            if (item == null)
                return null;
            var obj = NewObject(item.objectType);
            obj.packageItem = item;
            obj.name = item.name;
            obj.gameObjectName = item.name;
            Fill(obj, item.element, 0, true);
            Finish(obj);
            return obj;
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            var pkg = GetByName(pkgName);
            return pkg != null ? pkg.CreateObject(resName) : null;
        }

        public static GObject CreateObjectFromURL(string url)
        {
            PackageItem item = GetItemByURL(url);
            return item != null ? item.owner.CreateObject(item.name) : null;
        }

        public static PackageItem GetItemByURL(string url)
        {
            url = NormalizeURL(url);
            if (url == null)
                return null;
            int slash = url.IndexOf('/', URL_PREFIX.Length);
            if (slash < 0)
                return null;
            var pkg = GetByName(url.Substring(URL_PREFIX.Length, slash - URL_PREFIX.Length));
            return pkg != null ? pkg.GetItemByName(url.Substring(slash + 1)) : null;
        }

        public static string GetItemURL(string pkgName, string resName)
        {
            return URL_PREFIX + pkgName + "/" + resName;
        }

        /// <summary>"ui://Package/Resource" stays as it is; null or empty gives null.</summary>
        public static string NormalizeURL(string url)
        {
            return string.IsNullOrEmpty(url) ? null : url;
        }

        // ---- building ----
        static ObjectType TypeOfTag(string tag, string where)
        {
            switch (tag)
            {
                case "component": return ObjectType.Component;
                case "button": return ObjectType.Button;
                case "progressbar": return ObjectType.ProgressBar;
                case "list": return ObjectType.List;
                case "text": return ObjectType.Text;
                case "richtext": return ObjectType.RichText;
                case "input": return ObjectType.InputText;
                case "graph": return ObjectType.Graph;
                case "loader": return ObjectType.Loader;
                case "image": return ObjectType.Image;
                default: throw new FormatException("FairyGUI: '" + where + "': unknown element <" + tag + ">");
            }
        }

        static GObject NewObject(ObjectType type)
        {
            switch (type)
            {
                case ObjectType.Button: return new GButton();
                case ObjectType.ProgressBar: return new GProgressBar();
                case ObjectType.List: return new GList();
                case ObjectType.Text:
                case ObjectType.RichText:
                case ObjectType.InputText: return new GTextField();
                case ObjectType.Graph: return new GGraph();
                case ObjectType.Loader: return new GLoader();
                case ObjectType.Image: return new GImage();
                default: return new GComponent();
            }
        }

        PackageItem ResolveRef(string reference)
        {
            var item = reference.StartsWith(URL_PREFIX, StringComparison.Ordinal) ? GetItemByURL(reference) : GetItemByName(reference);
            if (item == null)
                throw new Exception("FairyGUI: package '" + name + "': resource '" + reference + "' not found");
            return item;
        }

        GObject BuildChild(XElement e, int depth)
        {
            if (depth > 64)
                throw new Exception("FairyGUI: package '" + name + "': references nest too deep (a resource refers to itself?)");
            string tag = e.Name.LocalName;
            ObjectType type = TypeOfTag(tag, assetPath);
            string reference = (string)e.Attribute("ref");
            PackageItem refItem = null;
            if (!string.IsNullOrEmpty(reference))
            {
                refItem = ResolveRef(reference);
                if (tag == "component")
                    type = refItem.objectType;
            }
            var obj = NewObject(type);
            if (refItem != null)
            {
                obj.packageItem = refItem;
                refItem.owner.Fill(obj, refItem.element, depth + 1, false);
            }
            Fill(obj, e, depth, true);
            return obj;
        }

        /// <summary>Adds the element's children and transitions to obj, then applies its attributes.</summary>
        void Fill(GObject obj, XElement e, int depth, bool withName)
        {
            foreach (var c in e.Elements())
            {
                var com = obj as GComponent;
                if (com == null)
                    throw new FormatException("FairyGUI: '" + assetPath + "': <" + e.Name.LocalName + "> cannot have children");
                if (c.Name.LocalName == "transition")
                {
                    var t = new Transition(com, (string)c.Attribute("name") ?? string.Empty, Float(c, "duration", 0));
                    t.autoPlay = Bool(c, "autoPlay", false);
                    t.autoPlayTimes = (int)Float(c, "autoPlayTimes", 1);
                    t.autoPlayDelay = Float(c, "autoPlayDelay", 0);
                    com.AddTransition(t);
                }
                else
                {
                    com.AddChild(BuildChild(c, depth + 1));
                }
            }
            foreach (var a in e.Attributes())
            {
                string v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "name":
                        if (withName)
                        {
                            obj.name = v;
                            obj.gameObjectName = v;
                        }
                        break;
                    case "x": obj.x = Float(v); break;
                    case "y": obj.y = Float(v); break;
                    case "width": obj.width = Float(v); break;
                    case "height": obj.height = Float(v); break;
                    case "visible": obj.visible = Bool(v); break;
                    case "touchable": obj.touchable = Bool(v); break;
                    case "draggable": obj.draggable = Bool(v); break;
                    case "sortingOrder": obj.sortingOrder = (int)Float(v); break;
                    case "opaque":
                        if (obj is GComponent) ((GComponent)obj).opaque = Bool(v);
                        break;
                    case "text":
                    case "title": obj.text = v; break;
                    case "url":
                    case "icon": obj.icon = v; break;
                    case "value":
                        if (obj is GProgressBar) ((GProgressBar)obj).value = Float(v);
                        break;
                    case "min":
                        if (obj is GProgressBar) ((GProgressBar)obj).min = Float(v);
                        break;
                    case "max":
                        if (obj is GProgressBar) ((GProgressBar)obj).max = Float(v);
                        break;
                    case "titleType":
                        if (obj is GProgressBar) ((GProgressBar)obj).titleType = (ProgressTitleType)Enum.Parse(typeof(ProgressTitleType), v, true);
                        break;
                    case "defaultItem":
                        if (obj is GList) ((GList)obj).defaultItem = v.StartsWith(URL_PREFIX, StringComparison.Ordinal) ? v : GetItemURL(name, v);
                        break;
                }
            }
        }

        /// <summary>Once the tree is complete: titles shown, auto-play transitions started.</summary>
        static void Finish(GObject obj)
        {
            var com = obj as GComponent;
            if (com == null)
                return;
            foreach (var c in com.GetChildren())
                Finish(c);
            var bar = com as GProgressBar;
            if (bar != null)
                bar.Refresh();
            var button = com as GButton;
            if (button != null)
                button.title = button.title;
            foreach (var t in com.Transitions)
                if (t.autoPlay)
                    t.Play(t.autoPlayTimes, t.autoPlayDelay, null);
        }

        static float Float(string v)
        {
            return float.Parse(v, CultureInfo.InvariantCulture);
        }

        static float Float(XElement e, string attr, float def)
        {
            var a = e.Attribute(attr);
            return a != null ? Float(a.Value) : def;
        }

        static bool Bool(string v)
        {
            return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
        }

        static bool Bool(XElement e, string attr, bool def)
        {
            var a = e.Attribute(attr);
            return a != null ? Bool(a.Value) : def;
        }
    }

    /// <summary>A resource of a package (a component definition in the stand-in).</summary>
    public class PackageItem
    {
        internal PackageItem(UIPackage owner, string name, ObjectType objectType, XElement element)
        {
            this.owner = owner;
            this.name = name;
            this.objectType = objectType;
            this.element = element;
        }

        internal XElement element { get; private set; }

        public UIPackage owner { get; private set; }
        public string name { get; private set; }
        public string id { get { return name; } }
        public PackageItemType type { get { return PackageItemType.Component; } }
        public ObjectType objectType { get; private set; }
        public string url { get { return UIPackage.GetItemURL(owner.name, name); } }
    }

    public class AsyncCreationHelper
    {
        /// <summary>Creates the object of the item and hands it to the callback (at once in the stand-in).</summary>
        public static void CreateObject(PackageItem item, UIPackage.CreateObjectCallback callback)
        {
            var obj = item.owner.CreateObject(item.name);
            if (callback != null)
                callback(obj);
        }
    }

    public static class UIConfig
    {
        public static string defaultFont = string.Empty;
    }
}
