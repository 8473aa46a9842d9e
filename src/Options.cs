/*
 * Runs an options panel drawn in world space and seen through hUDCam. Mouse clicks are raycast
 * against layer-19 colliders to find knobs, buttons and checkboxes, and a held button drags the
 * picked knob along its track. SetSlidersToAUO copies GlobalGameControls.activeUserOptions into a
 * private working copy and places every knob from it. Each knob move then writes its value back
 * into that copy through SetValueFromSlider and refreshes the label. Nothing reaches the active
 * options until ApplyUserOptions clones the copy back and asks GlobalGameControls to apply it.
 * Because currentUserOptions is only assigned in SetSlidersToAUO, that method has to run before
 * any drag, toggle or apply uses it.
 */
using UnityEngine;

[System.Serializable]
public class Options : MonoBehaviour
{
    public GameObject buttonApply;
    public GameObject buttonDefaults;
    public GameObject buttonBack;
    
    public GameObject checkboxSimpleAttacks;
    public GameObject checkboxXSimpleAttacks;
    public GameObject checkboxSimpleParrying;
    public GameObject checkboxXSimpleParrying;
    
    public GameObject checkboxHints;
    public GameObject checkboxXHints;
    
    public float lookSensMin;
    public float lookSensMax = 200;
    public float fOVMin = 60;
    public float fOVMax = 100;
    public float volMin;
    public float volMax = 100;
    
    public GameObject pauseMenu;
    /// <summary>
    /// Holds either a PauseMenu or a MainMenu, depending on isMainMenu; the Back button casts it
    /// back to the same type, so isMainMenu must match the component actually on pauseMenu.
    /// </summary>
    private Component pauseMenuFunctions;
    public GameObject globalFunctions;
    private Component globalGameControls;
    public Camera hUDCam;
    private Component messageText;
    public bool isMainMenu;
    /// <summary>
    /// Indexed by slider number: 0 look X, 1 look Y, 2 both look axes together, 3 fOV, 4 master
    /// volume, 5 music volume and 6 effects volume; sliderTexts uses the same indices.
    /// </summary>
    public GameObject[] sliderKnobs;
    /// <summary>
    /// Local x of a knob at the full-value end of its track, with the empty end at 0, so an amount
    /// from 0 to 1 maps to 0 through sliderMaxX; for example, 0.5 puts the knob near -39.98.
    /// </summary>
    private float sliderMaxX = -79.96619F;
    public GUIText[] sliderTexts;
    //pressing the mouse button gripped a slider knob?
    private int draggedSlider = -1;
    private UserOptions currentUserOptions;
    private Vector3 mousePos;
    private int layerMask = 524288; //Only hits things on layer 19
    /// <summary>
    /// Counted in physics steps by FixedUpdate; the slider tick sound can play at most once every
    /// clickInterval steps while a knob keeps moving.
    /// </summary>
    private int frameTimer;
    private int clickInterval = 4;
    private float previousSliderPosX;

    public virtual void Awake()
    {
        if(!isMainMenu)
            pauseMenuFunctions = (PauseMenu)pauseMenu.GetComponent(typeof(PauseMenu));
        else
            pauseMenuFunctions = (MainMenu)pauseMenu.GetComponent(typeof(MainMenu));
        globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
        messageText = (MessageText)globalFunctions.GetComponent(typeof(MessageText));
    }

    //invoked by pause menu.
    public virtual void SetSlidersToAUO()
    {
        // Works on a clone so that dragging and toggling change nothing in the active options
        // until Apply; each call also discards edits that were never applied.
        currentUserOptions = (UserOptions)GlobalGameControls.activeUserOptions.Clone();
        
        // Equal X and Y sensitivity puts all three look knobs at the same spot; for example, 100
        // with the range 0 to 200 gives amount 0.5 on knobs 0, 1 and 2.
        if (currentUserOptions.lookSensX == currentUserOptions.lookSensY)
        {
            SetSliderToAmount(0, (currentUserOptions.lookSensX - lookSensMin)  / (lookSensMax - lookSensMin));
            SetSliderToAmount(1, (currentUserOptions.lookSensX - lookSensMin)  / (lookSensMax - lookSensMin));
            SetSliderToAmount(2, (currentUserOptions.lookSensX - lookSensMin)  / (lookSensMax - lookSensMin));	
        }
        else
        {
            // the "both" slider first: at 0 it sets look X and Y as one to the least, which (set last) undid their own values
            SetSliderToAmount(2,                          0F);
            // Reads X and Y from activeUserOptions rather than from the working copy, whose look
            // values the call above has just overwritten with lookSensMin.
            SetSliderToAmount(0, (GlobalGameControls.activeUserOptions.lookSensX - lookSensMin)  / (lookSensMax - lookSensMin));
            SetSliderToAmount(1, (GlobalGameControls.activeUserOptions.lookSensY - lookSensMin)  / (lookSensMax - lookSensMin));
        }
        
        SetSliderToAmount(3, (currentUserOptions.fOV - fOVMin)  	 / (fOVMax - fOVMin));
        SetSliderToAmount(4, (currentUserOptions.volMaster - volMin) / (volMax - volMin));
        SetSliderToAmount(5, (currentUserOptions.volMusic - volMin)  / (volMax - volMin));
        SetSliderToAmount(6, (currentUserOptions.volFX - volMin)     / (volMax - volMin));
        
        // The option flags are floats in which exactly 1 means on, and the checkmark objects are
        // shown or hidden to match.
        checkboxXHints.SetActive(currentUserOptions.showHints == 1F          ? true : false);
        checkboxXSimpleAttacks.SetActive(currentUserOptions.simpleAttacks == 1F ? true : false);
        checkboxXSimpleParrying.SetActive(currentUserOptions.simpleParrying == 1F ? true : false);
    }

