/*
 * On each left click it casts a ray from the HUD camera, up to 1000 units against layer 19. If the
 * load button is hit, it loads the active savegame. If either quit button is hit, it returns to
 * the main menu. In both cases it hides the text object and this prompt.
 */
using UnityEngine;

public class DeathPrompt : MonoBehaviour {

	public GameObject buttonQuitPermadeath;
	public GameObject buttonLoad;
	public GameObject buttonQuit;
	public GameObject globalFunctions;
	private SaveLoad saveLoad;
	public Camera hUDCam;
	private GlobalGameControls globalGameControls;
	private int layerMask = 1 << 19;

	public GameObject text;

	void Start () {
		
		// Both components must be present on globalFunctions, or the clicks below fail.
		saveLoad = globalFunctions.GetComponent<SaveLoad>();
		globalGameControls = globalFunctions.GetComponent<GlobalGameControls>();

	}

	void Update () {

	    Ray ray = hUDCam.ScreenPointToRay(Input.mousePosition); 
	    RaycastHit hit;
	    if (
	    	Input.GetMouseButtonDown(0)
	    	&&
	    	Physics.Raycast(ray, out hit, 1000, layerMask)){

			if (hit.transform.gameObject == buttonLoad) {
				saveLoad.StartCoroutine(saveLoad.LoadActiveSavegame());
				text.SetActive(false);
				gameObject.SetActive(false);
			}

			else if(hit.transform.gameObject == buttonQuit || hit.transform.gameObject == buttonQuitPermadeath){
				text.SetActive(false);
				gameObject.SetActive(false);
				globalGameControls.BackToMainMenu();
			}

	    }

	}
}
