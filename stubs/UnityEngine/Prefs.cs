// Stand-in for the Unity engine's PlayerPrefs (a JSON file under persistentDataPath) and JsonUtility (System.Text.Json over fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        internal static void ClearCache()
        {
            store = null;
            loadedFrom = null;
        }

        static Store Data
        {
            get
            {
                var path = FilePath;
                if (store == null || loadedFrom != path)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                    loadedFrom = path;
                }
                return store;
            }
        }

        public static void Save()
        {
            var data = Data;
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(data));
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Unity keeps PlayerPrefs changes in memory and writes them to disk on Save or when the
        /// application quits; both setters here call Save, so every change is written to the file
        /// straight away.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            DeleteFromAll(key);
            Data.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            DeleteFromAll(key);
            Data.strings[key] = value ?? "";
            Save();
        }

        static void DeleteFromAll(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions compact = Options(false);
        static JsonSerializerOptions pretty = Options(true);

        // Unity stores public fields and [SerializeField] ones, never properties.
        static JsonSerializerOptions Options(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object)
                    return;
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                {
                    var p = info.Properties[i];
                    if (!(p.AttributeProvider is FieldInfo f) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                        info.Properties.RemoveAt(i);
                }
                for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(SerializeField)))
                            continue;
                        var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        p.Get = f.GetValue;
                        p.Set = f.SetValue;
                        info.Properties.Add(p);
                    }
                }
            });
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                TypeInfoResolver = resolver,
                NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null)
                return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            return JsonSerializer.Deserialize(json, type, compact);
        }
    }
}
