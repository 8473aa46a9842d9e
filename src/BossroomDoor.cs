/*
 * Animates the two boss room door halves. Interact removes the interaction collider, starts the
 * boss fight, closes the challenge room gate and swings the doors open along openCurve. Close sets
 * stop, which ends the opening loop. It also shows the locked-message collider and swings the
 * doors back along closeCurve. The stop flag is the only state the two coroutines share.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossroomDoor : MonoBehaviour {

 public Transform leftBase;
 public Transform rightBase;

 public AnimationCurve openCurve;
 public AnimationCurve closeCurve;

 public float time=1;
 public float closeTime=0.4f;
 public float openAngle=138;

 public Collider thisCollider;
 public AudioClip aCOpen;
 public AudioClip aCClose;
 public AudioSource aS;

 public ChallengeRoomGate challengeRoomGate;
 private GlobalGameControls gGC;
 private bool stop;

 public GameObject sayLockedCollider;

 public void  Start (){
  stop = false;
  gGC = GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls)) as GlobalGameControls;
 }

 public IEnumerator  Interact (){
  Destroy(thisCollider);

  gGC.StartBossroom();

  StartCoroutine(challengeRoomGate.Close());

  aS.PlayOneShot(aCOpen);
  float t = 0;
  // The right half turns toward +openAngle and the left toward -openAngle as mirror images. The
  // stop check lets CloseActual cut an opening swing short.
  while(t < time && ! stop){
   float a = openAngle * openCurve.Evaluate(t/time);
   Vector3 vector = rightBase.localEulerAngles;
   vector.y = a;
   rightBase.localEulerAngles = vector;
   float c = -openAngle * openCurve.Evaluate(t/time);
   Vector3 vector2 = leftBase.localEulerAngles;
   vector2.y = c;
   leftBase.localEulerAngles = vector2;
   yield return new WaitForEndOfFrame();

   t += Time.deltaTime;
  }
 }

 public IEnumerator  CloseActual (){
  stop = true;

  sayLockedCollider.SetActive(true);

  yield return new WaitForEndOfFrame();

  aS.PlayOneShot(aCClose);
  // Runs time backward from closeTime to 0, so closeCurve is sampled from 1 down to 0. Afterward
  // both angles are forced to exactly 0, because the last step can overshoot.
  float t = closeTime;
  while(t > 0){
   float a = openAngle * closeCurve.Evaluate(t/closeTime);
   Vector3 vector = rightBase.localEulerAngles;
   vector.y = a;
   rightBase.localEulerAngles = vector;
   float c = -openAngle * closeCurve.Evaluate(t/closeTime);
   Vector3 vector2 = leftBase.localEulerAngles;
   vector2.y = c;
   leftBase.localEulerAngles = vector2;
   yield return new WaitForEndOfFrame();

   t -= Time.deltaTime;
  }

  Vector3 vector3 = rightBase.localEulerAngles;
  vector3.y = 0;
  rightBase.localEulerAngles = vector3;
  Vector3 vector4 = leftBase.localEulerAngles;
  vector4.y = 0;
  leftBase.localEulerAngles = vector4;
 }

 public void Close() { StartCoroutine(CloseActual()); }



}
