/*
 * Closes the boss room door when anything enters or stays in this trigger, then destroys its own
 * object.
 */
using UnityEngine;

[System.Serializable]
public class BossroomDoorClose : MonoBehaviour {
   
 public BossroomDoor bRD;
 
 
 public void  OnTriggerEnter (){
  bRD.Close();
  Destroy(gameObject);
 }
 
 public void  OnTriggerStay (){
  bRD.Close();
  Destroy(gameObject);
 }
}
