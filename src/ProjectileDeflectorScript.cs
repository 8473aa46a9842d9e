/*
 * Decides what happens to an enemy projectile that meets the player's weapon, based on the level
 * of skill 5 in skill tree 0. Awake caches CharacterData, GlobalGameControls, ArmMove and the
 * player from globalFunctions, so it must run before Trigger. Trigger may throw the projectile
 * straight back, send it off in a random forward direction, or leave it alone, and reports whether
 * the skill is learned at all.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileDeflectorScript : MonoBehaviour
{
	public GameObject globalFunctions  ;
	CharacterData characterData  ;
	public GameObject databases  ;
	GlobalGameControls globalGameControls  ;
	ArmMove armMove  ;
	GameObject player  ;

	public virtual void  Awake ()
	{
		characterData = (CharacterData)globalFunctions.GetComponent(typeof(CharacterData));
		globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
		armMove = (ArmMove)globalGameControls.armStructure.GetComponent(typeof(ArmMove));
		player = (GameObject)globalGameControls.player;
	}

	public virtual bool  Trigger ( GameObject other  )
	{
		// Returns true whenever the skill level is above 0, even if no deflection happens; at
		// level 0 it returns false and touches nothing.
		if ((int)characterData.activeCharacter.skills[0].y[5] > 0)
		{
			var thrownBack = false  ;
			if ((int)characterData.activeCharacter.skills[0].y[5] >= (int)globalGameControls.skillArrays.trees[0].skills[5].stages[1].minSkillLevel)
			{
				// Stage 1 throw-back: only while swinging, with a chance taken from value 0 of
				// that stage at the current level.
				if ((bool)ArmMove.swinging && (Random.value < (float)globalGameControls.skillArrays.trees[0].skills[5].stages[1].GetValue( characterData.activeCharacter.skills[0].y[5] , 0 )))
				{
					ThrowBack( other );
					thrownBack = true;
				}
				// Stage 2 adds a throw-back chance while parrying, tried only if stage 1 did not
				// already fire.
				if (((int)characterData.activeCharacter.skills[0].y[5] >= (int)globalGameControls.skillArrays.trees[0].skills[5].stages[2].minSkillLevel) && (bool)ArmMove.parrying && ((float)Random.value < (float)globalGameControls.skillArrays.trees[0].skills[5].stages[2].GetValue( characterData.activeCharacter.skills[0].y[5] , 0 )) && !(thrownBack == true))
				{
					ThrowBack( other );
					thrownBack = true;
				}
			}
			// Any swing or parry that did not throw back deflects randomly instead.
			if (!(thrownBack == true))
				if ((bool)ArmMove.swinging || (bool)ArmMove.parrying)
					DeflectToRandom( other  );
			return true;
		}
		else
		{
			return false;
		}
	}

	public virtual void  ThrowBack ( GameObject gO  )
	{
		// Reversing the velocity sends the projectile back along its incoming path.
		gO.rigidbody.velocity *= -1;
		characterData.TriggerQuest(8);
		Instantiate((GameObject)((NMEProjectilePayload)gO.GetComponent(typeof(NMEProjectilePayload))).splashPrefab, gO.transform.position, Quaternion.Inverse(gO.transform.rotation));
	}

	public virtual void  DeflectToRandom ( GameObject gO  )
	{
		gO.rigidbody.velocity *= -1;
		Vector3 vTD = default(Vector3);
		// Direction in player space with random x and y in [-1,1] and z in [0.9,1], so it points
		// ahead of the player; it is not normalized, so the new speed is the old one times its
		// length, between 0.9 and about 1.73.
		vTD = player.transform.TransformDirection(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(0.9f, 1f)));
		characterData.TriggerQuest(8);
		gO.rigidbody.velocity = gO.rigidbody.velocity.magnitude * vTD;
		Instantiate((GameObject)((NMEProjectilePayload)gO.GetComponent(typeof(NMEProjectilePayload))).splashPrefab, gO.transform.position, Quaternion.Inverse(gO.transform.rotation));
	}
}
