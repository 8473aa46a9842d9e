// Stand-in for UnityEngine's colliders, CharacterController and Rigidbody, written from src/'s
// callers. Plain: each collider is the world axis-aligned box around its shape (the transform's position, rotation
// and lossy scale applied to its center/size/radius/height); moves stop at the boxes of non-trigger colliders.
using System;
using System.Collections.Generic;
using static UnityEngine.CoreMath;
using static UnityEngine.PhysicsMath;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public PhysicMaterial material { get => sharedMaterial; set => sharedMaterial = value; }

        /// <summary>The rigidbody on this object or on the nearest object above it.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    foreach (Component c in t.gameObject.components)
                        if (c is Rigidbody rb && !rb.destroyed) return rb;
                return null;
            }
        }

        /// <summary>The world axis-aligned box around the collider.</summary>
        public Bounds bounds
        {
            get
            {
                WorldBox(out Vector3 min, out Vector3 max);
                return new Bounds(Mul(Add(min, max), 0.5f), Sub(max, min));
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Cast(ray.origin, ray.direction, Zero, maxDistance, out hitInfo);

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            WorldBox(out Vector3 min, out Vector3 max);
            return Max(min, Min(max, position));
        }

        /// <summary>The shape in its own space as a box (center, half size), before the transform.</summary>
        internal virtual void LocalBox(out Vector3 center, out Vector3 half)
        {
            center = Zero;
            half = V(0.5f, 0.5f, 0.5f);
        }

        // The world box, kept while no transform or shape changes (Transform.changes counts both).
        [NonSerialized] internal int boxVersion = -1;
        [NonSerialized] Vector3 boxMin, boxMax;

        /// <summary>The world axis-aligned box around the shape.</summary>
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            if (boxVersion != Transform.changes)
            {
                ComputeBox(out boxMin, out boxMax);
                boxVersion = Transform.changes;
            }
            min = boxMin;
            max = boxMax;
        }

        internal virtual void ComputeBox(out Vector3 min, out Vector3 max)
        {
            LocalBox(out Vector3 c, out Vector3 h);
            World(transform, c, out Vector3 wc, out Quaternion r, out Vector3 s);
            Vector3 hs = Abs(Scale(h, s));
            Vector3 ax = Abs(Rotate(r, V(hs.x, 0f, 0f))), ay = Abs(Rotate(r, V(0f, hs.y, 0f))), az = Abs(Rotate(r, V(0f, 0f, hs.z)));
            Vector3 e = Add(Add(ax, ay), az);
            min = Sub(wc, e);
            max = Add(wc, e);
        }

        /// <summary>A box of half size `half` moving from `origin` along `direction` (a ray when half is zero): where it
        /// first meets this collider's box within maxDistance. A start inside the box is no hit.</summary>
        internal bool Cast(Vector3 origin, Vector3 direction, Vector3 half, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float len = Length(direction);
            if (len < 1e-8f) return false;
            Vector3 dir = Mul(direction, 1f / len);
            WorldBox(out Vector3 min, out Vector3 max);
            min = Sub(min, half);
            max = Add(max, half);
            float tmin = 0f, tmax = maxDistance;
            int axis = -1;
            for (int k = 0; k < 3; k++)
            {
                float o = Get(origin, k), d = Get(dir, k), lo = Get(min, k), hi = Get(max, k);
                if (Math.Abs(d) < 1e-12f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; }
                if (t1 > tmin) { tmin = t1; axis = k; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0) return false;   // the start is inside
            Vector3 normal = Zero;
            Set(ref normal, axis, Get(dir, axis) > 0f ? -1f : 1f);
            Vector3 point = Add(origin, Mul(dir, tmin));
            Set(ref point, axis, Get(point, axis) - Get(normal, axis) * Get(half, axis));
            hit = new RaycastHit { point = point, normal = normal, distance = tmin, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 c0, s0 = V(1f, 1f, 1f);
        public Vector3 center { get => c0; set { c0 = value; Transform.changes++; } }
        public Vector3 size { get => s0; set { s0 = value; Transform.changes++; } }
        internal override void LocalBox(out Vector3 c, out Vector3 half) { c = center; half = Mul(size, 0.5f); }
    }

    public class SphereCollider : Collider
    {
        Vector3 c0;
        float r0 = 0.5f;
        public Vector3 center { get => c0; set { c0 = value; Transform.changes++; } }
        public float radius { get => r0; set { r0 = value; Transform.changes++; } }

        // A sphere stays round: its radius scaled by the largest axis of the scale.
        internal override void ComputeBox(out Vector3 min, out Vector3 max)
        {
            World(transform, center, out Vector3 wc, out _, out Vector3 s);
            s = Abs(s);
            float r = Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
            min = Sub(wc, V(r, r, r));
            max = Add(wc, V(r, r, r));
        }
    }

    public class CapsuleCollider : Collider
    {
        Vector3 c0;
        float r0 = 0.5f, h0 = 2f;
        int d0 = 1;
        public Vector3 center { get => c0; set { c0 = value; Transform.changes++; } }
        public float radius { get => r0; set { r0 = value; Transform.changes++; } }
        public float height { get => h0; set { h0 = value; Transform.changes++; } }
        /// <summary>The capsule's axis: 0 x, 1 y, 2 z.</summary>
        public int direction { get => d0; set { d0 = value; Transform.changes++; } }

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            c = center;
            half = V(radius, radius, radius);
            Set(ref half, direction, Math.Max(height * 0.5f, radius));
        }
    }

    /// <summary>Without mesh data: the unit box of its object.</summary>
    public class MeshCollider : Collider { }

    public class CharacterController : Collider
    {
        Vector3 c0;
        float r0 = 0.5f, h0 = 2f;
        public Vector3 center { get => c0; set { c0 = value; Transform.changes++; } }
        public float radius { get => r0; set { r0 = value; Transform.changes++; } }
        public float height { get => h0; set { h0 = value; Transform.changes++; } }
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        public Vector3 velocity { get; private set; }
        float fallSpeed;

        // Upright whatever the rotation, as in Unity: the radius scaled by the larger of x and z, the height by y.
        internal override void ComputeBox(out Vector3 min, out Vector3 max)
        {
            World(transform, center, out Vector3 wc, out _, out Vector3 s);
            s = Abs(s);
            float r = Math.Abs(radius) * Math.Max(s.x, s.z);
            float h = Math.Max(Math.Abs(height) * s.y * 0.5f, r);
            min = Sub(wc, V(r, h, r));
            max = Add(wc, V(r, h, r));
        }

        /// <summary>Moves the transform by motion, stopping at the boxes of non-trigger colliders (outside its own
        /// object and children) and climbing steps up to stepOffset; sends OnControllerColliderHit for each collider
        /// that stopped it. isGrounded: the downward part of the move was stopped.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            WorldBox(out Vector3 min, out Vector3 max);
            List<Collider> all = Physics.Colliders();
            Transform self = transform;
            Predicate<Collider> skip = c => c.transform.IsChildOf(self) || Physics.Ignored(this, c);
            List<(Collider, int)> hits = new List<(Collider, int)>();
            Vector3 moved = Physics.MoveBox(min, max, motion, all, skip, out CollisionFlags flags, hits);

            // a step: stopped sideways, go up by stepOffset, across, and back down
            if ((flags & CollisionFlags.Sides) != 0 && stepOffset > 0f)
            {
                Vector3 up = Physics.MoveBox(min, max, V(0f, stepOffset, 0f), all, skip, out _, null);
                Vector3 across = Physics.MoveBox(Add(min, up), Add(max, up), V(motion.x, 0f, motion.z), all, skip, out CollisionFlags acrossFlags, null);
                if (across.x * across.x + across.z * across.z > moved.x * moved.x + moved.z * moved.z + 1e-8f)
                {
                    Vector3 down = Physics.MoveBox(Add(min, Add(up, across)), Add(max, Add(up, across)), V(0f, Math.Min(0f, motion.y) - up.y, 0f), all, skip, out CollisionFlags downFlags, null);
                    moved = Add(Add(up, across), down);
                    flags = (acrossFlags & CollisionFlags.Sides) | (downFlags & CollisionFlags.Below) | (flags & CollisionFlags.Above);
                }
            }

            self.position = Add(self.position, moved);
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            float dt = Time.deltaTime;
            velocity = dt > 0f ? Mul(moved, 1f / dt) : Zero;

            Vector3 direction = Norm(motion);
            float length = Length(motion);
            foreach ((Collider other, int axis) in hits)
            {
                if (other == null || this == null || !gameObject.activeInHierarchy) break;
                Vector3 normal = Zero;
                Set(ref normal, Math.Abs(axis) - 1, axis > 0 ? -1f : 1f);
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit
                {
                    controller = this, collider = other, point = other.ClosestPointOnBounds(self.TransformPoint(center)),
                    normal = normal, moveDirection = direction, moveLength = length,
                }, SendMessageOptions.DontRequireReceiver);
            }
            return flags;
        }

        /// <summary>Moves at speed (units a second; its y is ignored) with gravity; returns isGrounded.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            float dt = Time.deltaTime;
            fallSpeed = isGrounded ? Physics.gravity.y * dt : fallSpeed + Physics.gravity.y * dt;
            Move(V(speed.x * dt, fallSpeed * dt, speed.z * dt));
            return isGrounded;
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126,
    }

    public class Rigidbody : Component
    {
        // Every writer wakes the body, as in Unity.
        Vector3 vel, angVel;
        bool kinematic, gravity = true, detect = true;
        float m = 1f, dr;
        RigidbodyConstraints cons;
        public Vector3 velocity { get => vel; set { vel = value; sleeping = false; } }
        public Vector3 angularVelocity { get => angVel; set { angVel = value; sleeping = false; } }
        public bool isKinematic { get => kinematic; set { kinematic = value; sleeping = false; } }
        public bool useGravity { get => gravity; set { gravity = value; sleeping = false; } }
        public float mass { get => m; set { m = value; sleeping = false; } }
        public float drag { get => dr; set { dr = value; sleeping = false; } }
        public bool detectCollisions { get => detect; set { detect = value; sleeping = false; } }
        public RigidbodyConstraints constraints { get => cons; set { cons = value; sleeping = false; } }
        const float angularDrag = 0.05f;
        Vector3 acceleration, angularAcceleration;
        [NonSerialized] bool sleeping;
        /// <summary>A body this slow (units a second, radians a second) for SleepSteps steps in a row falls asleep.</summary>
        const float SleepSpeed = 0.01f;
        const int SleepSteps = 10;
        [NonSerialized] int restSteps;
        /// <summary>The non-trigger colliders it touched in the last step (a sum of their hashes); a change wakes it.</summary>
        [NonSerialized] internal int contactKey;
        [NonSerialized] Vector3 sleepPosition;
        [NonSerialized] Quaternion sleepRotation;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: acceleration = Add(acceleration, Mul(force, 1f / mass)); break;
                case ForceMode.Acceleration: acceleration = Add(acceleration, force); break;
                case ForceMode.Impulse: velocity = Add(velocity, Mul(force, 1f / mass)); break;
                case ForceMode.VelocityChange: velocity = Add(velocity, force); break;
            }
        }
        public void AddForce(float x, float y, float z) => AddForce(V(x, y, z), ForceMode.Force);
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(V(x, y, z), mode);

        public void AddRelativeForce(Vector3 force) => AddForce(transform.TransformDirection(force), ForceMode.Force);
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.TransformDirection(force), mode);

        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: angularAcceleration = Add(angularAcceleration, Mul(torque, 1f / mass)); break;
                case ForceMode.Acceleration: angularAcceleration = Add(angularAcceleration, torque); break;
                case ForceMode.Impulse: angularVelocity = Add(angularVelocity, Mul(torque, 1f / mass)); break;
                case ForceMode.VelocityChange: angularVelocity = Add(angularVelocity, torque); break;
            }
        }
        public void AddTorque(float x, float y, float z) => AddTorque(V(x, y, z), ForceMode.Force);
        public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(V(x, y, z), mode);

        /// <summary>The push, and a turn about the body's position by the lever arm.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForceAtPosition(force, position, ForceMode.Force);
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Cross(Sub(position, transform.position), force), mode);
        }

        /// <summary>A push away from the explosion (its centre lowered by upwardsModifier), falling off linearly to
        /// nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
            => AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
            => AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 center = transform.position;
            float dist = Length(Sub(center, explosionPosition));
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = Norm(Sub(center, Sub(explosionPosition, V(0f, upwardsModifier, 0f))));
            if (IsZero(dir)) dir = Up;
            AddForce(Mul(dir, explosionForce * falloff), mode);
        }

        public void MovePosition(Vector3 position) { transform.position = position; sleeping = false; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; sleeping = false; }
        public void Sleep() { vel = angVel = Zero; FallAsleep(); }
        public void WakeUp() { sleeping = false; restSteps = 0; }

        void FallAsleep()
        {
            sleeping = true;
            sleepPosition = transform.position;
            sleepRotation = transform.rotation;
        }

        /// <summary>Before a step: a sleeping body whose transform was set since it fell asleep wakes.</summary>
        internal void CheckMoved()
        {
            if (!sleeping) return;
            Vector3 p = transform.position;
            Quaternion r = transform.rotation;
            if (p.x != sleepPosition.x || p.y != sleepPosition.y || p.z != sleepPosition.z
                || r.x != sleepRotation.x || r.y != sleepRotation.y || r.z != sleepRotation.z || r.w != sleepRotation.w) WakeUp();
        }

        /// <summary>After a step: what it touches now; a change wakes it and restarts its count of steps at rest.</summary>
        internal void SetContacts(int key)
        {
            if (key == contactKey) return;
            contactKey = key;
            WakeUp();
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            if (!Box(OwnColliders(), out Vector3 min, out Vector3 max)) return transform.position;
            return Max(min, Min(max, position));
        }

        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo) => SweepTest(direction, out hitInfo, float.PositiveInfinity);
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = SweepTestAll(direction, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        /// <summary>The box around this body's colliders swept along direction: everything it meets, nearest first.</summary>
        public RaycastHit[] SweepTestAll(Vector3 direction) => SweepTestAll(direction, float.PositiveInfinity);
        public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance)
        {
            List<Collider> own = OwnColliders();
            if (!Box(own, out Vector3 min, out Vector3 max)) return new RaycastHit[0];
            List<Collider> all = Physics.Colliders();
            all.RemoveAll(c => own.Contains(c));
            return Physics.SweepAll(Mul(Add(min, max), 0.5f), direction, Mul(Sub(max, min), 0.5f), maxDistance, all, null);
        }

        List<Collider> OwnColliders()
        {
            List<Collider> own = new List<Collider>();
            foreach (Component c in GetComponentsInChildren(typeof(Collider)))
                if (((Collider)c).enabled && ((Collider)c).attachedRigidbody == this) own.Add((Collider)c);
            return own;
        }

        static bool Box(List<Collider> own, out Vector3 min, out Vector3 max)
        {
            min = max = Zero;
            for (int i = 0; i < own.Count; i++)
            {
                own[i].WorldBox(out Vector3 cmin, out Vector3 cmax);
                if (i == 0) { min = cmin; max = cmax; }
                else { min = Min(min, cmin); max = Max(max, cmax); }
            }
            return own.Count > 0;
        }

        /// <summary>One step: gravity and forces into the velocity, drag, then the move, stopped by the boxes of
        /// non-trigger colliders (a stopped axis loses its speed; resting on something slows the sliding).</summary>
        internal void Integrate(float dt, List<Collider> all, List<Collider> own)
        {
            Vector3 a = acceleration, wa = angularAcceleration;
            acceleration = angularAcceleration = Zero;
            if (isKinematic || sleeping) return;
            Vector3 v = Add(velocity, Mul(a, dt));
            if (useGravity) v = Add(v, Mul(Physics.gravity, dt));
            v = Mul(v, Math.Max(0f, 1f - drag * dt));
            Vector3 w = Mul(Add(angularVelocity, Mul(wa, dt)), Math.Max(0f, 1f - angularDrag * dt));
            RigidbodyConstraints f = constraints;
            if ((f & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((f & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((f & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((f & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((f & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((f & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;

            Vector3 motion = Mul(v, dt);
            if (detectCollisions && own.Exists(c => !c.isTrigger) && Box(own.FindAll(c => !c.isTrigger), out Vector3 min, out Vector3 max))
            {
                Transform self = transform;
                Vector3 moved = Physics.MoveBox(min, max, motion, all,
                    c => own.Contains(c) || c.transform.IsChildOf(self) || own.Exists(o => Physics.Ignored(o, c)), out CollisionFlags flags, null);
                // a frozen axis isn't pushed out of what it overlaps either
                if ((f & RigidbodyConstraints.FreezePositionX) != 0) moved.x = 0f;
                if ((f & RigidbodyConstraints.FreezePositionY) != 0) moved.y = 0f;
                if ((f & RigidbodyConstraints.FreezePositionZ) != 0) moved.z = 0f;
                for (int k = 0; k < 3; k++)
                    if (Math.Abs(Get(moved, k) - Get(motion, k)) > 1e-6f) Set(ref v, k, 0f);
                if ((flags & CollisionFlags.Below) != 0)
                {
                    float keep = Math.Max(0f, 1f - 5f * dt);
                    v.x *= keep; v.z *= keep;
                    w = Mul(w, keep);
                }
                motion = moved;
            }
            vel = v;
            angVel = w;
            if (!IsZero(motion)) transform.position = Add(transform.position, motion);
            if (!IsZero(w)) transform.rotation = Mul(AngleAxis(Length(w) * dt * 180f / (float)Math.PI, w), transform.rotation);
            // at rest for a few steps: asleep, as in Unity
            if (Dot(v, v) < SleepSpeed * SleepSpeed && Dot(w, w) < SleepSpeed * SleepSpeed)
            {
                if (++restSteps >= SleepSteps) { vel = angVel = Zero; FallAsleep(); }
            }
            else restSteps = 0;
        }
    }
}
