// Stand-in for Behavior Designer's tree serialization: reads tree assets (.asset JSON) and builds task objects (replacement for Behavior Designer).

// Tree file format (an ExternalBehavior .asset, loaded by UnityEngine.StandIn.AssetFile.Load):
// {
//   "type": "BehaviorDesigner.Runtime.ExternalBehaviorTree",
//   "name": "Attack",                                  // BehaviorSource.behaviorName (default: the asset's name)
//   "variables": [                                     // the tree's variables, in order
//     { "name": "Target", "type": "SharedInt", "value": -1 },
//     { "name": "Pos", "type": "SharedVector3", "value": [1, 0, 2] },
//     { "name": "Ids", "type": "SharedIntList", "value": [3, 4] },
//     { "name": "Fx", "type": "Game.Runtime.SharedEntityData", "value": { "AssetName": "fx_hit", "GroupName": "Effect" } }
//   ],
//   "root": {                                          // the root task
//     "task": "Sequence", "name": "Main",              // task type by name or full name (Sequence, Selector, any Task subclass)
//     "children": [                                    // only for Sequence / Selector
//       { "task": "Game.Runtime.HideEntity", "name": "Hide",
//         "fields": { "entityID": { "var": "Target" }, "HideSelf": true } }
//     ]
//   }
// }
// Task field values: a literal (a Shared* field gets a new variable holding it); {"var":"Name"} binds the
// field to the tree variable Name (the same object, so tasks share it); {"global":"Name"} binds a global
// variable; {"shared":"SharedInt","value":3} gives a field typed SharedVariable a variable of that type.
// E.g. Launcher: "Parameters": [ { "name": "TargetID", "value": { "var": "Target" } } ] (a NamedVariable each).
// Values: numbers, strings, bools, enum names; [x,y,z(,w)] for Vector2/3/4, Quaternion, Color, Rect (a
// float constructor); arrays for List<T>/T[]; an object for other classes (fields by name; a SharedVariable
// field inside may use {"var":..}); {"asset":"Assets/..."} or a path string for a UnityEngine.Object,
// loaded with AssetFile.Load relative to Engine.AssetRoot. Shared* fields left out get a new variable
// (empty list, "" for strings). Types are found by name in every loaded assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.StandIn;

namespace BehaviorDesigner.Runtime
{
    internal static class TreeReader
    {
        /// <summary>A task field (or array slot) bound to a variable by name.</summary>
        internal class Binding
        {
            internal object target;
            internal FieldInfo field;
            internal int index = -1;
            internal string name;
            internal bool global;

            internal void Set(SharedVariable v)
            {
                if (index >= 0)
                {
                    ((Array)target).SetValue(v, index);
                }
                else
                {
                    field.SetValue(target, v);
                }
            }
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        internal static BehaviorSource ReadSource(string json, string fallbackName)
        {
            var root = JsonNode.Parse(json, null, s_Options) as JsonObject;
            if (root == null)
            {
                throw new InvalidDataException("Behavior tree file is not a JSON object");
            }
            var source = new BehaviorSource { behaviorName = (string)root["name"] ?? fallbackName };
            if (root["variables"] is JsonArray vars)
            {
                foreach (JsonNode node in vars)
                {
                    string name = (string)node["name"];
                    SharedVariable v = CreateDefault(FindType((string)node["type"], typeof(SharedVariable)));
                    v.Name = name;
                    if (node.AsObject().ContainsKey("value"))
                    {
                        v.SetValue(ConvertValue(node["value"], v.ValueType, null));
                    }
                    source.variables.Add(v);
                }
            }
            source.rootDefinition = root["root"] as JsonObject;
            return source;
        }

