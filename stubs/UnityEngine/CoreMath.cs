// Stand-in for the engine's transform arithmetic: the small vector and rotation helpers that
// Transform needs, written on the x/y/z/w fields so that the object model does not wait on the maths types.
// Rotations follow the engine's convention: left-handed axes, Euler angles in degrees applied Z, then X, then Y.
using System;

namespace UnityEngine
{
    internal static class CoreMath
    {
        const float Deg = 180f / (float)Math.PI, Rad = (float)Math.PI / 180f;

        public static Vector3 V(float x, float y, float z) { var v = new Vector3(); v.x = x; v.y = y; v.z = z; return v; }
        public static Quaternion Q(float x, float y, float z, float w) { var q = new Quaternion(); q.x = x; q.y = y; q.z = z; q.w = w; return q; }
        public static readonly Quaternion Identity = Q(0, 0, 0, 1);
        public static readonly Vector3 One = V(1, 1, 1), Zero = V(0, 0, 0), Up = V(0, 1, 0), Forward = V(0, 0, 1), Right = V(1, 0, 0);

        public static Vector3 Add(Vector3 a, Vector3 b) => V(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 Sub(Vector3 a, Vector3 b) => V(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 Mul(Vector3 a, float s) => V(a.x * s, a.y * s, a.z * s);
        public static Vector3 Scale(Vector3 a, Vector3 b) => V(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 InvScale(Vector3 a, Vector3 b) => V(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        public static Vector3 Cross(Vector3 a, Vector3 b) => V(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Norm(Vector3 a)
        {
            float m = (float)Math.Sqrt(Dot(a, a));
            return m > 1e-5f ? Mul(a, 1 / m) : Zero;
        }

        public static Quaternion Mul(Quaternion a, Quaternion b) => Q(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            var u = V(q.x, q.y, q.z);
            var t = Mul(Cross(u, v), 2);
            return Add(Add(v, Mul(t, q.w)), Cross(u, t));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0) return Identity;
            return Q(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n < 1e-6f ? Identity : Q(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            axis = Norm(axis);
            if (Dot(axis, axis) == 0) return Identity;
            float h = degrees * Rad * 0.5f, s = (float)Math.Sin(h);
            return Q(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }

        public static Quaternion Euler(Vector3 e)
        {
            var qx = AngleAxis(e.x, Right); var qy = AngleAxis(e.y, Up); var qz = AngleAxis(e.z, Forward);
            return Mul(Mul(qy, qx), qz);
        }

        public static Vector3 ToEuler(Quaternion q)
        {
            q = Normalize(q);
            float m12 = 2 * (q.y * q.z - q.w * q.x);
            float m02 = 2 * (q.x * q.z + q.w * q.y), m22 = 1 - 2 * (q.x * q.x + q.y * q.y);
            float m10 = 2 * (q.x * q.y + q.w * q.z), m11 = 1 - 2 * (q.x * q.x + q.z * q.z);
            float m00 = 1 - 2 * (q.y * q.y + q.z * q.z), m20 = 2 * (q.x * q.z - q.w * q.y);
            float sx = Math.Clamp(-m12, -1f, 1f);
            float x = (float)Math.Asin(sx), y, z;
            if (Math.Abs(sx) < 0.99999f) { y = (float)Math.Atan2(m02, m22); z = (float)Math.Atan2(m10, m11); }
            else { y = (float)Math.Atan2(-m20, m00); z = 0; }
            return V(Wrap(x * Deg), Wrap(y * Deg), Wrap(z * Deg));
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a < 0) a += 360f;
            return a >= 360f ? 0 : a;
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            var z = Norm(forward);
            // A zero forward vector gives identity here without any log, unlike Unity, which also
            // logs that the look rotation viewing vector is zero.
            if (Dot(z, z) == 0) return Identity;
            var x = Norm(Cross(up, z));
            if (Dot(x, x) == 0) x = Norm(Cross(Math.Abs(z.y) < 0.9f ? Up : Right, z));
            var y = Cross(z, x);
            // rotation matrix with columns x, y, z
            float m00 = x.x, m01 = y.x, m02 = z.x, m10 = x.y, m11 = y.y, m12 = z.y, m20 = x.z, m21 = y.z, m22 = z.z;
            float tr = m00 + m11 + m22;
            if (tr > 0)
            {
                float s = (float)Math.Sqrt(tr + 1) * 2;
                return Normalize(Q((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s));
            }
            if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
                return Normalize(Q(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s));
            }
            if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
                return Normalize(Q((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s));
            }
            {
                float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
                return Normalize(Q((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s));
            }
        }
    }
}
