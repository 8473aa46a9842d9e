/*
 * Moves each listed transform under parentNow once, at start.
 */
using UnityEngine;

[System.Serializable]
public class BossroomRestructureBrokenObj : MonoBehaviour {

 public Transform parentNow;
 public Transform[] transforms;

 public void  Start (){
  for(int i = 0; i < transforms.Length; i++)
   transforms[i].parent = parentNow;
 }
}
