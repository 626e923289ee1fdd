// Stand-in for the Unity engine (UnityEngine.Resources): assets are JSON files under <AppContext.BaseDirectory>/Resources/.
// A file's top-level "$type" names the asset type; fields (public or [SerializeField]) are filled by name. A string
// given for a Sprite, Texture2D or AudioClip becomes a blank placeholder of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            var found = new List<T>();
            foreach (string file in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("$type", out JsonElement t)
                    && t.ValueKind == JsonValueKind.String && t.GetString() == typeof(T).Name)
                    found.Add(Named((T)Read(doc.RootElement, typeof(T)), file));
            }
            return found.ToArray();
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path + ".json");
            if (File.Exists(file))
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                // The file's "$type" is not checked, so any JSON file at the path is read as T,
                // whereas Unity's Load<T> gives null when the asset there is of another type.
                return Named((T)Read(doc.RootElement, typeof(T)), file);
            }
            // Unity returns null when no asset exists at the path; here a missing Sprite,
            // Texture2D or AudioClip becomes a blank placeholder, and other types still give null.
            return (T)Placeholder(typeof(T), Path.GetFileName(path));
        }

        private static T Named<T>(T asset, string file) where T : Object
        {
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        // A blank Sprite, Texture2D or AudioClip of that name; null for any other type.
        internal static Object Placeholder(Type t, string name) =>
            t == typeof(Sprite) ? Sprite.Placeholder(name) : t == typeof(Texture2D) ? Texture2D.Placeholder(name)
            : t == typeof(AudioClip) ? AudioClip.Placeholder(name) : null;

        private static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(e.GetDouble(), t);
            if (e.ValueKind == JsonValueKind.String && Placeholder(t, e.GetString()) is Object asset) return asset;
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) a.SetValue(Read(item, t.GetElementType()), i++);
                return a;
            }
            object o = Activator.CreateInstance(t, true);
            if (o is IList list && t.IsGenericType)
            {
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item, t.GetGenericArguments()[0]));
                return o;
            }
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = Serialized.Field(t, p.Name);
                if (f != null) f.SetValue(o, Read(p.Value, f.FieldType));
            }
            return o;
        }
    }
}
