/*
 * Picks which pre-drawn side of a billboarded character to show from where the main camera sits
 * around it, and keeps the child sprite facing the camera. Start finds the direct child named
 * "sprite" and the component on it whose type name is held in animationscript. Each Update turns
 * the sprite, optionally zeroes world Euler axes, then asks Position (which relies on GetAngles)
 * for a region code from 1 to 26. Only when that code differs from the previous frame's does
 * Switcheroo call SwitchSide on that component with the matching BillboardSide, flipping the
 * sprite's x scale between right-hand and left-hand views when mirrorsides is set.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BillboardCharacter : MonoBehaviour
{
	/// <summary>
	/// Type name of the component on the sprite child that Start looks up; Switcheroo calls
	/// SwitchSide on it by name.
	/// </summary>
	public string animationscript = "anim_basic";
	/// <summary>
	/// Each of these fields is what SwitchSide receives for one region code from Position (front
	/// for 1, back for 2, frontright for 3 and so on, as paired in Switcheroo); they default to the
	/// matching enum member but can be reassigned in the inspector to remap a view.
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
	/// When true, Switcheroo negates the sprite's local x scale as the camera crosses between
	/// right-hand and left-hand regions, so the drawn side shows mirrored.
	/// </summary>
	public bool mirrorsides;
	/// <summary>
	/// Each lock zeroes that world Euler axis of the sprite after it has turned to the camera.
	/// </summary>
	public bool lockX;
	public bool lockY;
	public bool lockZ;
	/// <summary>
	/// Tracks whether the sprite's x scale is currently unflipped; starting true means the scale
	/// set in the editor counts as the right-hand orientation, and checking it keeps a flip from
	/// being applied twice.
	/// </summary>
	public bool rightside = true;
	string pdebug;
	public bool debug;
	/// <summary>
	/// Set in Start and the target of every SwitchSide call.
	/// </summary>
	Component ani;
	Transform sprite;
	/// <summary>
	/// Region code from the previous frame; starting at 1 means a first frame in region 1 triggers
	/// no Switcheroo call.
	/// </summary>
	int prevposition = 1;
	int position = 1;


	/// <summary>
	/// Returns two folded angles in degrees, each between 0 and 90: y is how far the camera sits
	/// off the local z axis horizontally (atan of |x| over |z|) and x is its elevation (asin of |y|
	/// over the distance). The absolute values drop the signs, so Position tests the signs of the
	/// camera position itself. Example: camera at local (1, 0, 1) gives y = 45 and x = 0.
	/// </summary>
	public virtual Vector3 GetAngles()
	{
		Vector3 angles = new Vector3();
		Vector3 vx = new Vector3();
		float hypo = 0;
		Vector3 camerapos = new Vector3();
		// Camera position in this object's local space, so the result follows the object's own
		// rotation and scale.
		camerapos = transform.InverseTransformPoint(Camera.main.transform.position);
		hypo = Vector3.Distance(Vector3.zero, camerapos);
		vx.x = Mathf.Abs(camerapos.x);
		vx.y = Mathf.Abs(camerapos.y);
		vx.z = Mathf.Abs(camerapos.z);
		// 57.29578 converts radians to degrees. When x and z are both 0 the division is 0/0 and
		// angles.y is NaN; with only z at 0 it is +infinity and Atan gives 90.
		angles.y = 57.29578f * Mathf.Atan(vx.x / vx.z);
		// If the camera sits exactly at the object's origin, hypo is 0 and this is NaN as well.
		angles.x = 57.29578f * Mathf.Asin(vx.y / hypo);
		return angles;
	}

	/// <summary>
	/// Maps the camera's direction to one of 26 region codes: the horizontal angle is split into
	/// bands up to 30, 30 to 60 and above 60 degrees, elevation into the same three bands, and the
	/// signs of local x, y and z pick right or left, above or below, front or back. Example: local
	/// (0, 2, 2) gives horizontal 0 and elevation 45, so the code is 11.
	/// </summary>
	public virtual int Position()
	{
		Vector3 angle = new Vector3();
		int pos = 0;
		Vector3 camerapos = new Vector3();
		// Fetched again here because the sign tests below need the unfolded coordinates that
		// GetAngles discards.
		camerapos = transform.InverseTransformPoint(Camera.main.transform.position);
		angle = GetAngles();
		// Within 30 degrees of the local z axis only front versus back matters, with no left/right
		// split. A NaN angle.y fails both this and the later <= 60 test, so it lands in the side
		// band.
		if (angle.y <= 30)
		{
			if (angle.x <= 30)
			{
				if (camerapos.z >= 0)
				{
					pos = 1;
				}
				else
				{
					pos = 2;
				}
			}
			else
			{
				if (angle.x <= 60)
				{
					if (camerapos.y >= 0)
					{
						if (camerapos.z >= 0)
						{
							pos = 11;
						}
						else
						{
							pos = 12;
						}
					}
					else
					{
						if (camerapos.z >= 0)
						{
							pos = 13;
						}
						else
						{
							pos = 14;
						}
					}
				}
				else
				{
					// Above 60 degrees of elevation every horizontal band yields 9 for above and
					// 10 for below, so these views ignore horizontal direction.
					if (camerapos.y >= 0)
					{
						pos = 9;
					}
					else
					{
						pos = 10;
					}
				}
			}
		}
		else
		{
			// Diagonal band: z picks front or back, then x picks right or left.
			if (angle.y <= 60)
			{
				if (camerapos.z >= 0)
				{
					if (angle.x <= 30)
					{
						// Positive local x counts as right; in each pair the odd code is the
						// right-hand view and the even code its left-hand partner.
						if (camerapos.x >= 0)
						{
							pos = 3;
						}
						else
						{
							pos = 4;
						}
					}
					else
					{
						if (angle.x <= 60)
						{
							if (camerapos.y >= 0)
							{
								if (camerapos.x >= 0)
								{
									pos = 15;
								}
								else
								{
									pos = 16;
								}
							}
							else
							{
								if (camerapos.x >= 0)
								{
									pos = 21;
								}
								else
								{
									pos = 22;
								}
							}
						}
						else
						{
							if (camerapos.y >= 0)
							{
								pos = 9;
							}
							else
							{
								pos = 10;
							}
						}
					}
				}
				else
				{
					if (angle.x <= 30)
					{
						if (camerapos.x >= 0)
						{
							pos = 5;
						}
						else
						{
							pos = 6;
						}
					}
					else
					{
						if (angle.x <= 60)
						{
							if (camerapos.y >= 0)
							{
								if (camerapos.x >= 0)
								{
									pos = 17;
								}
								else
								{
									pos = 18;
								}
							}
							else
							{
								if (camerapos.x >= 0)
								{
									pos = 19;
								}
								else
								{
									pos = 20;
								}
							}
						}
						else
						{
							if (camerapos.y >= 0)
							{
								pos = 9;
							}
							else
							{
								pos = 10;
							}
						}
					}
				}
			}
			else
			{
				// Beyond 60 degrees horizontally z is not tested at all; only x picks right (7) or
				// left (8), or the upper and lower pairs 23 to 26.
				if (angle.x <= 30)
				{
					if (camerapos.x >= 0)
					{
						pos = 7;
					}
					else
					{
						pos = 8;
					}
				}
				else
				{
					if (angle.x <= 60)
					{
						if (camerapos.y >= 0)
						{
							if (camerapos.x >= 0)
							{
								pos = 23;
							}
							else
							{
								pos = 24;
							}
						}
						else
						{
							if (camerapos.x >= 0)
							{
								pos = 25;
							}
							else
							{
								pos = 26;
							}
						}
					}
					else
					{
						if (camerapos.y >= 0)
						{
							pos = 9;
						}
						else
						{
							pos = 10;
						}
					}
				}
			}
		}
		return pos;
	}

	/// <summary>
	/// Sends the side for a region code to the animation component and keeps the mirror state in
	/// step. Codes 1 and 2 are handled in the outer switch, 3 to 26 in the inner one, and any other
	/// value does nothing. Codes 1, 2 and 9 to 14 leave the x scale untouched, so the sprite keeps
	/// whatever flip the last side view set.
	/// </summary>
	public virtual void Switcheroo(int position)
	{
		switch (position) {
		case 1:
			// UnityRuntimeServices.Invoke looks up SwitchSide on ani by name at run time, so the
			// method name and parameter type are not checked at compile time.
			UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { front }, typeof(MonoBehaviour));
			break;
		case 2:
			UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { back }, typeof(MonoBehaviour));
			break;
		default:
		{
			switch (position) {
			case 3:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { frontright }, typeof(MonoBehaviour));
				// Right-hand code: flip back only if currently flipped, so repeated right-hand
				// codes never toggle the scale. Example: scale x 1 after code 4 becomes -1; a
				// following code 3 turns it back to 1.
				if (mirrorsides && !(rightside))
				{
					float x;
					// localScale is a struct, so the vector is copied, changed and assigned back.
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 4:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { frontleft }, typeof(MonoBehaviour));
				// Left-hand code: flip only if not already flipped.
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			case 5:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { backright }, typeof(MonoBehaviour));
				if (mirrorsides && !(rightside))
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 6:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { backleft }, typeof(MonoBehaviour));
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			case 7:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { right }, typeof(MonoBehaviour));
				if (mirrorsides && !(rightside))
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 8:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { left }, typeof(MonoBehaviour));
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			case 9:
			{
				// Top, bottom and the front/back upper and lower codes switch the side without
				// touching the mirror state.
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { top }, typeof(MonoBehaviour));
				break;
			}
			case 10:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { bottom }, typeof(MonoBehaviour));
				break;
			}
			case 11:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { fronttop }, typeof(MonoBehaviour));
				break;
			}
			case 12:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { backtop }, typeof(MonoBehaviour));
				break;
			}
			case 13:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { frontbottom }, typeof(MonoBehaviour));
				break;
			}
			case 14:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { backbottom }, typeof(MonoBehaviour));
				break;
			}
			case 15:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { fronttopright }, typeof(MonoBehaviour));
				if (mirrorsides && !(rightside))
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 16:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { fronttopleft }, typeof(MonoBehaviour));
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			case 17:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { backtopright }, typeof(MonoBehaviour));
				if (mirrorsides && !(rightside))
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 18:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { backtopleft }, typeof(MonoBehaviour));
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			case 19:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { backbottomright }, typeof(MonoBehaviour));
				if (mirrorsides && !(rightside))
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 20:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { backbottomleft }, typeof(MonoBehaviour));
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			case 21:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { frontbottomright }, typeof(MonoBehaviour));
				if (mirrorsides && !(rightside))
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 22:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { frontbottomleft }, typeof(MonoBehaviour));
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			case 23:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { topright }, typeof(MonoBehaviour));
				if (mirrorsides && !(rightside))
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 24:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { topleft }, typeof(MonoBehaviour));
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			case 25:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { bottomright }, typeof(MonoBehaviour));
				if (mirrorsides && !(rightside))
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = true;
				}
				break;
			}
			case 26:
			{
				UnityRuntimeServices.Invoke(ani, "SwitchSide", new object[] { bottomleft }, typeof(MonoBehaviour));
				if (mirrorsides && rightside)
				{
					float x;
					x = sprite.localScale.x * -1;
					Vector3 scale = sprite.localScale;
					scale.x = x;
					sprite.localScale = scale;
					rightside = false;
				}
				break;
			}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Unity runs Start before the first Update, so sprite and ani are set before Update and
	/// Switcheroo use them; Update depends on a direct child named exactly "sprite".
	/// </summary>
	public virtual void Start()
	{
		sprite = transform.FindChild("sprite");
		// GetComponent with a string looks the component up by its type name.
		ani = ((Component) sprite).gameObject.GetComponent(animationscript);
	}

	public virtual void Update()
	{
		// LookAt points the sprite's forward axis at the camera; the locks run afterwards so they
		// override the matching axes.
		sprite.LookAt(Camera.main.transform);
		if (lockX)
		{
			// The locks act on world eulerAngles, so they zero rotation about world axes, not the
			// parent's.
			var x = 0;
			var rotation = sprite.eulerAngles;
			rotation.x = x;
			sprite.eulerAngles = rotation;
		}
		if (lockY)
		{
			var y = 0;
			var rotation = sprite.eulerAngles;
			rotation.y = y;
			sprite.eulerAngles = rotation;
		}
		if (lockZ)
		{
			var z = 0;
			var rotation = sprite.eulerAngles;
			rotation.z = z;
			sprite.eulerAngles = rotation;
		}
		// Switching only on a change keeps SwitchSide from being called every frame while the
		// camera stays in one region.
		position = Position();
		if (position != prevposition)
		{
			Switcheroo(position);
		}
		if (debug)
		{
			print("position: " + position);
		}
		// Stored last so the next frame compares against this one.
		prevposition = position;
	}
}