        internal static Task BuildTask(JsonObject def, BehaviorSource source, Behavior owner, GameObject go)
        {
            Type type = FindType((string)def["task"], typeof(Task));
            var task = (Task)Activator.CreateInstance(type);
            task.friendlyName = (string)def["name"] ?? type.Name;
            task.Attach(owner, go);
            source.tasks.Add(task);
            if (def["fields"] is JsonObject fields)
            {
                foreach (var pair in fields)
                {
                    FieldInfo f = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                    if (f == null)
                    {
                        throw new InvalidDataException("Task " + type.FullName + " has no public field " + pair.Key);
                    }
                    f.SetValue(task, ConvertField(pair.Value, f, task, source));
                }
            }
            FillSharedFields(task);
            if (def["children"] is JsonArray children)
            {
                var composite = task as Composite;
                if (composite == null)
                {
                    throw new InvalidDataException("Task " + type.FullName + " cannot have children");
                }
                foreach (JsonNode child in children)
                {
                    composite.children.Add(BuildTask(child.AsObject(), source, owner, go));
                }
            }
            return task;
        }

        /// <summary>Gives every unset Shared* field a fresh variable, so tasks can read .Value.</summary>
        static void FillSharedFields(object target)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                if (IsShared(t) && !t.IsAbstract)
                {
                    f.SetValue(target, CreateDefault(t));
                }
                else if (t.IsArray && IsShared(t.GetElementType()))
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
            }
        }

        static bool IsShared(Type t)
        {
            return typeof(SharedVariable).IsAssignableFrom(t);
        }

