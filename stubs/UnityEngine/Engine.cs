// Stand-in for the Unity engine: the object lists, messages and frame loop behind GameObject and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Pending { internal MonoBehaviour owner; internal string method; internal float at, rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Tuple<Object, float>> delayedDestroys = new List<Tuple<Object, float>>();

        static bool quitSent;

        internal static IEnumerable<GameObject> Roots() { return objects.Where(g => g.transform.parent == null); }

        internal static void Clear()
        {
            foreach (var g in Roots().ToArray()) g.DestroyNow();
            quitSent = false;
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); operations.Clear(); destroyQueue.Clear(); delayedDestroys.Clear();
        }

        // ---- lifecycle messages ----
        // The script types whose Awake is running.
        internal static readonly List<Type> awaking = new List<Type>();

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken) return;
            mb.awoken = true;
            behaviours.Add(mb);
            awaking.Add(mb.GetType());
            try { Messages.Invoke(mb, "Awake"); } finally { awaking.Remove(mb.GetType()); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Messages.Invoke(mb, "OnEnable");
        }
        internal static void Enable(Behaviour b) { if (b is MonoBehaviour mb) { if (!mb.awoken) Awaken(mb); else Messages.Invoke(mb, "OnEnable"); } }
        internal static void Disable(Behaviour b) { if (b is MonoBehaviour mb && mb.awoken) Messages.Invoke(mb, "OnDisable"); }
        internal static void Destroyed(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            StopCoroutines(mb);
            invokes.RemoveAll(p => p.owner == mb);
            if (mb.awoken) Messages.Invoke(mb, "OnDestroy");
            behaviours.Remove(mb);
        }
        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var c in coroutines.Where(c => c.owner == mb).ToArray()) c.Stop(); }

        // Walks the objects under go whose activeInHierarchy just turned to 'on'.
        internal static void ActiveChanged(GameObject go, bool on)
        {
            if (go.isAsset) return;
            foreach (var c in go.components.ToArray())
            {
                if (go.activeInHierarchy != on) return;  // a message turned it back
                if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                if (on) { if (!mb.awoken) Awaken(mb); else if (mb.enabled) Messages.Invoke(mb, "OnEnable"); }
                else { if (mb.enabled && mb.awoken) Messages.Invoke(mb, "OnDisable"); StopCoroutines(mb); }
            }
            foreach (var child in go.transform.children.ToArray()) if (child.gameObject.selfActive) ActiveChanged(child.gameObject, on);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Stop(); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.Stop();
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                co.yieldFrame = Time.frameCount;
                if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.done) return false;
            if (co.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.yieldFrame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame) { foreach (var co in coroutines.ToArray()) if (Ready(co, endOfFrame)) Advance(co); }

        // ---- the frame ----
        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToArray()) if (mb.started && Runs(mb)) Messages.Invoke(mb, message);
        }

        internal static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            foreach (var d in delayedDestroys.Where(d => d.Item2 <= Time.time).ToArray()) { delayedDestroys.Remove(d); Object.Destroy(d.Item1); }
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    if (Messages.Invoke(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            // FixedUpdate and the physics step run exactly once per frame here, whatever the frame
            // time. Unity runs them zero or more times per frame on its fixed timestep.
            Each("FixedUpdate");
            Physics.Step();
            Each("Update");
            foreach (var p in invokes.Where(p => p.at <= Time.time).ToArray())
            {
                if (!invokes.Contains(p)) continue;  // cancelled by an earlier one
                if (p.rate > 0f) p.at += p.rate; else invokes.Remove(p);
                if (!p.owner.destroyed) Messages.Invoke(p.owner, p.method);
            }
            foreach (var op in operations.ToArray())
            {
                try { if (!op.Poll()) continue; }
                catch (Exception e) { Debug.LogException(e); }
                operations.Remove(op);
            }
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            var dead = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in dead) o.DestroyNow();
            if (StandInPlayer.QuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (var mb in behaviours.ToArray()) if (!mb.destroyed) Messages.Invoke(mb, "OnApplicationQuit");
            }
        }
    }

    // Calls script methods by name, as Unity sends its messages.
    internal static class Messages
    {
        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> cache = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (!cache.TryGetValue(key, out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                cache[key] = found = list.ToArray();
            }
            return found;
        }

        // Calls the method with no parameters, or when a value is given one taking it (else one with none); logs what it throws, as Unity does.
        internal static object Invoke(object target, string name, object value = null, bool withValue = false)
        {
            var ms = Find(target.GetType(), name);
            var m = (withValue ? ms.FirstOrDefault(x => x.GetParameters().Length == 1) : null) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value ?? (m.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m.GetParameters()[0].ParameterType) : null) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool Call(MonoBehaviour target, string name, object value, bool withValue)
        {
            if (Find(target.GetType(), name).Length == 0) return false;
            Invoke(target, name, value, withValue);
            return true;
        }
    }
}
