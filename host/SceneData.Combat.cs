// The inspector data of the game scene for fighting (see SceneData.cs):
// - the player is on layer 9 (PLAYER): the enemies' sight rays (EnemyGeneralBehaviour.PlayerInSight, PlayerHasLOS) and
//   their attack boxes (SimpleMeleeAttackBoxScript) look for layer 9; its CharacterController is of the enemies' size,
//   climbing the steps of the floor's ramps (4 high) with a stepOffset of 5.
// - the player's damage collider (GlobalGameControls.playerDamageColliderScript, CharacterData.pDCS) hangs on the
//   player, on layer 9, a trigger of the player's size: attack boxes (OverlapSphere), projectiles (OnTriggerEnter)
//   and explosions (raycasts) find PlayerDamageColliderScript there.
// - the arm's weapon colliders (ArmMove.weaponColliders, one per melee weapon kind) and weapon points are on the
//   weapons layer 17 in front of the camera, each collider with a kinematic Rigidbody (ArmMove sweeps them,
//   EnemyColliderScript takes a hit from a layer-17 collision while ArmMove.swinging). The arm's animation would carry
//   them through the swing; here they stand where the blade passes, within the enemies' attack range. As in the
//   project's layer matrix, the weapons don't meet the Default layer (the enemies' CharacterControllers walk through).
// - the light blood spatters (GlobalGameControls.bloodSpattersLight) get the two particle children a blow turns, the
//   weapons in the hand (Inventory.spriteInHand*) their child "sprite" that shows the item.
// - the enemies' shots (layer 21, NMEProjectilePayload) meet the player's projectile deflector on layer 26
//   (ProjectileDeflectorScript, which turns them while he swings or parries and has the skill): a trigger before his body,
//   where the enemies aim (EnemyGeneralBehaviour.Fire: 2 below his centre), under the line of sight that the camera's own
//   rays take, and meeting nothing else.
// - the boss's HP bar (GlobalGameControls.bossHPBarScript): its juice inside the bar, scaled to the boss's share of HP.
// - the arm's Animator object (upperArmStructure) carries ArmMoveAux, the receiver of the arm clips' animation events (the stand-in's
//   Animator has no clips, so nothing calls it here; see the README).
using UnityEngine;

public static partial class SceneData
{
	const int PlayerLayer = 9, ShotsLayer = 12, WeaponsLayer = 17, EnemyShotsLayer = 21, DeflectorLayer = 26;

