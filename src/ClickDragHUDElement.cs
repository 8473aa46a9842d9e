/*
 * Each frame it casts a ray from the HUD camera through the cursor. If that ray hits dragCollider
 * and the inventory reports no dragged item, a left press records the offset between the element
 * and the cursor. The press also claims the static drag slots. Holding the button then keeps that
 * offset while the cursor moves. The slots are static and shared by every instance, so only the
 * element that claimed them moves.
 */
using UnityEngine;

public class ClickDragHUDElement : MonoBehaviour {
	
	public Camera HUDCam;
	public Collider dragCollider;
	public GameObject draggedObject;
	public GameObject draggedText;
	[System.NonSerialized]
	public static GameObject objectBeingDragged;
	[System.NonSerialized]
	public static GameObject textBeingDragged;
	public bool noText = false;
	
	private Vector3 mousethen;

	private bool framecounter = false;
	private Vector3 point;
	private Vector3 mouseDelta;
	private Vector3 textMouseDelta;
	
	/// <summary>
	/// Only colliders on layer 19 are tested.
	/// </summary>
	private int layerMask = 1 << 19;

    private Inventory inventory;
	
	void Start () {
		// Start needs a scene object named GlobalFunctions with an Inventory component, because
		// Update reads it every frame.
		inventory = GameObject.Find("GlobalFunctions").GetComponent<Inventory>();
	}

	void Update () {
		Ray ray = HUDCam.ScreenPointToRay(Input.mousePosition); 
		RaycastHit hit;

		if (inventory.draggedItem <= 0 && Physics.Raycast(ray, out hit, 3000, layerMask)&& hit.collider == dragCollider) { 
		
		if(Input.GetMouseButtonDown(0)) {
		// The cursor is converted into the parent's local space so the offset can be compared with
		// localPosition. For example, if the object is at x 5 and the cursor at x 3, the offset is
		// 2. When the cursor later reaches x 4, the object moves to x 6.
		point = draggedObject.transform.parent.InverseTransformPoint(HUDCam.ScreenToWorldPoint(Input.mousePosition));
		mouseDelta =  draggedObject.transform.localPosition - point;
		
		if(noText == false) {
		// The text offset uses viewport coordinates rather than the parent's space.
		textMouseDelta =  draggedText.transform.localPosition - HUDCam.ScreenToViewportPoint(Input.mousePosition);	
		textBeingDragged = draggedText;
		}
		
		objectBeingDragged = draggedObject;
		}
		
		if(Input.GetMouseButton(0)) {
		if(objectBeingDragged == draggedObject) {
		point = objectBeingDragged.transform.parent.InverseTransformPoint(HUDCam.ScreenToWorldPoint(Input.mousePosition));
		// The x and y values are assigned separately, and the z value is left unchanged.
		Vector3 newPosition = objectBeingDragged.transform.localPosition;
		newPosition.x = mouseDelta.x + point.x;
		objectBeingDragged.transform.localPosition = newPosition;
		newPosition = objectBeingDragged.transform.localPosition;
		newPosition.y = mouseDelta.y + point.y;
		objectBeingDragged.transform.localPosition = newPosition;
		}
		
		if(noText == false) {
		if(textBeingDragged == draggedText) {
		textBeingDragged.transform.localPosition = textMouseDelta + HUDCam.ScreenToViewportPoint(Input.mousePosition);
		}
		}
		}
		
		else {
		objectBeingDragged = null;
		textBeingDragged = null;
		}
		}
	}
}
