/*
 * Shows a "LOCKED." notice on interaction, using the MessageText found on GlobalFunctions in
 * Start.
 */
using UnityEngine;

[System.Serializable]
public class BossroomEntranceLocked : MonoBehaviour {

  public MessageText messageText;

 public void  Start (){
  messageText = GameObject.Find("GlobalFunctions").GetComponent(typeof(MessageText)) as MessageText;
 }

 public void  Interact(){
  messageText.SpawnNoticeText("LOCKED.", 50);

 }
}
