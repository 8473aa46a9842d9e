/*
 * Collapses a boss room pillar. DoTheThing notifies the global controls and spawns a broken
 * replacement at the pillar's pose under the room architecture. It knocks each piece under the
 * replacement's PointToChild target away from the camera, then destroys the original.
 */
using UnityEngine;

[System.Serializable]
public class BossroomPillar : MonoBehaviour {

 private WorldFunctions worldFunctions;
 private GlobalGameControls gGC;

 public GameObject gOToDestroy;

 public GameObject prefabToReplaceGO;

 public void  Start (){
  gGC = GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls)) as GlobalGameControls;
  worldFunctions = gGC.worldFunctions as WorldFunctions;

 }

 public void  DoTheThing (){

  gGC.DoBossroomCollapseMaybe();
  GameObject prefabToReplace = null;
  prefabToReplace = Instantiate(prefabToReplaceGO,gOToDestroy.transform.position,gOToDestroy.transform.rotation) as GameObject;
  prefabToReplace.transform.parent = worldFunctions.roomArchitecture;

  Vector3 vec;
  GameObject gO = (prefabToReplace.GetComponent(typeof(PointToChild)) as PointToChild).thing;

  foreach(Transform child in gO.transform){
   // Each piece gets an impulse of magnitude 100 pointing from the camera to its nearest bounds
   // point. The impulse is applied at that point, so off-center pieces also spin.
   vec = (child.rigidbody.ClosestPointOnBounds(Camera.main.transform.position) - Camera.main.transform.position).normalized * 100;
   child.rigidbody.AddForceAtPosition(vec, child.rigidbody.ClosestPointOnBounds(Camera.main.transform.position), ForceMode.Impulse);
  }

  Destroy(gOToDestroy);
 }
}
