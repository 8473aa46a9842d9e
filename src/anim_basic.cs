/*
 * Plays sprite-sheet animations by moving the renderer material's texture offset across a grid six
 * frames wide. Start selects the first entry of animations and plays it only if it has more than
 * one frame. Switch and SwitchSide replace the active entry and its material, by name or by side.
 * Each physics step, Run (skipped while the game is paused) advances currentFrame at the entry's
 * fps and wraps to 1. It writes either the instance material or the shared material, depending on
 * useSharedMaterial.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class anim_basic : MonoBehaviour {
	private int framesPerRow = 6;
	private bool playing ;
	private float frametime ;
	private float animationframetime;
	private int framecounter = 1;
	private int nextframe;
	public bool useSharedMaterial;
	public anibasic[] animations;
	private anibasic activeAnimation;
	private int currentFrame = 1;
	public bool found;
	
	/// <summary>
	/// Scans every entry without breaking, so the last match wins. The message prints only when
	/// nothing matched, and found is cleared for the next call.
	/// </summary>
	public virtual void  Switch ( string animation  ){
		if(activeAnimation.name != animation){
			int i = 0;
			for (; i <= animations.Length-1; i++){
				if(animations[i].name == animation){
					activeAnimation = animations[i];
					renderer.material = animations[i].textureMaterial;
					found = true;
				}
			}
			if(i >= animations.Length-1 && found == false){print("Animation not found.");}
		}
		found = false;
	}
	public virtual void  SwitchSide ( int side  ){
		if((int)activeAnimation.side != side){
			int i = 0;
			for (; i <= animations.Length-1; i++){
				if((int)animations[i].side == side){
					activeAnimation = animations[i];
					renderer.material = animations[i].textureMaterial;
					found = true;
				}
			}
			if(i >= animations.Length-1 && found == false){print("Animation not found.");}
		}
		found = false;
	}
	public virtual void  GoTo ( int targetFrame  ){
		// Frame 8 of 14: rows=3, and column 8%6=2 gives x=1/6. Row ceil(8/6)=2 gives y=1-2/3=1/3.
		// Column 0 maps to 6, so frame 6 gets x=5/6.
		var rows = Mathf.CeilToInt((float)activeAnimation.frames/framesPerRow);
		var framesToShow = targetFrame%framesPerRow;
		if(framesToShow==0){framesToShow = framesPerRow;}
		var framex = 1f/framesPerRow*framesToShow - 1f/framesPerRow;
		Vector2 offset = renderer.material.mainTextureOffset;
		offset.x = framex;
		renderer.material.mainTextureOffset = offset;
		var framey = 1-1f/rows*Mathf.CeilToInt((float)targetFrame/framesPerRow);
		offset = renderer.material.mainTextureOffset;
		offset.y = framey;
		renderer.material.mainTextureOffset = offset;	
		currentFrame = targetFrame;
	} 
	
	/// <summary>
	/// Same grid math, but on sharedMaterial, so the offset changes for every renderer using that
	/// material.
	/// </summary>
	public virtual void  SharedGoTo ( int targetFrame  ){
		var rows = Mathf.CeilToInt((float)activeAnimation.frames/framesPerRow);
		var framesToShow = targetFrame%framesPerRow;
		if(framesToShow==0){framesToShow = framesPerRow;}
		var framex = 1f/framesPerRow*framesToShow - 1f/framesPerRow;
		Vector2 offset = renderer.sharedMaterial.mainTextureOffset;
		offset.x = framex;
		renderer.sharedMaterial.mainTextureOffset = offset;
		var framey = 1-1f/rows*Mathf.CeilToInt((float)targetFrame/framesPerRow);
		offset = renderer.sharedMaterial.mainTextureOffset;
		offset.y = framey;
		renderer.sharedMaterial.mainTextureOffset = offset;	
		currentFrame = targetFrame;
	} 
	
	public virtual void  GoToAndPlay ( int targetFrame  ){
		if(useSharedMaterial){SharedGoTo(targetFrame);}else{GoTo(targetFrame);}
		playing = true;
	}
	
	public virtual void  GoToAndStop ( int targetFrame  ){
		if(useSharedMaterial){SharedGoTo(targetFrame);}else{GoTo(targetFrame);}
		playing = false;
	}
	
	public virtual void  Play (){
		playing = true;
	}
	
	public virtual void  Stop (){
		playing = false;
	}
	
	/// <summary>
	/// Meant to be called repeatedly. The first call starts target at frame 1; a later call, once
	/// currentFrame reaches the last frame, switches to returnto.
	/// </summary>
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
	public virtual void  Run (){
		if(playing){	
			// Uses the fixed timestep because Run is called from FixedUpdate. With fps 10 and 0.02
			// s steps, framecounter climbs to about 5 before the frame advances by one.
			frametime = Time.fixedDeltaTime;
			animationframetime = 1f/activeAnimation.fps;
			
			if(frametime*framecounter >= animationframetime)
			{
				nextframe = (int)(currentFrame + Mathf.Round(frametime*framecounter/animationframetime)); 
				if(nextframe <= activeAnimation.frames){
					if(useSharedMaterial){SharedGoTo(nextframe);}else{GoTo(nextframe);}
				}else{
					if(useSharedMaterial){SharedGoTo(1);}else{GoTo(1);}
				}
				framecounter = 1;
			}else{
				framecounter++;
			}
		}
	}
	
	public virtual void  FixedUpdate (){
		if(!GlobalGameControls.gamePaused){Run();}
	}
	
	public virtual void  Start (){
		activeAnimation = animations[0];
		if(activeAnimation.frames > 1){
			Play();
		}else{
			Stop();
		}
	}
}
