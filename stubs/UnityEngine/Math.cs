// Stand-in for UnityEngine's maths types (owner: maths). Real arithmetic, written from src/'s callers.
namespace UnityEngine
{
    public struct Vector2 { public float x, y; }
    public struct Vector3 { public float x, y, z; }
    public struct Vector4 { public float x, y, z, w; }
    public struct Quaternion { public float x, y, z, w; }
    public struct Color { public float r, g, b, a; }
    public struct Rect { }
    public struct Bounds { }
    public struct Matrix4x4 { }
    public struct Ray { }
    public struct LayerMask { public int value; }
    public static class Mathf { }
    public static class Random { }
    public class AnimationCurve { }
    public struct Keyframe { }
}
