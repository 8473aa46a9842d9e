/*
 * Opens and closes a door by swinging its local y angle between its starting angle and angleOpen
 * over half a second. Start registers this script on the door collider's InteractionHandler, and
 * Interact toggles the door by starting the Open or Close coroutine. Open may first require a
 * copper key or refuse a jammed door. Both coroutines record the state in the active floor's door
 * grid unless dontSaveState is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class DoorInteractionSimple : MonoBehaviour
{
	public bool dontSaveState;

	public GameObject door_collider;

	private Component interactionRaycast;

	private Component globalGameControls;

	private Component databases;

	private float range;

	private float length;

	public int gridX;

	public int gridY;

	public float angleOpen = 252;

	private bool open;

	public int lockLevel;

	public int lDIndex;

	private float timer;

	private float openTime = 0.5f;

	private float angleClosed;

	private GameObject globalFunctions;

	private object hitObject;

	public virtual void Start ()
	{
		globalFunctions = GameObject.Find ("GlobalFunctions");
		interactionRaycast = (InteractionRaycast)globalFunctions.GetComponent (typeof(InteractionRaycast));
		globalGameControls = (GlobalGameControls)globalFunctions.GetComponent (typeof(GlobalGameControls));
		databases = (ItemArrays)globalGameControls.GetComponent (typeof(ItemArrays));
		((InteractionHandler)door_collider.GetComponent (typeof(InteractionHandler))).iScriptActual = this;
		// The closed angle is whatever y angle the door has at start.
		angleClosed = transform.localEulerAngles.y;
	}

	public virtual IEnumerator Open ()
	{
		if (lockLevel == 1) {
			int copperKeyID = ((Inventory)globalFunctions.GetComponent (typeof(Inventory))).HasCopperKey ();
			// A result of -1000 means no key, and the door stays shut with nothing shown.
			if (copperKeyID != -1000) {
				((Inventory)globalFunctions.GetComponent (typeof(Inventory))).UseKey (copperKeyID);
				((dynamic)WorldFunctions.activeFloor.lockedDoors [lDIndex]).z = 0;
				open = true;
				if (!dontSaveState) {
					WorldFunctions.activeFloor.doorOpenGrid [gridX, gridY] = true;
				}
				// Clearing the lock means later opens skip the key check.
				lockLevel = 0;
				timer = 0;
				while (timer < openTime) {
					// With angleClosed 0 and angleOpen 252, a timer of 0.25 out of 0.5 gives 126
					// degrees.
					float angle = angleClosed + (angleOpen - angleClosed) * (timer / openTime);
					Vector3 euler = transform.localEulerAngles;
					euler.y = angle;
					transform.localEulerAngles = euler;
					// Stops early once Close has cleared open during the swing.
					if (!open) {
						break;
					}
					yield return new WaitForEndOfFrame ();
					timer += Time.deltaTime;
				}
				Vector3 openAngles = transform.localEulerAngles;
				openAngles.y = angleOpen;
				transform.localEulerAngles = openAngles;
			}
		} else if (lockLevel == 12) {
			((MessageText)globalFunctions.GetComponent (typeof(MessageText))).SpawnNoticeText ("THE DOOR IS JAMMED.", 100);
		} else {
			open = true;
			if (!dontSaveState) {
				WorldFunctions.activeFloor.doorOpenGrid [gridX, gridY] = true;
			}
			timer = 0;
			while (timer < openTime) {
				float angle = angleClosed + (angleOpen - angleClosed) * (timer / openTime);
				Vector3 euler = transform.localEulerAngles;
				euler.y = angle;
				transform.localEulerAngles = euler;
				if (!open) {
					break;
				}
				yield return new WaitForEndOfFrame ();
				timer += Time.deltaTime;
			}
			Vector3 openAngles = transform.localEulerAngles;
			openAngles.y = angleOpen;
			transform.localEulerAngles = openAngles;
		}
	}

	/// <summary>
	/// Snaps open with no animation and no grid update.
	/// </summary>
	public virtual void SetOpen ()
	{
		Vector3 euler = transform.localEulerAngles;
		euler.y = angleOpen;
		transform.localEulerAngles = euler;
		open = true;
	}

	public virtual IEnumerator Close ()
	{
		open = false;
		if (!dontSaveState) {
			WorldFunctions.activeFloor.doorOpenGrid [gridX, gridY] = false;
		}
		timer = openTime;
		while (timer > 0) {
			float angle = angleClosed + (angleOpen - angleClosed) * (timer / openTime);
			Vector3 euler = transform.localEulerAngles;
			euler.y = angle;
			transform.localEulerAngles = euler;
			// A new Open sets open again, so the closing swing stops.
			if (open) {
				break;
			}
			yield return new WaitForEndOfFrame ();
			timer -= Time.deltaTime;
		}
		Vector3 closedAngles = transform.localEulerAngles;
		closedAngles.y = angleClosed;
		transform.localEulerAngles = closedAngles;
		((AudioSource)GetComponent (typeof(AudioSource))).PlayOneShot ((AudioClip)((dynamic)globalGameControls).sounds.doorClosed);
	}

	public virtual void Update ()
	{
	}

	public virtual void Interact ()
	{
		// Each coroutine flips open as it starts, so a second Interact during a swing reverses it.
		if (!open) {
			StartCoroutine (Open ());
		} else {
			StartCoroutine (Close ());
		}
	}
}
