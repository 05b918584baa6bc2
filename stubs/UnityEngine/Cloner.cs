// Stand-in for the Unity engine: Instantiate's copy of an object tree and of its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (src == null)
            {
                Object asset;
                if (original is ScriptableObject) { asset = (Object)Activator.CreateInstance(original.GetType(), true); CopyFields(original, asset, map); }
                else asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            copy.transform.SetParent(parent, worldStays);
            if (place != null) { copy.transform.position = place.Item1; copy.transform.rotation = place.Item2; }
            if (parent == null || !parent.gameObject.isAsset)
            {
                foreach (var o in map.Keys) if (map[o] is GameObject g) { g.isAsset = false; g.scene = SceneManagement.SceneManager.SceneForNewObject(); Engine.objects.Add(g); }
                if (copy.activeInHierarchy) Engine.ActiveChanged(copy, true);
            }
            return original is Component oc ? map[oc] : copy;
        }

        // The copy stays an asset (no messages) until it is complete.
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, true, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { selfActive = src.selfActive, layer = src.layer, tag = src.tag, placeholder = src.placeholder, lacking = src.lacking, hideFlags = src.hideFlags };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyPlace(src.transform);
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) { var cc = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(cc); map[c] = cc; }
            foreach (var child in src.transform.children)
            {
                var t = CopyTree(child.gameObject, map).transform;
                t.parentT = g.transform;
                g.transform.children.Add(t);
            }
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(ScriptableObject) };
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Unity's rule for scripts: public or [SerializeField] fields, not [NonSerialized] or readonly; an engine component keeps all its state.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(Fields))
                {
                    if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    if (CloneValue(f.GetValue(src), map, depth, out var v)) f.SetValue(dst, v);
                }
            }
        }

        // False when Unity would not serialize the value: the copy keeps what its constructor made.
        static bool CloneValue(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            switch (v)
            {
                // A null field stays null here, while Unity's serializer gives a field of a
                // [Serializable] class a new empty instance in the copy.
                case null: return true;
                case Object o: result = map.TryGetValue(o, out var m) ? m : o; return true;
                case UnityEventBase e: result = e.Fresh(); return true;
                case string _: return true;
                case Delegate _: return false;
            }
            var type = v.GetType();
            // Every value type is copied whole, while Unity leaves a field of a struct type
            // without [Serializable] at its default in the copy.
            if (type.IsValueType) return true;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (CloneValue(a.GetValue(i), map, depth, out var e)) arr.SetValue(e, i);
                result = arr;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) if (CloneValue(item, map, depth, out var e)) list.Add(e);
                result = list;
                return true;
            }
            // Serializable classes past a nesting depth of 7 are left as the constructor made
            // them, where Unity's serializer allows ten levels.
            if (!type.IsDefined(typeof(SerializableAttribute), false) || (type.Namespace ?? "").StartsWith("System") || depth > 7) return false;
            result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, result, map, depth + 1);
            return true;
        }
    }
}
