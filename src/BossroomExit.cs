/*
 * Finishes the game at the boss room exit. On interaction it asks the inventory for a boss key and
 * treats any result other than -1000 as a key. It then plays the unlock sound, passes that value
 * to UseKey and starts FinishGame.
 */
using UnityEngine;

[System.Serializable]
public class BossroomExit : MonoBehaviour {

 private GameObject globalFunctions;
 private GlobalGameControls gGC;

 public void  Start (){
  globalFunctions = GameObject.Find("GlobalFunctions");
  gGC = globalFunctions.GetComponent(typeof(GlobalGameControls)) as GlobalGameControls;
 }

 public void  Interact(){
  int hasKey = (globalFunctions.GetComponent(typeof(Inventory)) as Inventory).HasBossKey();

  if(hasKey != -1000){
   (Camera.main.GetComponent(typeof(AudioSource)) as AudioSource).PlayOneShot(gGC.sounds.unlock);
   (globalFunctions.GetComponent(typeof(Inventory)) as Inventory).UseKey(hasKey);
   StartCoroutine(gGC.FinishGame());
  }
 }
}
