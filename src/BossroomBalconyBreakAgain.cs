/*
 * Breaks the balcony a second time, all at once. It swaps the intact objects for the broken ones,
 * plays particles and sound, removes the under box, then destroys this component.
 */
using UnityEngine;

[System.Serializable]
public class BossroomBalconyBreakAgain : MonoBehaviour {

 public GameObject disableThisWhenBreak;
 public GameObject enableThisWhenBreak;
 public ParticleSystem breakParticles;
 public AudioSource aS;
 public Transform upTrans;
 public Transform fallingTrans;
 public GameObject underBox;


 public void  Break (){
  disableThisWhenBreak.SetActive(false);
  enableThisWhenBreak.SetActive(true);
  breakParticles.Play();
  aS.Play();

  Destroy(underBox);

  Destroy(this);

 }
}
