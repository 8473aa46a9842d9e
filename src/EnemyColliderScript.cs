/*
 * Turns weapon contacts on one enemy body part into blood spatter effects and damage calls on that
 * enemy's EnemyGeneralBehaviour. Awake reads the arm rig, the weapon points and ArmMove from the
 * "GlobalFunctions" object. Start then resolves the enemy behaviour from enemyBaseObject. Physics
 * collisions (DoTakeHit), raycasts (Collide, DoTakeExtraRaycastHit) and lunge stabs all pass the
 * same gate: restrainCounter must be 0 and the enemy's tookAHitThisSwing flag must be false. A hit
 * sets both, FixedUpdate later clears the counter, and Update clears the flag when a new swing
 * starts. Spawned spatters sit in a first-in-first-out list capped at maxSpatters.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyColliderScript : MonoBehaviour
{
	private GameObject armStructure;

	private Component armMove;

	public GameObject[] bloodSpatters;

	public GameObject bloodSpatterNoSlash;

	public GameObject bloodSpatterBlunt;

	public GameObject bloodSpatter;

	public int bloodSpatterType;

	public bool head;

	/// <summary>
	/// Cap on live spatter objects this collider keeps; once reached, the oldest is destroyed and
	/// shifted out.
	/// </summary>
	public int maxSpatters = 5;

	public EnemyGeneralBehaviour enemyGeneralBehaviour;

	public GameObject enemyBaseObject;

	/// <summary>
	/// Candidate weapon tip transforms shared from GlobalGameControls; the last active one in array
	/// order becomes superPoint.
	/// </summary>
	private GameObject[] weaponPoints;

	private Component globalGameControls;

	private Vector2 previousMousePosition = Vector2.zero;

	private Vector2 previousMouseDirection = Vector2.zero;

	/// <summary>
	/// Queue of spawned spatter GameObjects, oldest at index 0; the newest at length - 1 is the one
	/// oriented after each push.
	/// </summary>
	private UnityScript.Lang.Array spatters;

	/// <summary>
	/// Hit lockout: 0 means a hit may register, and any other value is counting up in FixedUpdate
	/// toward interval. Example at normal speed: a hit sets 1, steps go 2…10, and at 11 it exceeds
	/// interval and resets, so the lockout lasts 10 fixed steps.
	/// </summary>
	private float restrainCounter;

	private float interval = 10f;

	/// <summary>
	/// World position of the active weapon point, cached across calls; if no point is active, the
	/// previous position is reused.
	/// </summary>
	private Vector3 superPoint;

	/// <summary>
	/// Separate lockout for lunge and whirlwind damage, advanced like restrainCounter but up to
	/// specialInterval (30 steps at normal speed).
	/// </summary>
	private float specialRestrain;

	private float specialInterval = 30f;

	/// <summary>
	/// Swing state from the last Update, used to detect the frame a swing begins.
	/// </summary>
	private bool previousFrameSwinging;

	public virtual void Awake()
	{
		globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		// These lookups go through the dynamic runtime, so a missing member only fails when
		// called, not at compile time.
		armStructure = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(globalGameControls, "armStructure"), typeof(GameObject));
		weaponPoints = (GameObject[])RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(globalGameControls, "weaponPoints"), typeof(GameObject[]));
		armMove = (ArmMove)armStructure.GetComponent(typeof(ArmMove));
		spatters = new UnityScript.Lang.Array();
	}

	public virtual void Start()
	{
		// Resolved in Start rather than Awake; hit handlers read enemyGeneralBehaviour and rely on
		// this having run.
		enemyGeneralBehaviour = (EnemyGeneralBehaviour)enemyBaseObject.GetComponent(typeof(EnemyGeneralBehaviour));
	}

	public virtual Vector2 MouseDirection()
	{
		return new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
	}

	/// <summary>
	/// Chooses the slash spatter prefab: a light swing instantiates
	/// GlobalGameControls.bloodSpattersLight[bloodSpatterType], and anything else uses
	/// bloodSpatters[0]. Callers push the returned object into spatters themselves.
	/// </summary>
	public virtual GameObject MakeSpatterSlash(Vector3 pos, Quaternion rot)
	{
		GameObject result;
		if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(armMove, "GetIsLightSwing", new object[0], typeof(MonoBehaviour))))
		{
			result = (GameObject)RuntimeServices.Coerce(UnityEngine.Object.Instantiate((UnityEngine.Object)RuntimeServices.Coerce(RuntimeServices.GetSlice(globalGameControls, "bloodSpattersLight", new object[] { bloodSpatterType }), typeof(UnityEngine.Object)), pos, rot), typeof(GameObject));
		}
		else
		{
			result = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bloodSpatters[0], pos, rot);
		}
		return result;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		DoTakeHit(collision);
	}

	public virtual void DoTakeLungeStab(Vector3 pos, Vector3 normal)
	{
		// Same gate as the other hit paths, but it does not check whether the arm is swinging.
		if (restrainCounter == 0 && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "tookAHitThisSwing")))
		{
			Quaternion rot = Quaternion.FromToRotation(Vector3.forward, normal);
			// Pushes before trimming, so this path leaves at most maxSpatters - 1 entries, where
			// the other paths trim first and can hold maxSpatters.
			spatters.Push((GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bloodSpatterNoSlash, pos, rot));
			if (spatters.length >= maxSpatters)
			{
				UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(spatters[0], typeof(UnityEngine.Object)));
				spatters.Shift();
			}
			if (!head)
			{
				// Damage takes the hit position in screen space; the head flag picks the headshot
				// variant.
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeMeleeHit", new object[] { Camera.main.WorldToScreenPoint(pos) }, typeof(MonoBehaviour));
			}
			else
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeMeleeHeadshot", new object[] { Camera.main.WorldToScreenPoint(pos) }, typeof(MonoBehaviour));
			}
			restrainCounter += 1f;
			RuntimeServices.SetProperty(enemyGeneralBehaviour, "tookAHitThisSwing", true);
		}
	}

	/// <summary>
	/// Raycast entry that also honours the enemy's parry state: a parrying enemy gets
	/// DoExtraordinaryParry instead of a spatter and damage, but still consumes the lockout and the
	/// per-swing flag.
	/// </summary>
	public virtual void DoTakeExtraRaycastHit(Vector3 pos, Vector3 normal)
	{
		if (restrainCounter == 0 && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "tookAHitThisSwing")))
		{
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "parrying")))
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "DoExtraordinaryParry", new object[] { pos }, typeof(MonoBehaviour));
				restrainCounter += 1f;
				RuntimeServices.SetProperty(enemyGeneralBehaviour, "tookAHitThisSwing", true);
			}
			else
			{
				MakeSpatter(pos);
				if (!head)
				{
					UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeMeleeHit", new object[] { Camera.main.WorldToScreenPoint(pos) }, typeof(MonoBehaviour));
				}
				else
				{
					UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeMeleeHeadshot", new object[] { Camera.main.WorldToScreenPoint(pos) }, typeof(MonoBehaviour));
				}
				restrainCounter += 1f;
				RuntimeServices.SetProperty(enemyGeneralBehaviour, "tookAHitThisSwing", true);
			}
		}
	}

	/// <summary>
	/// Spawns an oriented slash spatter at point, using the simple-swing direction from ArmMove
	/// rather than live mouse input.
	/// </summary>
	public virtual void MakeSpatter(Vector3 point)
	{
		object mouseDirection = UnityRuntimeServices.Invoke(armMove, "GetSimpleSwingMouseDirection", new object[0], typeof(MonoBehaviour));
		Vector3 localPoint = Camera.main.transform.InverseTransformPoint(point);
		// Works in camera space: the aim point is the hit point shifted by the unit swing
		// direction in x and y, keeping its z. A zero-length direction leaves the point unshifted.
		Vector3 normal = ((!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(mouseDirection, "magnitude"), 0)) ? new Vector3((float)RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(RuntimeServices.InvokeBinaryOperator("op_Addition", localPoint, RuntimeServices.InvokeBinaryOperator("op_Division", mouseDirection, UnityRuntimeServices.GetProperty(mouseDirection, "magnitude"))), "x")), (float)RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(RuntimeServices.InvokeBinaryOperator("op_Addition", localPoint, RuntimeServices.InvokeBinaryOperator("op_Division", mouseDirection, UnityRuntimeServices.GetProperty(mouseDirection, "magnitude"))), "y")), localPoint.z) : localPoint);
		Quaternion rot = Quaternion.FromToRotation(Vector3.forward, normal);
		if (spatters.length >= maxSpatters)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(spatters[0], typeof(UnityEngine.Object)));
			spatters.Shift();
		}
		spatters.Push(MakeSpatterSlash(point, rot));
		GameObject gameObject = new GameObject();
		// The aim point goes back to world space for a temporary target that the new spatter
		// LookAt-s, so the spray faces along the swing.
		Vector3 vector = Camera.main.transform.TransformPoint(normal);
		normal = vector;
		gameObject.transform.position = normal;
		// Vector2.Angle is unsigned (0–180), so it is negated when the direction points up.
		// Example: direction (0, 1) gives 90, then -90, which becomes about -1.571 radians as
		// particle startRotation.
		float num = Vector2.Angle((Vector2)mouseDirection, new Vector2(1f, 0f));
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(mouseDirection, "y"), 0)))
		{
			num *= -1f;
		}
		// Both child particle systems "Directional1" and "Directional2" get the same start
		// rotation; the spatter prefab must contain both or these dynamic calls fail.
		RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "Find", new object[] { "Directional1" }, typeof(MonoBehaviour)), "GetComponent", new object[] { typeof(ParticleSystem) }, typeof(MonoBehaviour)), "startRotation", num * ((float)Mathf.PI / 180f));
		RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "Find", new object[] { "Directional2" }, typeof(MonoBehaviour)), "GetComponent", new object[] { typeof(ParticleSystem) }, typeof(MonoBehaviour)), "startRotation", num * ((float)Mathf.PI / 180f));
		UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "LookAt", new object[] { gameObject.transform }, typeof(MonoBehaviour));
		// The helper object only served as a LookAt target and is destroyed right away.
		UnityEngine.Object.Destroy((UnityEngine.Object)gameObject);
	}

	/// <summary>
	/// Main melee hit from physics contact. It needs the lockout clear, the other collider on layer
	/// 17, the arm swinging, no hit yet this swing, and PlayerHasLOS to the first contact point.
	/// </summary>
	public virtual void DoTakeHit(Collision collision)
	{
		if (restrainCounter == 0 && collision.gameObject.layer == 17 && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "swinging")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "tookAHitThisSwing")) && RuntimeServices.ToBool(UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "PlayerHasLOS", new object[] { collision.contacts[0].point }, typeof(MonoBehaviour))))
		{
			Vector2 vector = MouseDirection();
			// With simpleAttacks on, the swing direction comes from ArmMove instead of this
			// frame's mouse axes.
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")))
			{
				vector = (Vector2)UnityRuntimeServices.Invoke(armMove, "GetSimpleSwingMouseDirection", new object[0], typeof(MonoBehaviour));
			}
			Vector3 normal = collision.contacts[0].normal;
			// No break: if several weapon points are active, the last one wins.
			for (int i = 0; i < weaponPoints.Length; i++)
			{
				if (weaponPoints[i].activeInHierarchy)
				{
					superPoint = weaponPoints[i].transform.position;
				}
			}
			Vector3 point = Camera.main.transform.InverseTransformPoint(superPoint);
			normal = Vector3.Lerp(normal, Camera.main.transform.position, 1f - Vector3.Distance(Camera.main.transform.position, point) / Mathf.Abs(Vector3.Distance(Camera.main.transform.position, collision.contacts[0].normal)));
			// Same aim-point rule as MakeSpatter. Example: camera-space point (0.2, -0.1, 1.5) and
			// direction (3, 4) with magnitude 5 give unit (0.6, 0.8), so the aim is (0.8, 0.7,
			// 1.5).
			Vector3 normal2 = ((vector.magnitude != 0f) ? new Vector3((point + (Vector3)(vector / vector.magnitude)).x, (point + (Vector3)(vector / vector.magnitude)).y, point.z) : point);
			Quaternion rot = Quaternion.FromToRotation(Vector3.forward, normal2);
			Vector3 vector2 = superPoint;
			// Trimmed before the push so the new spatter is never the one destroyed.
			if (spatters.length >= maxSpatters)
			{
				UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(spatters[0], typeof(UnityEngine.Object)));
				spatters.Shift();
			}
			// For ssstage 203 or 401 the plain non-slash spatter is used, with no particle
			// rotation or LookAt.
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 203) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 401))
			{
				spatters.Push((GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bloodSpatterNoSlash, vector2, rot));
			}
			else
			{
				spatters.Push(MakeSpatterSlash(vector2, rot));
				GameObject gameObject = new GameObject();
				// normal2 is reused here as a world-space point for the LookAt target, no longer a
				// direction.
				normal2 = Camera.main.transform.TransformPoint(normal2);
				gameObject.transform.position = normal2;
				float num = Vector2.Angle(vector, new Vector2(1f, 0f));
				if (!(vector.y <= 0f))
				{
					num *= -1f;
				}
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "Find", new object[] { "Directional1" }, typeof(MonoBehaviour)), "GetComponent", new object[] { typeof(ParticleSystem) }, typeof(MonoBehaviour)), "startRotation", num * ((float)Mathf.PI / 180f));
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "Find", new object[] { "Directional2" }, typeof(MonoBehaviour)), "GetComponent", new object[] { typeof(ParticleSystem) }, typeof(MonoBehaviour)), "startRotation", num * ((float)Mathf.PI / 180f));
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "LookAt", new object[] { gameObject.transform }, typeof(MonoBehaviour));
				UnityEngine.Object.Destroy((UnityEngine.Object)gameObject);
			}
			if (!head)
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeMeleeHit", new object[] { Camera.main.WorldToScreenPoint(vector2) }, typeof(MonoBehaviour));
			}
			else
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeMeleeHeadshot", new object[] { Camera.main.WorldToScreenPoint(vector2) }, typeof(MonoBehaviour));
			}
			// Starts the lockout; FixedUpdate counts it back to 0.
			restrainCounter += 1f;
			// The flag is on the enemy behaviour, so every collider pointing at that behaviour
			// refuses further hits until a new swing clears it.
			RuntimeServices.SetProperty(enemyGeneralBehaviour, "tookAHitThisSwing", true);
		}
	}

	/// <summary>
	/// Re-runs the normal hit check on every stay step, so an ongoing contact can still register
	/// once the lockout ends. Special attack damage is then applied separately.
	/// </summary>
	public virtual void OnCollisionStay(Collision collision)
	{
		DoTakeHit(collision);
		if (specialRestrain == 0f && collision.gameObject.layer == 17)
		{
			// Refreshes superPoint even if DoTakeHit did not, because the special damage below is
			// positioned at it.
			for (int i = 0; i < weaponPoints.Length; i++)
			{
				if (weaponPoints[i].activeInHierarchy)
				{
					superPoint = weaponPoints[i].transform.position;
				}
			}
			// Lunge is checked first, so if both lunge and whirlwind damage flags are set, only
			// the lunge applies.
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "lungeDmgActive")))
			{
				if (!head)
				{
					UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeLunge", new object[] { superPoint }, typeof(MonoBehaviour));
				}
				else
				{
					UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeLungeHeadshot", new object[] { superPoint }, typeof(MonoBehaviour));
				}
				specialRestrain += 1f;
			}
			else if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "whirlwindDmgActive")))
			{
				// Whirlwind spawns the first regular spatter prefab along the contact normal, with
				// a fixed startRotation of π on both children instead of a swing-based angle.
				if (spatters.length >= maxSpatters)
				{
					UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(spatters[0], typeof(UnityEngine.Object)));
					spatters.Shift();
				}
				spatters.Push((GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bloodSpatters[0], superPoint, Quaternion.FromToRotation(Vector3.forward, collision.contacts[0].normal)));
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "Find", new object[] { "Directional1" }, typeof(MonoBehaviour)), "GetComponent", new object[] { typeof(ParticleSystem) }, typeof(MonoBehaviour)), "startRotation", (float)Math.PI);
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "Find", new object[] { "Directional2" }, typeof(MonoBehaviour)), "GetComponent", new object[] { typeof(ParticleSystem) }, typeof(MonoBehaviour)), "startRotation", (float)Math.PI);
				if (!head)
				{
					UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeWhirlwind", new object[] { superPoint }, typeof(MonoBehaviour));
				}
				else
				{
					UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeWhirlwindHeadshot", new object[] { superPoint }, typeof(MonoBehaviour));
				}
				// Only specialRestrain is set here; the normal hit lockout and the per-swing flag
				// are untouched.
				specialRestrain += 1f;
			}
		}
	}

	/// <summary>
	/// Raycast version of DoTakeHit: it skips the layer and line-of-sight checks, handles parrying
	/// first, then builds the spatter and damage from hit.point and hit.normal in the same way.
	/// </summary>
	public virtual void Collide(RaycastHit hit)
	{
		if (restrainCounter == 0 && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "swinging")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "tookAHitThisSwing")))
		{
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "parrying")))
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "DoExtraordinaryParry", new object[] { hit.point }, typeof(MonoBehaviour));
				restrainCounter += 1f;
				RuntimeServices.SetProperty(enemyGeneralBehaviour, "tookAHitThisSwing", true);
				// Early return: a parried hit spawns no spatter and deals no melee damage.
				return;
			}
			Vector2 vector = MouseDirection();
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")))
			{
				vector = (Vector2)UnityRuntimeServices.Invoke(armMove, "GetSimpleSwingMouseDirection", new object[0], typeof(MonoBehaviour));
			}
			Vector3 normal = hit.normal;
			for (int i = 0; i < weaponPoints.Length; i++)
			{
				if (weaponPoints[i].activeInHierarchy)
				{
					superPoint = weaponPoints[i].transform.position;
				}
			}
			Vector3 point = Camera.main.transform.InverseTransformPoint(superPoint);
			normal = Vector3.Lerp(normal, Camera.main.transform.position, 1f - Vector3.Distance(Camera.main.transform.position, point) / Mathf.Abs(Vector3.Distance(Camera.main.transform.position, hit.normal)));
			Vector3 normal2 = ((vector.magnitude != 0f) ? new Vector3((point + (Vector3)(vector / vector.magnitude)).x, (point + (Vector3)(vector / vector.magnitude)).y, point.z) : point);
			Quaternion rot = Quaternion.FromToRotation(Vector3.forward, normal2);
			Vector3 vector2 = superPoint;
			if (spatters.length >= maxSpatters)
			{
				UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(spatters[0], typeof(UnityEngine.Object)));
				spatters.Shift();
			}
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 203) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 401))
			{
				spatters.Push((GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bloodSpatterNoSlash, vector2, rot));
			}
			else
			{
				spatters.Push(MakeSpatterSlash(vector2, rot));
				GameObject gameObject = new GameObject();
				normal2 = Camera.main.transform.TransformPoint(normal2);
				gameObject.transform.position = normal2;
				float num = Vector2.Angle(vector, new Vector2(1f, 0f));
				if (!(vector.y <= 0f))
				{
					num *= -1f;
				}
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "Find", new object[] { "Directional1" }, typeof(MonoBehaviour)), "GetComponent", new object[] { typeof(ParticleSystem) }, typeof(MonoBehaviour)), "startRotation", num * ((float)Mathf.PI / 180f));
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "Find", new object[] { "Directional2" }, typeof(MonoBehaviour)), "GetComponent", new object[] { typeof(ParticleSystem) }, typeof(MonoBehaviour)), "startRotation", num * ((float)Mathf.PI / 180f));
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(spatters[spatters.length - 1], "transform"), "LookAt", new object[] { gameObject.transform }, typeof(MonoBehaviour));
				UnityEngine.Object.Destroy((UnityEngine.Object)gameObject);
			}
			if (!head)
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeMeleeHit", new object[] { Camera.main.WorldToScreenPoint(vector2) }, typeof(MonoBehaviour));
			}
			else
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeMeleeHeadshot", new object[] { Camera.main.WorldToScreenPoint(vector2) }, typeof(MonoBehaviour));
			}
			restrainCounter += 1f;
			RuntimeServices.SetProperty(enemyGeneralBehaviour, "tookAHitThisSwing", true);
		}
	}

	/// <summary>
	/// Advances both lockouts once per physics step while they are active. Under slowMo the step is
	/// slowMoMulti instead of 1; for example, 0.5 needs 19 steps to take restrainCounter from 1
	/// past 10.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (restrainCounter > 0f)
		{
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "slowMo")))
			{
				restrainCounter = (float)RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", restrainCounter, UnityRuntimeServices.GetProperty(globalGameControls, "slowMoMulti")));
			}
			else
			{
				restrainCounter += 1f;
			}
			// Strictly greater than the limit resets to 0, which reopens the gate checked by the
			// hit handlers.
			if (!(restrainCounter <= interval))
			{
				restrainCounter = 0f;
			}
		}
		if (specialRestrain > 0f)
		{
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "slowMo")))
			{
				specialRestrain = (float)RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", specialRestrain, UnityRuntimeServices.GetProperty(globalGameControls, "slowMoMulti")));
			}
			else
			{
				specialRestrain += 1f;
			}
			if (!(specialRestrain <= specialInterval))
			{
				specialRestrain = 0f;
			}
		}
	}

	public virtual void Update()
	{
		// Only non-head colliders reset the shared per-swing flag, so head colliders rely on a
		// body collider of the same enemy to do it.
		if (!head)
		{
			// Rising edge: the flag clears only on the first frame a swing is seen, not during the
			// whole swing.
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "swinging")) && !previousFrameSwinging)
			{
				RuntimeServices.SetProperty(enemyGeneralBehaviour, "tookAHitThisSwing", false);
			}
			previousFrameSwinging = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(armMove, "swinging"));
		}
	}

	public virtual void Main()
	{
	}
}
