// Stand-in for the Unity engine's Resources and asset types: files under Resources load as TextAsset, a scene's file lays out its placeholder, anything else loads as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        [NonSerialized]
        Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        internal Material()
        {
        }

        public void SetFloat(string name, float value) => properties[name] = value;
        internal override Object CloneAsset() => new Material(this);
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var cached) && !Object.IsNull(cached))
                return cached;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var file = FindFile(path);
            Object result;
            // Unity returns null when no asset of the requested type is at the path; apart from
            // TextAsset, this stub builds a blank placeholder instead, and caches it under the
            // same path and type like a real asset.
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                result = new TextAsset(File.ReadAllBytes(file)) { name = name };
            else if (type == typeof(TextAsset))
                result = null;
            else
                result = Placeholders.Build(type, name, file == null ? null : File.ReadAllText(file));
            cache[(path, type)] = result;
            return result;
        }

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            var name = Path.GetFileName(full);
            string loose = null;
            foreach (var file in Directory.GetFiles(dir))
            {
                var stem = Path.GetFileNameWithoutExtension(file);
                if (stem == name || Path.GetFileName(file) == name)
                    return file;
                if (loose == null && string.Equals(stem, name, StringComparison.OrdinalIgnoreCase))
                    loose = file;
            }
            return loose;
        }
    }

    public static partial class Engine
    {
        // Builds a scene by name as Unity would load it: a blank placeholder of T, placed in the scene as a root object named name and woken.
        public static T LoadSceneObject<T>(string name) where T : Object
        {
            var obj = Placeholders.Build(typeof(T), name);
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
                MakeScene(go, null, false);
            return (T)obj;
        }
    }
}