    /// <summary>
    /// Places the knob at amount times sliderMaxX, then reads the position back through
    /// SetValueFromSlider, so the working copy and the label are rewritten from the knob and not
    /// from the passed value.
    /// </summary>
    public virtual void SetSliderToAmount(int slider, float amount)
    {
        float position = sliderMaxX * amount;
        sliderKnobs[slider].transform.localPosition = new Vector3(position, sliderKnobs[slider].transform.localPosition.y, sliderKnobs[slider].transform.localPosition.z);
        SetValueFromSlider(slider);
    }
    
    public virtual void SetValueFromSlider(int slider)
    {
        //calculate a 0-1 factor of the position
        float sliderAmount = sliderKnobs[slider].transform.localPosition.x / sliderMaxX;
        
        // Each case rescales the 0 to 1 amount to its own range; for example, amount 0.25 on
        // slider 3 gives 0.25 × 40 + 60 = 70 for fOV.
        switch(slider)
        {
        case 0:
            currentUserOptions.lookSensX = sliderAmount * (lookSensMax - lookSensMin) + lookSensMin;
            sliderTexts[slider].text = currentUserOptions.lookSensX.ToString("#");
            break;
        case 1:
            currentUserOptions.lookSensY = sliderAmount * (lookSensMax - lookSensMin) + lookSensMin;
            sliderTexts[slider].text = currentUserOptions.lookSensY.ToString("#");
            break;
        case 2:
            // Slider 2 writes the same value to both axes and to all three labels, matching
            // Update, which moves knobs 0 and 1 along with knob 2.
            currentUserOptions.lookSensX = sliderAmount * (lookSensMax - lookSensMin) + lookSensMin;
            sliderTexts[0].text = currentUserOptions.lookSensX.ToString("#");
            currentUserOptions.lookSensY = currentUserOptions.lookSensX;
            sliderTexts[1].text = currentUserOptions.lookSensX.ToString("#");
            sliderTexts[2].text = currentUserOptions.lookSensX.ToString("#");
            break;
        case 3:
            currentUserOptions.fOV = sliderAmount   * (fOVMax - fOVMin) + fOVMin;
            sliderTexts[slider].text = currentUserOptions.fOV.ToString("#");
            break;
        case 4:
            currentUserOptions.volMaster = sliderAmount   * (volMax - volMin) + volMin;
            sliderTexts[slider].text = currentUserOptions.volMaster.ToString("#");
            break;
        case 5:
            currentUserOptions.volMusic = sliderAmount   * (volMax - volMin) + volMin;
            sliderTexts[slider].text = currentUserOptions.volMusic.ToString("#");
            break;
        case 6:
            currentUserOptions.volFX = sliderAmount   * (volMax - volMin) + volMin;
            sliderTexts[slider].text = currentUserOptions.volFX.ToString("#");
            break;
        }
        // The "#" format prints nothing for zero, so without this line an empty track would show a
        // blank label.
        if(sliderAmount == 0)
            sliderTexts[slider].text = "0";
    }

    public virtual void ToggleSimpleAttacks()
    {
        // Any value other than 1 counts as off and becomes 1.
        if (currentUserOptions.simpleAttacks == 1F)
            currentUserOptions.simpleAttacks = 0;
        else
            currentUserOptions.simpleAttacks = 1;
        checkboxXSimpleAttacks.SetActive(currentUserOptions.simpleAttacks == 1F            ? true : false);
    }

    public virtual void ToggleSimpleParrying()
    {
        if (currentUserOptions.simpleParrying == 1F)
            currentUserOptions.simpleParrying = 0;
        else
            currentUserOptions.simpleParrying = 1;
        checkboxXSimpleParrying.SetActive(currentUserOptions.simpleParrying == 1F               ? true : false);
    }

    public virtual void ToggleHints()
    {
        if (currentUserOptions.showHints == 1F)
            currentUserOptions.showHints = 0;
        else
            currentUserOptions.showHints = 1;
        
        checkboxXHints.SetActive(currentUserOptions.showHints == 1F              ? true : false);
    }

