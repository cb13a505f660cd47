// Stand-in for Unity's Resources, TextAsset and PlayerPrefs. Resources.Load reads the game's
// Resources folder beside the program: views (.prefab, see View), text assets, ScriptableObjects
// as JSON (.asset); art loads as a blank placeholder named after its path. PlayerPrefs is a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data;
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExtensions = { ".txt", ".bytes", ".csv", ".json" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            var key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out var found) && found) return found;
            return cache[key] = Read(path, type);
        }

        static Object Read(string path, Type type)
        {
            var file = Path.Combine(Root, path);
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
                return View.Template(File.ReadAllText(file + ".prefab"), Path.GetFileName(path));
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in textExtensions)
                    if (File.Exists(file + ext))
                        return new TextAsset { name = Path.GetFileName(path), data = File.ReadAllBytes(file + ext) };
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file + ".asset")) return null;
                var so = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file + ".asset"), type);
                so.name = Path.GetFileName(path);
                return so;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || typeof(Component).IsAssignableFrom(type)) return null;
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = path;
            return art;
        }

        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                return values;
            }
        }
        /// <summary>Forgets what was read, so that the file is read again (a new start of the player).</summary>
        public static void Reload() { values = null; }

        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static string GetString(string key, string def = "") { return Values.TryGetValue(key, out var v) ? Convert.ToString(v) : def; }
        public static float GetFloat(string key, float def = 0) { return Values.TryGetValue(key, out var v) ? Convert.ToSingle(v) : def; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
    }
}
