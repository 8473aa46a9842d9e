// Stand-in for Unity's standard-asset first-person motor (CharacterMotor, with the input script that
// drove it). Written from its callers in src/: each frame it reads "Horizontal"/"Vertical", turns them
// by the transform, moves the CharacterController at the movement speeds with gravity, kept on the ground walking
// down steps up to its stepOffset, and leaves the local input direction in CameraSway.inputLocalDirection, where
// CameraSway and ArmSway read it.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    [System.Serializable]
    public class CharacterMotorMovement
    {
        public float maxForwardSpeed = 10f;
        public float maxSidewaysSpeed = 10f;
        public float maxBackwardsSpeed = 10f;
        public float gravity = 10f;
        public float maxFallSpeed = 20f;
        // Velocity of the last move, in world space.
        public Vector3 velocity;
    }

    public CharacterMotorMovement movement = new CharacterMotorMovement();

    public bool grounded = true;

    // The wanted move direction in world space, length 0..1.
    public Vector3 inputMoveDirection = Vector3.zero;

    private CharacterController controller;

    public virtual void Awake()
    {
        controller = (CharacterController)GetComponent(typeof(CharacterController));
    }

    public virtual void Update()
    {
        Vector3 localDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        if (localDirection.sqrMagnitude > 1f) localDirection = localDirection.normalized;
        CameraSway.inputLocalDirection = localDirection;
        inputMoveDirection = transform.TransformDirection(localDirection);

        // Each local axis at its own top speed.
        Vector3 localVelocity = new Vector3(
            localDirection.x * movement.maxSidewaysSpeed,
            0f,
            localDirection.z * (localDirection.z >= 0f ? movement.maxForwardSpeed : movement.maxBackwardsSpeed));
        Vector3 velocity = transform.TransformDirection(localVelocity);
        velocity.y = 0f;

        float fallSpeed = grounded ? 0f : movement.velocity.y;
        fallSpeed = Mathf.Max(fallSpeed - movement.gravity * Time.deltaTime, -movement.maxFallSpeed);
        velocity.y = fallSpeed;

        // On the ground it is pushed down as far as a step (or its move across, if longer), keeping it on the ground
        // walking down steps; off the ground after all, it is lifted back.
        Vector3 offset = velocity * Time.deltaTime;
        float pushDown = grounded ? Mathf.Max(controller.stepOffset, new Vector3(offset.x, 0f, offset.z).magnitude) : 0f;
        offset.y -= pushDown;
        controller.Move(offset);
        if (grounded && !controller.isGrounded) transform.position += Vector3.up * pushDown;
        grounded = controller.isGrounded;
        if (grounded && velocity.y < 0f) velocity.y = 0f;
        movement.velocity = velocity;
    }

    // A stopped motor reports no input.
    public virtual void OnDisable()
    {
        CameraSway.inputLocalDirection = Vector3.zero;
        inputMoveDirection = Vector3.zero;
        movement.velocity = Vector3.zero;
    }
}
