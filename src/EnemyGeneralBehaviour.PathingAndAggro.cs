/*
 * Handles an enemy's death, its rewards, self-destruct explosions, waypoint pathing toward the
 * player and aggro state. Death enters through DieHeadless, or through Explode, which calls Die.
 * DieHeadless runs DoDeathProcs, plays the animation through DoDieAnimation and then calls
 * DropLoot, which in turn calls GiveXP and RemoveChallengeRoomNME. Pathing shares the waypointPath
 * queue: SetWaypointPath fills it from jSPath, ReachWaypoint pops its front and re-plans, and
 * ChartWayToPlayer sets lastKnownPlayerPosition to either a direct target or the first waypoint.
 * Aggro moves instance.aggro between 0, 5 (the StartAggro warm-up) and 10; Aggro and InstaAggro
 * send IncAggroedNMEs, while UnAggro and DoDeathProcs send DecAggroedNMEs.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class EnemyGeneralBehaviour : MonoBehaviour {

	/// <summary>
	/// Adds knockback to deathKnockbackStrength and spreads the sum over baseKnockbackSteps. For
	/// example, strength 10, knockback 5 and 5 steps give Knockback(3, 15).
	/// </summary>
	public virtual void DieHeadless(float knockback) {
		
		// The dying flag set below makes every later call a no-op, so the head, loot and XP are
		// produced once.
		if (!dying) {
			
			// Runs before dying is set, so the aggro count is decremented and group aggro is
			// raised while this enemy still counts as alive.
			DoDeathProcs();

			if (isOrc || isZombie)
				((MonoBehaviour)orcCombatBehaviour).StopAllCoroutines();

			// Releases the player's lock-on when it points at either of the first two collider
			// objects or at the enemy's own transform.
			if ((Transform)UnityRuntimeServices.GetProperty(keyboardInterface, "lockOnTarget") == colliderObjects[0].transform || (Transform)UnityRuntimeServices.GetProperty(keyboardInterface, "lockOnTarget") == colliderObjects[1].transform || (Transform)UnityRuntimeServices.GetProperty(keyboardInterface, "lockOnTarget") == transform)
				keyboardInterface.SendMessage("LockOff");

			parrying = false;
			attacking = false;
			ignoringHit = false;
			// From here on, the hit handlers that check !dying ignore this enemy.
			dying = true;
			instance.dead = true;
						
			// The world marker copies the final pose and flags so the corpse state can be restored
			// from it.
			instance.worldNMEMarker.position = transform.position;
			instance.worldNMEMarker.eulerAngles = transform.eulerAngles;
			instance.worldNMEMarker.dead = true;
			instance.worldNMEMarker.headless = true;
			// Weapon position is read before the arm structure is hidden on the next line.
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(instance.enemyType, "weaponWielder")))
				weaponDropPosition = weaponObjects[0].transform.position;

			orcArmStructure.SetActive(false);
						
			// The head spawns at the head collider's position offset by that collider's center,
			// facing the camera on the next line.
			GameObject headObj = (GameObject)Instantiate(instance.enemyType.headPrefab, headCollider.transform.position + (Vector3)UnityRuntimeServices.GetProperty(headCollider.collider, "center"), headCollider.transform.rotation);
			headObj.transform.LookAt(Camera.main.transform);
			headObj.rigidbody.detectCollisions = false;
			Vector3 forceVector = new Vector3();
			// Push is camera forward, plus a random sideways part in [-1, 1] along camera right,
			// plus an upward part between 0.5 and 1.5. The sum is scaled by headSpeed afterwards.
			forceVector = Camera.main.transform.forward + Camera.main.transform.right * UnityEngine.Random.Range(-1.0f, 1.0f) + Vector3.up * (0.5f + UnityEngine.Random.value);

			// The head object is handed over before the force is scaled and applied.
			characterData.SendMessage("MaybeMakeHeadExplode", headObj);

			forceVector *= headSpeed;

			headObj.rigidbody.AddForce(forceVector);

			// Reparents the head under the enemy instance's parent so it stays in the same
			// hierarchy as the corpse.
			headObj.transform.parent = instance.gameObject.transform.parent;

			
			
			SetArrayIndex();
			
			DoDieAnimation(true);
			StartCoroutine(Knockback((deathKnockbackStrength + knockback) / baseKnockbackSteps, deathKnockbackStrength + knockback));
			
			DropLoot();					
		}
	}



	/// <summary>
	/// With Mechanim, pending triggers are cleared first so only the death trigger fires. The
	/// legacy path passes the clip name, the matching dead prefab and the world marker to the
	/// animator.
	/// </summary>
	public virtual void DoDieAnimation(bool headless) {

		if (useMechanim) {

			ResetAnimatTriggers();
			if (headless)
				animat.SetTrigger("DieHeadless");
			else
				animat.SetTrigger("Die");
		}
		else if (headless)
			UnityRuntimeServices.Invoke(anim, "SetPlayLastShot", new object[]{"dieHeadshot", this.gameObject, instance.enemyType.deadHeadlessPrefab, instance.worldNMEMarker, this}, typeof(MonoBehaviour));
		else
			UnityRuntimeServices.Invoke(anim, "SetPlayLastShot", new object[]{"dieStandard", this.gameObject, instance.enemyType.deadStandardPrefab, instance.worldNMEMarker, this}, typeof(MonoBehaviour));
	}


	/// <summary>
	/// Builds every drop for a kill from one position, which moves to safeItemDropPos when the
	/// enemy is inside a pit collider.
	/// </summary>
	public virtual void DropLoot() {
		
		Vector3 itemDropPos = transform.position;
		if (isInPitCollider)
			itemDropPos = safeItemDropPos;
		

		characterData.SendMessage("IncComboLevel");
		
			// Rare mobs pass 2 and 2 to SpawnRandomCluster, all others 1 and 1.
			int whichWillDrop;
			int howManyWillDrop;
			if (isRareMob) {
				whichWillDrop = 2;
				howManyWillDrop = 2;
			}
			else {
				whichWillDrop = 1;
				howManyWillDrop = 1;
			}
			
			
		
		UnityRuntimeServices.Invoke(itemFunctions, "SpawnRandomCluster", new object[]{itemDropPos, transform.TransformDirection(Vector3.up), whichWillDrop, howManyWillDrop}, typeof(MonoBehaviour));
		
		
		
		// Each wielded weapon's world item record is set back to being in the world, then the
		// weapon spawns where the enemy held it.
		if (armedRight) {
				RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(itemArrays, "FindWorldItemInstance", new object[]{instance.weaponID}, typeof(MonoBehaviour)), "notActuallyInWorld", false);
				UnityRuntimeServices.Invoke(itemFunctions, "Spawn", new object[]{weaponObjects[0].transform.position, instance.weaponID}, typeof(MonoBehaviour));
			
			
		}
		
		if (armedLeft) {
			RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(itemArrays, "FindWorldItemInstance", new object[]{instance.weapon2ID}, typeof(MonoBehaviour)), "notActuallyInWorld", false);
			UnityRuntimeServices.Invoke(itemFunctions, "Spawn", new object[]{weaponObjectsL[0].transform.position, instance.weapon2ID}, typeof(MonoBehaviour));
		}
		
		// Mages drop a staff prefab chosen by mageType, placed at the staff's pose at normal
		// scale.
		if (isMage) {
			GameObject droppedStaffObject = (GameObject)Instantiate((UnityEngine.Object)RuntimeServices.GetSlice(globalGameControls, "mageStaffPrefabsDropped", new object[]{mageType}), staffStructure.transform.position, staffStructure.transform.rotation);
			droppedStaffObject.transform.localScale = Vector3.one;
			droppedStaffObject.transform.parent = transform.parent;
			
		}
		
		
		// keyHolder is passed on as the key's value, and only positive values spawn a key.
		if (instance.keyHolder > 0) 
			UnityRuntimeServices.Invoke(itemFunctions, "CreateAndSpawnKey", new object[]{itemDropPos, instance.keyHolder}, typeof(MonoBehaviour));
		
		
		GiveXP();	
		RemoveChallengeRoomNME();
		// Flask drops happen only while entry 3 of racesUnlocked is false. typeID 3 rolls for
		// flask 1 and typeID 6 for flask 2; both roll against jellymanFlaskBlueRate. A flask drops
		// only if HasJellymanFlask returns -1000 for it.
		if (!RuntimeServices.ToBool(RuntimeServices.GetSlice(globalGameControls, "racesUnlocked", new object[]{3}))) {
			if (instance.enemyType.typeID == 3) { // jellyman 
				if (Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "jellymanFlaskBlueRate"))) {
					int hasFlask = System.Convert.ToInt32(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "inventory"), "HasJellymanFlask", new object[]{1}, typeof(MonoBehaviour)));
					if (hasFlask == -1000) // no flask found
						UnityRuntimeServices.Invoke(itemFunctions, "SpawnJellymanFlask", new object[]{itemDropPos, 1}, typeof(MonoBehaviour));
				}
			}
			else if (instance.enemyType.typeID == 6) {
				if (Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "jellymanFlaskBlueRate"))) {
					int hasFlask = System.Convert.ToInt32(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "inventory"), "HasJellymanFlask", new object[]{2}, typeof(MonoBehaviour)));
					if (hasFlask == -1000) // no flask found
						UnityRuntimeServices.Invoke(itemFunctions, "SpawnJellymanFlask", new object[]{itemDropPos, 2}, typeof(MonoBehaviour));
				}
			}
		}
		
		
	}
	public virtual void RemoveChallengeRoomNME() {
		if (isChallengeRoomNME)
			worldFunctions.SendMessage("DecreaseChallengeRoomNMEs");
	}
	
	/// <summary>
	/// XP requested is baseXP times nMEXPMulti, passed through GetXPYield. The amount AddXP
	/// actually grants is the one shown as rising text at the head's screen position.
	/// </summary>
	public virtual void GiveXP() {
		
			Vector3 headScreenPos = new Vector3();
			if (!isBlob)
				headScreenPos = headColliderObject.transform.position + (headColliderObject.GetComponent(typeof(BoxCollider)) as BoxCollider).center;
			else
				headScreenPos = headColliderObject.transform.position;
			headScreenPos = Camera.main.WorldToScreenPoint(headScreenPos);
			// The text is offset by 6% of the screen height, for example 64.8 pixels at 1080.
			Vector2 finalHeadScreenPos = new Vector2(headScreenPos.x, headScreenPos.y - ((float)Screen.height) * 0.06f);
			
			
			int xpGiven = System.Convert.ToInt32(UnityRuntimeServices.Invoke(characterData, "AddXP", new object[]{UnityRuntimeServices.Invoke(globalGameControls, "GetXPYield", new object[]{RuntimeServices.InvokeBinaryOperator("op_Multiply", instance.enemyType.baseXP, UnityRuntimeServices.GetProperty(globalGameControls, "nMEXPMulti"))}, typeof(MonoBehaviour))}, typeof(MonoBehaviour)));
			
		        UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[]{finalHeadScreenPos, "+" + xpGiven.ToString("#") + " XP", 7, false, 80}, typeof(MonoBehaviour));
		
	}
	
	/// <summary>
	/// Non-blob heads add the BoxCollider center to the head object's position. Blobs use the
	/// object's position alone.
	/// </summary>
	public virtual Vector3 GetHeadPos() {
		
			Vector3 headPos;
			if (!isBlob)
				headPos = headColliderObject.transform.position + (headColliderObject.GetComponent(typeof(BoxCollider)) as BoxCollider).center;
			else 
				headPos = headColliderObject.transform.position;
			return headPos;
	}
	
	
	/// <summary>
	/// The aggro counter is decremented only for fully aggroed enemies (aggro 10), matching the
	/// increment sent when aggro reaches 10.
	/// </summary>
	public virtual void DoDeathProcs() {
		
		if (instance.aggro == 10)
			characterData.SendMessage("DecAggroedNMEs");
				
		StopSpellcast();
			
		// A boss death marks the boss dead, empties and hides the boss bar, drops the paw at the
		// boss position and plays the curse-broken sound on a spawned source.
		if (isBoss) {
			RuntimeServices.SetProperty(globalGameControls, "bossIsDead", true);
			globalGameControls.SendMessage("ReparentShadowBeamAnchor", transform.parent);
			globalGameControls.SendMessage("MakePrinceFlee");
			bossHPBarScript.GoTo(0);
			bossHPBarScript.Disappear();
			globalGameControls.SendMessage("DropSasquatchPaw", transform.position);
			SpawnAudioSource((AudioClip)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "curseBroken"));
			
		}
		
	
		
		// Group aggro runs for every death, bosses included.
		GroupAggro();
	
	
	}
	
	
	
	public virtual void TriggerPlayerQuest(int index) {
		characterData.SendMessage("TriggerQuest", index);
	}
	
	/// <summary>
	/// True only when not already exploding, attacking or dying, HP fraction is under
	/// exploderHPThreshold, and the player is at least in earshot (playerInRange 2 or 3).
	/// </summary>
	public virtual bool OughtToExplode() {
		
		if (!exploding && !attacking && !dying && (instance.hP / instance.maxHP) < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "exploderHPThreshold")) && playerInRange >= 2)
			return true;
		return false;
			
	}
	
	/// <summary>
	/// exploding is set at once, so OughtToExplode stops returning true during the countdown.
	/// </summary>
	public virtual IEnumerator InitiateExplosion() {
		anim.SendMessage("SwitchSet", "aboutToBlow");
		anim.SendMessage("GoToAndPlay", 1);
		anim.SendMessage("BreakOneShot");
		exploding = true;
		float timer = 0;
		
		// The timer only advances while inGameControls is true, so pausing freezes the countdown.
		while (timer < instance.explosionTime) {
			yield return new WaitForEndOfFrame();
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls")))
				timer += Time.deltaTime;
		}
		
		
		Explode();
			
	}
	
	public virtual void  Explode() {
			
		// didExplosionAlready guards against a second explosion if Explode is reached twice.
		if (!didExplosionAlready) {
			
			didExplosionAlready = true;
			
			// Disables the main collider first so the enemy's own body does not block its blast.
			colliderObjects[0].rigidbody.collider.enabled = false;
			// Builds a single-entry damage record of type 3, the same type the hit handlers treat
			// as Fire.
			DmgData dmgData = new DmgData();
			dmgData.dmg = new float[1];
			dmgData.crit = new bool[1];
			dmgData.type = new int[1];
			dmgData.type[0] = 3;
			dmgData.crit[0] = false;
			
			
			// For example, baseDmg 10, multiplier 2 and extra multiplier 1.5 give 30 damage.
			dmgData.dmg[0] = instance.baseDmg * instance.enemyType.blockBreakerDmgMulti * GetExtraDmgMulti();
			
		
			dmgData.knockback = instance.blockBreakerPushSpeed;
			GameObject explosionObject = (GameObject)Instantiate(instance.enemyType.explosionPrefab, colliderObjects[0].transform.position, transform.rotation);
			NMEExplosion comp = (NMEExplosion) explosionObject.GetComponent(typeof(NMEExplosion));
			comp.dmgData = dmgData;
			RuntimeServices.SetProperty(comp, "radius", UnityRuntimeServices.GetProperty(globalGameControls, "nMEExplosionRadius"));
			comp.slightlyLowerPos = true;
			// Dies with no knockback.
			Die(0, false);
		}
		else
			print("DOUBLOE CALL EXPLOSION");
	}



	/// <summary>
	/// Pops the reached waypoint. It stops if none are left, and it keeps the current path when
	/// fully aggroed.
	/// </summary>
	public virtual void ReachWaypoint() {
		waypointPath.Shift();
		
		if (waypointPath.length == 0)
			return;
		
		if (instance.aggro == 10)
			return;
		
		// If the final goal is now in clear line, the path is dropped and the enemy walks straight
		// there.
		if (DestinationReachable (currentFinalDestination)) {
			waypointPath.Clear();
			doingPathfinding = false;
			MoveTo(currentFinalDestination);
			return;
		}
		
		
		if (SetWaypointPath(currentFinalDestination)) {
			// A first waypoint nearer than 20 units (squared distance below 400) is skipped so the
			// enemy does not turn back for it.
			if (waypointPath.length > 1 && (transform.position - (Vector3)waypointPath[0]).sqrMagnitude < 400)
				waypointPath.Shift();
			MoveTo((Vector3)waypointPath[0]);
		}
		
		// Set even when re-planning returns no path.
		doingPathfinding = true;
		
	}

/// <summary>
/// Sweeps a capsule spanning 20% of the controller height above and below its center toward the
/// goal, then a ray from the origin. It is reachable only if neither hits. The last 20 units are
/// not tested; a goal 50 units away is checked for 30.
/// </summary>
public virtual bool DestinationReachable(Vector3 destination){

		Vector3 pos = transform.position + characterController.center ; // cap center is not origin
		Vector3 top = pos + new Vector3(0, characterController.height * 0.2f, 0);
		Vector3 bottom =  pos - new Vector3(0, characterController.height * 0.2f, 0) ;
	
		Vector3 dir = (destination - (this.transform.position)).normalized;
		float dist = (destination - this.transform.position).magnitude - 20;
		
		int maskAsInt = 1073758240; // not IgnoreCollider
		
		// Flying enemies and skulls use a different mask so waypoint objects do not block them.
		if (flying || isSkull)
		  maskAsInt = 1073758208; // not IgnoreCollider or waypoints

	       RaycastHit hit;
		    // Mathf.Max keeps the ray length positive when the goal is within 20 units.
		    return (!Physics.CapsuleCast(bottom, top, characterController.radius, dir, out hit, dist, maskAsInt) && !Physics.Raycast(transform.position, dir, Mathf.Max(0.001f, dist), maskAsInt));
			
}


/// <summary>
/// playerInRange 3 short-circuits to true. Grounded enemies in a pit never see the player as
/// reachable. The test aims 20 units below the player's position.
/// </summary>
public virtual bool PlayerReachable(){
	if (playerInRange == 3) // player for sure is reachable! only happens in really close-up combat
		return true;
	if (isInPitCollider && !isSkull && !flying)
		return false;
	
	return DestinationReachable(player.transform.position - new Vector3(0, 20f, 0));
}

/// <summary>
/// Replaces waypointPath with a fresh copy of jSPath.Path. Only a non-empty path records the
/// destination and turns pathfinding on.
/// </summary>
public virtual bool SetWaypointPath(Vector3 destination) {
		
		jSPath.CallJSPath(transform.position, destination);
		
		waypointPath = new UnityScript.Lang.Array();
		
		for (int c = 0; c < jSPath.Path.Length; c++)
			waypointPath.Push(jSPath.Path[c]);
		
		if (waypointPath.length > 0) {
			currentFinalDestination = destination;
			doingPathfinding = true;
			return true;
		}
		
		return false;
}

/// <summary>
/// Replaces any previous debug line with one whose last vertex is lowered 5 units, so the endpoint
/// stands out.
/// </summary>
public virtual void DrawWaypointPath() {
			
		if (debugLine)
			Destroy(debugLine);
		debugLine = new GameObject();
		debugLine.transform.parent = transform;
		debugLine.name = "Debug Line " + gameObject.name;
		debugLine.layer = 14;
		LineRenderer lineRenderer = debugLine.AddComponent<LineRenderer>();
		lineRenderer.SetVertexCount(waypointPath.length);
		int a = 0;
		
		for (; a < waypointPath.length - 1; a++) {
			lineRenderer.SetPosition(a, (Vector3)waypointPath[a]);
		}
		
		lineRenderer.SetPosition(a, (Vector3)waypointPath[a] - Vector3.up * 5);
		
		
		
		
		lineRenderer.SetColors(Color.white, Color.red);
		
		
	
}


/// <summary>
/// Gives the point on this area's collider bounds closest to the player, or the zero vector when
/// there is no collider.
/// </summary>
public virtual Vector3 GetWaypointAreaExitPointToPlayer() {
		if (waypointAreaCollider == null)
			return new Vector3();
		else
			return waypointAreaCollider.ClosestPointOnBounds(player.transform.position);
				
}


/// <summary>
/// When the player is in the same waypoint area, the enemy heads for the player directly or along a
/// path. Otherwise it first aims at the exit point of its own area nearest the player.
/// </summary>
public virtual void ChartWayToPlayer() {
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(characterData, "waypointArea"), waypointArea)) {
			if (PlayerReachable()) {
				waypointPath.Clear();
				doingPathfinding = false;
				// Keeps the enemy's own height so it chases on the horizontal plane.
				lastKnownPlayerPosition = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
				return;
			}
			
			
			if (SetWaypointPath(player.transform.position)) {
				if (waypointPath.length > 1 && (transform.position - (Vector3)waypointPath[0]).sqrMagnitude < 400)
					waypointPath.Shift();
				
				// The chase target becomes the next waypoint instead of the player. If no path is
				// found, lastKnownPlayerPosition is left unchanged.
				lastKnownPlayerPosition = (Vector3)waypointPath[0];
				return;
			}
				
				
		
			
			return;
		}
		
		
		
		
		if (PlayerReachable()) {
			waypointPath.Clear();
			doingPathfinding = false;
			lastKnownPlayerPosition = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
			return;
			
		}
		wAExitPoint = GetWaypointAreaExitPointToPlayer();
			
		if (DestinationReachable(wAExitPoint)) {
			waypointPath.Clear();
			doingPathfinding = false;
			lastKnownPlayerPosition = wAExitPoint;
						
			return;
		}
		
		if (SetWaypointPath(wAExitPoint)) {
			if (waypointPath.length > 1 && ( transform.position - (Vector3)waypointPath[0]).sqrMagnitude < 400)
				waypointPath.Shift();
			
			lastKnownPlayerPosition = (Vector3)waypointPath[0];
			
			
			return;
		}
		
			
			
	
}

/// <summary>
/// Turns toward the target but restores the previous x and z angles, so only yaw changes. Does
/// nothing while charging.
/// </summary>
public virtual void LookAt(Transform targetTransform) {
		if (!charging) {
			
			xAndZEulers = new Vector2(transform.localEulerAngles.x, transform.localEulerAngles.z);
			transform.LookAt(targetTransform);
			
			
			float pastX = xAndZEulers.x;
			Vector3 eulers = transform.localEulerAngles;
			eulers.x = pastX;
			transform.localEulerAngles = eulers;
			
			
			float pastZ = xAndZEulers.y;
			eulers = transform.localEulerAngles;
			eulers.z = pastZ;
			transform.localEulerAngles = eulers;
		}
		
}
	
	

	public virtual void LookInDirection(Vector3 direction) {
		
		
		// Guards against Quaternion.LookRotation with a zero vector.
		if (direction.sqrMagnitude != 0) {
			transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
		} // otherwise he will catch fire and burn to the flipping ground
	}
	
	
	/// <summary>
	/// Compares squared distances with squared ranges, nearest band first. With attackRange 30,
	/// earshotRange 100 and sightRange 200, a player 50 away gives 2500 &lt; 10000, so 2.
	/// beingPushed forces 3, and blind enemies always get 0.
	/// </summary>
	public virtual int PlayerInRange() {
		if (blind)
		    return 0;
		
		int retVal = 0;
		float distSqrd = (transform.position- player.transform.position).sqrMagnitude;

		if (distSqrd < Mathf.Pow(instance.enemyType.attackRange, 2) || beingPushed)
			retVal = 3; // next to me 
		else if (distSqrd < Mathf.Pow(instance.enemyType.earshotRange, 2))
			retVal = 2; // within hearing distance 
		else if(distSqrd < Mathf.Pow(instance.enemyType.sightRange, 2)) 
			retVal = 1; // within sight distance 
		
		return retVal;
	}
	public virtual bool PlayerInAttackRangeOrSlightlyFarther() {
			float distSqrd = (transform.position- player.transform.position).sqrMagnitude;
			// For example, attackRange 30 gives 36 units, compared as 1296 squared.
			return distSqrd < Mathf.Pow(instance.enemyType.attackRange * 1.2f, 2);
	}

/// <summary>
/// A ray from the head toward the player, up to sightRange against layerMask, must first hit layer
/// 9. Then the angle from the enemy's forward to the player, measured from the body, must be under
/// sightRadius.
/// </summary>
public virtual bool PlayerInSight() {
		
		if (blind)
		    return false;
		
		bool returnValue = false;
		Vector3 headPos = new Vector3();
		if (!isBlob)
			headPos = headColliderObject.transform.position + (headColliderObject.GetComponent(typeof(BoxCollider)) as BoxCollider).center;
		else
			headPos = headColliderObject.transform.position;
		
		Vector3 ambiguousForward = headPos + transform.forward;

        Vector3 dirFromTopToPlayer = player.transform.position - headPos;
		
		float sightRadius = instance.enemyType.sightRadius; //is in degrees
		
		// At earshot or closer the view cone widens to 140 degrees.
		if (playerInRange >= 2)
			sightRadius = 140;
		RaycastHit hit; 
        if (Physics.Raycast(headPos, dirFromTopToPlayer, out hit, instance.enemyType.sightRange, layerMask))
		if(hit.collider.gameObject.layer == 9) {
            if(Vector3.Angle(transform.forward, player.transform.position - transform.position) < sightRadius) {
				returnValue = true;
			}
			
		} 
		
		return returnValue;
}

	public virtual bool PlayerHasLOS(Vector3 hitPos) {
		RaycastHit hit;
				
		Vector3 toCamDir = Camera.main.transform.position - hitPos;
					
		// True when a ray from the hit point toward the camera first hits something on layer 9
		// within 10000 units, against mask 0x4200.
		return (Physics.Raycast(hitPos, toCamDir, out hit, 10000, 0x4200) && hit.collider.gameObject.layer == 9);
			
	}
	
	/// <summary>
	/// Only starts from aggro 0. Setting 5 marks the warm-up, so repeated calls during it do
	/// nothing. Group aggro fires halfway, for example on frame 5 of 10, and full aggro at the end.
	/// </summary>
	public virtual IEnumerator StartAggro() {
			if (instance.aggro == 0) {
				instance.aggro = 5;	
				
				lookAtPlayer = true;
				
				for (int i = 0; i < startAggroFrames; i++) {
					yield return new WaitForFixedUpdate();
					
					if (i == Mathf.RoundToInt(startAggroFrames * .5f))
						GroupAggro();
				}
				
				
				Aggro();
			}	
			
		}
			
	
	/// <summary>
	/// Same warm-up as StartAggro, but it never raises group aggro.
	/// </summary>
	public virtual IEnumerator StartAggroNoGroup() {
			if (instance.aggro == 0) {
				instance.aggro = 5;	
				
				lookAtPlayer = true;
				
				for (int i = 0; i < startAggroFrames; i++) {
					yield return new WaitForFixedUpdate();
				}
				
				Aggro();
			}
				
		}
			
	
	
	/// <summary>
	/// Skips the warm-up, but only from aggro 0, so it cannot count an enemy twice.
	/// </summary>
	public virtual void InstaAggro() {
		
			
			if (instance.aggro != 0) 
				return;
			lookAtPlayer = true;
			instance.aggro = 10;
			trackingFinished = true;
			characterData.SendMessage("IncAggroedNMEs");
		
	}
	
	
	/// <summary>
	/// Unconditionally sets full aggro and increments the aggroed count.
	/// </summary>
	public virtual void Aggro() {
			lookAtPlayer = true;
			instance.aggro = 10;
			trackingFinished = true;
			characterData.SendMessage("IncAggroedNMEs");
	}
	

	/// <summary>
	/// Keeps aggro while attacking or disengaged, while a non-blob shares a non-negative waypoint
	/// area with the player, and while a sentry still has the player in any range. Otherwise it
	/// clears aggro and pathing and decrements the count.
	/// </summary>
	public virtual void UnAggro() {
			if (attacking)
				return;
			if (disengaged)
				return;
			
			if ((RuntimeServices.EqualityOperator(waypointArea, UnityRuntimeServices.GetProperty(characterData, "waypointArea")) && waypointArea >= 0) && !isBlob)
				return;
			if (isSentry && playerInRange >= 1)
				return;
			
			doingPathfinding = false;
			bool wasRemovedInDeathAlready = false;
		
			lookAtPlayer = false;
			instance.aggro = 0;
			attacking = false;
			ignoringHit = false;
			
			characterData.SendMessage("DecAggroedNMEs");
		
	}
	
	
}
