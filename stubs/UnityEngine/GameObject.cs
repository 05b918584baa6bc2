// Stand-in for the Unity engine: a game object with its components and its Transform, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, keptOnLoad;
        internal bool isAsset;      // a loaded prefab: outside the scene, no messages
        internal bool placeholder;  // a blank stand-in for a missing prefab (see Transform.Find, GetComponent)
        internal Type[] lacking = Type.EmptyTypes;  // scripts that the missing prefab's part holds none of (StandInPlayer.HoldsNone)
        Transform tf;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, components) { }
        internal GameObject(string name, bool asset, params Type[] types)
        {
            this.name = name;
            isAsset = asset;
            tf = types.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform();
            Attach(tf);
            if (!asset) { Engine.objects.Add(this); scene = SceneManager.SceneForNewObject(); }
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tf; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Scene scene { get; internal set; }
        public bool activeSelf { get { return selfActive; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }  // Unity's old name
        public bool activeInHierarchy { get { return selfActive && !destroyed && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }

        // Replaces the plain Transform by a RectTransform, keeping place, parent and children.
        internal void UseRectTransform()
        {
            if (tf is RectTransform) return;
            var rt = new RectTransform();
            rt.TakeOver(tf);
            components[components.IndexOf(tf)] = rt;
            rt.go = this;
            tf.destroyed = true;
            tf = rt;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) { if (type == typeof(RectTransform)) UseRectTransform(); return tf; }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (placeholder && c is MonoBehaviour) WireBlanks(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (!isAsset && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        // A script on a placeholder gets, for each null serialized field of an object type, a blank child named like the field,
        // as the missing prefab would have wired it (one level: the children's own scripts are not wired). A field hidden from
        // the inspector, or one that the script's own code stores into, is one no prefab sets: the script fills it itself.
        static bool wiring;
        void WireBlanks(Component c)
        {
            if (wiring) return;
            wiring = true;
            try
            {
                for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsDefined(typeof(HideInInspector), false) && f.GetValue(c) == null && !SetByCode(f)
                            && (f.FieldType == typeof(GameObject) || (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)))
                        {
                            var child = tf.Find(f.Name).gameObject;
                            f.SetValue(c, f.FieldType == typeof(GameObject) ? child : child.GetComponent(f.FieldType));
                        }
            }
            finally { wiring = false; }
        }

        // Whether the script's own code stores into the field (an stfld of its token in one of its methods).
        static bool SetByCode(System.Reflection.FieldInfo f)
        {
            var store = new byte[] { 0x7D }.Concat(BitConverter.GetBytes(f.MetadataToken)).ToArray();
            foreach (var m in f.DeclaringType.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                var il = m.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
                for (int i = 0; i + store.Length <= il.Length; i++) if (il.AsSpan(i, store.Length).SequenceEqual(store)) return true;
            }
            return false;
        }

        // In a placeholder tree a component that isn't there is added on first ask (but a widget is one kind: a button is no input field,
        // and a script waking up that asks for its own kind, as of a label it takes from a pool, finds none there; nor does a script
        // that the start says the part holds none of).
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            if (placeholder && typeof(UI.Selectable).IsAssignableFrom(type) && components.Any(c => c is UI.Selectable && !c.destroyed)) return null;
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !Engine.awaking.Contains(type) && !lacking.Contains(type)) return AddComponent(type);
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in tf.children) { c = child.gameObject.GetComponentInChildren(type, includeInactive); if (c != null) return c; }
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents(type));
            foreach (var child in tf.children.ToArray()) child.gameObject.CollectInChildren(type, includeInactive, list);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        Component GetComponentInParent(Type type)
        {
            for (var t = tf; t != null; t = t.parent) { var c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null; if (c != null) return c; }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = tf; t != null; t = t.parent) if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray()) got |= Messages.Call(c, methodName, value, value != null);
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Active objects only, by name or by a/b/c path from a root, as Unity does.
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                string first = cut < 0 ? path : path.Substring(0, cut);
                foreach (var root in Engine.Roots().Where(r => r.name == first))
                {
                    var t = cut < 0 ? root.transform : root.transform.Find(path.Substring(cut + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            bool was = activeInHierarchy && !isAsset;
            selfActive = false;  // as Unity does: the whole tree is disabled first (OnDisable), then destroyed (OnDestroy)
            if (was) Engine.ActiveChanged(this, false);
            foreach (var child in tf.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.DestroyNow();
            tf.SetParent(null, false);
            destroyed = tf.destroyed = true;
            Engine.objects.Remove(this);
        }
    }
}
