/*
 * Walks a bug between random points on a rectangle of its parent's local XZ plane. Start reads the
 * rectangle size from a ConstraintsHolder, places the bug at random and starts Stop, which idles
 * up to 2 seconds and then calls MoveTo with a new target. FixedUpdate calls Move while moving is
 * set, and Move starts Stop once the step count is reached. A trigger replaces the bug with a
 * squashed copy, and FallToGround passes control to SpiderFallScript.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Cockroach : MonoBehaviour
{
	public GameObject squashedPrefab;
	public Animator animat;
	public bool squashable = true;
	CharacterData cD;
	public SpiderFallScript sFS;

	Vector2 constraints;
	bool moving;
	public float speed = 30;
	Vector3 currentDestination;
	int moveSteps;
	int stepCounter;
	Vector3 currentDirection;
	
	public void Start()
	{
		cD = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		// The parent is checked first and the grandparent second; if neither has a
		// ConstraintsHolder, this throws.
		if (this.transform.parent.gameObject.GetComponent<ConstraintsHolder>())
			constraints = this.transform.parent.gameObject.GetComponent<ConstraintsHolder>().constraints;
		else
			constraints = this.transform.parent.parent.gameObject.GetComponent<ConstraintsHolder>().constraints;
		SetRandomPosition ();
		StartCoroutine(Stop());
	}
	
	public void OnTriggerEnter()
	{
		if (!squashable)
			return;
		cD.PlayBugSquashSound();
		GameObject squashed = (GameObject)Instantiate(squashedPrefab, this.transform.position, this.transform.rotation);
		squashed.transform.parent = this.transform.parent;
		Destroy(this.gameObject);
	}
	
	public void FallToGround()
	{
		animat.SetTrigger ("Stop");
		animat.ResetTrigger ("Walk");
		sFS.enabled = true;
		sFS.StartFalling();
		StopAllCoroutines();
		this.enabled = false;
	}
	
	public void SetConstraints(Vector2 c)
	{
		constraints = c;
	}
	
	public void SetRandomPosition()
	{
		this.transform.localPosition = new Vector3 (Random.value * constraints.x, 0, Random.value * constraints.y);
	}
	
	public void MoveTo(Vector2 pos)
	{
		currentDestination = new Vector3 (pos.x, 0, pos.y);
		
		// Distance is divided by one fixed step's travel and truncated. Distance 15, speed 30 and
		// fixedDeltaTime 0.02 give 15/0.6 = 25 steps; a target nearer than one step gives 0, so
		// the first Move ends the walk.
		moveSteps = (int)((this.transform.localPosition - currentDestination).magnitude/(speed * Time.fixedDeltaTime));
		
		currentDirection = (currentDestination - this.transform.localPosition).normalized;
		
		stepCounter = 0;
		
		moving = true;
		this.transform.LookAt(this.transform.parent.TransformPoint(currentDestination), this.transform.parent.up);
		animat.SetTrigger ("Walk");
		animat.ResetTrigger ("Stop");
	}
	
	public void Move()
	{
		// Inside FixedUpdate, Time.deltaTime equals fixedDeltaTime, which matches the step length
		// MoveTo assumed.
		this.transform.localPosition = this.transform.localPosition + currentDirection * (speed * Time.deltaTime);
		stepCounter++;
		if (stepCounter >= moveSteps)
		{
			StartCoroutine(Stop());
		}
	}
	
	public void StopPlease()
	{
		StartCoroutine(Stop());
	}
	
	public IEnumerator Stop()
	{
		animat.SetTrigger ("Stop");
		animat.ResetTrigger ("Walk");
		moving = false;
		yield return new WaitForSeconds(Random.value * 2);
		MoveTo (new Vector2(Random.value * constraints.x, Random.value * constraints.y));
	}
	
	public void FixedUpdate()
	{
		if (moving)
			Move ();
	}
}
