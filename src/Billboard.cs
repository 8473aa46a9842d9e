/*
 * Turns a child sprite toward the main camera each frame and picks which of 26 views to show from
 * where the camera sits relative to this object. GetAngles measures the camera's horizontal angle
 * off the local Z axis and its elevation. Position sorts those angles and the signs of the local
 * offset into a view code, and Switcheroo sends the matching BillboardSide to the sprite's
 * animation component. Update calls Switcheroo only when the code differs from the previous frame.
 * With mirrorsides on, left-hand views also flip the sprite's X scale, and rightside tracks that
 * flip.
 */
using UnityEngine;

[System.Serializable]
public class Billboard : MonoBehaviour
{
	/// <summary>
	/// Type name looked up on the sprite child in Start; the component found there receives the
	/// SwitchSide messages.
	/// </summary>
	public string animationscript = "anim_basic";
	
	/// <summary>
	/// Value sent with SwitchSide for each view. The defaults match the field names, but the
	/// inspector can point a view at another side. The groups below cover the bottom and top views.
	/// </summary>
	public BillboardSide front = BillboardSide.Front;
	public BillboardSide frontleft = BillboardSide.FrontLeft;
	public BillboardSide left = BillboardSide.Left;
	public BillboardSide backleft = BillboardSide.BackLeft;
	public BillboardSide back = BillboardSide.Back;
	public BillboardSide backright = BillboardSide.BackRight;
	public BillboardSide right = BillboardSide.Right;
	public BillboardSide frontright = BillboardSide.FrontRight;
	
	public BillboardSide frontbottom = BillboardSide.FrontBottom;
	public BillboardSide frontbottomleft = BillboardSide.FrontBottomLeft;
	public BillboardSide bottomleft = BillboardSide.BottomLeft;
	public BillboardSide backbottomleft = BillboardSide.BackBottomLeft;
	public BillboardSide backbottom = BillboardSide.BackBottom;
	public BillboardSide backbottomright = BillboardSide.BackBottomRight;
	public BillboardSide bottomright = BillboardSide.BottomRight;
	public BillboardSide frontbottomright = BillboardSide.FrontBottomRight;
	public BillboardSide bottom = BillboardSide.Bottom;
	
	public BillboardSide fronttop = BillboardSide.FrontTop;
	public BillboardSide fronttopleft = BillboardSide.FrontTopLeft;
	public BillboardSide topleft = BillboardSide.TopLeft;
	public BillboardSide backtopleft = BillboardSide.BackTopLeft;
	public BillboardSide backtop = BillboardSide.BackTop;
	public BillboardSide backtopright = BillboardSide.BackTopRight;
	public BillboardSide topright = BillboardSide.TopRight;
	public BillboardSide fronttopright = BillboardSide.FrontTopRight;
	public BillboardSide top = BillboardSide.Top;
	
	/// <summary>
	/// When true, left-hand views flip the sprite by negating its local X scale, and right-hand
	/// views flip it back.
	/// </summary>
	public bool mirrorsides = false;
	
	/// <summary>
	/// Each lock zeroes that world Euler axis of the sprite after it has turned to the camera, so
	/// lockX stops it pitching toward a camera above or below.
	/// </summary>
	public bool lockX = false;
	public bool lockY = false;
	public bool lockZ = false;
	
	/// <summary>
	/// Whether the sprite is currently unflipped. It starts true, so the first left-hand view flips
	/// the sprite and a first right-hand view leaves it alone.
	/// </summary>
	private bool rightside = true;

	private string pdebug;
	public bool debug;
	
