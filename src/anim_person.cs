/*
 * Plays sprite-sheet animations by moving the material's texture offset over a six-column grid.
 * Start makes the first entry active, then switches to the one named idle. Switch replaces the
 * entry and material by name. Run, called each physics step unless the game is paused, advances
 * currentFrame at the entry's fps and wraps to 1.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class anim_person : MonoBehaviour {
	public static int framesPerRow = 6;
	public bool playing ;
	public float frametime ;
	public float animationframetime;
	public int framecounter = 1;
	public int nextframe;
	
	public ani[] animations ;
	public ani activeAnimation ;
	public int currentFrame = 1 ;
	public bool found ;

	/// <summary>
	/// There is no break, so the last entry with a matching name wins; an empty or unmatched search
	/// prints the message.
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
	
	public virtual void  GoTo ( int targetFrame  ){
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
	public virtual void  Run (){
		if(playing){	
			// Inside FixedUpdate, Unity reports the fixed timestep here.
			frametime = Time.deltaTime;
			animationframetime = 1f/activeAnimation.fps;
			
			if(frametime*framecounter >= animationframetime)
			{
				// Skipped frames are rounded: 0.06 s accumulated at fps 20 (0.05 s per frame)
				// advances one frame. Past the last frame, playback restarts at 1.
				nextframe = (int)(currentFrame + Mathf.Round(frametime*framecounter/animationframetime)); 
				if(nextframe <= activeAnimation.frames){
					GoTo(nextframe);
				}else{
					GoTo(1);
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
		// If the first entry is already named idle, Switch does nothing and the renderer keeps its
		// existing material.
		Switch("idle");
	}
}
