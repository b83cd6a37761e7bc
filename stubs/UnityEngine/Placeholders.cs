// Stand-in for what a Unity scene and its prefabs would have filled in: blank placeholders for the serialized fields
// of scene components, shaped by the plain description file EngineLoop.AssetsPath/Placeholders.txt (format at its top).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 4;

        class CompSpec
        {
            public string Type;
            public List<KeyValuePair<string, string>> Values = new List<KeyValuePair<string, string>>();
        }

        class ChildSpec
        {
            public string Path;
            public List<CompSpec> Comps = new List<CompSpec>();
        }

        class Desc
        {
            public bool Prefab, Root, Inactive;
            public string Inside, Tag;
            public int? Count, Layer;
            public List<CompSpec> Adds = new List<CompSpec>();
            public List<ChildSpec> Children = new List<ChildSpec>();
            public List<string> Uses = new List<string>();

            /// <summary>This description on top of another (flags or'ed, own values first, lists appended).</summary>
            public Desc Over(Desc b)
            {
                var m = new Desc
                {
                    Prefab = Prefab || b.Prefab, Root = Root || b.Root, Inactive = Inactive || b.Inactive,
                    Inside = Inside ?? b.Inside, Tag = Tag ?? b.Tag, Count = Count ?? b.Count, Layer = Layer ?? b.Layer,
                };
                m.Adds.AddRange(b.Adds.Concat(Adds));
                m.Children.AddRange(b.Children.Concat(Children));
                return m;
            }
        }

        static Dictionary<string, Desc> descs;
        static string loadedFrom;
        static readonly HashSet<Component> filled = new HashSet<Component>();

        internal static void Reset()
        {
            filled.Clear();
            descs = null;
        }

        // ---- entry ---------------------------------------------------------------------------------------------

        internal static Component AddSceneComponent(GameObject go, Type type)
        {
            Component c = go.AddComponentDeferred(type);
            Desc own = Lookup(type, null);
            if (own != null) Apply(go, own, 0);
            Fill(c, 0);
            return c;
        }

        static void Fill(Component c, int depth)
        {
            if (!(c is MonoBehaviour) || depth > MaxDepth || !filled.Add(c)) return;
            Type type = c.GetType();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // Fields marked HideInInspector are skipped here and left null, though Unity
                    // still serializes them and fills them from the scene.
                    if (f.IsInitOnly || f.IsLiteral || f.GetCustomAttribute<NonSerializedAttribute>() != null || f.GetCustomAttribute<HideInInspector>() != null) continue;
                    if (f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    Desc d = Lookup(type, f.Name);
                    if (ft.IsArray)
                    {
                        Type et = ft.GetElementType();
                        if (!Fillable(et)) continue;
                        int n = d?.Count ?? 1;
                        Array arr = Array.CreateInstance(et, n);
                        for (int i = 0; i < n; i++) arr.SetValue(Make(et, f.Name, d, c, depth), i);
                        f.SetValue(c, arr);
                    }
                    else if (Fillable(ft))
                        f.SetValue(c, Make(ft, f.Name, d, c, depth));
                }
            }
        }

        static bool IsAsset(Type t) => t == typeof(Sprite) || t == typeof(Font) || t == typeof(Texture2D) || t == typeof(AudioClip);

        static bool Fillable(Type t) =>
            IsAsset(t) || t == typeof(GameObject) ||
            (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));

        static object Make(Type ft, string name, Desc d, Component owner, int depth)
        {
            if (IsAsset(ft)) return NewAsset(ft, name);
            GameObject obj = MakeObject(name, d, owner.gameObject, depth);
            if (ft == typeof(GameObject)) return obj;
            if (ft == typeof(RectTransform)) return obj.MakeRectTransform();
            if (ft == typeof(Transform)) return obj.transform;
            Component comp = obj.GetComponent(ft) ?? obj.AddComponentDeferred(ft);
            Fill(comp, depth + 1);
            return comp;
        }

        static Object NewAsset(Type t, string name)
        {
            var a = (Object)Activator.CreateInstance(t, true);
            a.objectName = name;
            return a;
        }

        static GameObject MakeObject(string name, Desc d, GameObject owner, int depth)
        {
            bool prefab = (d != null && d.Prefab) || owner.isPrefab;
            var obj = new GameObject(name, prefab);
            if (d == null || (!d.Prefab && !d.Root))
            {
                Transform parent = owner.transform;
                if (d?.Inside != null)
                {
                    var mid = new GameObject(d.Inside, owner.isPrefab);
                    mid.transform.SetParentRaw(parent);
                    parent = mid.transform;
                }
                obj.transform.SetParentRaw(parent);
            }
            if (d != null) Apply(obj, d, depth);
            return obj;
        }

        static void Apply(GameObject obj, Desc d, int depth)
        {
            if (d.Tag != null) obj.tag = d.Tag;
            if (d.Layer.HasValue) obj.layer = d.Layer.Value;
            if (d.Inactive) obj.activeSelfValue = false;
            foreach (CompSpec s in d.Adds) AddSpec(obj, s, depth);
            foreach (ChildSpec cs in d.Children)
            {
                Transform t = obj.transform;
                foreach (string part in cs.Path.Split('/').Select(p => p.Trim()).Where(p => p.Length > 0))
                {
                    if (part == "..") { t = t.parentValue ?? t; continue; }
                    Transform next = t.children.FirstOrDefault(x => x.gameObject.objectName == part);
                    if (next == null)
                    {
                        var g = new GameObject(part, t.gameObject.isPrefab);
                        g.transform.SetParentRaw(t);
                        next = g.transform;
                    }
                    t = next;
                }
                foreach (CompSpec s in cs.Comps) AddSpec(t.gameObject, s, depth);
            }
        }

        static void AddSpec(GameObject obj, CompSpec s, int depth)
        {
            Type ct = ResolveType(s.Type) ?? throw new InvalidOperationException("Placeholders.txt: unknown component type " + s.Type);
            Component comp = ct == typeof(Transform) ? obj.transform : ct == typeof(RectTransform) ? obj.MakeRectTransform() : obj.AddComponentDeferred(ct);
            foreach (var kv in s.Values) SetMember(comp, kv.Key, kv.Value);
            Fill(comp, depth + 1);
        }

        // ---- values --------------------------------------------------------------------------------------------

        static void SetMember(object target, string member, string text)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null) { f.SetValue(target, Parse(f.FieldType, text)); return; }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite) { p.SetValue(target, Parse(p.PropertyType, text)); return; }
            }
            throw new InvalidOperationException("Placeholders.txt: " + target.GetType().Name + " has no member " + member);
        }

        static object Parse(Type t, string s)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            if (t == typeof(string)) return s;
            if (t == typeof(bool)) return bool.Parse(s);
            if (t == typeof(int)) return int.Parse(s, ci);
            if (t == typeof(float)) return float.Parse(s, ci);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(Vector3) || t == typeof(Vector2))
            {
                float[] v = s.Split(',').Select(x => float.Parse(x, ci)).ToArray();
                return t == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
            }
            if (IsAsset(t)) return NewAsset(t, s);
            throw new InvalidOperationException("Placeholders.txt: cannot set a value of type " + t.Name);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>A component type by full name or simple name: the engine stand-in first, then the game.</summary>
        static Type ResolveType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            Assembly own = typeof(Placeholders).Assembly;
            found = FindIn(own, name);
            if (found == null)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if (a != own && (found = FindIn(a, name)) != null) break;
            types[name] = found;
            return found;
        }

        static Type FindIn(Assembly a, string name)
        {
            Type[] all;
            try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
            return all.FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && (x.FullName == name || x.Name == name));
        }

        // ---- the description file ------------------------------------------------------------------------------

        /// <summary>"Class" for the class itself; for a field "Class.Field" on top of "Class.*" (the class, then its
        /// base classes; simple or full name). Each with its "use" lines resolved.</summary>
        static Desc Lookup(Type type, string field)
        {
            var all = Descs();
            Desc found = null, wild = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (string n in new[] { t.Name, t.FullName })
                {
                    string key = field == null ? n : n + "." + field;
                    if (found == null && all.ContainsKey(key)) found = Resolve(key, 0);
                    if (field != null && wild == null && all.ContainsKey(n + ".*")) wild = Resolve(n + ".*", 0);
                }
            if (found != null && wild != null) return found.Over(wild);
            return found ?? wild;
        }

        static Desc Resolve(string key, int depth)
        {
            if (depth > 8 || !Descs().TryGetValue(key, out Desc d))
                throw new InvalidOperationException("Placeholders.txt: no block [" + key + "] (or \"use\" loops)");
            Desc r = d;
            foreach (string u in d.Uses) r = r.Over(Resolve(u, depth + 1));
            return r;
        }

        static Dictionary<string, Desc> Descs()
        {
            string file = Path.Combine(EngineLoop.AssetsPath, "Placeholders.txt");
            if (descs != null && loadedFrom == file) return descs;
            descs = new Dictionary<string, Desc>();
            loadedFrom = file;
            if (!File.Exists(file)) return descs;
            Desc cur = null;
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string key = line.Substring(1, line.Length - 2).Trim();
                    if (!descs.TryGetValue(key, out cur)) descs[key] = cur = new Desc();
                    continue;
                }
                if (cur == null) throw new InvalidOperationException("Placeholders.txt:" + lineNo + ": a line before the first [header]");
                string word = line.Split(' ')[0];
                string rest = line.Substring(word.Length).Trim();
                switch (word)
                {
                    case "prefab": cur.Prefab = true; break;
                    case "root": cur.Root = true; break;
                    case "inactive": cur.Inactive = true; break;
                    case "inside": cur.Inside = rest; break;
                    case "tag": cur.Tag = rest; break;
                    case "layer": cur.Layer = int.Parse(rest, CultureInfo.InvariantCulture); break;
                    case "count": cur.Count = int.Parse(rest, CultureInfo.InvariantCulture); break;
                    case "use": cur.Uses.Add(rest); break;
                    case "add": cur.Adds.Add(ParseComp(rest)); break;
                    case "child":
                        string[] parts = rest.Split('|');
                        var cs = new ChildSpec { Path = parts[0].Trim() };
                        foreach (string p in parts.Skip(1)) if (p.Trim().Length > 0) cs.Comps.Add(ParseComp(p));
                        cur.Children.Add(cs);
                        break;
                    default:
                        throw new InvalidOperationException("Placeholders.txt:" + lineNo + ": unknown word " + word);
                }
            }
            return descs;
        }

        static CompSpec ParseComp(string text)
        {
            string[] tokens = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            var s = new CompSpec { Type = tokens[0] };
            foreach (string tok in tokens.Skip(1))
            {
                int eq = tok.IndexOf('=');
                s.Values.Add(new KeyValuePair<string, string>(tok.Substring(0, eq), tok.Substring(eq + 1)));
            }
            return s;
        }
    }
}
