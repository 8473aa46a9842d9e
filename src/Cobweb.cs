/*
 * Breaks a cobweb when it touches an object on layer 12 or 21, or an object on layer 17 while the
 * arm is swinging. Removal spawns particles and leaves an empty placeholder object in the web's
 * place. For a web that is not a starting one, it also updates the floor's world-object record. It
 * then ends the player's slow effect and drops any attached spiders.
 */
using UnityEngine;

[System.Serializable]
public class Cobweb : MonoBehaviour {
	public GameObject particles;
		public bool notStartCobweb;
		public Cockroach[] spiders;
		public WorldObjectInstance wOInstance;
		public int corridorIndex;
		public int wOIIndex;

	private ArmMove armMove;
	private WorldFunctions worldFunctions;
	private GlobalGameControls gGC;
	public bool isInCorridor = false;

	public void Start (){
		gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		armMove = GlobalGameControls.armMove;
		worldFunctions = gGC.worldFunctions;
	}

	public void OnCollisionEnter (Collision collision){
		if (collision.gameObject.layer == 12 || collision.gameObject.layer == 21)
			Remove();
		else if (collision.gameObject.layer == 17)
			if (ArmMove.swinging == true)
				Remove();
	}

	/// <summary>
	/// Repeats the enter checks on every contact frame. It also breaks for a layer 14 rigidbody
	/// that uses gravity once its velocity sqrMagnitude exceeds 10, which is a speed above about
	/// 3.16.
	/// </summary>
	public void OnCollisionStay (Collision collision){
		if (collision.gameObject.layer == 12 || collision.gameObject.layer == 21)
			Remove();
		else if (collision.gameObject.layer == 17){
			if (ArmMove.swinging == true)
				Remove();
		}
		else if (collision.gameObject.layer == 14 && collision.rigidbody && collision.rigidbody.useGravity)
			if (collision.rigidbody.velocity.sqrMagnitude > 10)
				Remove();
	}

	public void Remove (){
		Instantiate(particles, transform.position, transform.rotation);
		// The placeholder copies the web's position, rotation and parent, so the record below
		// points at an object that outlives this destroyed one.
		GameObject fakeCobwebPlaceObj = new GameObject();
		fakeCobwebPlaceObj.transform.position = transform.position;
		fakeCobwebPlaceObj.transform.rotation = transform.rotation;
		fakeCobwebPlaceObj.transform.parent = transform.parent;
		if (notStartCobweb){
			// corridorIndex picks a corridor, or a room when isInCorridor is false; wOIIndex picks
			// the instance within it.
			if (isInCorridor){
				((WorldObjectInstance)WorldFunctions.activeFloor.corridors[corridorIndex].worldObjectInstances[wOIIndex]).used = true;
				((WorldObjectInstance)WorldFunctions.activeFloor.corridors[corridorIndex].worldObjectInstances[wOIIndex]).gameObject = fakeCobwebPlaceObj;
			}
			else{
				((WorldObjectInstance)WorldFunctions.activeFloor.rooms[corridorIndex].worldObjectInstances[wOIIndex]).used = true;
				((WorldObjectInstance)WorldFunctions.activeFloor.rooms[corridorIndex].worldObjectInstances[wOIIndex]).gameObject = fakeCobwebPlaceObj;
			}
		}

		gGC.StopPlayerTarSlow();
			for (int i=0; i<spiders.Length; i++){
				if (spiders[i])
					spiders[i].FallToGround();
			}
		Destroy(gameObject);
	}

	public void Main () {}
}
