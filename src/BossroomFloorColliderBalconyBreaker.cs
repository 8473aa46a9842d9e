/*
 * Acts as a floor trigger for the falling balcony and the prince. When the balcony arrives, its
 * second break fires. When the falling prince arrives, a dead-prince prefab replaces it at the
 * same position and parent.
 */
using UnityEngine;

[System.Serializable]
public class BossroomFloorColliderBalconyBreaker : MonoBehaviour {

 public BossroomBalconyBreakAgain bBBA;
 public GameObject balconyObject;
 public GameObject fallingPrince;
 public GameObject deadPrincePrefab;

 public void  OnTriggerEnter ( Collider other ){
  if(other.gameObject==balconyObject)
   bBBA.Break();
  else if(other.gameObject==fallingPrince){
   GameObject deadPrince = Instantiate(deadPrincePrefab, fallingPrince.transform.position,Quaternion.identity) as GameObject;
   deadPrince.transform.parent = fallingPrince.transform.parent;
   Destroy(fallingPrince);
  }
 }


}
