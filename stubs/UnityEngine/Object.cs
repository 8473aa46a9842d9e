// Stand-in for UnityEngine's object model (owner: core): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
namespace UnityEngine
{
    public class Object { }
    public class GameObject : Object { }
    public class Component : Object { }
    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }
    public class Transform : Component { }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public class AsyncOperation : YieldInstruction { }
    public static class Debug { }
    public static class Time { }
    public static class Application { }
    public static class Resources { }
    public static class PlayerPrefs { }
    public class TextAsset : Object { }
}
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.SceneManagement { public static class SceneManager { } }
