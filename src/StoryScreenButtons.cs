/*
 * On left-click, casts a ray from the HUD camera through the cursor and hands any object it hits
 * to the main menu.
 */
using UnityEngine;

[System.Serializable]
public class StoryScreenButtons : MonoBehaviour
{
    /// <summary>
    /// Only bit 19 is set, so the ray can hit colliders on layer 19 alone.
    /// </summary>
    private int layerMask = (int) Mathf.Pow(2f, 19f);

    public MainMenu mainMenu;

    public Camera hUDCam;

    public void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = hUDCam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit, 1000f, layerMask))
                mainMenu.ClickStoryButton(hit.collider.gameObject);
        }
    }
}
