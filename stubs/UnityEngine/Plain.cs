// Stand-in for UnityEngine's rendering, audio, animation, GUI and UI types. Plain: they keep the values
// they are given and draw or play nothing (renderers are always visible; audio keeps its clip and isPlaying;
// Animator/Animation keep their parameters and have no clips, so no animation events). Written from src/'s callers.
// Assets have public parameterless constructors so that a loader can make blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---------------- assets ----------------

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Shader : Object { }

    public class Font : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    // Named properties (colours, floats, textures) kept as values.
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Material() { }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get => props.TryGetValue("_Color", out var v) && v is Color c ? c : Color.white;
            set => SetColor("_Color", value);
        }
        public Texture mainTexture { get => props.TryGetValue("_MainTex", out var v) ? v as Texture : null; set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset
        {
            get => props.TryGetValue("_MainTex_Offset", out var v) && v is Vector2 o ? o : Vector2.zero;
            set => props["_MainTex_Offset"] = value;
        }
        public Vector2 mainTextureScale
        {
            get => props.TryGetValue("_MainTex_Scale", out var v) && v is Vector2 o ? o : new Vector2(1f, 1f);
            set => props["_MainTex_Scale"] = value;
        }

        public void SetColor(string name, Color value) => props[name] = value;
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetTexture(string name, Texture value) => props[name] = value;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => props[name] = value;
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public void SetTexture(string name, Texture value) => props[name] = value;
    }

    // ---------------- renderers ----------------

    public class Renderer : Component
    {
        Material m_material;
        // A copy made by Instantiate starts from the original's material as its shared one, as the engine does.
        [NonSerialized] bool m_instanced;
        readonly Dictionary<string, object> m_block = new Dictionary<string, object>();

        public bool enabled { get; set; } = true;
        public bool isVisible => true;

        public Material sharedMaterial { get => m_material; set { m_material = value; m_instanced = false; } }

        // The renderer's own copy of its material, made on first use.
        public Material material
        {
            get
            {
                if (!m_instanced)
                {
                    m_material = m_material != null ? new Material(m_material) : new Material();
                    m_instanced = true;
                }
                return m_material;
            }
            set { m_material = value; m_instanced = true; }
        }

        // The object's box: a unit cube at its position, scaled by its world scale.
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                if (t == null) return new Bounds(Vector3.zero, Vector3.zero);
                Vector3 s = t.lossyScale;
                return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_block.Clear();
            if (properties != null) foreach (var kv in properties.props) m_block[kv.Key] = kv.Value;
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.props.Clear();
            foreach (var kv in m_block) dest.props[kv.Key] = kv.Value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        float startWidth = 1f, endWidth = 1f;
        Color startColor = Color.white, endColor = Color.white;

        public void SetVertexCount(int count) => Array.Resize(ref positions, Math.Max(0, count));
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
    }

    // World-space text; the host prints the text of the active ones.
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Light : Behaviour
    {
        public float range { get; set; } = 10f;
    }

    // ---------------- particles ----------------

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startRotation { get; set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { time = 0f; }
        public void Emit(int count) { }
    }

    // ---------------- audio ----------------

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool ignoreListenerVolume { get; set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        // A one-shot is mixed in and forgotten: it changes neither clip nor isPlaying.
        public void PlayOneShot(AudioClip clip) { }

        // No sound is made: the output is silence.
        public void GetOutputData(float[] samples, int channel) { if (samples != null) Array.Clear(samples, 0, samples.Length); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    // ---------------- animation ----------------

    // There are no clips and so no states: every query answers "none".
    public struct AnimatorStateInfo
    {
        public int nameHash => 0;
        public float normalizedTime => 0f;
        public float length => 0f;
        public bool IsTag(string tag) => false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;

        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void CrossFade(string stateName, float transitionDuration) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

        // A fixed hash of a name (FNV-1a), the same on every run.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
    }

    // Keeps one state per name asked for; there are no clips.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState();
                return s;
            }
        }
    }

    // ---------------- GUI ----------------

    public class GUISkin : Object { }

    public static class GUI
    {
        public static GUISkin skin { get; set; }

        // Nothing is drawn and nothing is typed into it: the text comes back as it was.
        public static string TextArea(Rect position, string text, int maxLength) => text;
    }

    // Text placed in viewport coordinates by its transform's x and y (its top left corner there).
    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public Material material { get; set; }
        public Font font { get; set; }

        // The text's box on the screen in pixels (y up), from its length in characters and lines: each character
        // 8 pixels wide, each line 16 pixels high, hanging down from the point.
        public Rect GetScreenRect()
        {
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (var l in lines) longest = Math.Max(longest, l.Length);
            float w = longest * 8f, h = lines.Length * 16f;
            Vector3 p = transform != null ? transform.position : Vector3.zero;
            return new Rect(p.x * Screen.width, p.y * Screen.height - h, w, h);
        }
    }

    // ---------------- screen ----------------

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }

    public class RawImage : UnityEngine.Behaviour { }
}
