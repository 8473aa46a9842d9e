using UnityEngine;
using System.Collections;

[System.Serializable]
public class QuestfaceWorld : MonoBehaviour
{
	public GameObject[] glowObjects; public AudioSource aS; public Renderer modelRenderer;
	private GlobalGameControls gGC; private WorldFunctions worldFunctions; private AudioClip clipLoop; private CharacterData characterData; public bool trailerMode;
	public int samples = 2; private float[] outputData; private float amount; private float sum; public float minScale = 0.5f; public float maxScale = 1.5f; private float threshold = 0.06f;
	private float convoTimer; private float baseInterval = 2.5f; private float currentInterval; //for sequenced speaking.
	private int currentClipIndex; private int state = 1; //corresponds to a bank of sounds in gGC.sounds.
	private bool rambling = true; //sequenced speaking vs conversing.
	
	public LayerMask layerMask;
	private RaycastHit hit;
	
	public virtual void Start ()
	{
	outputData = new float[samples]; //set up the array we'll put the samples into.
	if(trailerMode == false)
	{
	gGC = GameObject.Find("GlobalFunctions").GetComponent(typeof (GlobalGameControls)) as GlobalGameControls;
	worldFunctions = gGC.worldFunctions as WorldFunctions; characterData = gGC.characterData as CharacterData;
	}
	
	clipLoop = aS.clip; currentInterval = 0.5f; //get it to say something soon.
	}
	
	
	public virtual void Update ()
	{
		if(modelRenderer.isVisible) 
		{
		if(aS.isPlaying) //no point if we aren't even talking at the moment.
		{
		aS.GetOutputData(outputData, 0); sum = 0;
		for(int i = 0; i < samples; i++) { sum += outputData[i]*outputData[i]; } //put the current sample data into the array, squared it, sum them up so far.
		amount = Mathf.Clamp01(((Mathf.Sqrt(sum/samples))/threshold)); //values are much too small it seems.
		if(amount > threshold) { glowObjects[0].transform.parent.gameObject.SetActive(true); } else { glowObjects[0].transform.parent.gameObject.SetActive(false); } //trying to avoid weird very-dark-highlight warping.
		
		for(int i = 0; i < glowObjects.Length; i++)
		{
		float zScale = minScale + amount*(maxScale - minScale); Vector3 locScale = glowObjects[i].transform.localScale; locScale.z = zScale; glowObjects[i].transform.localScale = locScale;
		}
		}
		
		else
		{
		glowObjects[0].transform.parent.gameObject.SetActive(false);
		}
		}
		
	if(rambling == false && state == 1) //to increment "convo"
	{
	if(convoTimer > currentInterval)
	{
	convoTimer = 0; //clip may be different.
	if(aS.isPlaying == false) { currentInterval = baseInterval + SayCurrentThing(); } //extends interval.  (the length of the clip.)
	}
	convoTimer += Time.deltaTime;
	}
	}
	
	public virtual float SayCurrentThing ()
	{
	AudioClip clip = null; AudioClip[] clips = null;
	switch(state)
	{
	case 1: clips = gGC.sounds.questFaceState1; break;
	case 2: clips = gGC.sounds.questFaceState2; break;
	case 3: clips = gGC.sounds.questFaceState3; break;
	case 4: clips = gGC.sounds.questFaceState4; break;
	}
	clip = clips[currentClipIndex];
	currentClipIndex = (int)Mathf.Repeat(currentClipIndex + 1, clips.Length);
	aS.Stop(); aS.loop = false; aS.clip = clip; aS.Play();
	if(state != 1) { StartCoroutine(SwitchToRambling()); } //a one-time thing.
	return clip.length;
	}
	
	
	public virtual void SayGod (God god)
	{
	aS.Stop(); aS.loop = false; aS.clip = gGC.sounds.questFaceGods[(int)god]; aS.Play();
	}
	
	public virtual void AcquireQuest ()
	{
	if(characterData.AcquireQuest() == true)
	{
	print("QUEST INDEX = " + characterData.activeCharacter.questIndexAndFloor.x); SayGod(characterData.quests[(int)Mathf.Clamp(characterData.activeCharacter.questIndexAndFloor.x - 1, 0, characterData.quests.Length - 1)].god); SwitchState(2); //the -1 is to skip the intro quest.
	WorldFunctions.activeFloor.questAndState.x = characterData.activeCharacter.questIndexAndFloor.x - 1; WorldFunctions.activeFloor.questAndState.y = 2;
	}
	else
	{
	SwitchState(4); SayCurrentThing();
	}
	}
	
	public virtual void SwitchState (int newState)
	{
	if(newState == state) { return; }
	currentClipIndex = 0; state = newState;
	}
	
	public virtual void SwitchToConvo ()
	{
	aS.Stop(); aS.loop = false; rambling = false; currentInterval = 0.5f; convoTimer = 0; //it should default to playing as soon as rambling is switched off.
	}
	
	public virtual IEnumerator SwitchToRambling ()
	{
	if(aS.isPlaying) { yield return new WaitForSeconds(aS.clip.length); } //just so it isn't interrupted.
	if(aS.isPlaying) { yield break; } yield return new WaitForSeconds(0.5f); //just in case it's still going.
	if(aS.isPlaying) { yield break; } //just in case it's still going.
	aS.Stop(); aS.loop = true; aS.clip = clipLoop; aS.Play(); rambling = true;
	}
	
	
	public virtual void DoTriggerStay () //raycast, to check cursor/hand/etc.  layer 9 (around it.)
	{
	if(state != 1) { return; }
	if(rambling && characterData.activeCharacter.questIndexAndFloor.x <= 0)
	{
	if(Physics.Raycast(transform.position, ((Camera.main.transform.position - transform.position).normalized), out hit, 100, layerMask))
	{
	if(hit.collider.gameObject.layer == 9) { SwitchState(1); SwitchToConvo(); }
	}
	}
	
	else
	{
	if(Physics.Raycast(transform.position, ((Camera.main.transform.position - transform.position).normalized), out hit, 100, layerMask))
	{
	if(hit.collider.gameObject.layer != 9) { DoTriggerExit(); } //like, when they obstruct it.
	}
	else { DoTriggerExit(); } //when they leave the collider entirely.
	}
	}
	
	public virtual void DoTriggerExit () //when they walk away.
	{
	StartCoroutine(SwitchToRambling()); //wait for the clip to stop.
	}
	
	public virtual void Interact ()
	{
	float index = WorldFunctions.activeFloor.questAndState.y;
	if(index == 1) //tells you to do something.
	{
	AcquireQuest(); //also says a quote (state 2, the current god).
	}
	else if(index == 2)
	{
	SwitchState(2); SayCurrentThing(); //switch to a god convo.
	}
	else if(index == 3)
	{
	SwitchState(3); SayCurrentThing();
	}
	}
}