	static void Combat()
	{
		GameObject player = GameObject.Find("Player");
		player.layer = PlayerLayer;
		CharacterController controller = player.GetComponent<CharacterController>();
		controller.radius = 3;
		controller.height = 12;
		controller.stepOffset = 5;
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
		Physics.IgnoreLayerCollision(WeaponsLayer, ShotsLayer); // the wand's shots (layer 12, as the world's objects take them) fly past the blade
		// an enemy's hit colliders (layer 16, bodies the enemy sets non-kinematic as it moves) pass through its own
		// controller and the floor's boxes on the default layer, and each other
		Physics.IgnoreLayerCollision(16, 0);
		Physics.IgnoreLayerCollision(16, 16);
		// the floor spikes' blades (layer 22 in the world database) meet only the player and the enemies' hit colliders
		for (int layer = 0; layer < 32; layer++)
		{
			if (layer != PlayerLayer && layer != 16)
			{
				Physics.IgnoreLayerCollision(22, layer);
			}
		}
		Transform camera = Camera.main.transform;
		GameObject deflector = new GameObject("projectileDeflector") { layer = DeflectorLayer };
		deflector.transform.parent = camera;
		deflector.transform.localPosition = new Vector3(0, -4, 5);
		BoxCollider deflectorBox = deflector.AddComponent<BoxCollider>();
		deflectorBox.size = new Vector3(10, 6, 2);
		deflectorBox.isTrigger = true;
		deflector.AddComponent<ProjectileDeflectorScript>().globalFunctions = GameObject.Find("GlobalFunctions");
		for (int layer = 0; layer < 32; layer++)
		{
			if (layer != EnemyShotsLayer)
			{
				Physics.IgnoreLayerCollision(DeflectorLayer, layer);
			}
		}
		BossHPBarScript bossBar = Get<GlobalGameControls>().bossHPBarScript;
		bossBar.juiceHolder.parent = bossBar.bar;
		bossBar.barScaleFull = 1;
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
		// the sack is swung from before the player's eyes
		Transform sack = Get<KeyboardInterface>().sackSmackTransform;
		sack.parent = camera;
		sack.localPosition = new Vector3(0, 0, 10);
		UnityEngine.Object.DestroyImmediate(sack.GetComponent<Collider>()); // a point, not a body in the way
		GameObject animatorObject = arm.upperArmStructure;
		bool active = animatorObject.activeSelf;
		animatorObject.SetActive(false);
		animatorObject.AddComponent<ArmMoveAux>().armStructure = arm.gameObject;
		animatorObject.SetActive(active);
		// a light blow's blood spatter turns its two directional particle systems (EnemyColliderScript.DoTakeHit)
		foreach (GameObject spatter in Get<GlobalGameControls>().bloodSpattersLight)
		{
			foreach (string name in new[] { "Directional1", "Directional2" })
			{
				new GameObject(name).AddComponent<ParticleSystem>().transform.parent = spatter.transform;
			}
		}
		// a shot's muzzle flash is one of the flashes of its damage type (MagicShooter.Fire, rangedDmgTyp 0..5)
		MagicShooter shooter = Get<MagicShooter>();
		if (shooter.muzzleFlashPrefabs == null || shooter.muzzleFlashPrefabs.Length < 6)
		{
			shooter.muzzleFlashPrefabs = Many(6, i => new gameObjects { array = Prefabs("muzzleFlash" + i, 1) });
			shooter.muzzleFlashPrefabs[2].array[0].AddComponent<ParticleSystem>(); // the charged shot's growing star (StartChargedShot)
		}
		// the alternative reticule's two halves (MagicShooter.Start keeps their x, FixedUpdate spreads them)
		if (shooter.crosshairAltGOs == null || shooter.crosshairAltGOs.Length == 0)
		{
			shooter.crosshairAltGOs = Many(2, i => new GameObject("crosshairAlt" + i));
			foreach (GameObject half in shooter.crosshairAltGOs)
			{
				half.transform.parent = shooter.crosshairThingTop ? shooter.crosshairThingTop.transform.parent : null;
			}
		}
		// the straight shots (MagicShooter.StraightShot: shotPrefabs[0] plain, [2] charged) and the icicles ([5]) fly as a rigidbody and hurt what they
		// strike (ProjectilePayload); the other kinds' prefabs are plain
		if (shooter.shotPrefabs == null || shooter.shotPrefabs.Length < 6)
		{
			shooter.shotPrefabs = Prefabs("shot", 6);
			foreach (GameObject shot in new[] { shooter.shotPrefabs[0], shooter.shotPrefabs[2], shooter.shotPrefabs[5] })
			{
				shot.layer = ShotsLayer;
				shot.AddComponent<Rigidbody>().useGravity = false;
				shot.AddComponent<SphereCollider>().radius = 1;
				shot.AddComponent<ProjectileMover>().movementVector = new Vector3(0, 0, 2000); // pushes it on towards the point aimed at
				shot.AddComponent<ProjectilePayload>();
				shot.AddComponent<TrailRenderer>();
				GameObject particles = new GameObject("Particle System");
				particles.AddComponent<ParticleSystem>();
				particles.transform.parent = shot.transform;
			}
		}
		// the lightning bolt (shotPrefabs[4]) is a line bent through its "displacer"
		if (shooter.shotPrefabs[4].GetComponent<LineRenderer>() == null)
		{
			shooter.shotPrefabs[4].AddComponent<LineRenderer>();
			new GameObject("displacer").transform.parent = shooter.shotPrefabs[4].transform;
		}
		// a shot's decals and impacts on each material: a set a wand kind (rangedDmgTyp), the charged shot's one a charge stage
		gameObjects[] Sets(gameObjects[] sets, string name) =>
			(sets?.Length ?? 0) < 6 ? Many(6, i => new gameObjects { array = Prefabs(name + i + "_", 3) }) : sets;
		shooter.decalsStone = Sets(shooter.decalsStone, "decalsStone");
		shooter.decalsWood = Sets(shooter.decalsWood, "decalsWood");
		shooter.decalsBlackMarble = Sets(shooter.decalsBlackMarble, "decalsBlackMarble");
		shooter.decalsWhiteMarble = Sets(shooter.decalsWhiteMarble, "decalsWhiteMarble");
		shooter.impactsStone = Sets(shooter.impactsStone, "impactsStone");
		shooter.impactsWood = Sets(shooter.impactsWood, "impactsWood");
		// the wand's shots leave from its tip, before the camera
		shooter.wandMuzzle.parent = camera;
		shooter.wandMuzzle.localPosition = new Vector3(1, -1, 4);
		// the fireball (shotPrefabs[3]) flies as a rigidbody carrying its FireballPayload; each kind's loading particles
		if (shooter.shotPrefabs[3].GetComponent<FireballPayload>() == null)
		{
			shooter.shotPrefabs[3].layer = ShotsLayer;
			shooter.shotPrefabs[3].AddComponent<Rigidbody>().useGravity = false;
			shooter.shotPrefabs[3].AddComponent<SphereCollider>().radius = 1;
			GameObject explosion = Prefabs("fireballExplosion", 1)[0];
			explosion.AddComponent<FireballExplosion>().explosionFXPrefab = Prefabs("fireballExplosionFX", 1)[0];
			shooter.shotPrefabs[3].AddComponent<FireballPayload>().explosionPrefab = explosion;
		}
		// the kinetic blast (shotPrefabs[1], placed at the camera) is a trigger as long (its size.y, turned forward) as the blast's range
		if (shooter.shotPrefabs[1].GetComponentInChildren<KineticBlaster>() == null)
		{
			GameObject blast = new GameObject("blast") { layer = ShotsLayer };
			blast.transform.parent = shooter.shotPrefabs[1].transform;
			float range = Get<GlobalGameControls>().kineticBlastBaseRange;
			blast.transform.localPosition = new Vector3(0, 0, range / 2);
			blast.transform.localRotation = Quaternion.Euler(90, 0, 0);
			BoxCollider box = blast.AddComponent<BoxCollider>();
			box.size = new Vector3(range / 2, range, range / 2);
			box.isTrigger = true;
			blast.AddComponent<KineticBlaster>();
		}
		if (shooter.loadParticlePrefabs == null || shooter.loadParticlePrefabs.Length < 6)
		{
			shooter.loadParticlePrefabs = Prefabs("loadParticles", 6);
			foreach (GameObject particles in shooter.loadParticlePrefabs)
			{
				particles.AddComponent<ParticleSystem>();
			}
		}
		// the weapon in the hand shows its item's texture on its child "sprite" (Inventory.UpdateCharacterImage)
		Inventory inventory = Get<Inventory>();
		foreach (GameObject inHand in new[] { inventory.spriteInHandShortsword, inventory.spriteInHandLongsword, inventory.spriteInHandMace,
			inventory.spriteInHandAxe, inventory.spriteInHandWand })
		{
			if (inHand.transform.Find("sprite") == null)
			{
				new GameObject("sprite").AddComponent<Renderer>().transform.parent = inHand.transform;
			}
		}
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
