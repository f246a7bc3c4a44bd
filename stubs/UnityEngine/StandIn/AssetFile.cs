// Stand-in for the editor's asset loading (replacement for the Unity engine): reads the stand-in asset files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine.StandIn
{
    // A ScriptableObject type that reads its own .asset JSON.
    public interface IJsonAsset
    {
        void FromJson(string json);
    }

    /// <summary>
    /// Unity saves .prefab and .asset files as YAML or binary. This reader takes its own line
    /// format for prefabs and JSON for assets, so files saved by Unity are not understood here.
    /// </summary>
    public static class AssetFile
    {
        private static readonly Dictionary<string, KeyValuePair<DateTime, Object>> s_Cache = new Dictionary<string, KeyValuePair<DateTime, Object>>();

        internal static void ClearCache()
        {
            lock (s_Cache)
            {
                s_Cache.Clear();
            }
        }

        // Full file path → .prefab: GameObject template (kept outside any scene; Instantiate it), .asset: ScriptableObject,
        // anything else: TextAsset. The same file (unchanged) gives the same object. Null if the file does not exist.
        public static Object Load(string path)
        {
            lock (s_Cache)
            {
                return LoadLocked(path);
            }
        }

        private static Object LoadLocked(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            string full = Path.GetFullPath(path);
            DateTime stamp = File.GetLastWriteTimeUtc(full);
            if (s_Cache.TryGetValue(full, out KeyValuePair<DateTime, Object> cached) && cached.Key == stamp && cached.Value)
            {
                return cached.Value;
            }
            string name = Path.GetFileNameWithoutExtension(full);
            string ext = Path.GetExtension(full).ToLowerInvariant();
            Object asset;
            if (ext == ".prefab")
            {
                asset = LoadPrefab(full, name);
            }
            else if (ext == ".asset")
            {
                asset = LoadScriptableObject(full, name);
            }
            else
            {
                asset = new TextAsset(File.ReadAllBytes(full), name);
            }
            if (asset != null)
            {
                s_Cache[full] = new KeyValuePair<DateTime, Object>(stamp, asset);
            }
            return asset;
        }

        // one component per line: full type name, then field=value pairs (public or [SerializeField] fields; value may be "quoted")
        private static GameObject LoadPrefab(string file, string name)
        {
            GameObject go = new GameObject(name, true);
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal) || line.StartsWith("//", StringComparison.Ordinal))
                {
                    continue;
                }
                List<string> tokens = Tokenize(line);
                Type type = TypeFinder.Find(tokens[0]);
                if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                {
                    Debug.LogError(file + "(" + lineNo + "): '" + tokens[0] + "' is not a component type");
                    continue;
                }
                Component c;
                if (type == typeof(Transform))
                {
                    c = go.transform;
                }
                else
                {
                    c = Lifecycle.Create(type);
                    Lifecycle.Attach(go, c, false);
                }
                for (int i = 1; i < tokens.Count; i++)
                {
                    int eq = tokens[i].IndexOf('=');
                    if (eq <= 0)
                    {
                        Debug.LogError(file + "(" + lineNo + "): expected field=value, got '" + tokens[i] + "'");
                        continue;
                    }
                    SetMember(c, tokens[i].Substring(0, eq), tokens[i].Substring(eq + 1), file, lineNo);
                }
            }
            return go;
        }

        private static List<string> Tokenize(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (ch == '"')
                {
                    quoted = !quoted;
                }
                else if (ch == '\\' && quoted && i + 1 < line.Length)
                {
                    sb.Append(line[++i]);
                }
                else if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (sb.Length > 0)
                    {
                        tokens.Add(sb.ToString());
                        sb.Clear();
                    }
                }
                else
                {
                    sb.Append(ch);
                }
            }
            if (sb.Length > 0)
            {
                tokens.Add(sb.ToString());
            }
            return tokens;
        }

        private static void SetMember(object target, string member, string text, string file, int lineNo)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy;
            try
            {
                FieldInfo f = target.GetType().GetField(member, flags);
                // like Unity's serializer: non-public fields marked [SerializeField] too, declared on the type or a base
                for (Type t = target.GetType(); f == null && t != null; t = t.BaseType)
                {
                    f = t.GetField(member, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    f = f != null && f.IsDefined(typeof(SerializeField), false) ? f : null;
                }
                if (f != null)
                {
                    f.SetValue(target, Parse(text, f.FieldType));
                    return;
                }
                // Writable public properties are set too, unlike Unity's serializer, which fills
                // fields only.
                PropertyInfo p = target.GetType().GetProperty(member, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Parse(text, p.PropertyType));
                    return;
                }
                Debug.LogError(file + "(" + lineNo + "): " + target.GetType().FullName + " has no public or [SerializeField] field '" + member + "'");
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                Debug.LogError(file + "(" + lineNo + "): cannot set " + member + "=" + text + ": " + e.Message);
            }
        }

        private static object Parse(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(bool))
            {
                return text == "1" || bool.Parse(text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        // {"type":"Full.Type.Name", ...}: public fields filled by name; an IJsonAsset also reads the whole text
        private static ScriptableObject LoadScriptableObject(string file, string name)
        {
            string json = File.ReadAllText(file, Encoding.UTF8);
            ScriptableObject so;
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                JsonElement root = doc.RootElement;
                if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("type", out JsonElement typeElement))
                {
                    Debug.LogError(file + ": an asset must be a JSON object naming its \"type\"");
                    return null;
                }
                Type type = TypeFinder.Find(typeElement.GetString());
                so = type != null ? ScriptableObject.Construct(type) : null;
                if (so == null)
                {
                    Debug.LogError(file + ": unknown ScriptableObject type '" + typeElement.GetString() + "'");
                    return null;
                }
                so.name = name;
                JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
                foreach (JsonProperty prop in root.EnumerateObject())
                {
                    if (prop.Name == "type")
                    {
                        continue;
                    }
                    // Only public fields are filled from JSON here, while Unity's serializer also
                    // fills non-public fields marked [SerializeField].
                    FieldInfo f = type.GetField(prop.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
                    if (f == null || f.IsInitOnly)
                    {
                        continue;
                    }
                    try
                    {
                        f.SetValue(so, JsonSerializer.Deserialize(prop.Value.GetRawText(), f.FieldType, options));
                    }
                    catch (Exception e) when (e is JsonException || e is NotSupportedException || e is ArgumentException)
                    {
                        Debug.LogWarning(file + ": cannot read field '" + prop.Name + "': " + e.Message);
                    }
                }
            }
            IJsonAsset reader = so as IJsonAsset;
            if (reader != null)
            {
                reader.FromJson(json);
            }
            so.SendCreated();
            return so;
        }
    }

    internal static class TypeFinder
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static bool s_LoadedReferences;

        internal static Type Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out Type cached))
                {
                    return cached;
                }
                Type found = Search(name);
                if (found == null && !s_LoadedReferences)
                {
                    s_LoadedReferences = true;
                    LoadReferences(Assembly.GetEntryAssembly(), new HashSet<string>());
                    found = Search(name);
                }
                if (found != null)
                {
                    s_Types[name] = found;
                }
                return found;
            }
        }

        private static Type Search(string name)
        {
            Type t = Type.GetType(name, false);
            if (t != null)
            {
                return t;
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name, false);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        private static void LoadReferences(Assembly assembly, HashSet<string> seen)
        {
            if (assembly == null)
            {
                return;
            }
            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                if (!seen.Add(reference.FullName))
                {
                    continue;
                }
                try
                {
                    LoadReferences(Assembly.Load(reference), seen);
                }
                catch (Exception)
                {
                    // a reference that cannot be loaded holds no prefab types
                }
            }
        }
    }
}
