// The inspector data of the game scene for fighting (see SceneData.cs):
// - the player is on layer 9 (PLAYER): the enemies' sight rays (EnemyGeneralBehaviour.PlayerInSight, PlayerHasLOS) and
//   their attack boxes (SimpleMeleeAttackBoxScript) look for layer 9; its CharacterController is of the enemies' size.
// - the player's damage collider (GlobalGameControls.playerDamageColliderScript, CharacterData.pDCS) hangs on the
//   player, on layer 9, a trigger of the player's size: attack boxes (OverlapSphere), projectiles (OnTriggerEnter)
//   and explosions (raycasts) find PlayerDamageColliderScript there.
// - the arm's weapon colliders (ArmMove.weaponColliders, one per melee weapon kind) and weapon points are on the
//   weapons layer 17 in front of the camera, each collider with a kinematic Rigidbody (ArmMove sweeps them,
//   EnemyColliderScript takes a hit from a layer-17 collision while ArmMove.swinging). The arm's animation would carry
//   them through the swing; here they stand where the blade passes, within the enemies' attack range. As in the
//   project's layer matrix, the weapons don't meet the Default layer (the enemies' CharacterControllers walk through).
// - the arm's Animator object (upperArmStructure) carries ArmMoveAux, the receiver of the arm clips' animation events (the stand-in's
//   Animator has no clips, so nothing calls it here; see the README).
using UnityEngine;

public static partial class SceneData
{
	const int PlayerLayer = 9, WeaponsLayer = 17;

	static void Combat()
	{
		GameObject player = GameObject.Find("Player");
		player.layer = PlayerLayer;
		CharacterController controller = player.GetComponent<CharacterController>();
		controller.radius = 3;
		controller.height = 12;
		PlayerDamageColliderScript damage = Get<GlobalGameControls>().playerDamageColliderScript;
		damage.transform.parent = player.transform;
		damage.transform.localPosition = Vector3.zero;
		damage.gameObject.layer = PlayerLayer;
		foreach (Collider other in damage.GetComponents<Collider>())
		{
			UnityEngine.Object.DestroyImmediate(other);
		}
		CapsuleCollider body = damage.gameObject.AddComponent<CapsuleCollider>();
		body.radius = 3;
		body.height = 12;
		body.isTrigger = true;

		Physics.IgnoreLayerCollision(WeaponsLayer, 0);
		Transform camera = Camera.main.transform;
		ArmMove arm = Get<ArmMove>();
		foreach (GameObject blade in arm.weaponColliders)
		{
			blade.transform.parent = camera;
			blade.transform.localPosition = new Vector3(0, 0, 8);
			blade.transform.localRotation = Quaternion.identity;
			blade.layer = WeaponsLayer;
			blade.GetComponent<BoxCollider>().size = new Vector3(4, 4, 8);
			Rigidbody rigidbody = blade.GetComponent<Rigidbody>() ?? blade.AddComponent<Rigidbody>();
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
		}
		GameObject animatorObject = arm.upperArmStructure;
		bool active = animatorObject.activeSelf;
		animatorObject.SetActive(false);
		animatorObject.AddComponent<ArmMoveAux>().armStructure = arm.gameObject;
		animatorObject.SetActive(active);
		foreach (GameObject point in Get<GlobalGameControls>().weaponPoints)
		{
			point.transform.parent = camera;
			point.transform.localPosition = new Vector3(0, 0, 8);
			point.layer = WeaponsLayer;
			foreach (Collider other in point.GetComponents<Collider>())
			{
				UnityEngine.Object.DestroyImmediate(other);
			}
		}
	}
}