	/// <summary>
	/// Found in Start from animationscript; Switcheroo sends SwitchSide to its GameObject.
	/// </summary>
	private Component ani;
	private Transform sprite;
	/// <summary>
	/// Starts at 1, so if the first frame's view is also 1, no SwitchSide is sent until the view
	/// changes.
	/// </summary>
	private int prevposition = 1;
	private int position = 1;

	
	/// <summary>
	/// Returns the camera's direction from this object in degrees. y is the horizontal angle away
	/// from the local Z axis and x is the elevation. Both run from 0 to 90 because absolute values
	/// are used; Position recovers the side from the signs.
	/// </summary>
	public virtual Vector3 GetAngles()
	{
		Vector3 anglehold = new Vector3();
		Vector3 objectHolder = new Vector3();
		float distanceholder = 0;
		
		Vector3 localizedTarget = transform.InverseTransformPoint( Camera.main.transform.position );
		distanceholder = Vector3.Distance(Vector3.zero, localizedTarget);
		objectHolder.x = Mathf.Abs(localizedTarget.x);
		objectHolder.y = Mathf.Abs(localizedTarget.y);
		objectHolder.z = Mathf.Abs(localizedTarget.z);
		
		// Example: a camera at local (1, 0, 1) gives atan(1) = 45 degrees. When z is 0 the ratio
		// is infinite and gives 90; when x and z are both 0 the result is NaN.
		anglehold.y = 180/Mathf.PI*Mathf.Atan(objectHolder.x/objectHolder.z);
		// A camera at local (0, 2, 2) is about 2.83 away, so asin(0.707) = 45 degrees. A camera
		// exactly at the origin makes the ratio NaN.
		anglehold.x = 180/Mathf.PI*Mathf.Asin(objectHolder.y/distanceholder);
		
		return anglehold;
	}
	