    public virtual void ApplyUserOptions()
    {
        // Clones again so that further edits on the open panel do not leak into the active options
        // before the next Apply.
        GlobalGameControls.activeUserOptions = ((UserOptions)(currentUserOptions.Clone()));
        ((GlobalGameControls)globalGameControls).ApplyActiveUserOptions(true);
        ((MessageText)messageText).SpawnNoticeText("SETTINGS SAVED.", 70);
    }

    public virtual void Update()
    {
        Ray ray = default(Ray);
        ray = hUDCam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitObject = default(RaycastHit);
        // A press either grabs a knob, which then stays dragged until release, or fires one button
        // or checkbox action; only colliders on the masked layer can be hit.
        if(Input.GetMouseButtonDown(0))
        {
            if(Physics.Raycast(ray, out hitObject, 1000, layerMask))
            {
                GameObject hitObj = hitObject.transform.gameObject;
                if(hitObj.CompareTag("sliderKnob")) //it's a drag point.
                {
                    // Scans all knobs, so a knob-tagged object that is not in sliderKnobs leaves
                    // draggedSlider unchanged.
                    for(int i = 0; i < sliderKnobs.Length; i++)
                        if(hitObj == sliderKnobs[i])
                            draggedSlider = i;
                }
                else if(hitObj == buttonApply)
                {
                    ApplyUserOptions();
                    
                    Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                }
                else if(hitObj == buttonDefaults)
                {
                    ((GlobalGameControls)globalGameControls).RevertToDefaultUserOptions();
                    // Re-reads GlobalGameControls.activeUserOptions after the revert call, so the
                    // knobs and checkmarks show what that call left there; this only rebuilds the
                    // working copy and runs no Apply.
                    SetSlidersToAUO();
                    
                    Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                }
                else if(hitObj == buttonBack)
                {
                    // isMainMenu picks the cast so that it matches the component Awake fetched.
                    if(isMainMenu)
                        ((MainMenu)pauseMenuFunctions).HideOptions();
                    else
                        ((PauseMenu)pauseMenuFunctions).HideOptions();
                    
                    Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                }
                else if(hitObj == checkboxSimpleAttacks)
                    ToggleSimpleAttacks();
                else if(hitObj == checkboxSimpleParrying)
                    ToggleSimpleParrying();
                else if(hitObj == checkboxHints)
                    ToggleHints();
            }
        }
        if(Input.GetMouseButton(0))
        {
            if(draggedSlider != -1)
            {
                // Converts the mouse to a world point through the HUD camera and then into the
                // track's own space, so the knob's x can be compared with sliderMaxX.
                mousePos = sliderKnobs[draggedSlider].transform.parent.InverseTransformPoint(hUDCam.ScreenToWorldPoint(Input.mousePosition));
                //clamp to the -79 (right) and 0 (left) bounds
                sliderKnobs[draggedSlider].transform.localPosition = new Vector3(Mathf.Clamp(mousePos.x, sliderMaxX, 0F), sliderKnobs[draggedSlider].transform.localPosition.y, sliderKnobs[draggedSlider].transform.localPosition.z);
                if(draggedSlider==2)//additional case: Lock X/Y mouse sens sliders together
                {
                    // Knobs 0 and 1 get the same clamped x, so the separate axis sliders visibly
                    // follow the combined one.
                    sliderKnobs[0].transform.localPosition = new Vector3(Mathf.Clamp(mousePos.x, sliderMaxX, 0F), sliderKnobs[0].transform.localPosition.y, sliderKnobs[0].transform.localPosition.z);
                    sliderKnobs[1].transform.localPosition = new Vector3(Mathf.Clamp(mousePos.x, sliderMaxX, 0F), sliderKnobs[1].transform.localPosition.y, sliderKnobs[1].transform.localPosition.z);
                }
                // Runs every frame while the button is held, so values and labels follow the knob
                // continuously and not only on release.
                SetValueFromSlider(draggedSlider);
                
            }
        }
        else
        {
            // Setting draggedSlider back to -1 on release also stops FixedUpdate's tick sound.
            if(Input.GetMouseButtonUp(0))
                draggedSlider = -1;
        }
    }
    
    public virtual void FixedUpdate()
    {
        if(draggedSlider != -1)
        {
            frameTimer+=1;
            // Once clickInterval steps have passed, a moved knob resets the count, while a knob
            // held still keeps it at or above clickInterval, so its next movement can tick at
            // once.
            if (frameTimer >= clickInterval)
            {
                if(sliderKnobs[draggedSlider].transform.localPosition.x != previousSliderPosX)
                {
                    frameTimer = 0;
                    // The sound also needs horizontal mouse motion in this step, not just a
                    // changed knob position.
                    if(Input.GetAxis("Mouse X") != 0)
                        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuSlider);
                }
            }
            // Stored every step, so the comparison above is always against the previous physics
            // step.
            previousSliderPosX = sliderKnobs[draggedSlider].transform.localPosition.x;
        }
    }
}
