/*
 * Turns on collision detection after timer physics steps (default 20); the counter stops at timer.
 */
using UnityEngine;

[System.Serializable]
public class timedActivateCollisions : MonoBehaviour{

int counter;
public int timer;	

public timedActivateCollisions (){
	timer = 20;
	}

public virtual void  FixedUpdate (){
	if(counter < timer){
		counter++;
		}
	else if(counter == timer){
		// Once counter equals timer, this assignment repeats every later physics step.
		rigidbody.detectCollisions = true;
		}
	}

} /*class timedActivateCollisions*/
