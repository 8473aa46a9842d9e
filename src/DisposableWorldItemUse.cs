/*
 * Handles a single-use world pickup that unlocks a race. Each frame with in-game controls active,
 * Update checks whether the shared interaction raycast hit this object or its grandparent within
 * range. It shows the item scroll once on gaining focus and hides it once on losing focus.
 * Pressing Interact while focused calls DoTheThing, which unlocks the race, spawns particles and
 * destroys baseObject.
 */
using UnityEngine;

[System.Serializable]
public class DisposableWorldItemUse : MonoBehaviour {

 private object hitObject;
 private InteractionRaycast interactionRaycast;
 private PopUpScroll popUpScroll;
 private Component databases;
 private WorldFunctions worldFunctions;
 private Component inventory;
 private GlobalGameControls globalGameControls;

 public Item item;
 private float range;
 private float length;

 private CharacterData characterData;
 private MessageText messageText;
 private GameObject player;

 public GameObject baseObject;

 /// <summary>
 /// counter marks the scroll as shown for the current focus, and counter2 marks it as already
 /// hidden. Together they make each enable or disable call happen only when focus changes.
 /// </summary>
 private bool counter;
 private bool counter2 = true;

 public int raceIndexToUnlock;

 public GameObject particlesPrefab;

 public void  Start (){
  GameObject globalFunctions = GameObject.Find("GlobalFunctions");

  worldFunctions = globalFunctions.GetComponent(typeof(WorldFunctions)) as WorldFunctions;
  player = GameObject.Find("Player");
  characterData = globalFunctions.GetComponent(typeof(CharacterData)) as CharacterData;
  messageText = globalFunctions.GetComponent(typeof(MessageText)) as MessageText;
  interactionRaycast = globalFunctions.GetComponent(typeof(InteractionRaycast)) as InteractionRaycast;
  popUpScroll = globalFunctions.GetComponent(typeof(PopUpScroll)) as PopUpScroll;
  globalGameControls = globalFunctions.GetComponent(typeof(GlobalGameControls)) as GlobalGameControls;

  databases = globalGameControls.itemArrays as Component;

  range = interactionRaycast.range;
 }

 public void  Update (){
  if(GlobalGameControls.inGameControls){
   hitObject = InteractionRaycast.hitItem;
   length = InteractionRaycast.itemRayHit.distance;
   if(hitObject == (object)gameObject || hitObject == (object)gameObject.transform.parent.parent.gameObject)
    if(length <= range){
     counter2 = false;
     if(!counter){
      popUpScroll.EnableScrolls();
      popUpScroll.MainItem(item);
      counter = true;
     }

     if(Input.GetButtonDown("Interact")){
      DoTheThing();
      popUpScroll.DisableScrolls();
     }

     return;
    }
   counter = false;
   if(!counter2){
    popUpScroll.DisableScrolls();
    counter2 = true;
   }
  }

 }

 public void  DoTheThing (){
  // raceIndexToUnlock is cast directly to RaceIndex, so the serialized integer must match that
  // enum's numbering.
  globalGameControls.UnlockRace((RaceIndex)raceIndexToUnlock);
  Instantiate(particlesPrefab, transform.position,transform.rotation);
  Destroy(baseObject);
 }
}
