// Stand-in for the engine's object lifetime: activation, messages, cloning, destruction (replacement for the Unity engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> Builtins = new List<Component>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();

        internal static void Clear()
        {
            Behaviours.Clear();
            Builtins.Clear();
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || go.m_Destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + type);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && go.GetComponent(t) == null)
                    {
                        AddComponent(go, t);
                    }
                }
            }
            Component c = Create(type);
            Attach(go, c, !go.IsTemplate);
            if (go.m_LiveActive)
            {
                Activate(c);
            }
            return c;
        }

        internal static Component Create(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        // register: take part in the frame loop (not for asset templates)
        internal static void Attach(GameObject go, Component c, bool register)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (!register)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Behaviours.Add(mb);
            }
            else if (c.HasEngineUpdate)
            {
                Builtins.Add(c);
            }
        }

        private static void Activate(Component c)
        {
            if (c.m_Destroyed || !c.m_GameObject.m_LiveActive)
            {
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour)
                {
                    Messages.Send(c, "Awake", null, 0);
                }
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Enabled && !b.m_EnabledCalled && !b.m_Destroyed && b.m_GameObject.m_LiveActive)
            {
                b.m_EnabledCalled = true;
                if (b is MonoBehaviour)
                {
                    Messages.Send(b, "OnEnable", null, 0);
                }
            }
        }

        private static void Deactivate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                if (b is MonoBehaviour)
                {
                    Messages.Send(b, "OnDisable", null, 0);
                }
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
            }
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (b.m_Destroyed || b.m_GameObject == null || !b.m_GameObject.m_LiveActive)
            {
                return;
            }
            if (b.m_Enabled)
            {
                Activate(b);
            }
            else if (b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                if (b is MonoBehaviour)
                {
                    Messages.Send(b, "OnDisable", null, 0);
                }
            }
        }

        // Delivers Awake/OnEnable/OnDisable where the activity of go's subtree changed.
        internal static void RefreshActive(GameObject go)
        {
            if (go == null || go.m_Destroyed)
            {
                return;
            }
            bool live = go.activeInHierarchy && !go.IsTemplate;
            if (live != go.m_LiveActive)
            {
                go.m_LiveActive = live;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (live)
                    {
                        Activate(c);
                    }
                    else
                    {
                        Deactivate(c);
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                RefreshActive(child.m_GameObject);
            }
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original.m_Destroyed)
            {
                throw new MissingReferenceException("The object you want to instantiate has been destroyed.");
            }
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                return original.CloneObject();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component src = pair.Key as Component;
                if (src != null && !(src is Transform))
                {
                    Component dst = (Component)pair.Value;
                    FieldCopier.CopyFields(src, dst, map);
                    dst.CopyBuiltinFrom(src);
                    if (src is Behaviour sb)
                    {
                        ((Behaviour)dst).m_Enabled = sb.m_Enabled;
                    }
                }
            }
            clone.m_Name = srcGo.m_Name + "(Clone)";
            clone.m_Template = false;
            Transform ct = clone.m_Transform;
            if (parent == null)
            {
                SceneRegistry.AddRoot(clone, SceneRegistry.ActiveHandle);
                ct.localPosition = position ?? srcGo.m_Transform.position;
                ct.localRotation = rotation ?? srcGo.m_Transform.rotation;
            }
            else
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
                if (worldSpace)
                {
                    ct.position = position ?? srcGo.m_Transform.position;
                    ct.rotation = rotation ?? srcGo.m_Transform.rotation;
                }
            }
            RefreshActive(clone);
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.m_Name, true);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.m_Transform.CopyLocalFrom(src.m_Transform);
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = Create(c.GetType());
                Attach(dst, copy, true);
                map[c] = copy;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, map);
                childCopy.m_Template = false;
                childCopy.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(childCopy.m_Transform);
            }
            return dst;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            if (delay > 0f)
            {
                s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
                return;
            }
            if (!obj.m_DestroyPending)
            {
                obj.m_DestroyPending = true;
                s_PendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Engine.Step calls this after OnGUI and end-of-frame coroutines. So an object destroyed
        /// during Update still takes part in that frame's image effects and OnGUI, whereas Unity
        /// destroys it before rendering.
        /// </summary>
        internal static void ProcessPendingDestroy()
        {
            for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
            {
                if (s_TimedDestroy[i].Key <= Time.time)
                {
                    Object o = s_TimedDestroy[i].Value;
                    s_TimedDestroy.RemoveAt(i);
                    Destroy(o, 0f);
                }
            }
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyImmediate(o);
                }
            }
        }

        internal static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (c.m_GameObject != null && c.m_GameObject.m_LiveActive)
                {
                    Deactivate(c);
                }
                if (c.m_Awoken && c is MonoBehaviour)
                {
                    Messages.Send(c, "OnDestroy", null, 0);
                }
                if (c.m_GameObject != null)
                {
                    c.m_GameObject.m_Components.Remove(c);
                }
                Forget(c);
                return;
            }
            obj.m_Destroyed = true;
            obj.OnObjectDestroyed();
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                g.m_Dying = true;
            }
            RefreshActive(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Awoken && c is MonoBehaviour && !c.m_Destroyed)
                    {
                        Messages.Send(c, "OnDestroy", null, 0);
                    }
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
            }
            else
            {
                SceneRegistry.RemoveRoot(go);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    Forget(c);
                }
                g.m_Destroyed = true;
                g.m_LiveActive = false;
            }
        }

        private static void Forget(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Behaviours.Remove(mb);
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            else
            {
                Builtins.Remove(c);
            }
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, list);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.m_Template)
            {
                return;
            }
            SceneRegistry.RemoveRoot(go);
            SceneRegistry.AddRoot(go, SceneRegistry.DontDestroyHandle);
        }

        internal static void DestroyAllSceneObjects()
        {
            foreach (GameObject root in SceneRegistry.AllRoots())
            {
                DestroyImmediate(root);
            }
        }
    }

    internal static class FieldCopier
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            CopyFields(src, dst, map, 0);
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    bool ok;
                    object value = Convert(f.GetValue(src), f.FieldType, map, depth, out ok);
                    if (ok)
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static object Convert(object value, Type declared, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (value == null)
            {
                // A null field stays null in the clone. Unity's serializer instead gives a null
                // field of a [Serializable] class type a new instance, and a null array or List an
                // empty one.
                return null;
            }
            Type type = value.GetType();
            if (value is Object uo)
            {
                return map.TryGetValue(uo, out Object mapped) ? mapped : uo;
            }
            // Any struct is returned as it stands, so the clone gets all of its fields. Unity
            // copies a custom struct only when it is marked [Serializable], and then only its
            // serialized fields.
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
            {
                return value;
            }
            if (typeof(Delegate).IsAssignableFrom(type) || depth > 10)
            {
                ok = false;
                return null;
            }
            if (type.IsArray)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(Convert(a.GetValue(i), type.GetElementType(), map, depth + 1, out _), i);
                }
                return copy;
            }
            // A list or array held inside another list or array is copied as well here, though
            // Unity's serializer does not keep such nested collections.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Convert(item, type.GetGenericArguments()[0], map, depth + 1, out _));
                }
                return list;
            }
            // like the engine: a plain class is copied only when it is [Serializable], not a library (System) type,
            // and the field's declared type is that class (not object, an interface or an abstract base)
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.Assembly != typeof(object).Assembly
                && !(type.Namespace ?? string.Empty).StartsWith("System", StringComparison.Ordinal)
                && declared != typeof(object) && !declared.IsInterface && !declared.IsAbstract)
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFieldsAll(value, copy, map, depth + 1);
                return copy;
            }
            ok = false;
            return null;
        }

        private static void CopyFieldsAll(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    bool ok;
                    object value = Convert(f.GetValue(src), f.FieldType, map, depth, out ok);
                    if (ok)
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }
    }
}
