/*
 * Builds enemy records for the active floor and turns them into scene objects. Create derives an
 * EnemyInstance's stats from its EnemyType using curves and the difficulty multiplier on the
 * global controls, can make its weapons as floor items, appends the record to
 * activeFloor.worldEnemies and returns its iD; Spawn finds that record by iD, instantiates the
 * live prefab and links the two. CreateAndSpawn and SpawnBorn chain these for world markers,
 * SpawnCorpse and SpawnBloodPool place death remains, and CreateAtMarkers fills the children of
 * two marker parents with premade types. Awake must run before Create, and SetNMEArrays must be
 * called before Spawn.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyFunctions : MonoBehaviour
{
	public GameObject databases;

	/// <summary>
	/// Must carry GlobalGameControls, ItemFunctions, WorldFunctions and CharacterData components;
	/// Awake reads all four from it.
	/// </summary>
	public GameObject globalFunctions;

	/// <summary>
	/// Parent transform for every object that Spawn, SpawnCorpse and SpawnBloodPool create.
	/// </summary>
	public GameObject worldEnemies;

	/// <summary>
	/// These components are reached through late-bound calls that name members by string, so
	/// renaming a member such as GetCurveAt or activeFloor breaks only at runtime, not at compile
	/// time.
	/// </summary>
	private Component globalGameControls;

	/// <summary>
	/// Assigned only through SetNMEArrays; Spawn and CreateAtMarkers read it, so it must be set
	/// before either runs.
	/// </summary>
	private Component enemyArrays;

	private Component itemFunctions;

	private Component itemArrays;

	private Component worldFunctions;

	private Component characterData;

	/// <summary>
	/// Create indexes this with Random.Range(0, Length), so it needs at least one entry: on an
	/// empty array the index 0 is out of range.
	/// </summary>
	public int[] meleeWeaponTypes;

	private int minBlockReaction;

	private float minBlockRecovery;

	private float minHitRecovery;

	private float minAttackTime;

	private float minAttackInterval;

	private float minShotSpeed;

	private float maxShotSpeed;

	private float minBlockBreakerPushSpeed;

	private float maxBlockBreakerPushSpeed;

	private float minExplosionTime;

	private float maxExplosionTime;

	private float minSimpleParryRate;

	private float maxSimpleParryRate;

	/// <summary>
	/// Indexed by marker.bloodPoolIndex in SpawnCorpse and by the caller's index in SpawnBloodPool.
	/// </summary>
	public GameObject[] bloodPoolPrefabs;

	/// <summary>
	/// Height used for corpse blood pools; SpawnBloodPool instead asks WorldFunctions for the
	/// ground height at the position.
	/// </summary>
	public float floorLevelY;

	public EnemyInstance testEnemy;

	/// <summary>
	/// Each child transform becomes one enemy of premade type 0 in CreateAtMarkers.
	/// </summary>
	public Transform orcMarkersParent;

	/// <summary>
	/// Each child transform becomes one enemy of premade type 1 in CreateAtMarkers.
	/// </summary>
	public Transform bloodmothMarkersParent;

	/// <summary>
	/// Create clamps stats with minBlockReaction, minHitRecovery, minExplosionTime and
	/// maxExplosionTime.
	/// </summary>
	public EnemyFunctions()
	{
		minBlockReaction = 10;
		minBlockRecovery = 0.5f;
		minHitRecovery = 0.25f;
		minAttackTime = 0.35f;
		minAttackInterval = 0.4f;
		minShotSpeed = 50;
		maxShotSpeed = 1000;
		minBlockBreakerPushSpeed = 150;
		maxBlockBreakerPushSpeed = 350;
		minExplosionTime = 2;
		maxExplosionTime = 5;
		minSimpleParryRate = 0.2f;
		maxSimpleParryRate = 1;
	}

	/// <summary>
	/// Fills a new EnemyInstance from the type and marker, makes its weapons if it wields any, and
	/// appends it to activeFloor.worldEnemies. It returns the new iD, which Spawn then uses to find
	/// the record.
	/// </summary>
	public virtual int Create(EnemyType enemyType, WorldNMEMarker marker)
	{
		EnemyInstance enemyInstance = new EnemyInstance();
		enemyInstance.worldNMEMarker = marker;
		enemyInstance.mageType = marker.mageType;
		enemyInstance.keyHolder = marker.keyHolder;
		enemyInstance.isRareMob = marker.isRareMob;
		enemyInstance.enemyType = enemyType;
		enemyInstance.typeIndex = marker.typeIndex;
		// The iD is the floor's enemy count plus one, read before the count is raised further
		// down; with a count of 3 the enemy gets iD 4 and the count becomes 4.
		enemyInstance.iD = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemyCount"), 1));
		// With this factor fixed at 1, multiplying by num changes nothing and (1 - (num - 1)) is
		// 1, so the clamped stats below are just the base values bounded.
		float num = 1f;
		// HP is the curve value at nMEBaseHP times the type's baseHP, scaled by the difficulty
		// multiplier.
		enemyInstance.hP = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(globalGameControls, "GetCurveAt", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "nMEBaseHP"), enemyType.baseHP) }, typeof(MonoBehaviour)), num), UnityRuntimeServices.Invoke(globalGameControls, "GetDifficultyMulti", new object[0], typeof(MonoBehaviour))));
		enemyInstance.maxHP = enemyInstance.hP;
		enemyInstance.maxMP = enemyType.baseMP;
		// Example: a baseBlockReaction of 5 clamps to 10 and one of 140 to 100, then rounds to an
		// int.
		enemyInstance.blockReaction = Mathf.RoundToInt(Mathf.Clamp(enemyType.baseBlockReaction * (1 - (num - 1)), minBlockReaction, 100f));
		enemyInstance.simpleParryRate = enemyType.baseSimpleParryRate;
		enemyInstance.blockRecovery = enemyType.baseBlockRecovery;
		enemyInstance.hitRecovery = Mathf.Clamp(enemyType.baseHitRecovery * (1 - (num - 1)), minHitRecovery, 1);
		// The curve value picks a point between the type's min and max attack time multipliers;
		// bosses override it to 1 below.
		enemyInstance.atkTimeMulti = Mathf.Lerp(enemyType.atkTimeMultiMinMax.x, enemyType.atkTimeMultiMinMax.y, RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(globalGameControls, "GetAttackTimeCurveAtCurrent", new object[0], typeof(MonoBehaviour))));
		if (enemyInstance.enemyType.bossType > 0)
		{
			enemyInstance.atkTimeMulti = 1;
		}
		enemyInstance.blockBreakerTime = enemyInstance.enemyType.baseBlockBreakerTime;
		enemyInstance.blockBreakerPushSpeed = enemyInstance.enemyType.baseBlockBreakerPushSpeed;
		// Only shooters and typeID 5 scale attackTime by atkTimeMulti; every other type keeps
		// baseAttackTime.
		if (enemyInstance.enemyType.shooter)
		{
			enemyInstance.attackTime = enemyType.baseAttackTime * enemyInstance.atkTimeMulti;
		}
		else if (enemyInstance.enemyType.typeID == 5)
		{
			enemyInstance.attackTime = enemyType.baseAttackTime * enemyInstance.atkTimeMulti;
		}
		else
		{
			enemyInstance.attackTime = enemyType.baseAttackTime;
		}
		enemyInstance.speedMultiplier = 1;
		// Interval and movement speed each scale their base by a lerp between the type's min/max
		// pair, driven by its own curve.
		enemyInstance.attackInterval = enemyType.baseAttackInterval * Mathf.Lerp(enemyType.atkIntvMultiMinMax.x, enemyType.atkIntvMultiMinMax.y, RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(globalGameControls, "GetAttackIntervalCurveAtCurrent", new object[0], typeof(MonoBehaviour))));
		enemyInstance.movementSpeed = enemyType.baseMovementSpeed * Mathf.Lerp(enemyType.mvSpdMultiMinMax.x, enemyType.mvSpdMultiMinMax.y, RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(globalGameControls, "GetMoveSpeedCurveAtCurrent", new object[0], typeof(MonoBehaviour))));
		// Damage uses half the difficulty multiplier, whereas HP uses all of it.
		enemyInstance.baseDmg = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(globalGameControls, "GetCurveAt", new object[1] { enemyType.protoBaseDmg }, typeof(MonoBehaviour)), num), RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(globalGameControls, "GetDifficultyMulti", new object[0], typeof(MonoBehaviour)), 0.5f)));
		enemyInstance.knockback = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(globalGameControls, "GetCurveAt", new object[1] { enemyType.baseKnockback }, typeof(MonoBehaviour)), num));
		enemyInstance.critChance = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(globalGameControls, "GetCurveAt", new object[1] { enemyType.baseCritChance }, typeof(MonoBehaviour)), num));
		if (enemyType.weaponWielder)
		{
			// num3 is the item tier and num2 the item type handed to CreateRandomized.
			int num2 = default(int);
			int num3 = default(int);
			// Shooters get tier 1, which later sends them to the premade weapon branch.
			if (enemyType.shooter)
			{
				num3 = 1;
				num2 = 4;
			}
			else
			{
				num3 = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(itemFunctions, "GetBracketTier", new object[1] { 0 }, typeof(MonoBehaviour)));
				num2 = meleeWeaponTypes[UnityEngine.Random.Range(0, meleeWeaponTypes.Length)];
			}
			// Type-1 bosses get two premade items with arguments 0 and 4. The code reads the new
			// items off the end of worldItems, so it relies on each creation call appending
			// exactly one entry: the last becomes weaponID, the one before it weapon2ID.
			if (enemyType.bossType == 1)
			{
				UnityRuntimeServices.Invoke(itemFunctions, "CreateGeneralPremade", new object[2] { 0, 4 }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(itemFunctions, "CreateGeneralPremade", new object[2] { 0, 4 }, typeof(MonoBehaviour));
				// notActuallyInWorld marks these items as held by the enemy rather than lying on
				// the floor.
				RuntimeServices.SetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 1) }), "notActuallyInWorld", true);
				RuntimeServices.SetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 2) }), "notActuallyInWorld", true);
				enemyInstance.weaponID = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 1) }), "iD"));
				enemyInstance.weapon2ID = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 2) }), "iD"));
			}
			else
			{
				// The item type is set here to 1 for ambidextrous types and 16 otherwise,
				// replacing the value chosen above.
				if (enemyType.ambidextrous)
				{
					num2 = 1;
				}
				else
				{
					num2 = 16;
				}
				// Tiers above 1 get a randomized item of that tier; tier 1 or lower uses the
				// type's premade weapon index.
				if (num3 > 1)
				{
					UnityRuntimeServices.Invoke(itemFunctions, "CreateRandomized", new object[2] { num2, num3 }, typeof(MonoBehaviour));
				}
				else
				{
					UnityRuntimeServices.Invoke(itemFunctions, "CreateGeneralPremade", new object[2] { enemyInstance.enemyType.wieldedWeaponPremadeIndex, 1 }, typeof(MonoBehaviour));
				}
				RuntimeServices.SetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 1) }), "notActuallyInWorld", true);
				enemyInstance.weaponID = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 1) }), "iD"));
				// Ambidextrous types repeat the same creation for a second weapon, stored in
				// weapon2ID.
				if (enemyType.ambidextrous)
				{
					if (num3 > 1)
					{
						UnityRuntimeServices.Invoke(itemFunctions, "CreateRandomized", new object[2] { num2, num3 }, typeof(MonoBehaviour));
					}
					else
					{
						UnityRuntimeServices.Invoke(itemFunctions, "CreateGeneralPremade", new object[2] { enemyInstance.enemyType.wieldedWeaponPremadeIndex, 1 }, typeof(MonoBehaviour));
					}
					RuntimeServices.SetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 1) }), "notActuallyInWorld", true);
					enemyInstance.weapon2ID = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 1) }), "iD"));
				}
			}
			// Adds the arm motion total for the type of the last item in worldItems: the single
			// weapon, the second weapon of an ambidextrous type, or the boss's weaponID item.
			enemyInstance.attackInterval = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", enemyInstance.attackInterval, UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "armMove"), "GetStandardSSRuntimeTotal", new object[1] { UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems"), "length"), 1) }), "item"), "type") }, typeof(MonoBehaviour))));
		}
		if (enemyType.exploder)
		{
			// Example: a baseExplosionTime of 7 becomes 5, one of 1 becomes 2.
			enemyInstance.explosionTime = Mathf.Clamp(enemyType.baseExplosionTime * (1 - (num - 1)), minExplosionTime, maxExplosionTime);
		}
		// The marker keeps the record and its index in worldEnemies, which is length minus 1 right
		// after the push.
		UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies"), "Push", new object[1] { enemyInstance }, typeof(MonoBehaviour));
		marker.nMEInstance = enemyInstance;
		marker.nMEInstanceIndex = RuntimeServices.UnboxInt32(
		RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies"), "length"), 1));
		// Raising the count here makes the next Create issue the next iD.
		object rhs = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemyCount"), 1);
		object obj = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
		RuntimeServices.SetProperty(obj, "worldEnemyCount", rhs);
		// Writes the changed activeFloor back into worldFunctions so the new count is kept even if
		// activeFloor is a value type.
		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
		{
			new UnityRuntimeServices.MemberValueTypeChange(worldFunctions, "activeFloor", obj)
		});
		return enemyInstance.iD;
	}

	/// <summary>
	/// Looks up the enemy record by iD, instantiates its live prefab and wires prefab and record to
	/// each other; the record must already exist, from Create.
	/// </summary>
	public virtual void Spawn(Vector3 position, Vector3 eulerAngles, int iD, bool rare)
	{
		GameObject gameObject = null;
		// Index of the record in worldEnemies; it is reused for every later access and in the
		// object name.
		int num = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(enemyArrays, "ArrayFindItem", new object[2]
		{
			UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies"),
			iD
		}, typeof(MonoBehaviour)));
		EnemyType enemyType = null;
		object obj = UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies", new object[1] { num }), "enemyType");
		if (!(obj is EnemyType))
		{
			obj = RuntimeServices.Coerce(obj, typeof(EnemyType));
		}
		enemyType = (EnemyType)obj;
		// Spawned with identity rotation, then the caller's euler angles are applied directly to
		// the transform.
		gameObject = (GameObject)UnityEngine.Object.Instantiate(enemyType.livePrefab, position, Quaternion.identity);
		// The name is the type name, a dash and the list index, for example a record at index 3
		// becomes name-3.
		gameObject.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(enemyType.name, "-"), num);
		gameObject.transform.eulerAngles = eulerAngles;
		EnemyGeneralBehaviour enemyGeneralBehaviour = (EnemyGeneralBehaviour)gameObject.GetComponent(typeof(EnemyGeneralBehaviour));
		// The behaviour's instance must be set before SetWeapon below is called, and mageType is
		// read through it from the record's marker.
		RuntimeServices.SetProperty(enemyGeneralBehaviour, "instance", RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies", new object[1] { num }));
		RuntimeServices.SetProperty(enemyGeneralBehaviour, "mageType", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "worldNMEMarker"), "mageType"));
		RuntimeServices.SetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies", new object[1] { num }), "gameObject", gameObject);
		RuntimeServices.SetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies", new object[1] { num }), "transform", gameObject.transform);
		gameObject.transform.parent = worldEnemies.transform;
		// born is set only after the scene object and transform are stored on the record.
		RuntimeServices.SetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies", new object[1] { num }), "born", true);
		if (enemyType.weaponWielder)
		{
			UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "SetWeapon", new object[0], typeof(MonoBehaviour));
		}
	}

	public virtual void CreateAndSpawn(WorldNMEMarker marker)
	{
		// Create runs first so Spawn can find the record by the returned iD; the marker is then
		// flagged born.
		Spawn(marker.position, marker.eulerAngles, Create(marker.enemyType, marker), marker.isRareMob);
		marker.born = true;
	}

	public virtual void SpawnBorn(WorldNMEMarker marker)
	{
		// Spawns a scene object for a record made earlier, without making a new one;
		// marker.nMEInstance must already be set by Create.
		Spawn(marker.position, marker.eulerAngles, marker.nMEInstance.iD, marker.isRareMob);
	}

	/// <summary>
	/// Places what remains of a dead enemy: a blood pool unless the mob is rare, and a corpse
	/// unless it was consumed.
	/// </summary>
	public virtual void SpawnCorpse(WorldNMEMarker marker)
	{
		GameObject affected = null;
		if (!marker.isRareMob)
		{
			// The pool sits at floorLevelY under the marker and keeps only the marker's yaw.
			affected = (GameObject)UnityEngine.Object.Instantiate(bloodPoolPrefabs[marker.bloodPoolIndex], new Vector3(marker.position.x, floorLevelY, marker.position.z), Quaternion.Euler(0, marker.eulerAngles.y, 0));
			affected.transform.parent = worldEnemies.transform;
		}
		if (!marker.consumed)
		{
			// Headless takes precedence over spiked, and spiked over the standard dead prefab.
			if (marker.headless)
			{
				affected = (GameObject)UnityEngine.Object.Instantiate(marker.enemyType.deadHeadlessPrefab, marker.position, Quaternion.Euler(0, marker.eulerAngles.y, 0));
			}
			else if (marker.spiked)
			{
				affected = (GameObject)UnityEngine.Object.Instantiate(marker.enemyType.spikedPrefab, marker.position, Quaternion.Euler(0, marker.eulerAngles.y, 0));
			}
			else
			{
				affected = (GameObject)UnityEngine.Object.Instantiate(marker.enemyType.deadStandardPrefab, marker.position, Quaternion.Euler(0, marker.eulerAngles.y, 0));
			}
			// The marker goes to a ConsumeScript on the corpse root, or else on the object that
			// its PointToChild refers to.
			if ((bool)affected.GetComponent(typeof(ConsumeScript)))
			{
				ConsumeScript component = (ConsumeScript)affected.GetComponent(typeof(ConsumeScript));
				component.marker = marker;
			}
			else if ((bool)affected.GetComponent(typeof(PointToChild)))
			{
				ConsumeScript component2 = (ConsumeScript)((PointToChild)affected.GetComponent(typeof(PointToChild))).thing.gameObject.GetComponent(typeof(ConsumeScript));
				component2.marker = marker;
			}
		}
		// affected is null only for a rare mob that was consumed; otherwise it is the corpse or
		// the already parented blood pool.
		if ((bool)(UnityEngine.Object)affected)
		{
			affected.transform.parent = worldEnemies.transform;
		}
	}

	/// <summary>
	/// position is late-bound, so any object with x and z members works; its ground Y comes from
	/// WorldFunctions.
	/// </summary>
	public virtual void SpawnBloodPool(int index, object position, float yRotation)
	{
		float num = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(worldFunctions, "GetWorldGroundY", new object[1] { position }, typeof(MonoBehaviour)));
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(bloodPoolPrefabs[index], new Vector3(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(position, "x")), num, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(position, "z"))), Quaternion.Euler(0, yRotation, 0));
		gameObject.transform.parent = worldEnemies.transform;
	}

	/// <summary>
	/// Creates and spawns one enemy per child of each marker parent, first with premade type 0,
	/// then with type 1.
	/// </summary>
	public virtual void CreateAtMarkers()
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(orcMarkersParent);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform transform = (Transform)current;
			EnemyFunctions enemyFunctions = this;
			Vector3 position = transform.position;
			Vector3 eulerAngles = transform.eulerAngles;
			EnemyFunctions enemyFunctions2 = this;
			// Each child gets a fresh WorldNMEMarker, so the record's marker fields keep their
			// default values, including mageType.
			object obj = RuntimeServices.GetSlice(enemyArrays, "enemyTypesPremade", new object[1] { 0 });
			if (!(obj is EnemyType))
			{
				obj = RuntimeServices.Coerce(obj, typeof(EnemyType));
			}
			enemyFunctions.Spawn(position, eulerAngles, enemyFunctions2.Create((EnemyType)obj, new WorldNMEMarker()), false);
			UnityRuntimeServices.Update(enumerator, transform);
		}
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(bloodmothMarkersParent);
		while (enumerator2.MoveNext())
		{
			object current2 = enumerator2.Current;
			if (!(current2 is Transform))
			{
				current2 = RuntimeServices.Coerce(current2, typeof(Transform));
			}
			Transform transform2 = (Transform)current2;
			EnemyFunctions enemyFunctions3 = this;
			Vector3 position2 = transform2.position;
			Vector3 eulerAngles2 = transform2.eulerAngles;
			EnemyFunctions enemyFunctions4 = this;
			object obj2 = RuntimeServices.GetSlice(enemyArrays, "enemyTypesPremade", new object[1] { 1 });
			if (!(obj2 is EnemyType))
			{
				obj2 = RuntimeServices.Coerce(obj2, typeof(EnemyType));
			}
			enemyFunctions3.Spawn(position2, eulerAngles2, enemyFunctions4.Create((EnemyType)obj2, new WorldNMEMarker()), false);
			UnityRuntimeServices.Update(enumerator2, transform2);
		}
	}

	public virtual void Awake()
	{
		// Fetches the shared components Create and Spawn rely on; enemyArrays and itemArrays are
		// not fetched here but must be supplied through the setters.
		globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
		itemFunctions = (ItemFunctions)globalFunctions.GetComponent(typeof(ItemFunctions));
		worldFunctions = (WorldFunctions)globalFunctions.GetComponent(typeof(WorldFunctions));
		characterData = (CharacterData)globalFunctions.GetComponent(typeof(CharacterData));
	}

	public virtual void SetNMEArrays(EnemyArrays eA)
	{
		// Required before Spawn or CreateAtMarkers, which look up records and premade types
		// through this component.
		enemyArrays = eA;
	}

	public virtual void SetItemArrays(ItemArrays iA)
	{
		itemArrays = iA;
	}

	public virtual void Start()
	{
	}

	public virtual void Main()
	{
	}
}
