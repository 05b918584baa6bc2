// Stand-in for the Unity engine: colliders and bodies hold their settings; there is no physics engine, so every cast and overlap finds nothing.
// Triggers alone are delivered, in their plainest form: each frame, a trigger sphere whose object meets a moving body's
// (a CharacterController's) position within its radius sends OnTriggerEnter(that collider) to its object's scripts,
// once per entry, and OnTriggerExit when it is out again.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public Collider() { all.Add(this); }
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~4;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers) { hitInfo = default(RaycastHit); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask) { return 0; }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) { return new RaycastHit[0]; }
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask) { return new RaycastHit[0]; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) { return new Collider[0]; }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers) { return new Collider[0]; }
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = DefaultRaycastLayers) { return new Collider[0]; }

        static readonly HashSet<Tuple<Collider, Collider>> inside = new HashSet<Tuple<Collider, Collider>>();

        internal static void Step()
        {
            Collider.all.RemoveAll(c => c.destroyed);
            var live = Collider.all.Where(c => c.enabled && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToArray();
            var now = new HashSet<Tuple<Collider, Collider>>();
            foreach (var trigger in live.OfType<SphereCollider>().Where(t => t.isTrigger))
                foreach (var body in live.OfType<CharacterController>())
                    if (body.gameObject != trigger.gameObject && Vector3.Distance(trigger.transform.position, body.transform.position) <= trigger.radius)
                        now.Add(Tuple.Create((Collider)trigger, (Collider)body));
            // Only the trigger's object receives the message; Unity also sends OnTriggerEnter to
            // the other collider's object, passing it the trigger.
            foreach (var pair in now.Where(p => !inside.Contains(p)).ToArray()) pair.Item1.gameObject.SendMessage("OnTriggerEnter", pair.Item2, SendMessageOptions.DontRequireReceiver);
            foreach (var pair in inside.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed).ToArray()) pair.Item1.gameObject.SendMessage("OnTriggerExit", pair.Item2, SendMessageOptions.DontRequireReceiver);
            inside.Clear();
            inside.UnionWith(now);
        }
    }

    // Unity's built-in layers, then the project's own layers (the names the code asks for) from 8 on.
    public struct LayerMask
    {
        static readonly string[] names = {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Player", "Monster", "Leader", "Npc", "SceneApha", "UIForward", "NoRender", "stone",
            "Farsprite", "KunFish", "tree", "building", "Non-Barrier", "Movie", "MapEffect", "AirWall" };

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
