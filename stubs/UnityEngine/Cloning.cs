// Stand-in for the Unity engine's serialization at work: Instantiate's copies and the blank placeholders of missing assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Serialized
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        // The fields Unity would serialize: public or [SerializeField], of a type it can store.
        // Engine components keep all their state except what is marked [NonSerialized].
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var found))
                return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                        continue;
                    if (IsEngine(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))
                        list.Add(f);
                }
            }
            found = list.ToArray();
            cache[type] = found;
            return found;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsElement(t.GetGenericArguments()[0]);
            if (IsEngine(t))
                return t.IsValueType;
            return IsPlainSerializable(t);
        }

        static bool IsElement(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);

        internal static bool IsPlainSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !IsEngine(t);
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.CloneAsset();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool was = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            GameObject clone;
            try
            {
                clone = CopyTree(source, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, pair.Value, map);
                }
            }
            finally
            {
                Engine.BuildingAsset = was;
            }
            clone.name = source.name + "(Clone)";
            var st = source.transform;
            if (parent == null && !position.HasValue && st.parentTransform != null)
            {
                clone.transform.localPosition = st.position;
                clone.transform.localRotation = st.rotation;
                clone.transform.localScale = st.lossyScale;
            }
            if (was)
            {
                if (parent != null)
                    clone.transform.SetParentCore(parent, worldPositionStays);
            }
            else
            {
                Engine.MakeScene(clone, parent, worldPositionStays, position, rotation);
            }
            return original is Component ? map[original] : clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.SetActiveRaw(src.activeSelf);
            go.tag = src.tag;
            go.layer = src.layer;
            Transform st = src.transform, t = go.transform;
            if (st is RectTransform srt)
                Engine.UseRectTransform(go).CopyRect(srt);
            t = go.transform;
            t.localPos = st.localPos;
            t.localRot = st.localRot;
            t.localScl = st.localScl;
            map[src] = go;
            map[st] = t;
            for (int i = 1; i < src.components.Count; i++)
            {
                var c = src.components[i];
                if (c.destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in st.children)
            {
                var cc = CopyTree(child.gameObject, map).transform;
                cc.parentTransform = t;
                t.children.Add(cc);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb)
                ((Behaviour)dst).enabled = sb.enabled;
            foreach (var f in Serialized.Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case UnityEventBase _:
                    // Each UnityEvent field gets a new, empty event of the same type, so the copy
                    // loses its persistent listeners, whereas Unity's Instantiate carries the
                    // serialized persistent listeners over to the copy.
                    return Activator.CreateInstance(value.GetType(), true);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        copy.Add(CopyValue(item, map, depth));
                    return copy;
            }
            var type = value.GetType();
            // Past ten levels of nesting, the copy keeps the very instance the original holds, so
            // the two share it, whereas Unity's Instantiate gives the copy its own instances of
            // plain serializable classes.
            if (type.IsValueType || depth >= 10 || !Serialized.IsPlainSerializable(type))
                return value;
            var inst = Activator.CreateInstance(type, true);
            foreach (var f in Serialized.Fields(type))
                f.SetValue(inst, CopyValue(f.GetValue(value), map, depth + 1));
            return inst;
        }
    }

    internal static class Placeholders
    {
        const int MaxDepth = 6;

        // layout: a scene's file under Resources, naming for array fields of its root component the
        // component type of each element, which is made as a blank child object in that order.
        internal static Object Build(Type type, string name, string layout = null)
        {
            bool was = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                if (type == typeof(GameObject) || type == typeof(Object))
                    return new GameObject(name);
                if (typeof(Component).IsAssignableFrom(type))
                {
                    var go = new GameObject(name);
                    var c = AddBlank(go, type);
                    if (c != null)
                        Fill(c, go, new HashSet<Type> { type }, 1);
                    if (c != null && layout != null)
                        Lay(c, layout);
                    return c;
                }
                return BlankAsset(type, name, null, new HashSet<Type> { type }, 1);
            }
            finally
            {
                Engine.BuildingAsset = was;
            }
        }

        static void Lay(Component root, string layout)
        {
            foreach (var field in System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string[]>>(layout))
            {
                var f = root.GetType().GetField(field.Key);
                var items = Array.CreateInstance(f.FieldType.GetElementType(), field.Value.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    var t = root.GetType().Assembly.GetType(field.Value[i]);
                    items.SetValue(Blank(t, t.Name, root.gameObject, new HashSet<Type> { root.GetType() }, 1), i);
                }
                f.SetValue(root, items);
            }
        }

        static Component AddBlank(GameObject go, Type type)
        {
            if (type == typeof(RectTransform))
                return Engine.UseRectTransform(go);
            if (type == typeof(Transform))
                return go.transform;
            if (type.IsAbstract)
                return null;
            var c = go.AddComponent(type);
            if (c is Selectable s && go.GetComponent<Graphic>() == null)
                s.targetGraphic = go.AddComponent<Image>();
            return c;
        }

        static Object BlankAsset(Type type, string name, GameObject owner, HashSet<Type> path, int depth)
        {
            if (type.IsAbstract || type == typeof(Object))
                return null;
            var asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            if (asset is ScriptableObject && depth < MaxDepth)
                Fill(asset, owner, path, depth);
            return asset;
        }

        static void Fill(object target, GameObject owner, HashSet<Type> path, int depth)
        {
            foreach (var f in Serialized.Fields(target.GetType()))
            {
                if (Serialized.IsEngine(f.DeclaringType))
                    continue;
                var ft = f.FieldType;
                var current = f.GetValue(target);
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    // A null object reference is filled here with a blank asset or a blank child
                    // object named after the field, whereas Unity leaves an unassigned reference
                    // null.
                    if (Object.IsNull((Object)current))
                        f.SetValue(target, Blank(ft, f.Name, owner, path, depth));
                }
                else if (current != null)
                {
                    continue;
                }
                else if (ft.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (ft == typeof(string) || ft.IsValueType)
                {
                    continue;
                }
                else if (!ft.IsAbstract && (typeof(IList).IsAssignableFrom(ft) || typeof(UnityEventBase).IsAssignableFrom(ft)))
                {
                    f.SetValue(target, Activator.CreateInstance(ft, true));
                }
                else if (Serialized.IsPlainSerializable(ft) && !path.Contains(ft) && depth < MaxDepth)
                {
                    var inst = Activator.CreateInstance(ft, true);
                    path.Add(ft);
                    Fill(inst, owner, path, depth + 1);
                    path.Remove(ft);
                    f.SetValue(target, inst);
                }
            }
        }

        static Object Blank(Type type, string name, GameObject owner, HashSet<Type> path, int depth)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
                return BlankAsset(type, name, owner, path, depth + 1);
            if (owner == null || (type.IsAbstract && type != typeof(Component)))
                return null;
            var child = new GameObject(name);
            if (owner.transform is RectTransform)
                Engine.UseRectTransform(child);
            child.transform.SetParentCore(owner.transform, false);
            if (type == typeof(GameObject))
                return child;
            if (type == typeof(Transform) || type == typeof(Component))
                return child.transform;
            if (type == typeof(RectTransform))
                return Engine.UseRectTransform(child);
            var c = AddBlank(child, type);
            if (c != null && !path.Contains(type) && depth < MaxDepth)
            {
                path.Add(type);
                Fill(c, child, path, depth + 1);
                path.Remove(type);
            }
            return c;
        }
    }
}
