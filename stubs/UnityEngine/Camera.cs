// Stand-in for UnityEngine's Camera, written from src/'s callers. Draws nothing; its projections
// between world, viewport and screen points are real (perspective or orthographic), from the camera's transform,
// its rect and Screen.width/height.
using System;
using static UnityEngine.CoreMath;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        /// <summary>The part of the screen it draws to, from 0 to 1.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        float aspectSet = -1f;
        /// <summary>Width over height of its part of the screen, unless set.</summary>
        public float aspect
        {
            get => aspectSet > 0f ? aspectSet : pixelHeight > 0f ? pixelWidth / pixelHeight : 1f;
            set => aspectSet = value;
        }
        public void ResetAspect() => aspectSet = -1f;

        /// <summary>Its part of the screen in pixels.</summary>
        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                float w = Screen.width, h = Screen.height;
                float x0 = Clamp01(r.x), y0 = Clamp01(r.y), x1 = Clamp01(r.x + r.width), y1 = Clamp01(r.y + r.height);
                return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
            }
        }
        public float pixelWidth => pixelRect.width;
        public float pixelHeight => pixelRect.height;

        static Camera lastMain;

        /// <summary>The enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                if (IsMain(lastMain)) return lastMain;
                lastMain = null;
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (!go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    foreach (Component c in go.components)
                        if (c is Camera cam && IsMain(cam)) return lastMain = cam;
                }
                return null;
            }
        }

        static bool IsMain(Camera c) => c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera");

        // ---- projections ----

        // Half the view's size: at distance 1 (perspective) or in all (orthographic).
        void HalfView(out float hx, out float hy)
        {
            hy = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            hx = hy * aspect;
        }

        /// <summary>A world point as viewport x, y (0 to 1 over the camera's rect) and z, its distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Rotate(Inverse(t.rotation), Sub(position, t.position));
            HalfView(out float hx, out float hy);
            float d = orthographic ? 1f : local.z;
            return V((local.x / (d * hx) + 1f) * 0.5f, (local.y / (d * hy) + 1f) * 0.5f, local.z);
        }

        /// <summary>A viewport point, z its distance in front of the camera, as a world point.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            HalfView(out float hx, out float hy);
            float d = orthographic ? 1f : position.z;
            Vector3 local = V((position.x * 2f - 1f) * hx * d, (position.y * 2f - 1f) * hy * d, position.z);
            return Add(t.position, Rotate(t.rotation, local));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return V(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return V(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        /// <summary>The ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Transform t = transform;
            Vector3 origin = ViewportToWorldPoint(V(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? t.forward : Norm(Sub(origin, t.position));
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
    }
}