	/// <summary>
	/// Sorts the angles into 30-degree bands, horizontal first and then elevation. The signs of the
	/// local offset decide front/back (z), above/below (y) and right/left (x). Codes 1-2 are front
	/// and back, 3-8 are side views, 9-10 are straight above and below, and 11-26 are tilted views.
	/// </summary>
	public virtual int Position()
	{
		Vector3 anglehold = new Vector3();
		int whichone = new int();
		Vector3 localizedTarget = transform.InverseTransformPoint( Camera.main.transform.position );
		
		anglehold = GetAngles();
		
		// Branches are tested in order, so a value of exactly 30 falls into the lower band and
		// exactly 60 into the upper one. A camera at local (0, 2, 2) has y 0 and x 45, and reaches
		// code 11.
		if(anglehold.y<=30&&anglehold.x<=30&&localizedTarget.z>=0)
		{
			whichone = 1;
		}
		else if(anglehold.y<=30&&anglehold.x<=30&&localizedTarget.z<0)
		{
			whichone = 2;
		}
		else if(anglehold.y<=30&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y>=0&&localizedTarget.z>=0)
		{
			whichone = 11;
		}
		else if(anglehold.y<=30&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y>=0&&localizedTarget.z<0)
		{
			whichone = 12;
		}
		else if(anglehold.y<=30&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y<0&&localizedTarget.z>=0)
		{
			whichone = 13;
		}
		else if(anglehold.y<=30&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y<0&&localizedTarget.z<0)
		{
			whichone = 14;
		}
		else if(anglehold.y<=30&&anglehold.x>=60&&localizedTarget.y>=0)
		{
			whichone = 9;
		}
		else if(anglehold.y<=30&&anglehold.x>=60&&localizedTarget.y<0)
		{
			whichone = 10;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z>=0&&anglehold.x<=30&&localizedTarget.x>=0)
		{
			whichone = 3;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z>=0&&anglehold.x<=30&&localizedTarget.x<0)
		{
			whichone = 4;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z>=0&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y>=0&&localizedTarget.x>=0)
		{
			whichone = 15;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z>=0&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y>=0&&localizedTarget.x<0)
		{
			whichone = 16;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z>=0&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y<0&&localizedTarget.x>=0)
		{
			whichone = 21;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z>=0&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y<0&&localizedTarget.x<0)
		{
			whichone = 22;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z>=0&&anglehold.x>=60&&localizedTarget.y>=0)
		{
			whichone = 9;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z>=0&&anglehold.x>=60&&localizedTarget.y<0)
		{
			whichone = 10;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z<0&&anglehold.x<=30&&localizedTarget.x>=0)
		{
			whichone = 5;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z<0&&anglehold.x<=30&&localizedTarget.x<0)
		{
			whichone = 6;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z<0&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y>=0&&localizedTarget.x>=0)
		{
			whichone = 17;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z<0&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y>=0&&localizedTarget.x<0)
		{
			whichone = 18;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z<0&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y<0&&localizedTarget.x>=0)
		{
			whichone = 19;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z<0&&anglehold.x<60&&anglehold.x>30&&localizedTarget.y<0&&localizedTarget.x<0)
		{
			whichone = 20;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z<0&&anglehold.x>=60&&localizedTarget.y>=0)
		{
			whichone = 9;
		}
		else if(anglehold.y>=30&&anglehold.y<60&&localizedTarget.z<0&&anglehold.x>=60&&localizedTarget.y<0)
		{
			whichone = 10;
		}
		else if(anglehold.y>=60&&anglehold.x<=30&&localizedTarget.z>=0&&localizedTarget.x>=0)
		{
			whichone = 7;
		}
		else if(anglehold.y>=60&&anglehold.x<=30&&localizedTarget.z>=0&&localizedTarget.x<0)
		{
			whichone = 8;
		}
		else if(anglehold.y>=60&&anglehold.x>30&&anglehold.x<60&&localizedTarget.y>=0&&localizedTarget.x>=0)
		{
			whichone = 23;
		}
		else if(anglehold.y>=60&&anglehold.x>30&&anglehold.x<60&&localizedTarget.y>=0&&localizedTarget.x<0)
		{
			whichone = 24;
		}
		else if(anglehold.y>=60&&anglehold.x>30&&anglehold.x<60&&localizedTarget.y<0&&localizedTarget.x>=0)
		{
			whichone = 25;
		}
		else if(anglehold.y>=60&&anglehold.x>30&&anglehold.x<60&&localizedTarget.y<0&&localizedTarget.x<0)
		{
			whichone = 26;
		}
		else if(anglehold.y>=60&&anglehold.x>=60&&localizedTarget.y>=0)
		{
			whichone = 9;
		}
		else if(anglehold.y>=60&&anglehold.x>=60&&localizedTarget.y<0)
		{
			whichone = 10;
		}
		
		// whichone starts at 0 and stays 0 when no branch matches, for example with NaN angles,
		// since every comparison with NaN is false. Switcheroo has no case for 0.
		return (whichone);
		
	}
	
