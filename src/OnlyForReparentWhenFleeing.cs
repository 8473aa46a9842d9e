/*
 * Forwards DoTheThing to ReparentToFleeing on the assigned TheKingsSpeech.
 */
using UnityEngine;


[System.Serializable]
public class OnlyForReparentWhenFleeing : MonoBehaviour {

 public TheKingsSpeech kS;

 public void  DoTheThing (){
  kS.ReparentToFleeing();
 }
}
