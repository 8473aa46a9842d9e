/*
 * Lets an enemy pick up weapons and use interactive props, search its surroundings for them, get
 * impaled on spikes and freed, time its melee hits and sounds, and walk toward targets each frame.
 * ScanForItems and ScanForChests pick the nearest suitable object and call MoveToObject, which
 * records desiredObject and raises wantingToUseSomething. When StopMoving later runs with that
 * flag set, it hands the object to UseObject. UseObjectCue then consumes objectBeingUsed, and
 * either reengages or calls FindNewWeaponOrReengage to search again. GetSpikedAlive sets stuck,
 * which blocks object use and searching until GetReleased clears it.
 */
using System;

public partial class EnemyGeneralBehaviour : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Coroutine that consumes objectBeingUsed. The object needs a PointToChild whose thing carries
	/// either a Pickupable, which is equipped, or an InteractionHandler, which is triggered. An
	/// object with neither only gets alreadyUsingObject cleared, and its wanting flags stay set.
	/// </summary>
	public virtual System.Collections.IEnumerator UseObjectCue()
	{
		UnityEngine.MonoBehaviour.print("USE OBJECT CUE");
		if (stuck)
		{
			yield break;
		}
		if (!((bool)objectBeingUsed) || objectBeingUsed == null)
		{
			yield break;
		}
		// Cleared before any branch, so it resets even when the object turns out to have no usable
		// component.
		alreadyUsingObject = false;
		UnityEngine.GameObject gO = (UnityEngine.GameObject)objectBeingUsed;
		if ((bool)((PointToChild)gO.GetComponent(typeof(PointToChild))))
		{
			if ((bool)((Pickupable)((PointToChild)gO.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable))))
			{
				// With both hands empty, the item goes to weaponID and is armed with false.
				// Otherwise it goes to weapon2ID and is armed with true. Example: armedRight true
				// and armedLeft false takes the second branch.
				if (!armedRight && !armedLeft)
				{
					instance.weaponID = ((Pickupable)((PointToChild)gO.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable))).itemID;
					// The matching world item instance is flagged notActuallyInWorld before the
					// pickup object is destroyed.
					Boo.Lang.Runtime.RuntimeServices.SetProperty(UnityScript.Lang.UnityRuntimeServices.Invoke(itemArrays, "FindWorldItemInstance", new object[] { instance.weaponID }, typeof(UnityEngine.MonoBehaviour)), "notActuallyInWorld", true);
					Arm(false, instance.weaponID);
					UnityEngine.Object.Destroy(gO);
				}
				else
				{
					instance.weapon2ID = ((Pickupable)((PointToChild)gO.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable))).itemID;
					Boo.Lang.Runtime.RuntimeServices.SetProperty(UnityScript.Lang.UnityRuntimeServices.Invoke(itemArrays, "FindWorldItemInstance", new object[] { instance.weapon2ID }, typeof(UnityEngine.MonoBehaviour)), "notActuallyInWorld", true);
					Arm(true, instance.weapon2ID);
					UnityEngine.Object.Destroy(gO);
				}
				// Cleared before the wait below, so a CancelObjectUse arriving during that wait
				// returns at its first check.
				objectBeingUsed = null;
				desiredObject = null;
				wantingToUseSomething = false;
				// With both hands full there is nothing more to look for. Otherwise, after 0.3 s
				// the enemy scans for another weapon or a chest, and reengages if it finds
				// neither.
				if (armedLeft && armedRight)
				{
					Reengage();
				}
				else
				{
					yield return new UnityEngine.WaitForSeconds(0.300000011920929f);
					FindNewWeaponOrReengage();
				}
			}
			else if ((bool)((InteractionHandler)((PointToChild)gO.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(InteractionHandler))))
			{
				((InteractionHandler)((PointToChild)gO.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(InteractionHandler))).Interact();
				wantingToOpenChestOrSomething = false;
				objectBeingUsed = null;
				desiredObject = null;
				wantingToUseSomething = false;
				// The one-second pause comes after the flags are cleared and before the next
				// search.
				yield return new UnityEngine.WaitForSeconds(1);
				FindNewWeaponOrReengage();
			}
		}
	}

	/// <summary>
	/// Does nothing unless an object use is pending. It clears all five object-use flags, tells
	/// orcCombatBehaviour to cancel its Mechanim use when that component is present, and searches
	/// again only if findNew is true and the enemy is not stuck.
	/// </summary>
	public virtual void CancelObjectUse(bool findNew)
	{
		if (!wantingToUseSomething)
		{
			return;
		}
		objectBeingUsed = null;
		desiredObject = null;
		wantingToUseSomething = false;
		wantingToOpenChestOrSomething = false;
		alreadyUsingObject = false;
		if ((bool)orcCombatBehaviour)
		{
			UnityEngine.MonoBehaviour.print("Canceling Mechanim Use");
			UnityScript.Lang.UnityRuntimeServices.Invoke(orcCombatBehaviour, "CancelMechanimUse", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (findNew && !stuck)
		{
			FindNewWeaponOrReengage();
		}
	}

	/// <summary>
	/// Looks for weapons first, then chests, and reengages only when both searches fail. The
	/// &amp;&amp; short-circuits, so ScanForChests does not run once an item is found. Each scan
	/// starts the movement itself when it succeeds.
	/// </summary>
	public virtual void FindNewWeaponOrReengage()
	{
		if (!ScanForItems(true) && !ScanForChests())
		{
			UnityEngine.MonoBehaviour.print("REENGAGING");
			Reengage();
		}
	}

	public virtual void MoveToObject(UnityEngine.GameObject gO)
	{
		desiredObject = gO;
		wantingToUseSomething = true;
		MoveTo(gO.transform.position);
	}

	/// <summary>
	/// Gathers colliders within scanDistance on itemsMask. Any collider with a wGMask hit between
	/// the enemy and it is skipped, and each one left must have a PointToChild whose thing has a
	/// Pickupable. With weapon true, only item types 1, 2, 3 and 16 that are not freeCrafted count;
	/// with false, any pickupable counts. The method moves to the nearest match and returns true,
	/// or returns false when there is none.
	/// </summary>
	public virtual bool ScanForItems(bool weapon)
	{
		UnityEngine.MonoBehaviour.print("SCANNING FOR ITEMS");
		UnityEngine.Collider[] objectsInSphere = (UnityEngine.Collider[])null;
		objectsInSphere = UnityEngine.Physics.OverlapSphere(transform.position, scanDistance, itemsMask);
		if (UnityScript.Lang.Extensions.get_length(objectsInSphere) == 0)
		{
			UnityEngine.MonoBehaviour.print("no item colliders in sphere");
			return false;
		}
		UnityEngine.GameObject foundObject = (UnityEngine.GameObject)null;
		int itemType = 0;
		float sqrDistance = 0;
		// Compared against squared distances, so any item within about 3162 units can win. Because
		// the comparison is strict, the earlier collider keeps a tie.
		float dist = 9999999;
		bool valid = false;
		int ix = 0;
		while (ix < UnityScript.Lang.Extensions.get_length(objectsInSphere))
		{
			// The ray's length is the distance to the collider's position, so only blockers
			// between the enemy and the item count.
			bool wallBetween = UnityEngine.Physics.Raycast(transform.position, ((UnityEngine.Collider)objectsInSphere[ix]).transform.position - transform.position, (((UnityEngine.Collider)objectsInSphere[ix]).transform.position - transform.position).magnitude, wGMask);
			if (!wallBetween)
			{
				if ((bool)((PointToChild)((UnityEngine.Component)objectsInSphere[ix]).gameObject.GetComponent(typeof(PointToChild))) && (bool)((Pickupable)((PointToChild)((UnityEngine.Component)objectsInSphere[ix]).gameObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable))))
				{
					// Reset for every collider, so an earlier candidate's verdict cannot leak into
					// the next one.
					valid = false;
					if (weapon)
					{
						itemType = ((Pickupable)((PointToChild)((UnityEngine.Component)objectsInSphere[ix]).gameObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable))).item.type;
						switch (itemType)
						{
						case 1:
						case 2:
						case 3:
						case 16:
							valid = true;
							break;
						}
						if (((Pickupable)((PointToChild)((UnityEngine.Component)objectsInSphere[ix]).gameObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable))).item.freeCrafted)
						{
							valid = false;
						}
					}
					else
					{
						valid = true;
					}
					if (valid)
					{
						// Example: candidates at squared distances 16 and then 9. The first is
						// taken, then the second replaces it because 9 < 16.
						sqrDistance = (((UnityEngine.Collider)objectsInSphere[ix]).gameObject.transform.position - transform.position).sqrMagnitude;
						if (!(sqrDistance >= dist))
						{
							dist = sqrDistance;
							foundObject = ((UnityEngine.Collider)objectsInSphere[ix]).gameObject;
						}
					}
				}
			}
			ix++;
		}
		if (foundObject == null)
		{
			UnityEngine.MonoBehaviour.print("no valid item objects in sphere");
			return false;
		}
		MoveToObject(foundObject);
		return true;
	}

	/// <summary>
	/// Same nearest-match search over propMask, for a PointToChild whose thing has an OpenChest.
	/// There is no line-of-sight test here. On success it also raises wantingToOpenChestOrSomething
	/// before moving.
	/// </summary>
	public virtual bool ScanForChests()
	{
		UnityEngine.Collider[] objectsInSphere = (UnityEngine.Collider[])null;
		objectsInSphere = UnityEngine.Physics.OverlapSphere(transform.position, scanDistance, propMask);
		if (UnityScript.Lang.Extensions.get_length(objectsInSphere) == 0)
		{
			UnityEngine.MonoBehaviour.print("no chest colliders in sphere");
			return false;
		}
		UnityEngine.GameObject foundObject = (UnityEngine.GameObject)null;
		float dist = 9999999;
		float sqrDistance = 0;
		int ix = 0;
		while (ix < UnityScript.Lang.Extensions.get_length(objectsInSphere))
		{
			if ((bool)((PointToChild)((UnityEngine.Component)objectsInSphere[ix]).gameObject.GetComponent(typeof(PointToChild))) && (bool)((OpenChest)((PointToChild)((UnityEngine.Component)objectsInSphere[ix]).gameObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(OpenChest))))
			{
				sqrDistance = (((UnityEngine.Collider)objectsInSphere[ix]).gameObject.transform.position - transform.position).sqrMagnitude;
				if (!(sqrDistance >= dist))
				{
					dist = sqrDistance;
					foundObject = ((UnityEngine.Collider)objectsInSphere[ix]).gameObject;
				}
			}
			ix++;
		}
		if (foundObject == null)
		{
			UnityEngine.MonoBehaviour.print("no valid chest objects in sphere");
			return false;
		}
		wantingToOpenChestOrSomething = true;
		MoveToObject(foundObject);
		UnityEngine.MonoBehaviour.print("found object: " + ((UnityEngine.Object)foundObject).name + " , moving...");
		return true;
	}

	/// <summary>
	/// Stops forced facing, marks the enemy disengaged and resets rage. Reengage only clears the
	/// disengaged flag.
	/// </summary>
	public virtual void Disengage()
	{
		SetForceLookAtPlayer(false);
		disengaged = true;
		ResetRage();
	}

	public virtual void Reengage()
	{
		disengaged = false;
	}

	/// <summary>
	/// Debug coroutine that, for checkTime seconds, prints a frame counter and whether animator
	/// layer 0 is in the Base.spiked state.
	/// </summary>
	public virtual System.Collections.IEnumerator TellMeState(float checkTime)
	{
		float t = 0;
		int i = 0;
		UnityEngine.MonoBehaviour.print("START");
		while (t < checkTime)
		{
			if (animat.GetCurrentAnimatorStateInfo(0).nameHash == UnityEngine.Animator.StringToHash("Base.spiked"))
			{
				UnityEngine.MonoBehaviour.print("IN SPIKED STATE");
			}
			UnityEngine.MonoBehaviour.print(i);
			yield return new UnityEngine.WaitForEndOfFrame();
			t += UnityEngine.Time.deltaTime;
			i++;
		}
	}

	/// <summary>
	/// Handles being impaled. It is ignored while already stuck, and stuck is set at once so
	/// overlapping calls exit. Object use is cancelled without searching, so nothing restarts
	/// movement. If the hit leaves the enemy dying, the coroutine ends there with stuck still true.
	/// Otherwise the enemy is shoved, held for spikedTime, then released.
	/// </summary>
	public virtual System.Collections.IEnumerator GetSpikedAlive(UnityEngine.Vector3 pos, UnityEngine.Vector3 normal)
	{
		if (stuck)
		{
			yield break;
		}
		stuck = true;
		Disengage();
		CancelObjectUse(false);
		StopMoving();
		LookAt(player.transform);
		UnityScript.Lang.UnityRuntimeServices.Invoke(globalGameControls, "DoKingsSpeech", new object[] { 4 }, typeof(UnityEngine.MonoBehaviour));
		StopSidestep();
		DmgData spikeDmg = null;
		spikedThisKnockback = true;
		spikeDmg = new DmgData();
		spikeDmg.dmg = new float[1];
		spikeDmg.type = new int[1];
		spikeDmg.crit = new bool[1];
		spikeDmg.knockback = 0;
		spikeDmg.crit[0] = false;
		spikeDmg.type[0] = 0;
		// A single damage entry worth 30% of maxHP, with no knockback. Example: maxHP 200 gives 60
		// damage.
		spikeDmg.dmg[0] = instance.maxHP * 0.300000011920929f;
		// The spiked flag is set only for non-boss enemies.
		spikeDmg.spiked = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(isBoss, false);
		TakeRangedHit(pos, normal, spikeDmg, false);
		UnityEngine.Vector2 screenPosition = default(UnityEngine.Vector2);
		UnityEngine.Vector3 screenPoint = UnityEngine.Camera.main.WorldToScreenPoint(pos);
		// Lifts the text by 5% of screen height. Example: on a 1080-pixel-tall screen it sits 54
		// pixels above the hit point.
		screenPosition = new UnityEngine.Vector2(screenPoint.x, screenPoint.y + UnityEngine.Screen.height * 0.0500000007450581f);
		UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[] { screenPosition, "SPIKED!", 1, false, 60 }, typeof(UnityEngine.MonoBehaviour));
		if (dying)
		{
			yield break;
		}
		if (useMechanim)
		{
			// Waits one frame before resetting triggers and firing GetSpiked.
			yield return new UnityEngine.WaitForEndOfFrame();
			ResetAnimatTriggers();
			animat.SetTrigger("GetSpiked");
			MaybeTellArmStop();
			if (isBoss)
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(orcCombatBehaviour, "GetSpiked", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
		}
		// Controller and collider physics are suspended only for the shove and restored right
		// after it.
		characterController.enabled = false;
		beingKnockedBack = false;
		SetCollidersKinematic(true);
		float timer = 0;
		// Moves along -normal at 50 units per second for 0.25 s, about 12.5 units in total.
		// Example: at 60 fps each frame moves roughly 0.83 units, over about 15 frames.
		while (timer < 0.25f)
		{
			transform.Translate(-normal * 50 * UnityEngine.Time.deltaTime);
			yield return new UnityEngine.WaitForEndOfFrame();
			timer += UnityEngine.Time.deltaTime;
		}
		SetCollidersKinematic(false);
		characterController.enabled = true;
		yield return new UnityEngine.WaitForSeconds(spikedTime);
		GetReleased(true);
	}

	/// <summary>
	/// Clears stuck and returns the boss combat logic and the animator to idle. It then searches
	/// for another weapon if either hand is empty, and reengages otherwise.
	/// </summary>
	public virtual void GetReleased(bool kickToo)
	{
		stuck = false;
		if (isBoss)
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(orcCombatBehaviour, "GoBackToIdle", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (useMechanim)
		{
			animat.SetTrigger("GoBackToIdle");
			MaybeTellArmStop();
		}
		if (!armedLeft || !armedRight)
		{
			FindNewWeaponOrReengage();
		}
		else
		{
			Reengage();
		}
	}

	/// <summary>
	/// Runs at most once, guarded by bossAwake. It notifies globalGameControls only when
	/// interruptingSpeech is true, clears blind, restores earshotRange from origRanges.y and starts
	/// the boss HP bar's Appear coroutine.
	/// </summary>
	public virtual void WakeUpBoss(bool interruptingSpeech)
	{
		if (bossAwake)
		{
			return;
		}
		bossAwake = true;
		if (interruptingSpeech)
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(globalGameControls, "WakeUpBoss", new object[] { true }, typeof(UnityEngine.MonoBehaviour));
		}
		blind = false;
		instance.enemyType.earshotRange = origRanges.y;
		StartCoroutine_Auto(bossHPBarScript.Appear());
	}

	/// <summary>
	/// True when globalGameControls reports the player in the boss kick zone. Otherwise it casts
	/// from the enemy toward the player, up to pushPlayerIntoSpikesRange on wGMask, and is true
	/// only if the first hit is tagged spikes. The ray and the hit are kept in fields.
	/// </summary>
	public virtual bool CanPushPlayerIntoSpikes()
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "playerInBossKickZone")))
		{
			return true;
		}
		intoSpikesRay = new UnityEngine.Ray(transform.position, player.transform.position - transform.position);
		UnityEngine.GameObject objectHit = (UnityEngine.GameObject)null;
		if (UnityEngine.Physics.Raycast(intoSpikesRay, out intoSpikesHit, pushPlayerIntoSpikesRange, wGMask))
		{
			objectHit = ((UnityEngine.Component)intoSpikesHit.transform).gameObject;
			if (objectHit.CompareTag("spikes"))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Ending an attack also clears nextIsBlockBreaker, so a pending block breaker does not carry
	/// into a later attack.
	/// </summary>
	public virtual void SetAttacking(bool state)
	{
		if (attacking == state)
		{
			return;
		}
		attacking = state;
		if (!state)
		{
			nextIsBlockBreaker = false;
		}
	}

	/// <summary>
	/// Toggles the first weapon collider object. Activating it resets parried and dealtDmg to
	/// false; deactivating sets both to true. When the object is already in the requested state,
	/// the flags are left alone.
	/// </summary>
	public virtual void SetAttackBoxActive(bool state)
	{
		if (weaponColliderObjects[0].activeInHierarchy == state)
		{
			return;
		}
		weaponColliderObjects[0].SetActive(state);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(attackBoxScript, "parried", Boo.Lang.Runtime.RuntimeServices.EqualityOperator(state, false));
		Boo.Lang.Runtime.RuntimeServices.SetProperty(attackBoxScript, "dealtDmg", Boo.Lang.Runtime.RuntimeServices.EqualityOperator(state, false));
	}

	public virtual void SetForceLookAtPlayer(bool state)
	{
		forceLookAtPlayer = state;
	}

	/// <summary>
	/// Runs only during an attack and only one copy at a time. It waits afterAttackIdleTime
	/// seconds, cut short by dying, knockback or taking a hit. Every exit then clears attacking and
	/// faces the player.
	/// </summary>
	public virtual System.Collections.IEnumerator StartAfterAttackIdle()
	{
		if (!attacking)
		{
			yield break;
		}
		if (doingAfterAttackIdle)
		{
			yield break;
		}
		doingAfterAttackIdle = true;
		float t = 0;
		while (t < afterAttackIdleTime && !dying && !beingKnockedBack && !takingHit)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
			t += UnityEngine.Time.deltaTime;
		}
		doingAfterAttackIdle = false;
		attacking = false;
		LookAt(player.transform);
	}

	/// <summary>
	/// Waits until anim.currentFrame reaches frame, and gives up if attacking is cleared meanwhile.
	/// Example: with frame 5, the box opens on the first frame where currentFrame is 5 or more.
	/// </summary>
	public virtual System.Collections.IEnumerator SimpleMeleeOnCue(int frame)
	{
		while (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), frame)))
		{
			if (!attacking)
			{
				yield break;
			}
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		if (attacking)
		{
			weaponColliderObjects[0].SetActive(true);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(attackBoxScript, "parried", false);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(attackBoxScript, "dealtDmg", false);
			// The hit box stays live for two physics steps, with parried and dealtDmg reset, so
			// the hit gets a physics step in which to register before the box closes.
			yield return new UnityEngine.WaitForFixedUpdate();
			yield return new UnityEngine.WaitForFixedUpdate();
			weaponColliderObjects[0].SetActive(false);
		}
	}

	/// <summary>
	/// Only works when the active set has sound cues. While attacking and within the active
	/// animation's frames, it plays the attack sound, plus a swing sound for orcs and zombies. A
	/// sound plays when the frame differs from previousAnimFrame and soundCues[currentFrame - 1] is
	/// at least 1. Example: currentFrame 3 reads soundCues[2].
	/// </summary>
	public virtual System.Collections.IEnumerator AttackSoundOnCue()
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "soundCues"), "length"), 0)))
		{
			while (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimation"), "frames"))) && attacking)
			{
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "soundCues"), "length"))) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), previousAnimFrame) == false && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "soundCues", new object[] { Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), 1) }), 1)))
				{
					PlaySoundAttack();
					if (isOrc || isZombie)
					{
						PlaySoundSwing();
					}
				}
				yield return new UnityEngine.WaitForEndOfFrame();
			}
		}
	}

	/// <summary>
	/// Sets the fps on the active animation and writes that value back through
	/// PropagateValueTypeChanges, so the change reaches anim even if activeAnimation is a value
	/// copy. It then sets the fps on every animation in the active set, and SetAnimationFrameTime
	/// recomputes the timing.
	/// </summary>
	public virtual void changeAnimSetFPS(int newFPS)
	{
		int i = 0;
		int val = newFPS;
		object activeAnimation = UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimation");
		Boo.Lang.Runtime.RuntimeServices.SetProperty(activeAnimation, "fps", val);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(anim, "activeAnimation", activeAnimation) });
		while (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "animations"), "length"))))
		{
			Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "animations", new object[] { i }), "fps", newFPS);
			i++;
		}
		UnityScript.Lang.UnityRuntimeServices.Invoke(anim, "SetAnimationFrameTime", new object[0], typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// Keeps takingSimpleParry raised for instance.blockRecovery seconds. Blobs skip the reaction
	/// animation and sound. Skulls still deal melee damage when parried. Afterwards it clears the
	/// orc combat component's takingParry.
	/// </summary>
	public virtual System.Collections.IEnumerator TakeSimpleParry()
	{
		takingSimpleParry = true;
		if (!isBlob)
		{
			if (useMechanim)
			{
				animat.SetTrigger("TakeParry");
				MaybeTellArmStop();
			}
			else
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[] { "takeParry", "idle" }, typeof(UnityEngine.MonoBehaviour));
			}
			PlaySoundTakeParry();
		}
		if (isSkull)
		{
			skullBehaviour.DealMeleeDamage();
		}
		yield return new UnityEngine.WaitForSeconds(instance.blockRecovery);
		takingSimpleParry = false;
		if ((bool)orcCombatBehaviour)
		{
			Boo.Lang.Runtime.RuntimeServices.SetProperty(orcCombatBehaviour, "takingParry", false);
		}
	}

	/// <summary>
	/// A block breaker uses type 1 and baseDmg times blockBreakerDmgMulti, and pushes the player
	/// away along the enemy-to-player direction. Otherwise the hit uses rngdDmgTyp and baseDmg.
	/// Example: baseDmg 10, multiplier 2 and crit multiplier 1.5 give 30 on a crit, before
	/// GetExtraDmgMulti. nextIsBlockBreaker is not cleared here; SetAttacking(false) clears it.
	/// </summary>
	public virtual void DealSimpleDamage()
	{
		float dmg = 0;
		int type = 0;
		if (nextIsBlockBreaker)
		{
			type = 1;
			dmg = instance.baseDmg * instance.enemyType.blockBreakerDmgMulti;
			UnityEngine.Vector3 dir = (player.transform.position - transform.position).normalized;
			UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "TakeBlockBreaker", new object[] { dir, instance.blockBreakerPushSpeed }, typeof(UnityEngine.MonoBehaviour));
		}
		else
		{
			type = instance.enemyType.rngdDmgTyp;
			dmg = instance.baseDmg;
		}
		bool crit = false;
		// The crit chance is compared against a uniform roll in [0, 1], so a critChance of 0.25
		// crits about a quarter of the time.
		if (UnityEngine.Random.Range(0f, 1f) < instance.critChance)
		{
			crit = true;
			dmg *= instance.enemyType.critMultiplier;
		}
		if (isSkull)
		{
			skullBehaviour.DealMeleeDamage();
		}
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "TakeDmg", new object[] { dmg * GetExtraDmgMulti(), crit, type }, typeof(UnityEngine.MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "MaybeDoThornDamage", new object[] { this, dmg * GetExtraDmgMulti() }, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// A zero attackTimer also makes IsChasingPlayerAndShouldKeepGoing return false.
	/// </summary>
	public virtual void CounterAttack()
	{
		attackTimer = 0;
	}

	/// <summary>
	/// Skips null or destroyed entries. Each remaining entry is expected to have a Rigidbody.
	/// </summary>
	public virtual void SetCollidersKinematic(bool state)
	{
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(colliderObjects); i++)
		{
			if ((bool)colliderObjects[i])
			{
				colliderObjects[i].rigidbody.isKinematic = state;
			}
		}
	}

	public virtual void SetWeaponCollidersActive(bool state)
	{
	}

	/// <summary>
	/// Example: movementSpeed 6, movementSpeedMulti 1.5 and immobilizationMultiplier 0.5 give 4.5.
	/// </summary>
	public virtual float GetMovementSpeedTotal()
	{
		return instance.movementSpeed * movementSpeedMulti * immobilizationMultiplier;
	}

	/// <summary>
	/// Farther than safetyDistanceActual, the enemy runs toward position. Otherwise it counts as
	/// having arrived: it advances its waypoint path or player-tracking path and heads to the next
	/// point, or drops that mode when the list is empty. prevVeloSqrMag is updated at the end, so
	/// the next arrival knows whether the enemy was moving.
	/// </summary>
	public virtual void MoveTowards(UnityEngine.Vector3 position)
	{
		// Squared comparison. Example: with safetyDistanceActual 2 the threshold is 4, so a point
		// 1.5 units away (2.25) counts as reached.
		if (!((transform.position - position).sqrMagnitude < UnityEngine.Mathf.Pow(safetyDistanceActual, 2)))
		{
			if (useMechanim)
			{
				animat.ResetTrigger("Attack");
				animat.ResetTrigger("BlockBreaker");
				animat.SetTrigger("StartRun");
				MaybeTellArmRun();
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "name"), "run") == false && instance.enemyType.typeID != 1 && !isBlob)
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(anim, "SwitchSet", new object[] { "run" }, typeof(UnityEngine.MonoBehaviour));
			}
			pointer.transform.LookAt(position);
			speedVector = pointer.transform.TransformDirection(UnityEngine.Vector3.forward) * instance.movementSpeed * movementSpeedMulti;
			// Motion stays horizontal; on the ground SimpleMove ignores y and applies gravity
			// itself, and downwardForce is added on top.
			speedVector.y = System.Convert.ToSingle(0);
			if (flying)
			{
				// Flying enemies use Move, which is neither gravity-driven nor time-scaled, so
				// simpleMoveMultiLol scales the step.
				characterController.Move(speedVector * immobilizationMultiplier * simpleMoveMultiLol);
			}
			else
			{
				characterController.SimpleMove(speedVector * immobilizationMultiplier + downwardForce);
			}
		}
		else if (instance.enemyType.prowler)
		{
			// On arrival, a prowler with zero aggro never calls MaybeAttackRightAfterMoving; the
			// aggroed prowler branch below does.
			if (instance.aggro == 0)
			{
				if (!((transform.position - position).sqrMagnitude < UnityEngine.Mathf.Pow(safetyDistanceActual, 2)))
				{
					if (useMechanim)
					{
						animat.ResetTrigger("Attack");
						animat.ResetTrigger("BlockBreaker");
						animat.SetTrigger("StartRun");
						MaybeTellArmRun();
					}
					else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "name"), "run") == false && instance.enemyType.typeID != 1 && !isBlob)
					{
						UnityScript.Lang.UnityRuntimeServices.Invoke(anim, "SwitchSet", new object[] { "run" }, typeof(UnityEngine.MonoBehaviour));
					}
					pointer.transform.LookAt(position);
					speedVector = pointer.transform.TransformDirection(UnityEngine.Vector3.forward) * instance.movementSpeed * movementSpeedMulti;
					speedVector.y = System.Convert.ToSingle(0);
					if (flying)
					{
						characterController.Move(speedVector * immobilizationMultiplier * simpleMoveMultiLol);
					}
					else
					{
						characterController.SimpleMove(speedVector * immobilizationMultiplier + downwardForce);
					}
				}
				else
				{
					// On arrival, path following drops the head point: ReachWaypoint for
					// pathfinding, or a Shift and a decrement of pathWaypointsToCheck for player
					// tracking.
					if (doingPathfinding)
					{
						if (waypointPath.length > 0)
						{
							ReachWaypoint();
						}
					}
					else if (trackingPlayer && path.length > 0)
					{
						path.Shift();
						pathWaypointsToCheck--;
					}
					if (doingPathfinding)
					{
						if (waypointPath.length > 0)
						{
							MoveTo((UnityEngine.Vector3)waypointPath[0]);
						}
						else
						{
							doingPathfinding = false;
						}
					}
					else
					{
						StopMoving();
						if (path.length > 0)
						{
							MoveTo((UnityEngine.Vector3)path[0]);
						}
						else
						{
							trackingPlayer = false;
						}
					}
				}
			}
			else
			{
				if (doingPathfinding)
				{
					if (waypointPath.length > 0)
					{
						ReachWaypoint();
					}
				}
				else if (trackingPlayer)
				{
					if (path.length > 0)
					{
						path.Shift();
						pathWaypointsToCheck--;
					}
				}
				else if (!(prevVeloSqrMag <= 0))
				{
					// Fires only when the controller had velocity on the previous call, that is,
					// right after a run ends rather than while standing.
					MaybeAttackRightAfterMoving();
				}
				if (doingPathfinding)
				{
					if (waypointPath.length > 0)
					{
						MoveTo((UnityEngine.Vector3)waypointPath[0]);
					}
					else
					{
						doingPathfinding = false;
					}
				}
				else
				{
					StopMoving();
					if (path.length > 0)
					{
						MoveTo((UnityEngine.Vector3)path[0]);
					}
					else
					{
						trackingPlayer = false;
					}
				}
			}
		}
		else
		{
			// The same arrival handling as for aggroed prowlers, used by every non-prowler.
			if (doingPathfinding)
			{
				if (waypointPath.length > 0)
				{
					ReachWaypoint();
				}
			}
			else if (trackingPlayer)
			{
				if (path.length > 0)
				{
					path.Shift();
					pathWaypointsToCheck--;
				}
			}
			else if (!(prevVeloSqrMag <= 0))
			{
				MaybeAttackRightAfterMoving();
			}
			if (doingPathfinding)
			{
				if (waypointPath.length > 0)
				{
					MoveTo((UnityEngine.Vector3)waypointPath[0]);
				}
				else
				{
					doingPathfinding = false;
				}
			}
			else
			{
				// StopMoving runs before heading to the next tracked point, and may itself start a
				// pending object use.
				StopMoving();
				if (path.length > 0)
				{
					MoveTo((UnityEngine.Vector3)path[0]);
				}
				else
				{
					trackingPlayer = false;
				}
			}
		}
		// Read after this call's movement, for the next call's arrival check.
		prevVeloSqrMag = characterController.velocity.sqrMagnitude;
	}

	/// <summary>
	/// True only when aggro is nonzero, the player is in sight, attackTimer is nonzero,
	/// aRAMTimerRunning is set and the player is moving away.
	/// </summary>
	public virtual bool IsChasingPlayerAndShouldKeepGoing()
	{
		if (instance.aggro == 0)
		{
			return false;
		}
		if (!PlayerInSight())
		{
			return false;
		}
		if (attackTimer == 0)
		{
			return false;
		}
		UnityEngine.MonoBehaviour.print("aramtimerrunngin " + aRAMTimerRunning);
		if (!aRAMTimerRunning)
		{
			return false;
		}
		return PlayerIsMovingAwayFromThis();
	}

	/// <summary>
	/// The player must move at 1 unit per second or more (squared speed at least 1), within 20° of
	/// this enemy's forward direction. Example: 3 units/s at 15° off that direction returns true.
	/// </summary>
	public virtual bool PlayerIsMovingAwayFromThis()
	{
		if (((UnityEngine.CharacterController)player.GetComponent(typeof(UnityEngine.CharacterController))).velocity.sqrMagnitude < 1)
		{
			return false;
		}
		if (UnityEngine.Vector3.Angle(((UnityEngine.CharacterController)player.GetComponent(typeof(UnityEngine.CharacterController))).velocity.normalized, transform.forward) > 20)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Halves the stopping distance while the chase condition holds, and leaves it unchanged
	/// otherwise.
	/// </summary>
	public virtual float StoppingDistanceMulti()
	{
		if (IsChasingPlayerAndShouldKeepGoing())
		{
			UnityEngine.MonoBehaviour.print("should keep going " + UnityEngine.Time.time);
			return 0.5f;
		}
		return 1;
	}

	/// <summary>
	/// Speed is scaled by deltaTime / fixedDeltaTime. Example: at 60 fps with a fixed step of 0.02
	/// the factor is about 0.83.
	/// </summary>
	public virtual void MoveInDirection(UnityEngine.Vector3 direction)
	{
		float val = instance.movementSpeed * movementSpeedMulti * System.Convert.ToSingle(UnityEngine.Time.deltaTime / UnityEngine.Time.fixedDeltaTime);
		speedVector = direction * val;
		speedVector.y = System.Convert.ToSingle(0);
		characterController.SimpleMove(speedVector * immobilizationMultiplier + downwardForce);
		if (charging)
		{
			// Charge failsafe. A nonzero counter advances one per call, and when it passes 2,
			// posBefore is resampled and the counter returns to 0. At count 2, moving less than 1
			// unit from posBefore triggers CollideWithWall. The counter stays at 0 until something
			// sets it again.
			if (chargeFailsafeCounter == 2 && !((posBefore - transform.position).sqrMagnitude >= System.Convert.ToSingle(1)))
			{
				UnityEngine.MonoBehaviour.print("Collided with wall because not moving");
				StartCoroutine_Auto(CollideWithWall());
			}
			if (chargeFailsafeCounter > 0)
			{
				chargeFailsafeCounter++;
				if (chargeFailsafeCounter > 2)
				{
					posBefore = transform.position;
					chargeFailsafeCounter = 0;
				}
			}
		}
	}

	/// <summary>
	/// Sent only for non-boss, non-mage, non-ambidextrous Mechanim orcs with an empty left hand
	/// that are not attacking, parrying or sidestepping.
	/// </summary>
	public virtual void MaybeTellArmRun()
	{
		if (!useMechanim)
		{
			return;
		}
		if (!isOrc)
		{
			return;
		}
		if (isBoss)
		{
			return;
		}
		if (ambidextrous)
		{
			return;
		}
		if (armedLeft)
		{
			return;
		}
		if (attacking)
		{
			return;
		}
		if (parrying)
		{
			return;
		}
		if (sidestepping)
		{
			return;
		}
		if (isMage)
		{
			return;
		}
		UnityScript.Lang.UnityRuntimeServices.Invoke(orcCombatBehaviour, "GoRunUnarmedLeft", new object[0], typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// The same filter as MaybeTellArmRun, without the attacking, parrying and sidestepping checks.
	/// </summary>
	public virtual void MaybeTellArmStop()
	{
		if (!useMechanim)
		{
			return;
		}
		if (!isOrc)
		{
			return;
		}
		if (isBoss)
		{
			return;
		}
		if (ambidextrous)
		{
			return;
		}
		if (armedLeft)
		{
			return;
		}
		if (isMage)
		{
			return;
		}
		UnityScript.Lang.UnityRuntimeServices.Invoke(orcCombatBehaviour, "GoIdleUnarmedLeft", new object[0], typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// Clears moving, makes the colliders non-kinematic again and switches to idle. Legacy
	/// animation only swaps from run, and never for type 1 or blobs. A pending object use is then
	/// started, which is how a target chosen by a scan gets used on arrival.
	/// </summary>
	public virtual void StopMoving()
	{
		moving = false;
		SetCollidersKinematic(false);
		if (useMechanim)
		{
			animat.ResetTrigger("Dodge");
			animat.ResetTrigger("StartRun");
			animat.SetTrigger("Stop");
			MaybeTellArmStop();
		}
		else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "name"), "run") && instance.enemyType.typeID != 1 && !isBlob)
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(anim, "SwitchSet", new object[] { "idle" }, typeof(UnityEngine.MonoBehaviour));
		}
		if (wantingToUseSomething && desiredObject != null)
		{
			UseObject(desiredObject);
		}
	}
}