	/// <summary>
	/// Sends SwitchSide with the configured side for a code from Position; codes outside 1-26 do
	/// nothing. The parameter hides the position field.
	/// </summary>
	public virtual void Switcheroo(int position)
	{
		int pos = position;
		if (pos==1) // front
		{
			this.ani.SendMessage("SwitchSide", front);
		} 
		else if (pos==2) // back
		{
			this.ani.SendMessage("SwitchSide", back);
		} 
		else if (pos==3) // frontright
		{
			this.ani.SendMessage("SwitchSide", frontright);
			// Right-hand views undo an earlier flip. The scale is negated rather than set, so
			// rightside must stay in step with the sprite's real scale.
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==4) // frontleft
		{
			this.ani.SendMessage("SwitchSide", frontleft);
			// Left-hand views flip once. Repeated left views leave the scale alone because
			// rightside is then false.
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
		else if (pos==5) // backright
		{
			this.ani.SendMessage("SwitchSide", backright);
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==6) // backleft
		{
			this.ani.SendMessage("SwitchSide", backleft);
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
		else if (pos==7) // right
		{
			this.ani.SendMessage("SwitchSide", right);
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==8) // left
		{
			this.ani.SendMessage("SwitchSide", left);
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
		else if (pos==9) // top
		{
			// Straight front, back, top and bottom views, and front/back with top/bottom, leave
			// the flip state as it was.
			this.ani.SendMessage("SwitchSide", top);
		} 
		else if (pos==10) // bottom
		{
			this.ani.SendMessage("SwitchSide", bottom);
		} 
		else if (pos==11) // fronttop
		{
			this.ani.SendMessage("SwitchSide", fronttop);
		} 
		else if (pos==12) // backtop
		{
			this.ani.SendMessage("SwitchSide", backtop);
		} 
		else if (pos==13) // frontbottom
		{
			this.ani.SendMessage("SwitchSide", frontbottom);
		} 
		else if (pos==14) // backbottom
		{
			this.ani.SendMessage("SwitchSide", backbottom);
		} 
		else if (pos==15) // fronttopright
		{
			this.ani.SendMessage("SwitchSide", fronttopright);
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==16) // fronttopleft
		{
			this.ani.SendMessage("SwitchSide", fronttopleft);
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
		else if (pos==17) // backtopright
		{
			this.ani.SendMessage("SwitchSide", backtopright);
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==18) // backtopleft
		{
			this.ani.SendMessage("SwitchSide", backtopleft);
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
		else if (pos==19) // backbottomright
		{
			this.ani.SendMessage("SwitchSide", backbottomright);
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==20) // backbottomleft
		{
			this.ani.SendMessage("SwitchSide", backbottomleft);
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
		else if (pos==21) // frontbottomright
		{
			this.ani.SendMessage("SwitchSide", frontbottomright);
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==22) // frontbottomleft
		{
			this.ani.SendMessage("SwitchSide", frontbottomleft);
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
		else if (pos==23) // topright
		{
			this.ani.SendMessage("SwitchSide", topright);
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==24) // topleft
		{
			this.ani.SendMessage("SwitchSide", topleft);
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
		else if (pos==25) // bottomright
		{
			this.ani.SendMessage("SwitchSide", bottomright);
			if (mirrorsides && rightside==false)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = true;
			}
		} 
		else if (pos==26) // bottomleft
		{
			this.ani.SendMessage("SwitchSide", bottomleft);
			if (mirrorsides && rightside==true)
			{
				sprite.localScale = new Vector3(sprite.localScale.x * -1, sprite.localScale.y, sprite.localScale.z);
				rightside = false;
			}
		} 
	}

	// Use this for initialization
	void Start ()
	{
		// Needs a child named sprite that carries a component whose type name is animationscript.
		// Update and Switcheroo use both without checks.
		sprite = transform.FindChild("sprite");
		this.ani = sprite.gameObject.GetComponent(animationscript);
	}

	// Update is called once per frame
	void Update ()
	{
		// The sprite turns first and the locked axes are zeroed afterwards, so the locks override
		// the LookAt result.
		sprite.LookAt( Camera.main.transform );

		if (lockX == true) 
		{
			int lockerX = 0;
			Vector3 lockerXRot = sprite.eulerAngles;
			lockerXRot.x = lockerX;
			sprite.eulerAngles = lockerXRot;
		}

		if (lockY == true) 
		{
			int lockerY = 0;
			Vector3 lockerYRot = sprite.eulerAngles;
			lockerYRot.y = lockerY;
			sprite.eulerAngles = lockerYRot;
		}

		if (lockZ == true) 
		{
			int lockerZ = 0;
			Vector3 lockerZRot = sprite.eulerAngles;
			lockerZRot.z = lockerZ;
			sprite.eulerAngles = lockerZRot;
		}

		// Only a change of view sends a message, so SwitchSide is not repeated every frame while
		// the view holds.
		position = this.Position();
		if(position!=prevposition)
		{
			this.Switcheroo(position);
		}
		
		if(debug) { pdebug = position.ToString(); print("position: "+pdebug); }
		
		// Stored after the comparison, so the next frame compares against this frame's view.
		prevposition = position;
	}
}
