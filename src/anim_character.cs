/*
 * Animates a character sprite sheet through sets of animations, keeping optional arm objects posed
 * per frame and applying an optional jump offset. Start picks the first set and its first
 * animation. Switch and SwitchSide choose an animation within the set and record its slot;
 * SwitchSet moves to another set at that same slot. Each frame, Run (skipped while paused)
 * advances currentFrame at the animation's fps. At the end it wraps to 1, and then either returns
 * a one-shot set to setReturnTo or, for a last shot, spawns a replacement object and destroys the
 * target.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class anim_character : MonoBehaviour {
	private int framesPerRow = 6;
	private bool playing ;
	private float frametime ;
	private float animationframetime;
	private int framecounter = 1;
	private int nextframe;
	
	/// <summary>
	/// Offset added to the destroyed target's position when the replacement is spawned.
	/// </summary>
	public Vector3 corpseDisplacement = new Vector3 (0, 23.14749f, 0) ;
	public GameObject armStructure ;
	public GameObject armStructure2 ;
	public aniSetCharacter[] animationSets ;
	public aniCharacter activeAnimation ;
	public aniSetCharacter activeAnimationSet ;
	public int currentFrame = 1 ;
	/// <summary>
	/// Index of the active animation within its set. SwitchSet reuses it, so sets need matching
	/// slot order and at least that many entries.
	/// </summary>
	private int activePosition ;
	private string activePositionName = "front";
	public bool found ;
	public bool foundSet ;
	
	/// <summary>
	/// One-shot flags: Run switches back to setReturnTo after a one-shot set ends, and replaces the
	/// target object after a last shot ends.
	/// </summary>
	private bool setPlayingOneShot = false ;
	private string setReturnTo = "idle";
	private bool setPlayingLastShot = false;
	private GameObject selfDestructionTarget;
	private GameObject replacementPrefab;
	private WorldNMEMarker nMEMarker;
	private EnemyGeneralBehaviour eGB;
	private GameObject replacementObject;
	
	/// <summary>
	/// Seconds since the current loop began; it drives jumpCurve, and Run resets it on wrap.
	/// </summary>
	private float animationRunningTime;
	public Transform jumpStructure;
	
	private GlobalGameControls globalGameControls;
	
	
	/// <summary>
	/// Works like SwitchSide but matches by name, and the last matching entry wins. Arm poses
	/// follow currentFrame only if armPositions holds that frame; armRotations and armPositions2
	/// are indexed the same way. Ends by playing or stopping according to frame count.
	/// </summary>
	public virtual void  Switch ( string animation  ){
		if(activeAnimation.name != animation){
			int i = 0;
			for (; i <= activeAnimationSet.animations.Length-1; i++){
				if(activeAnimationSet.animations[i].name == animation){
					activeAnimation = activeAnimationSet.animations[i];
					renderer.material = activeAnimationSet.animations[i].textureMaterial;
					found = true;
					activePosition = i;
					activePositionName = animation;
					if(armStructure && activeAnimation.armPositions.Length >= currentFrame){
						armStructure.transform.localPosition = activeAnimation.armPositions[currentFrame-1];
						armStructure.transform.localEulerAngles = activeAnimation.armRotations[currentFrame-1];
						if(armStructure2){
							armStructure2.transform.localPosition = activeAnimation.armPositions2[currentFrame-1];
							// Both arms take their rotation from armRotations.
							armStructure2.transform.localEulerAngles = activeAnimation.armRotations[currentFrame-1];
						}
					}
				}
			}
			if(i >= activeAnimationSet.animations.Length-1 && found == false){print("Animation not found.");}
		}
		found = false;
		if(activeAnimation.frames > 1){
			Play();
		}else{
			Stop();
		}
	}
	
	public virtual void  SwitchSide ( int side  ){
		if((int)activeAnimation.side != side){
			int i = 0;
			for (; i <= activeAnimationSet.animations.Length-1; i++){
				if((int)activeAnimationSet.animations[i].side == side){
					activeAnimation = activeAnimationSet.animations[i];
					renderer.material = activeAnimationSet.animations[i].textureMaterial;
					found = true;
					activePosition = i;
					activePositionName = activeAnimationSet.animations[i].name;
					if(armStructure && activeAnimation.armPositions.Length >= currentFrame){
						armStructure.transform.localPosition = activeAnimation.armPositions[currentFrame-1];
						armStructure.transform.localEulerAngles = activeAnimation.armRotations[currentFrame-1];
						if(armStructure2){
							armStructure2.transform.localPosition = activeAnimation.armPositions2[currentFrame-1];
							armStructure2.transform.localEulerAngles = activeAnimation.armRotations[currentFrame-1];
						}
					}
				}
			}
			if(i >= activeAnimationSet.animations.Length-1 && found == false){print("Animation not found.");}
		}
		found = false;
		if(activeAnimation.frames > 1){
			Play();
		}else{
			Stop();
		}
	}
	
	/// <summary>
	/// Moves to the named set at the same slot. Unlike Switch, it indexes the arm arrays without a
	/// length check, so they must cover currentFrame.
	/// </summary>
	public virtual void  SwitchSet ( string name  ){
		if(activeAnimationSet.name != name){
			int i = 0;
			for (; i <= animationSets.Length-1; i++){
				if(animationSets[i].name == name){
					activeAnimationSet = animationSets[i];
					activeAnimation = activeAnimationSet.animations[activePosition];
					renderer.material = activeAnimationSet.animations[activePosition].textureMaterial;
					foundSet = true;
					// A 10-frame animation at frame 8, switched to a 6-frame one, restarts at
					// frame 1.
					if(activeAnimation.frames < currentFrame){currentFrame = 1;}
					if(armStructure){
						armStructure.transform.localPosition = activeAnimation.armPositions[currentFrame-1];
						armStructure.transform.localEulerAngles = activeAnimation.armRotations[currentFrame-1];
						if(armStructure2){
							armStructure2.transform.localPosition = activeAnimation.armPositions2[currentFrame-1];
							armStructure2.transform.localEulerAngles = activeAnimation.armRotations[currentFrame-1];
						}
					}
					// Jumping sets start with jumpStructure's local y at 0 before Run applies the
					// curve.
					if(activeAnimationSet.jumping){
						Vector3 jumpPosition = jumpStructure.transform.localPosition;
						jumpPosition.y = 0;
						jumpStructure.transform.localPosition = jumpPosition;
					}
					
				}
			}
			if(i >= animationSets.Length-1 && foundSet == false){print("Animation set '"+name+"' not found.");}
		}
		foundSet = false;
		if(activeAnimation.frames > 1){
			Play();
		}else{
			Stop();
		}
	}
	
	/// <summary>
	/// Same grid math as the other animators, but using each animation's framesPerRow. Arm poses
	/// update only for frames 1 through armPositions.Length, so frame 0 leaves them unchanged.
	/// </summary>
	public virtual void  GoTo ( int targetFrame  ){
		var rows = Mathf.CeilToInt((float)activeAnimation.frames/activeAnimation.framesPerRow);
		var framesToShow = targetFrame%activeAnimation.framesPerRow;
		if(framesToShow==0){framesToShow = activeAnimation.framesPerRow;}
		var framex = 1f/activeAnimation.framesPerRow * framesToShow - 1f/activeAnimation.framesPerRow;
		Vector2 offset = renderer.material.mainTextureOffset;
		offset.x = framex;
		renderer.material.mainTextureOffset = offset;
		var framey = 1-1f/rows*Mathf.CeilToInt((float)targetFrame/activeAnimation.framesPerRow);
		offset = renderer.material.mainTextureOffset;
		offset.y = framey;
		renderer.material.mainTextureOffset = offset;	
		if(armStructure && targetFrame != 0 && targetFrame <= activeAnimation.armPositions.Length){
			armStructure.transform.localPosition = activeAnimation.armPositions[targetFrame-1];
			armStructure.transform.localEulerAngles = activeAnimation.armRotations[targetFrame-1];
			if(armStructure2){
				armStructure2.transform.localPosition = activeAnimation.armPositions2[targetFrame-1];
				armStructure2.transform.localEulerAngles = activeAnimation.armRotations[targetFrame-1];
			}
		}
		currentFrame = targetFrame;
	} 
	
	public virtual void  GoToAndPlay ( int targetFrame  ){
		GoTo(targetFrame);
		playing = true;
	}
	
	public virtual void  GoToAndStop ( int targetFrame  ){
		GoTo(targetFrame);
		playing = false;
	}
	
	public virtual void  Play (){
		playing = true;
	}
	
	public virtual void  Stop (){
		playing = false;
	}
	
	public virtual void  PlayOneShot ( string target , string returnto  ){
		if(activeAnimation.name != target){
			Switch(target);
			GoToAndPlay(1);
		}
		if(currentFrame >= activeAnimation.frames){
			Switch(returnto);
			GoToAndPlay(1);
		}
	}
	
	/// <summary>
	/// The one-shot flag is cleared so Run won't switch back. Frame 1 is set before SwitchSet so
	/// the new set starts there, and the targets are stored for when the set ends.
	/// </summary>
	public virtual void  SetPlayLastShot ( string target , GameObject toDestroy , GameObject replacement , WorldNMEMarker marker , EnemyGeneralBehaviour enGenBeh  ){
		eGB = enGenBeh;
		BreakOneShot();
		GoToAndPlay(1);
		SwitchSet(target);
		setPlayingLastShot = true;
		selfDestructionTarget = toDestroy;
		nMEMarker = marker;
		replacementPrefab = replacement;
		framecounter = 1;
	}
	
	/// <summary>
	/// Restarts at frame 1 before switching. SetSwitchOneShot instead keeps the current frame,
	/// which SwitchSet resets only if the new animation is shorter.
	/// </summary>
	public virtual void  SetPlayOneShot ( string target , string returnto  ){
		setReturnTo = returnto;
		GoToAndPlay(1);
		SwitchSet(target);
		setPlayingOneShot = true;
		framecounter = 1;
	}
	
	public virtual void  SetSwitchOneShot ( string target , string returnto  ){
		setReturnTo = returnto;
		Play();
		SwitchSet(target);
		setPlayingOneShot = true;
		framecounter = 1;
	}
	
	public virtual void  BreakOneShot (){
		setPlayingOneShot = false;
	}
	
	public virtual void  SetAnimationFrameTime (){
		animationframetime = 1f/activeAnimation.fps;
	}
	
	public virtual void  Run (){
		if(playing){	
			// Uses per-frame time because Run is called from Update; framecounter accumulates
			// frames until their total reaches one animation frame.
			frametime = Time.deltaTime;
			SetAnimationFrameTime();
			if(frametime*framecounter >= animationframetime)
			{
				nextframe = (int)(currentFrame + Mathf.Round(frametime*framecounter/animationframetime)); 
				if(nextframe <= activeAnimation.frames){
					GoTo(nextframe);
				}else{
					// A one-shot or last shot still at frame 1 steps past the end instead of
					// finishing. For example, a 3-frame shot at frame 1 whose step would reach
					// frame 5 goes to frame 5 and finishes on the next advance.
					if((setPlayingOneShot && currentFrame ==1)||(setPlayingLastShot && currentFrame == 1)){
						GoTo(nextframe);
					}else{
						GoTo(1);
						animationRunningTime=0;
						// Returns to the stored set and plays or holds frame 1 according to its
						// frame count; last shots never return.
						if(setPlayingOneShot && !setPlayingLastShot){
							SwitchSet(setReturnTo);
							if(activeAnimation.frames<=1){GoToAndStop(1);}else{GoToAndPlay(1);}
							setPlayingOneShot = false;
						}
						if(setPlayingLastShot){
							replacementObject = (GameObject)Instantiate(replacementPrefab,
								selfDestructionTarget.transform.position+corpseDisplacement,
								Quaternion.identity);
							nMEMarker.position = replacementObject.transform.position;
							replacementObject.transform.LookAt(Camera.main.transform);
							// The marker receives the full camera-facing rotation before x and z
							// are zeroed, leaving the replacement turned only about y.
							nMEMarker.eulerAngles = replacementObject.transform.eulerAngles;
							Vector3 corpseAngles = replacementObject.transform.localEulerAngles;
							corpseAngles.x=0;
							replacementObject.transform.localEulerAngles = corpseAngles;
							corpseAngles = replacementObject.transform.localEulerAngles;
							corpseAngles.z=0;
							replacementObject.transform.localEulerAngles = corpseAngles;
							// The replacement shares the target's parent, so it is not removed by
							// the Destroy below.
							replacementObject.transform.parent = selfDestructionTarget.transform.parent;
							// ConsumeScript is looked for on the root, then on a child named
							// Collider, which must then have one.
							if(replacementObject.GetComponent<ConsumeScript>()){
								replacementObject.GetComponent<ConsumeScript>().marker = nMEMarker;
							}else{
								replacementObject.transform.Find("Collider").gameObject.GetComponent<ConsumeScript>().marker = nMEMarker;
							}
							eGB.TellCorpseVelocity(replacementObject);
							Destroy(selfDestructionTarget);
						}
					}
				}
				framecounter = 1;
			}else{
				framecounter++;
			}
			if(activeAnimationSet.jumping){
				
				// The curve input is running time over loop length. With fps 10 and 8 frames the
				// loop is 0.8 s, so at 0.4 s the curve is read at 0.5 and scaled by jumpHeight.
				var amountToJump = activeAnimationSet.jumpCurve.Evaluate(animationRunningTime/(animationframetime*activeAnimation.frames))*activeAnimationSet.jumpHeight;
				Vector3 jumpPosition = jumpStructure.transform.localPosition;
				jumpPosition.y = amountToJump;
				jumpStructure.transform.localPosition = jumpPosition;
				animationRunningTime+=frametime;
			}
		}
	}
	public virtual void  Update (){
		if(!GlobalGameControls.gamePaused){Run();}
	}
	
	public virtual void  Awake (){
		// Caches the GlobalGameControls component from the object named GlobalFunctions; if that
		// object is missing, this call throws.
		globalGameControls = GameObject.Find("GlobalFunctions").GetComponent<GlobalGameControls>();
	}
	
	/// <summary>
	/// Requires animationSets and its first set to be non-empty. The renderer keeps its current
	/// material until a switch.
	/// </summary>
	public virtual void  Start (){
		activeAnimationSet = animationSets[0];
		activeAnimation = activeAnimationSet.animations[0];
		if(activeAnimation.frames > 1){
			Play();
		}else{
			Stop();
		}
	}
}
