/*
 * Runs the boss room balcony break as a timed sequence. Start registers this component, the
 * prince's animator and both prince renderers as static fields on GlobalGameControls. Break must
 * be run with StartCoroutine. It swaps the intact objects for the broken ones, tilts the base, and
 * after a one-second pause drops the prince and a jade monkey if the boss is still alive. It then
 * hands the rigidbody to physics and destroys this component.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossroomBalconyBreak : MonoBehaviour {

 public GameObject disableThisWhenBreak;
 public GameObject enableThisWhenBreak;
 public ParticleSystem breakParticles;
 public AudioSource aS;
 public AudioClip[] clips;
 public Transform baseTrans;
 public Rigidbody rB;
 public GameObject jadeMonkeyPrefab;
 public Transform jadeMonkeySpawnTrans;
 public Animator princeBaseAnimat;
 public GameObject princeFalling;
 public Renderer princeRenderer;
 public Renderer princeFallingRenderer;
 private GlobalGameControls gGC;

 public void  Start (){
  gGC = GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls)) as GlobalGameControls;

  GlobalGameControls.bossroomBalconyBreak = this;
  GlobalGameControls.princeBaseAnimat = princeBaseAnimat;
  GlobalGameControls.princeRenderer = princeRenderer;
  GlobalGameControls.princeFallingRenderer = princeFallingRenderer;

 }

 public IEnumerator  Break (){
  disableThisWhenBreak.SetActive(false);
  enableThisWhenBreak.SetActive(true);
  breakParticles.Play();
  aS.PlayOneShot(clips[0]);
  float t = 0;
  // Tilts the base linearly from 0 to -3 degrees about x over 0.3 seconds, so at t = 0.15 the
  // angle is -1.5. The last frame can stop just short of -3.
  while(t < 0.3f){
   float a = t / 0.3f * -3;
   Vector3 vector = baseTrans.localEulerAngles;
   vector.x = a;
   baseTrans.localEulerAngles = vector;
   t += Time.deltaTime;
   yield return null;
  }
  yield return new WaitForSeconds(1);

  if(!GlobalGameControls.bossIsDead){
   princeBaseAnimat.SetTrigger("Disappear");
   princeFalling.SetActive(true);

   princeFalling.rigidbody.AddForce(- Vector3.forward *100 + Vector3.up * 30);


   gGC.ReparentKingsSpeechToFalling();

   GameObject jM = Instantiate(jadeMonkeyPrefab, jadeMonkeySpawnTrans.position,Quaternion.identity) as GameObject;
   jM.transform.parent = transform.parent;

   jM.rigidbody.AddForce(- Vector3.forward * 200 + Vector3.up * 70, ForceMode.Impulse);
  }

  rB.isKinematic = false;

  breakParticles.Play();

  Destroy(this);

 }
}
