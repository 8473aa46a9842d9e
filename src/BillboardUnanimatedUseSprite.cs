/*
 * Turns a sprite object toward the main camera and shows one of 26 Sprites through the
 * SpriteRenderer sR, chosen by which view region the camera occupies in this object's local frame.
 * Awake records the child's starting x scale. Start packs the per-region Sprites and disable flags
 * into arrays indexed by region code. On each visible frame, Update calls Position, reorients and
 * clamps the sprite, and calls Switcheroo only when the code changes. Outside flatIfTop mode,
 * regions 9 and 10 get fixed local rotations instead of facing the camera, and region 9 also flips
 * the sprite's y scale.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BillboardUnanimatedUseSprite : MonoBehaviour
{
	/// <summary>
	/// Object that Update rotates, moves in local y and, for region 9, flips in y scale.
	/// </summary>
	public GameObject sprite;

	/// <summary>
	/// Child whose renderer visibility gates Update and whose scale is mirrored; Awake reads it
	/// without a null check, so it must be assigned before the component wakes.
	/// </summary>
	public GameObject subSprite;

	/// <summary>
	/// The constructor presets this and each side field below to the matching BillboardSide value.
	/// </summary>
	public BillboardSide front;

	public BillboardSide frontleft;

	public BillboardSide left;

	public BillboardSide backleft;

	public BillboardSide back;

	public BillboardSide backright;

	public BillboardSide right;

	public BillboardSide frontright;

	public BillboardSide frontbottom;

	public BillboardSide frontbottomleft;

	public BillboardSide bottomleft;

	public BillboardSide backbottomleft;

	public BillboardSide backbottom;

	public BillboardSide backbottomright;

	public BillboardSide bottomright;

	public BillboardSide frontbottomright;

	public BillboardSide bottom;

	public BillboardSide fronttop;

	public BillboardSide fronttopleft;

	public BillboardSide topleft;

	public BillboardSide backtopleft;

	public BillboardSide backtop;

	public BillboardSide backtopright;

	public BillboardSide topright;

	public BillboardSide fronttopright;

	public BillboardSide top;

	/// <summary>
	/// When true, Switcheroo gives the child minus its starting x scale while the camera's local x
	/// is zero or positive, and the starting value while it is negative.
	/// </summary>
	public bool mirrorsides;

	/// <summary>
	/// When true, Update sets the child's y scale to -1 while this object's up axis points downward
	/// in world space, and to 1 otherwise.
	/// </summary>
	public bool mirrorUpDown;

	/// <summary>
	/// Besides zeroing the sprite's local x euler, lockX makes Position treat the elevation as
	/// zero, limiting the result to codes 1 to 8.
	/// </summary>
	public bool lockX;

	public bool lockY;

	public bool lockZ;

	/// <summary>
	/// Start copies these Sprites into textureByPosition, so assigning them after Start has no
	/// visible effect.
	/// </summary>
	public Sprite textureFront;

	public Sprite textureFrontLeft;

	public Sprite textureLeft;

	public Sprite textureBackLeft;

	public Sprite textureBack;

	public Sprite textureBackRight;

	public Sprite textureRight;

	public Sprite textureFrontRight;

	public Sprite textureFrontBottom;

	public Sprite textureFrontBottomLeft;

	public Sprite textureBottomLeft;

	public Sprite textureBackBottomLeft;

	public Sprite textureBackBottom;

	public Sprite textureBackBottomRight;

	public Sprite textureBottomRight;

	public Sprite textureFrontBottomRight;

	public Sprite textureBottom;

	public Sprite textureFrontTop;

	public Sprite textureFrontTopLeft;

	public Sprite textureTopLeft;

	public Sprite textureBackTopLeft;

	public Sprite textureBackTop;

	public Sprite textureBackTopRight;

	public Sprite textureTopRight;

	public Sprite textureFrontTopRight;

	public Sprite textureTop;

	/// <summary>
	/// A true flag makes Switcheroo keep the current Sprite when the camera enters that region;
	/// these are copied at Start too.
	/// </summary>
	public bool disableFront;

	public bool disableFrontLeft;

	public bool disableLeft;

	public bool disableBackLeft;

	public bool disableBack;

	public bool disableBackRight;

	public bool disableRight;

	public bool disableFrontRight;

	public bool disableFrontBottom;

	public bool disableFrontBottomLeft;

	public bool disableBottomLeft;

	public bool disableBackBottomLeft;

	public bool disableBackBottom;

	public bool disableBackBottomRight;

	public bool disableBottomRight;

	public bool disableFrontBottomRight;

	public bool disableBottom;

	public bool disableFrontTop;

	public bool disableFrontTopLeft;

	public bool disableTopLeft;

	public bool disableBackTopLeft;

	public bool disableBackTop;

	public bool disableBackTopRight;

	public bool disableTopRight;

	public bool disableFrontTopRight;

	public bool disableTop;

	/// <summary>
	/// When true, region 9 lays the sprite flat at flatIfTopDisplacement rather than facing the
	/// camera.
	/// </summary>
	public bool flatIfTop;

	private Vector3 auxAngles;

	/// <summary>
	/// Renderer whose sprite Switcheroo replaces; it must be assigned for any region change to
	/// show.
	/// </summary>
	public SpriteRenderer sR;

	/// <summary>
	/// Rewritten by every Position call to whether the camera's local x is negative; Switcheroo
	/// mirrors from it.
	/// </summary>
	public bool rightside;

	private string pdebug;

	/// <summary>
	/// Indexed by region code 1 to 26; slot 0 is a null filler so codes index directly.
	/// </summary>
	private Sprite[] textureByPosition;

	private bool[] disablePosition;

	public bool debug;

	/// <summary>
	/// Not set by the constructor, so it is 0 unless a value is saved on the component.
	/// </summary>
	public float flatIfTopDisplacement;

	/// <summary>
	/// Child's x scale captured in Awake and used as the magnitude for mirroring.
	/// </summary>
	private float initialScaleX;

	private bool counterRotateZ;

	private int prevposition;

	/// <summary>
	/// The -12 start value is replaced by Position on the first visible frame before any comparison
	/// reads it.
	/// </summary>
	private int position;

	/// <summary>
	/// Unity overwrites serialized public fields with saved component values after construction, so
	/// these defaults only hold where nothing was saved.
	/// </summary>
	public BillboardUnanimatedUseSprite()
	{
		this.front = BillboardSide.Front;
		this.frontleft = BillboardSide.FrontLeft;
		this.left = BillboardSide.Left;
		this.backleft = BillboardSide.BackLeft;
		this.back = BillboardSide.Back;
		this.backright = BillboardSide.BackRight;
		this.right = BillboardSide.Right;
		this.frontright = BillboardSide.FrontRight;
		this.frontbottom = BillboardSide.FrontBottom;
		this.frontbottomleft = BillboardSide.FrontBottomLeft;
		this.bottomleft = BillboardSide.BottomLeft;
		this.backbottomleft = BillboardSide.BackBottomLeft;
		this.backbottom = BillboardSide.BackBottom;
		this.backbottomright = BillboardSide.BackBottomRight;
		this.bottomright = BillboardSide.BottomRight;
		this.frontbottomright = BillboardSide.FrontBottomRight;
		this.bottom = BillboardSide.Bottom;
		this.fronttop = BillboardSide.FrontTop;
		this.fronttopleft = BillboardSide.FrontTopLeft;
		this.topleft = BillboardSide.TopLeft;
		this.backtopleft = BillboardSide.BackTopLeft;
		this.backtop = BillboardSide.BackTop;
		this.backtopright = BillboardSide.BackTopRight;
		this.topright = BillboardSide.TopRight;
		this.fronttopright = BillboardSide.FrontTopRight;
		this.top = BillboardSide.Top;
		this.rightside = true;
		this.initialScaleX = 1f;
		this.prevposition = 1;
		this.position = -12;
	}

	/// <summary>
	/// Computes the same horizontal and elevation angle pair as GetAngles, but in the sprite
	/// object's local frame, so the result follows the sprite's own rotation instead of this
	/// object's.
	/// </summary>
	public virtual Vector3 GetAnglesForSprite()
	{
		Vector3 result = default(Vector3);
		Vector3 vector = default(Vector3);
		float num = default(float);
		Vector3 vector2 = default(Vector3);
		vector2 = this.sprite.transform.InverseTransformPoint(Camera.main.transform.position);
		num = Vector3.Distance(Vector3.zero, vector2);
		vector.x = Mathf.Abs(vector2.x);
		vector.y = Mathf.Abs(vector2.y);
		vector.z = Mathf.Abs(vector2.z);
		result.y = 57.29578f * Mathf.Atan(vector.x / vector.z);
		result.x = 57.29578f * Mathf.Asin(vector.y / num);
		return result;
	}

	/// <summary>
	/// Angles in degrees for the camera in this object's frame: y = atan(|x|/|z|) off the local z
	/// axis, x = asin(|y|/distance) as elevation. Absolute values fold every direction into 0 to 90
	/// degrees, so Position reads the signs from the raw position; local z of 0 makes y come out
	/// 90.
	/// </summary>
	public virtual Vector3 GetAngles()
	{
		Vector3 result = default(Vector3);
		Vector3 vector = default(Vector3);
		float num = default(float);
		Vector3 vector2 = default(Vector3);
		vector2 = base.transform.InverseTransformPoint(Camera.main.transform.position);
		num = Vector3.Distance(Vector3.zero, vector2);
		vector.x = Mathf.Abs(vector2.x);
		vector.y = Mathf.Abs(vector2.y);
		vector.z = Mathf.Abs(vector2.z);
		result.y = 57.29578f * Mathf.Atan(vector.x / vector.z);
		result.x = 57.29578f * Mathf.Asin(vector.y / num);
		return result;
	}

	/// <summary>
	/// Maps the camera to codes 1 to 26 using 30 and 60 degree bands on both angles plus the signs
	/// of the local coordinates; the codes match the slot order of the arrays built in Start.
	/// Despite its name, eulerAngles below holds the camera's local position.
	/// </summary>
	public virtual int Position()
	{
		Vector3 vector = default(Vector3);
		int result = default(int);
		Vector3 eulerAngles = Vector3.zero;
		eulerAngles = base.transform.InverseTransformPoint(Camera.main.transform.position);
		// Read from the signed position, since GetAngles keeps only magnitudes.
		this.rightside = eulerAngles.x < 0f;
		vector = this.GetAngles();
		if (this.lockX)
		{
			vector.x = 0f;
		}
		// Near the local z axis the z sign decides front or back, and at middle elevation the y
		// sign decides top or bottom.
		if (!(vector.y > 30f))
		{
			if (!(vector.x > 30f))
			{
				result = ((!(eulerAngles.z < 0f)) ? 1 : 2);
			}
			else if (!(vector.x > 60f))
			{
				result = ((!(eulerAngles.y < 0f)) ? ((!(eulerAngles.z < 0f)) ? 11 : 12) : ((!(eulerAngles.z < 0f)) ? 13 : 14));
			}
			else
			{
				// Any elevation above 60 gives 9 when local y is zero or above and 10 when it is
				// negative, whatever the horizontal band.
				result = ((!(eulerAngles.y < 0f)) ? 9 : 10);
			}
		}
		else if (!(vector.y > 60f))
		{
			if (!(eulerAngles.z < 0f))
			{
				if (!(vector.x > 30f))
				{
					result = ((!(eulerAngles.x < 0f)) ? 3 : 4);
				}
				else if (!(vector.x > 60f))
				{
					result = ((!(eulerAngles.y < 0f)) ? ((!(eulerAngles.x < 0f)) ? 15 : 16) : ((!(eulerAngles.x < 0f)) ? 21 : 22));
				}
				else
				{
					result = ((!(eulerAngles.y < 0f)) ? 9 : 10);
				}
			}
			else if (!(vector.x > 30f))
			{
				result = ((!(eulerAngles.x < 0f)) ? 5 : 6);
			}
			else if (!(vector.x > 60f))
			{
				// Example: camera at local (-2, 3, -2) has horizontal atan(2/2) = 45 and elevation
				// asin(3/4.12), about 47, with z negative, y positive and x negative, so the
				// result is 18, which Start maps to textureBackTopLeft.
				result = ((!(eulerAngles.y < 0f)) ? ((!(eulerAngles.x < 0f)) ? 17 : 18) : ((!(eulerAngles.x < 0f)) ? 19 : 20));
			}
			else
			{
				result = ((!(eulerAngles.y < 0f)) ? 9 : 10);
			}
		}
		else if (!(vector.x > 30f))
		{
			// In a side view only the x sign matters: 7 for zero or positive, 8 for negative.
			result = ((!(eulerAngles.x < 0f)) ? 7 : 8);
		}
		else if (!(vector.x > 60f))
		{
			result = ((!(eulerAngles.y < 0f)) ? ((!(eulerAngles.x < 0f)) ? 23 : 24) : ((!(eulerAngles.x < 0f)) ? 25 : 26));
		}
		else
		{
			result = ((!(eulerAngles.y < 0f)) ? 9 : 10);
		}
		return result;
	}

	/// <summary>
	/// Slot order must match Position's codes, since Switcheroo indexes both arrays with them.
	/// </summary>
	public virtual void Start()
	{
		this.textureByPosition = new Sprite[27]
		{
			null,
			this.textureFront,
			this.textureBack,
			this.textureFrontRight,
			this.textureFrontLeft,
			this.textureBackRight,
			this.textureBackLeft,
			this.textureRight,
			this.textureLeft,
			this.textureTop,
			this.textureBottom,
			this.textureFrontTop,
			this.textureBackTop,
			this.textureFrontBottom,
			this.textureBackBottom,
			this.textureFrontTopRight,
			this.textureFrontTopLeft,
			this.textureBackTopRight,
			this.textureBackTopLeft,
			this.textureBackBottomRight,
			this.textureBackBottomLeft,
			this.textureFrontBottomRight,
			this.textureFrontBottomLeft,
			this.textureTopRight,
			this.textureTopLeft,
			this.textureBottomRight,
			this.textureBottomLeft
		};
		this.disablePosition = new bool[27]
		{
			false,
			this.disableFront,
			this.disableBack,
			this.disableFrontRight,
			this.disableFrontLeft,
			this.disableBackRight,
			this.disableBackLeft,
			this.disableRight,
			this.disableLeft,
			this.disableTop,
			this.disableBottom,
			this.disableFrontTop,
			this.disableBackTop,
			this.disableFrontBottom,
			this.disableBackBottom,
			this.disableFrontTopRight,
			this.disableFrontTopLeft,
			this.disableBackTopRight,
			this.disableBackTopLeft,
			this.disableBackBottomRight,
			this.disableBackBottomLeft,
			this.disableFrontBottomRight,
			this.disableFrontBottomLeft,
			this.disableTopRight,
			this.disableTopLeft,
			this.disableBottomRight,
			this.disableBottomLeft
		};
	}

	/// <summary>
	/// Mirrors the child from the rightside set by the latest Position call, then shows the
	/// region's Sprite unless that region is disabled. Update calls it only on a code change, so
	/// mirroring updates only then.
	/// </summary>
	public virtual void Switcheroo(int position)
	{
		if (this.mirrorsides)
		{
			if (!this.rightside)
			{
				float num = 0f - this.initialScaleX;
				Vector3 vector = this.subSprite.transform.localScale;
				// Vector3 is a struct, so the scale is copied, modified and written back; setting
				// the component on the property directly would not compile.
				float num2 = (vector.x = num);
				Vector3 vector3 = (this.subSprite.transform.localScale = vector);
			}
			else
			{
				float num3 = this.initialScaleX;
				Vector3 vector4 = this.subSprite.transform.localScale;
				float num4 = (vector4.x = num3);
				Vector3 vector6 = (this.subSprite.transform.localScale = vector4);
			}
		}
		// A disabled region leaves the previous Sprite on screen.
		if (!this.disablePosition[position])
		{
			this.sR.sprite = this.textureByPosition[position];
		}
	}

	/// <summary>
	/// Runs before Start and Update, so the mirror magnitude is known before the first Switcheroo.
	/// </summary>
	public virtual void Awake()
	{
		this.initialScaleX = this.subSprite.transform.localScale.x;
	}

	public virtual void Update()
	{
		// Off-screen frames skip everything, including the prevposition update, so visibility
		// resumes with a comparison against the last visible code.
		if (!this.subSprite.renderer.isVisible)
		{
			return;
		}
		this.position = this.Position();
		if (this.flatIfTop)
		{
			// Outside region 9 the flat pose is undone by returning local y to 0 and facing the
			// camera.
			if (this.position != 9)
			{
				float num = 0f;
				Quaternion vector = this.sprite.transform.rotation;
				float num2 = (vector.x = num);
				Quaternion quaternion3 = (this.sprite.transform.rotation = vector);
				float num3 = 0f;
				Vector3 vector3 = this.sprite.transform.localPosition;
				float num4 = (vector3.y = num3);
				Vector3 vector5 = (this.sprite.transform.localPosition = vector3);
				this.sprite.transform.LookAt(Camera.main.transform);
			}
			else
			{
				// Region 9: drops the sprite to flatIfTopDisplacement, zeroes the x, y and z
				// components of its local rotation, then a world x euler of 270 points its forward
				// axis straight up.
				float single = this.flatIfTopDisplacement;
				Vector3 vectors6 = this.sprite.transform.localPosition;
				float vectors7 = (vectors6.y = single);
				Vector3 vector9 = (this.sprite.transform.localPosition = vectors6);
				float single1 = 0f;
				Quaternion quaternions = this.sprite.transform.localRotation;
				float quaternions1 = (quaternions.x = single1);
				Quaternion quaternion11 = (this.sprite.transform.localRotation = quaternions);
				float single2 = 0f;
				Quaternion quaternions2 = this.sprite.transform.localRotation;
				float quaternions3 = (quaternions2.y = single2);
				Quaternion quaternion13 = (this.sprite.transform.localRotation = quaternions2);
				float single3 = 0f;
				Quaternion quaternions4 = this.sprite.transform.localRotation;
				float quaternions5 = (quaternions4.z = single3);
				Quaternion quaternion15 = (this.sprite.transform.localRotation = quaternions4);
				float single4 = 270f;
				Vector3 vectors8 = this.sprite.transform.eulerAngles;
				float vectors9 = (vectors8.x = single4);
				Vector3 vector17 = (this.sprite.transform.eulerAngles = vectors8);
			}
		}
		else
		{
			// Clears any flat-top offset before choosing the orientation.
			float num5 = 0f;
			Vector3 vector10 = this.sprite.transform.localPosition;
			float num6 = (vector10.y = num5);
			Vector3 vector12 = (this.sprite.transform.localPosition = vector10);
			if (this.position == 9 || this.position == 10)
			{
				if (this.position == 10)
				{
					// A local x euler of 90 points the sprite's forward axis along its parent's
					// negative y.
					this.sprite.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
				}
				else
				{
					// A local x euler of 270 points forward along the parent's positive y; the y
					// scale of -1 then flips the image vertically.
					this.sprite.transform.localEulerAngles = new Vector3(270f, 0f, 0f);
					float num7 = -1f;
					Vector3 vector13 = this.sprite.transform.localScale;
					float num8 = (vector13.y = num7);
					Vector3 vector15 = (this.sprite.transform.localScale = vector13);
				}
			}
			else
			{
				// Other regions restore the y scale flipped for region 9, then face the camera.
				float num9 = 1f;
				Vector3 vector16 = this.sprite.transform.localScale;
				float num10 = (vector16.y = num9);
				Vector3 vector18 = (this.sprite.transform.localScale = vector16);
				this.sprite.transform.LookAt(Camera.main.transform);
			}
		}
		// Applied after the orientation step so these locks override the matching local euler
		// components, including the fixed ones set for regions 9 and 10.
		if (this.lockX)
		{
			float num11 = 0f;
			Vector3 vector19 = this.sprite.transform.localEulerAngles;
			float num12 = (vector19.x = num11);
			Vector3 vector21 = (this.sprite.transform.localEulerAngles = vector19);
		}
		if (this.lockY)
		{
			float num13 = 0f;
			Vector3 vector22 = this.sprite.transform.localEulerAngles;
			float num14 = (vector22.y = num13);
			Vector3 vector24 = (this.sprite.transform.localEulerAngles = vector22);
		}
		if (this.lockZ)
		{
			float num15 = 0f;
			Vector3 vector25 = this.sprite.transform.localEulerAngles;
			float num16 = (vector25.z = num15);
			Vector3 vector27 = (this.sprite.transform.localEulerAngles = vector25);
		}
		// Sprite and mirroring change only when the region code differs from the previous visible
		// frame's.
		if (this.position != this.prevposition)
		{
			this.Switcheroo(this.position);
		}
		if (this.mirrorUpDown)
		{
			// TransformPoint(up) lies below this object's position when its up axis points
			// downward in world space; the child then gets a y scale of -1, otherwise 1.
			if (!(base.transform.TransformPoint(Vector3.up).y >= base.transform.position.y))
			{
				float num17 = -1f;
				Vector3 vector28 = this.subSprite.transform.localScale;
				float num18 = (vector28.y = num17);
				Vector3 vector30 = (this.subSprite.transform.localScale = vector28);
			}
			else
			{
				float num19 = 1f;
				Vector3 vector31 = this.subSprite.transform.localScale;
				float num20 = (vector31.y = num19);
				Vector3 vector33 = (this.subSprite.transform.localScale = vector31);
			}
		}
		if (this.debug)
		{
			// Logs the code on every visible frame while debug is set.
			this.pdebug = this.position.ToString();
			print(RuntimeServices.op_Addition("position: ", this.pdebug));
		}
		// Stored last so the next visible frame compares against this frame's code.
		this.prevposition = this.position;
	}

	public virtual void Main()
	{
	}
}
