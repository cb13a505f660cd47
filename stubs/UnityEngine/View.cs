// Stand-in for Unity's serialized scenes and prefabs: a plain text view, one object a line,
// two spaces of indent a level:  [!]name Component... key=value...
// '!' starts the object inactive; key=value sets that field or property on the line's first component
// that has it (then the Transform, then the GameObject). Values: numbers, true/false, "strings",
// [a,b] lists, (x,y[,z[,w]]) vectors and colours, {field:value,...} a plain object's fields (JSON, no spaces),
// @path another object of the same view, asset:path a resource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Builds objects from the view format. Not a Unity type.</summary>
    public static class View
    {
        static Dictionary<string, Type> types;

        /// <summary>Builds every root of the text in the current scene (their Awake is left to the caller).</summary>
        public static List<GameObject> Build(string text)
        {
            var made = new List<GameObject>();
            var lines = new List<KeyValuePair<GameObject, List<string>>>();
            var stack = new List<GameObject>();
            Engine.building++;
            try
            {
                foreach (var raw in text.Replace("\r", "").Split('\n'))
                {
                    var trimmed = raw.Trim();
                    if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                    int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                    var tokens = Tokens(trimmed);
                    var name = tokens[0];
                    bool inactive = name.StartsWith("!");
                    if (inactive) name = name.Substring(1);
                    var go = new GameObject(Unquote(name));
                    if (depth > stack.Count) throw new FormatException("view: bad indent at " + trimmed);
                    stack.RemoveRange(depth, stack.Count - depth);
                    if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
                    else made.Add(go);
                    stack.Add(go);
                    var sets = new List<string>();
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        if (tokens[i].Contains("=")) sets.Add(tokens[i]);
                        else if (sets.Count > 0) sets[sets.Count - 1] += " " + tokens[i];
                        else go.AddComponent(TypeOf(tokens[i]));
                    }
                    if (inactive) go.active = false;
                    lines.Add(new KeyValuePair<GameObject, List<string>>(go, sets));
                }
                foreach (var line in lines)
                    foreach (var set in line.Value) Assign(line.Key, set, made);
            }
            finally { Engine.building--; }
            return made;
        }

        /// <summary>A hidden template for Resources.Load: outside the scene, never awake.</summary>
        internal static GameObject Template(string text, string name)
        {
            var roots = Build(text);
            foreach (var r in roots) Engine.roots.Remove(r);
            return roots[0];
        }

        static List<string> Tokens(string line)
        {
            var list = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (line[i] == ' ') { i++; continue; }
                int start = i, nest = 0;
                bool quoted = false;
                for (; i < line.Length; i++)
                {
                    char c = line[i];
                    if (c == '"') quoted = !quoted;
                    else if (!quoted && (c == '[' || c == '(')) nest++;
                    else if (!quoted && (c == ']' || c == ')')) nest--;
                    else if (c == ' ' && !quoted && nest == 0) break;
                }
                list.Add(line.Substring(start, i - start));
            }
            return list;
        }
        static string Unquote(string s) { return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s; }

        static Type TypeOf(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
                    foreach (var t in all)
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) types[t.Name] = t;
                }
            }
            if (types.TryGetValue(name, out var type)) return type;
            types = null;
            throw new FormatException("view: no component type " + name);
        }

        static void Assign(GameObject go, string set, List<GameObject> roots)
        {
            int eq = set.IndexOf('=');
            string key = set.Substring(0, eq), value = set.Substring(eq + 1);
            var targets = new List<object>();
            foreach (var c in go.components) if (!(c is Transform)) targets.Add(c);
            targets.Add(go.transform);
            targets.Add(go);
            foreach (var target in targets)
                for (var t = target.GetType(); t != null; t = t.BaseType)
                {
                    var f = t.GetField(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (f != null) { f.SetValue(target, Convert(value, f.FieldType, roots)); return; }
                    var p = t.GetProperty(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, roots)); return; }
                }
            throw new FormatException("view: " + go.name + " has no " + key);
        }

        static object Convert(string value, Type type, List<GameObject> roots)
        {
            value = value.Trim();
            if (value.StartsWith("@")) return Reference(value.Substring(1), type, roots);
            if (value.StartsWith("asset:")) return Resources.Load(value.Substring(6), type);
            if (value == "null") return null;
            if (type == typeof(string) || type == typeof(object)) return Unquote(value);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(bool)) return value == "true";
            if (type.IsPrimitive) return System.Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), type);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Vector4))
            {
                var n = Array.ConvertAll(value.Trim('(', ')').Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
                float At(int i, float d) { return i < n.Length ? n[i] : d; }
                if (type == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (type == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (type == typeof(Vector4)) return new Vector4(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
                return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
            }
            if (value.StartsWith("{")) return Newtonsoft.Json.JsonConvert.DeserializeObject(value, type);
            if (value.StartsWith("["))
            {
                var items = Tokens(value.Substring(1, value.Length - 2).Replace(",", " "));
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in items) list.Add(Convert(item, element, roots));
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            throw new FormatException("view: cannot read " + value + " as " + type.Name);
        }

        static object Reference(string path, Type type, List<GameObject> roots)
        {
            GameObject found = null;
            var all = new List<GameObject>();
            foreach (var r in roots) foreach (var t in r.GetComponentsInChildren<Transform>(true)) all.Add(t.gameObject);
            foreach (var go in all)
                if (("/" + Engine.PathOf(go)).EndsWith("/" + path)) { found = go; break; }
            if (found == null) found = GameObject.Find(path);
            if (found == null) throw new FormatException("view: no object " + path);
            if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object)) return found;
            return found.GetComponent(type);
        }
    }
}