        static object ConvertField(JsonNode node, FieldInfo f, object target, BehaviorSource source)
        {
            Type t = f.FieldType;
            if (IsShared(t))
            {
                return ConvertShared(node, t, new Binding { target = target, field = f }, source);
            }
            if (t.IsArray && IsShared(t.GetElementType()) && node is JsonArray items)
            {
                Array array = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(ConvertShared(items[i], t.GetElementType(), new Binding { target = array, index = i }, source), i);
                }
                return array;
            }
            return ConvertValue(node, t, source);
        }

        static SharedVariable ConvertShared(JsonNode node, Type declared, Binding binding, BehaviorSource source)
        {
            var obj = node as JsonObject;
            if (obj != null && (obj.ContainsKey("var") || obj.ContainsKey("global")))
            {
                binding.global = obj.ContainsKey("global");
                binding.name = (string)(binding.global ? obj["global"] : obj["var"]);
                SharedVariable v;
                if (binding.global)
                {
                    v = GlobalVariables.Instance.GetOrCreate(binding.name, declared);
                }
                else
                {
                    v = source?.GetVariable(binding.name);
                    source?.bindings.Add(binding);
                }
                if (v == null)
                {
                    throw new InvalidDataException("Behavior tree has no variable " + binding.name);
                }
                if (!declared.IsInstanceOfType(v))
                {
                    throw new InvalidDataException("Variable " + binding.name + " is a " + v.GetType().Name + ", not a " + declared.Name);
                }
                return v;
            }
            Type type = declared;
            if (obj != null && obj.ContainsKey("shared"))
            {
                type = FindType((string)obj["shared"], declared);
                node = obj["value"];
            }
            if (type.IsAbstract)
            {
                throw new InvalidDataException("A field of type " + declared.Name + " needs {\"var\":..} or {\"shared\":type,\"value\":..}");
            }
            SharedVariable literal = CreateDefault(type);
            if (node != null)
            {
                literal.SetValue(ConvertValue(node, literal.ValueType, source));
            }
            return literal;
        }

        /// <summary>Converts a JSON value to type; SharedVariable fields inside objects may bind to source's variables.</summary>
        internal static object ConvertValue(JsonNode node, Type type, BehaviorSource source)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (node is JsonObject assetRef && assetRef.ContainsKey("asset"))
            {
                return LoadAsset((string)assetRef["asset"]);
            }
            if (type == typeof(object))
            {
                return PlainValue(node);
            }
            if (type == typeof(string))
            {
                return (string)node;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return LoadAsset((string)node);
            }
            if (node is JsonValue value)
            {
                object plain = PlainValue(value);
                if (type.IsEnum && plain is string s)
                {
                    return Enum.Parse(type, s);
                }
                if (type.IsPrimitive || type.IsEnum || type == typeof(decimal))
                {
                    return ConvertPlain(plain, type);
                }
                MethodInfo implicitOp = FindImplicit(type, plain);
                if (implicitOp != null)
                {
                    return implicitOp.Invoke(null, new[] { ConvertPlain(plain, implicitOp.GetParameters()[0].ParameterType) });
                }
                throw new InvalidDataException("Cannot read " + node.ToJsonString() + " as " + type.Name);
            }
            if (node is JsonArray array)
            {
                Type element = type.IsArray ? type.GetElementType() : ListElement(type);
                if (element != null)
                {
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (JsonNode item in array)
                    {
                        list.Add(ConvertValue(item, element, source));
                    }
                    if (!type.IsArray)
                    {
                        return type.IsAssignableFrom(list.GetType()) ? list : Activator.CreateInstance(type, list);
                    }
                    Array result = Array.CreateInstance(element, list.Count);
                    list.CopyTo(result, 0);
                    return result;
                }
                return Construct(type, array);
            }
            return FillObject((JsonObject)node, type, source);
        }

        static object PlainValue(JsonNode node)
        {
            if (node is JsonArray array)
            {
                var list = new List<object>();
                foreach (JsonNode item in array)
                {
                    list.Add(PlainValue(item));
                }
                return list;
            }
            if (!(node is JsonValue value))
            {
                throw new InvalidDataException("Cannot read " + node.ToJsonString() + " without a type");
            }
            switch (value.GetValueKind())
            {
                case JsonValueKind.String:
                    return value.GetValue<string>();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return value.GetValue<bool>();
                case JsonValueKind.Number:
                    if (value.TryGetValue(out int i))
                    {
                        return i;
                    }
                    return (float)value.GetValue<double>();
                default:
                    return null;
            }
        }

        /// <summary>Converts a number or bool to a primitive or enum type.</summary>
        internal static object ConvertPlain(object value, Type type)
        {
            if (type.IsEnum)
            {
                return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, Convert.ToInt64(value));
            }
            if (value is IConvertible && (type.IsPrimitive || type == typeof(decimal) || type == typeof(string)))
            {
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            throw new InvalidCastException("Cannot store a " + (value?.GetType().Name ?? "null") + " in a " + type.Name);
        }

        static MethodInfo FindImplicit(Type type, object plain)
        {
            if (plain == null)
            {
                return null;
            }
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsPrimitive)
                {
                    return m;
                }
            }
            return null;
        }

        static Type ListElement(Type type)
        {
            if (type.IsGenericType && typeof(IList).IsAssignableFrom(type))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        /// <summary>Builds a value such as a Vector3 from a number array through a float constructor.</summary>
        static object Construct(Type type, JsonArray array)
        {
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                ParameterInfo[] ps = c.GetParameters();
                if (ps.Length == array.Count && Array.TrueForAll(ps, p => p.ParameterType == typeof(float)))
                {
                    var args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        args[i] = (float)array[i].GetValue<double>();
                    }
                    return c.Invoke(args);
                }
            }
            throw new InvalidDataException("Cannot build a " + type.Name + " from " + array.ToJsonString());
        }

        static object FillObject(JsonObject obj, Type type, BehaviorSource source)
        {
            object result = type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type)
                : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var pair in obj)
            {
                FieldInfo f = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (f != null)
                {
                    f.SetValue(result, ConvertField(pair.Value, f, result, source));
                    continue;
                }
                PropertyInfo p = type.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
                if (p == null || !p.CanWrite)
                {
                    throw new InvalidDataException(type.Name + " has no public field " + pair.Key);
                }
                p.SetValue(result, ConvertValue(pair.Value, p.PropertyType, source));
            }
            return result;
        }

        static UnityEngine.Object LoadAsset(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string full = Path.IsPathRooted(path) ? path : Path.Combine(Engine.AssetRoot ?? "", path);
            UnityEngine.Object asset = AssetFile.Load(full);
            if (asset == null)
            {
                throw new FileNotFoundException("Behavior tree refers to a missing asset", full);
            }
            return asset;
        }

        /// <summary>A new variable of sharedType with an empty list or "" where its type has one.</summary>
        internal static SharedVariable CreateDefault(Type sharedType)
        {
            var v = (SharedVariable)Activator.CreateInstance(sharedType);
            if (v.GetValue() == null)
            {
                Type t = v.ValueType;
                if (t == typeof(string))
                {
                    v.SetValue("");
                }
                else if (ListElement(t) != null && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    v.SetValue(Activator.CreateInstance(t));
                }
            }
            return v;
        }

        /// <summary>A variable of the same type and name; lists and arrays are copied so trees do not share them.</summary>
        internal static SharedVariable CloneVariable(SharedVariable v)
        {
            var copy = (SharedVariable)Activator.CreateInstance(v.GetType());
            copy.Name = v.Name;
            copy.IsShared = v.IsShared;
            object value = v.GetValue();
            if (value is Array array)
            {
                value = array.Clone();
            }
            else if (value is IList && ListElement(value.GetType()) != null)
            {
                value = Activator.CreateInstance(value.GetType(), value);
            }
            copy.SetValue(value);
            return copy;
        }

        /// <summary>A new variable of the built-in or game Shared* type whose value type is valueType.</summary>
        internal static SharedVariable CreateVariableFor(Type valueType)
        {
            if (valueType == null)
            {
                return null;
            }
            Type found = null;
            foreach (Type t in AllTypes())
            {
                if (IsShared(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var probe = (SharedVariable)Activator.CreateInstance(t);
                    if (probe.ValueType == valueType && (found == null || t.Namespace == typeof(SharedVariable).Namespace))
                    {
                        found = t;
                    }
                }
            }
            return found == null ? null : CreateDefault(found);
        }

        /// <summary>The type named name (full name or simple name) deriving from baseType, in any loaded assembly.</summary>
        internal static Type FindType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new InvalidDataException("Behavior tree entry without a type name");
            }
            string key = baseType.FullName + "|" + name;
            if (s_Types.TryGetValue(key, out Type cached))
            {
                return cached;
            }
            Type byFull = null;
            var bySimple = new List<Type>();
            foreach (Type t in AllTypes())
            {
                if (!baseType.IsAssignableFrom(t))
                {
                    continue;
                }
                if (t.FullName == name)
                {
                    byFull = t;
                }
                else if (t.Name == name)
                {
                    bySimple.Add(t);
                }
            }
            if (byFull == null && bySimple.Count > 1)
            {
                throw new InvalidDataException("Type name " + name + " is ambiguous; use the full name");
            }
            Type found = byFull ?? (bySimple.Count == 1 ? bySimple[0] : null);
            if (found == null)
            {
                throw new InvalidDataException("No " + baseType.Name + " type named " + name);
            }
            s_Types[key] = found;
            return found;
        }

        static bool s_ReferencesLoaded;

        /// <summary>Loads the assemblies the program references (the game's tasks may not be loaded yet).</summary>
        static void LoadReferences()
        {
            if (s_ReferencesLoaded)
            {
                return;
            }
            s_ReferencesLoaded = true;
            var seen = new HashSet<string>();
            var pending = new Stack<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (pending.Count > 0)
            {
                foreach (AssemblyName reference in pending.Pop().GetReferencedAssemblies())
                {
                    if (reference.Name.StartsWith("System", StringComparison.Ordinal) || reference.Name.StartsWith("Microsoft", StringComparison.Ordinal) || !seen.Add(reference.Name))
                    {
                        continue;
                    }
                    try
                    {
                        pending.Push(Assembly.Load(reference));
                    }
                    catch (Exception e) when (e is FileNotFoundException || e is FileLoadException || e is BadImageFormatException)
                    {
                    }
                }
            }
        }

        static IEnumerable<Type> AllTypes()
        {
            LoadReferences();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    yield return t;
                }
            }
        }
    }
}
