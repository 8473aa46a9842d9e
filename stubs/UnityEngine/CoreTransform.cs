// Stand-in for UnityEngine.Transform: the hierarchy and the local/world position, rotation and scale.
// World values are composed through the parents (translation, rotation, scale), as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using static UnityEngine.CoreMath;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Zero, localScl = One;
        Quaternion localRot = Identity;

        /// <summary>
        /// Only the transform whose own setter ran is flagged here, and its children's flags stay
        /// as they were when it moves, whereas Unity also sets hasChanged on the children of a
        /// transform that changes.
        /// </summary>
        public bool hasChanged { get; set; } = true;
        /// <summary>Counts every change of any transform (the physics keeps collider boxes while it stays).</summary>
        internal static int changes;

        // ---- hierarchy ----
        public Transform parent { get => parentTf; set => SetParent(value, true); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTf) return;
            for (var t = p; t != null; t = t.parentTf) if (t == this) return;   // no cycles
            Vector3 pos = position, scl = lossyScale; Quaternion rot = rotation;
            parentTf?.children.Remove(this);
            parentTf = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                localPos = p == null ? pos : p.InverseTransformPoint(pos);
                localRot = p == null ? rot : Mul(Inverse(p.rotation), rot);
                localScl = p == null ? scl : InvScale(scl, p.lossyScale);
            }
            hasChanged = true;
            changes++;
            if (gameObject != null) Engine.Refresh(gameObject);
        }

        public Transform root { get { var t = this; while (t.parentTf != null) t = t.parentTf; return t; } }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException ("Transform child out of bounds").
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }
        public bool IsChildOf(Transform parent) { for (var t = this; t != null; t = t.parentTf) if (t == parent) return true; return false; }

        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);

        // live enumeration by index, as the engine does (changing the children while iterating skips some)
        public IEnumerator GetEnumerator() => new ChildEnumerator(this);
        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform outer; int index = -1;
            public ChildEnumerator(Transform t) { outer = t; }
            public object Current => outer.GetChild(index);
            public bool MoveNext() => ++index < outer.childCount;
            public void Reset() => index = -1;
        }

        // ---- local values ----
        public Vector3 localPosition { get => localPos; set { localPos = value; hasChanged = true; changes++; } }
        public Quaternion localRotation { get => localRot; set { localRot = value; hasChanged = true; changes++; } }
        public Vector3 localScale { get => localScl; set { localScl = value; hasChanged = true; changes++; } }
        public Vector3 localEulerAngles { get => ToEuler(localRot); set => localRotation = Euler(value); }

        // ---- world values ----
        public Vector3 position
        {
            get => parentTf == null ? localPos : parentTf.TransformPoint(localPos);
            set => localPosition = parentTf == null ? value : parentTf.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTf == null ? localRot : Mul(parentTf.rotation, localRot);
            set => localRotation = parentTf == null ? value : Mul(Inverse(parentTf.rotation), value);
        }
        public Vector3 eulerAngles { get => ToEuler(rotation); set => rotation = Euler(value); }
        /// <summary>
        /// The parents' scales are multiplied component by component with no regard to their
        /// rotations, so under a rotated parent with uneven scale this differs from Unity, which
        /// derives lossyScale from the world matrix.
        /// </summary>
        public Vector3 lossyScale => parentTf == null ? localScl : Scale(parentTf.lossyScale, localScl);

        public Vector3 forward => CoreMath.Rotate(rotation, Forward);
        public Vector3 right => CoreMath.Rotate(rotation, Right);
        public Vector3 up { get => CoreMath.Rotate(rotation, Up); set => rotation = Quaternion.FromToRotation(Up, value); }

        // ---- conversions ----
        public Vector3 TransformPoint(Vector3 p)
        {
            var q = Add(localPos, CoreMath.Rotate(localRot, Scale(localScl, p)));
            return parentTf == null ? q : parentTf.TransformPoint(q);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(V(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTf != null) p = parentTf.InverseTransformPoint(p);
            return InvScale(CoreMath.Rotate(Inverse(localRot), Sub(p, localPos)), localScl);
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(V(x, y, z));
        public Vector3 TransformVector(Vector3 v)
        {
            var q = CoreMath.Rotate(localRot, Scale(localScl, v));
            return parentTf == null ? q : parentTf.TransformVector(q);
        }
        public Vector3 TransformVector(float x, float y, float z) => TransformVector(V(x, y, z));
        public Vector3 TransformDirection(Vector3 d) => CoreMath.Rotate(rotation, d);
        public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(V(x, y, z));
        public Vector3 InverseTransformDirection(Vector3 d) => CoreMath.Rotate(Inverse(rotation), d);
        public Vector3 InverseTransformDirection(float x, float y, float z) => InverseTransformDirection(V(x, y, z));

        // ---- movement ----
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position = Add(position, relativeTo == Space.World ? translation : TransformDirection(translation));
        public void Translate(float x, float y, float z) => Translate(V(x, y, z), Space.Self);
        public void Translate(float x, float y, float z, Space relativeTo) => Translate(V(x, y, z), relativeTo);
        public void Translate(Vector3 translation, Transform relativeTo) =>
            position = Add(position, relativeTo == null ? translation : relativeTo.TransformDirection(translation));

        public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            var q = Euler(eulerAngles);
            if (relativeTo == Space.Self) localRotation = Normalize(Mul(localRot, q));
            else rotation = Normalize(Mul(q, rotation));
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(V(xAngle, yAngle, zAngle), Space.Self);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => Rotate(V(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = Normalize(Mul(localRot, q));
            else rotation = Normalize(Mul(q, rotation));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = AngleAxis(angle, axis);
            position = Add(point, CoreMath.Rotate(q, Sub(position, point)));
            rotation = Normalize(Mul(q, rotation));
        }

        public void LookAt(Transform target) => LookAt(target.position, Up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = Sub(worldPosition, position);
            if (Dot(d, d) < 1e-10f) return;
            rotation = LookRotation(d, worldUp);
        }
    }
}
