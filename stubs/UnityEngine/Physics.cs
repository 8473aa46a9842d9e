// Stand-in for UnityEngine's physics, camera and input (owner: physics).
namespace UnityEngine
{
    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class CharacterController : Collider { }
    public class Rigidbody : Component { }
    public class Collision { }
    public class ControllerColliderHit { }
    public struct RaycastHit { }
    public class PhysicMaterial : Object { }
    public class Camera : Behaviour { }
}
