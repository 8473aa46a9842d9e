// Stand-in for UnityEngine's physics queries and step, written from src/'s callers. Plain: every
// collider counts as its world axis-aligned box (PhysicsBodies.cs); rays, overlaps and sweeps test those boxes; each
// fixed step moves the rigidbodies simply and sends the trigger and collision messages of the pairs of boxes that
// overlap or touch. Gravity comes from the game's physics settings file (src/ProjectSettings/DynamicsManager.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using static UnityEngine.CoreMath;
using static UnityEngine.PhysicsMath;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class PhysicMaterial : Object { }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    // What a receiver of OnCollisionEnter/Stay/Exit is told about the other side.
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }

    // What a CharacterController's object is told in OnControllerColliderHit.
    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public Vector3 moveDirection;
        public float moveLength;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        /// <summary>Set from the physics settings file (LoadSettings).</summary>
        public static Vector3 gravity;

        static readonly HashSet<long> ignoredLayers = new HashSet<long>();
        static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();

        // The step runs in every fixed step of the engine's frame.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Install() { Engine.PhysicsStep = Step; }

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction)
            => Raycast(origin, direction, out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
            => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
            => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
            => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
            => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Ray ray) => Raycast(ray.origin, ray.direction, out _, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest collider box (triggers too) on the ray within maxDistance, on a layer of the mask. A box
        /// that holds the origin is not hit, as in Unity.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in Query(layerMask))
            {
                if (c.Cast(origin, direction, Zero, maxDistance, out RaycastHit h) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>Every collider box on the ray, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => SweepAll(origin, direction, Zero, maxDistance, Query(layerMask), null);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);

        /// <summary>The capsule as the box around its two end spheres, swept along the direction.</summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            Vector3 center = Mul(Add(point1, point2), 0.5f);
            Vector3 half = Add(Mul(Abs(Sub(point1, point2)), 0.5f), V(radius, radius, radius));
            RaycastHit[] hits = SweepAll(center, direction, half, maxDistance, Query(layerMask), null);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        /// <summary>The colliders whose boxes reach into the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Query(layerMask))
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                Vector3 d = Sub(Max(min, Min(max, position)), position);
                if (Dot(d, d) <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) { ignoredPairs.Add((collider1, collider2)); ignoredPairs.Add((collider2, collider1)); }
            else { ignoredPairs.Remove((collider1, collider2)); ignoredPairs.Remove((collider2, collider1)); }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add(layer1 * 32L + layer2); ignoredLayers.Add(layer2 * 32L + layer1); }
            else { ignoredLayers.Remove(layer1 * 32L + layer2); ignoredLayers.Remove(layer2 * 32L + layer1); }
        }

        /// <summary>Forgets the ignored pairs and layers and the touching pairs (a fresh start).</summary>
        public static void Reset()
        {
            ignoredLayers.Clear();
            ignoredPairs.Clear();
            touching.Clear();
        }

        /// <summary>Reads the gravity from the game's physics settings file.</summary>
        public static void LoadSettings(string path)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement g = doc.RootElement.GetProperty("gravity");
                gravity = V(g.GetProperty("x").GetSingle(), g.GetProperty("y").GetSingle(), g.GetProperty("z").GetSingle());
            }
        }

        // ---- the colliders in the world ----

        /// <summary>The enabled colliders of active objects.</summary>
        internal static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            }
            return list;
        }

        static List<Collider> Query(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            }
            return list;
        }

        internal static bool Ignored(Collider a, Collider b)
            => ignoredPairs.Contains((a, b)) || ignoredLayers.Contains(a.gameObject.layer * 32L + b.gameObject.layer);

        /// <summary>A box (center, half size) swept along direction against the colliders (a ray when half is zero);
        /// the hits sorted by distance.</summary>
        internal static RaycastHit[] SweepAll(Vector3 center, Vector3 direction, Vector3 half, float maxDistance, List<Collider> colliders, Predicate<Collider> skip)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in colliders)
                if ((skip == null || !skip(c)) && c.Cast(center, direction, half, maxDistance, out RaycastHit h)) hits.Add(h);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // ---- the fixed step ----

        sealed class Contact { public Collider a, b; public bool trigger; }
        static Dictionary<(Collider, Collider), Contact> touching = new Dictionary<(Collider, Collider), Contact>();
        /// <summary>Boxes this close count as touching.</summary>
        internal const float ContactTolerance = 0.01f;
        /// <summary>The gap that moves leave before what stops them.</summary>
        internal const float Skin = 0.001f;

        /// <summary>One physics step: moves the non-kinematic rigidbodies, then sends OnTriggerEnter/Stay/Exit (a trigger
        /// in the pair) or OnCollisionEnter/Stay/Exit for the pairs of colliders whose boxes overlap or touch, where one
        /// side has a Rigidbody or is a CharacterController.</summary>
        public static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> all = Colliders();
            int n = all.Count;
            Rigidbody[] body = new Rigidbody[n];
            Dictionary<Rigidbody, List<Collider>> bodies = new Dictionary<Rigidbody, List<Collider>>();
            for (int i = 0; i < n; i++)
            {
                body[i] = all[i].attachedRigidbody;
                if (body[i] == null) continue;
                if (!bodies.TryGetValue(body[i], out List<Collider> own)) bodies[body[i]] = own = new List<Collider>();
                own.Add(all[i]);
            }
            List<Rigidbody> stepped = new List<Rigidbody>();
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is Rigidbody rb && !rb.destroyed)
                    {
                        rb.CheckMoved();
                        int version = Transform.changes;
                        rb.Integrate(dt, all, bodies.TryGetValue(rb, out List<Collider> own) ? own : new List<Collider>());
                        stepped.Add(rb);
                        if (Transform.changes == version) continue;
                        // only this body's transform moved: the boxes of the colliders outside it stay right
                        Transform moved = rb.transform;
                        foreach (Collider col in all)
                            if (col.boxVersion == version) col.boxVersion = Transform.changes;
                        Forget(moved);
                    }
            }

            // the pairs touching now
            Vector3[] min = new Vector3[n], max = new Vector3[n];
            bool[] mover = new bool[n];
            for (int i = 0; i < n; i++)
            {
                all[i].WorldBox(out min[i], out max[i]);
                mover[i] = (body[i] != null && body[i].detectCollisions) || (all[i] is CharacterController cc && cc.detectCollisions);
            }
            Dictionary<(Collider, Collider), Contact> now = new Dictionary<(Collider, Collider), Contact>();
            Dictionary<Rigidbody, int> contacts = new Dictionary<Rigidbody, int>();
            for (int i = 0; i < n; i++)
            {
                if (!mover[i]) continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || (mover[j] && j < i) || !Touch(min[i], max[i], min[j], max[j], ContactTolerance)) continue;
                    if (body[j] != null && !body[j].detectCollisions) continue;
                    if (body[i] != null && body[i] == body[j]) continue;
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || Ignored(a, b)) continue;
                    now[(a, b)] = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                    if (a.isTrigger || b.isTrigger) continue;
                    if (body[i] != null) { contacts.TryGetValue(body[i], out int k); contacts[body[i]] = unchecked(k + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b)); }
                    if (body[j] != null) { contacts.TryGetValue(body[j], out int k); contacts[body[j]] = unchecked(k + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a)); }
                }
            }
            // a body whose contacts changed wakes
            foreach (Rigidbody rb in stepped)
                if (rb != null) rb.SetContacts(contacts.TryGetValue(rb, out int k) ? k : 0);

            Dictionary<(Collider, Collider), Contact> before = touching;
            touching = now;
            foreach (Contact c in now.Values)
            {
                bool was = (before.TryGetValue((c.a, c.b), out Contact old) || before.TryGetValue((c.b, c.a), out old)) && old.trigger == c.trigger;
                Send(c, was ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<(Collider, Collider), Contact> p in before)
            {
                if (now.ContainsKey(p.Key) || now.ContainsKey((p.Key.Item2, p.Key.Item1))) continue;
                Collider a = p.Value.a, b = p.Value.b;
                // Destroyed, disabled or deactivated colliders leave without a message, as in Unity.
                if (a == null || b == null || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Send(p.Value, "Exit");
            }
        }

        // The colliders on t and below it need their boxes anew.
        static void Forget(Transform t)
        {
            foreach (Component c in t.gameObject.components)
                if (c is Collider col) col.boxVersion = -1;
            foreach (Transform child in t.children) Forget(child);
        }

        static void Send(Contact c, string phase)
        {
            if (c.a == null || c.b == null) return;
            if (c.trigger)
            {
                Tell(c.a, "OnTrigger" + phase, c.b);
                if (c.a != null && c.b != null) Tell(c.b, "OnTrigger" + phase, c.a);
            }
            else
            {
                Tell(c.a, "OnCollision" + phase, MakeCollision(c.a, c.b));
                if (c.a != null && c.b != null) Tell(c.b, "OnCollision" + phase, MakeCollision(c.b, c.a));
            }
        }

        // The message goes to the collider's object, and to its rigidbody's object when that is another one.
        static void Tell(Collider to, string message, object arg)
        {
            GameObject go = to.gameObject;
            Rigidbody rb = to.attachedRigidbody;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != go)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // Seen from self: the other side, with one contact in the middle of the overlap and its normal pointing to self.
        static Collision MakeCollision(Collider self, Collider other)
        {
            self.WorldBox(out Vector3 amin, out Vector3 amax);
            other.WorldBox(out Vector3 bmin, out Vector3 bmax);
            Vector3 lo = Max(amin, bmin), hi = Min(amax, bmax);
            Vector3 normal = Zero;
            float best = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                float depth = Get(hi, k) - Get(lo, k);
                if (depth < best)
                {
                    best = depth;
                    normal = Zero;
                    Set(ref normal, k, Get(amin, k) + Get(amax, k) >= Get(bmin, k) + Get(bmax, k) ? 1f : -1f);
                }
            }
            return new Collision
            {
                collider = other,
                relativeVelocity = Sub(VelocityOf(self), VelocityOf(other)),
                contacts = new[] { new ContactPoint { point = Mul(Add(lo, hi), 0.5f), normal = normal, thisCollider = self, otherCollider = other } },
            };
        }

        static Vector3 VelocityOf(Collider c)
        {
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null) return rb.velocity;
            return c is CharacterController cc ? cc.velocity : Zero;
        }

        internal static bool Touch(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float tolerance)
            => amin.x <= bmax.x + tolerance && bmin.x <= amax.x + tolerance
            && amin.y <= bmax.y + tolerance && bmin.y <= amax.y + tolerance
            && amin.z <= bmax.z + tolerance && bmin.z <= amax.z + tolerance;

        /// <summary>Moves a box (min, max) out of the non-trigger colliders it sinks into, then by motion one axis at a
        /// time (x, z, then y), stopping a skin short of the non-trigger colliders. Returns the motion made; flags tells what stopped it,
        /// hits gets each collider that stopped it with the axis (1 x, 2 y, 3 z; negative when moving down that axis).</summary>
        internal static Vector3 MoveBox(Vector3 min, Vector3 max, Vector3 motion, List<Collider> colliders, Predicate<Collider> skip,
            out CollisionFlags flags, List<(Collider, int)> hits)
        {
            flags = CollisionFlags.None;
            Vector3 moved = Zero;
            // only what the whole move could reach
            Vector3 reachMin = Add(Min(min, Add(min, motion)), V(-Skin, -Skin, -Skin));
            Vector3 reachMax = Add(Max(max, Add(max, motion)), V(Skin, Skin, Skin));
            List<Collider> solid = new List<Collider>();
            List<Vector3> smin = new List<Vector3>(), smax = new List<Vector3>();
            foreach (Collider c in colliders)
            {
                if (c.isTrigger) continue;
                c.WorldBox(out Vector3 cmin, out Vector3 cmax);
                if (!Touch(reachMin, reachMax, cmin, cmax, 0f) || (skip != null && skip(c))) continue;
                solid.Add(c); smin.Add(cmin); smax.Add(cmax);
            }
            // first out of what it already sinks into, by the shortest way (so a box a little into the floor stands on it)
            for (int i = 0; i < solid.Count; i++)
            {
                int axis = -1;
                float push = 0f;
                for (int k = 0; k < 3; k++)
                {
                    float up = Get(smax[i], k) - Get(min, k), down = Get(max, k) - Get(smin[i], k);
                    if (up <= Skin || down <= Skin) { axis = -1; break; }
                    float p = up < down ? up + Skin : -(down + Skin);
                    if (axis < 0 || Math.Abs(p) < Math.Abs(push)) { axis = k; push = p; }
                }
                if (axis < 0) continue;
                Set(ref min, axis, Get(min, axis) + push);
                Set(ref max, axis, Get(max, axis) + push);
                Set(ref moved, axis, Get(moved, axis) + push);
                if (axis == 1 && push > 0f) flags |= CollisionFlags.Below;
            }
            foreach (int k in new[] { 0, 2, 1 })
            {
                float d = Get(motion, k);
                if (d == 0f) continue;
                int blocker = -1;
                for (int i = 0; i < solid.Count; i++)
                {
                    // only boxes beside this one on the other two axes that it does not already overlap
                    bool beside = true;
                    for (int m = 0; m < 3 && beside; m++)
                        if (m != k && !(Get(min, m) < Get(smax[i], m) && Get(smin[i], m) < Get(max, m))) beside = false;
                    if (!beside) continue;
                    if (d > 0f && Get(max, k) <= Get(smin[i], k) + Skin)
                    {
                        float room = Math.Max(0f, Get(smin[i], k) - Get(max, k) - Skin);
                        if (room < d) { d = room; blocker = i; }
                    }
                    else if (d < 0f && Get(min, k) >= Get(smax[i], k) - Skin)
                    {
                        float room = Math.Min(0f, Get(smax[i], k) - Get(min, k) + Skin);
                        if (room > d) { d = room; blocker = i; }
                    }
                }
                if (blocker >= 0)
                {
                    bool positive = Get(motion, k) > 0f;
                    flags |= k != 1 ? CollisionFlags.Sides : positive ? CollisionFlags.Above : CollisionFlags.Below;
                    hits?.Add((solid[blocker], positive ? k + 1 : -(k + 1)));
                }
                Set(ref min, k, Get(min, k) + d);
                Set(ref max, k, Get(max, k) + d);
                Set(ref moved, k, Get(moved, k) + d);
            }
            return moved;
        }
    }

    /// <summary>The few vector helpers that the physics needs beyond CoreMath.</summary>
    internal static class PhysicsMath
    {
        public static float Get(Vector3 v, int k) => k == 0 ? v.x : k == 1 ? v.y : v.z;
        public static void Set(ref Vector3 v, int k, float f) { if (k == 0) v.x = f; else if (k == 1) v.y = f; else v.z = f; }
        public static Vector3 Min(Vector3 a, Vector3 b) => V(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        public static Vector3 Max(Vector3 a, Vector3 b) => V(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        public static Vector3 Abs(Vector3 a) => V(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
        public static float Length(Vector3 a) => (float)Math.Sqrt(Dot(a, a));
        public static bool IsZero(Vector3 a) => a.x == 0f && a.y == 0f && a.z == 0f;

        /// <summary>In one walk up the hierarchy: a point of t's space in the world, t's world rotation and lossy scale.</summary>
        public static void World(Transform t, Vector3 localPoint, out Vector3 point, out Quaternion rotation, out Vector3 scale)
        {
            point = localPoint;
            rotation = Identity;
            scale = One;
            for (Transform x = t; x != null; x = x.parentTf)
            {
                Vector3 ls = x.localScale;
                Quaternion lr = x.localRotation;
                point = Add(x.localPosition, Rotate(lr, Scale(ls, point)));
                rotation = Mul(lr, rotation);
                scale = Scale(ls, scale);
            }
        }
    }
}
