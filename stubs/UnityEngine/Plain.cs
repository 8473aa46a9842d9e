// Stand-in for UnityEngine's rendering, audio, animation and GUI (owner: physics). Plain: keeps values, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component { }
    public class SpriteRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class Material : Object { }
    public class MaterialPropertyBlock { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class GUISkin : Object { }
    public class GUIText : Behaviour { }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour { }
    public class Animator : Behaviour { }
    public class ParticleSystem : Component { }
}
namespace UnityEngine.UI { }
namespace UnityEngine.UI { public class Text : UnityEngine.Behaviour { } public class RawImage : UnityEngine.Behaviour { } }
