/*
 * Drives the in-game pause menu. Each left click is raycast from hUDCam against layer 19 and
 * compared with each button, which can open the options panel or a yes/no prompt whose pending
 * action is stored as a number in surePromptState. While the options panel is active, this class
 * ignores clicks and leaves them to Options, whose SetSlidersToAUO it calls on every opening.
 * baseLevel is cleared while a prompt or the options panel is up and set again when either is
 * hidden.
 */
using UnityEngine;

[System.Serializable]
public class PauseMenu : MonoBehaviour
{
    public GameObject buttonResume;
    public GameObject buttonLoadLastSave;
    public GameObject buttonOptions;
    public GameObject buttonQuitToMenu;
    public GameObject buttonQuitToDesktop;
    /// <summary>
    /// 0 means no prompt, 1 load last save, 2 back to the main menu and 3 quit to desktop, as set
    /// by the matching buttons in Update.
    /// </summary>
    private int surePromptState;
    public GameObject pauseMenuText;
    public GameObject options;
    public GameObject optionsText;
    private Component optionsFunctions;
    public GameObject surePrompt;
    public GameObject buttonSurePromptYes;
    public GameObject buttonSurePromptNo;
    public GameObject surePromptTextYes;
    public GameObject surePromptTextNo;
    public Camera hUDCam;
    private KeyboardInterface keyboardInterface;
    public GameObject hUD;
    public GameObject globalFunctions;
    private SaveLoad saveLoad;
    private Component globalGameControls;
    public bool baseLevel = true;
    /// <summary>
    /// Equal to 1 &lt;&lt; 19, the same layer the options panel raycasts against.
    /// </summary>
    private int layerMask = 524288;

    public virtual void Start()
    {
        // These hide calls use only assigned GameObjects and none of the components looked up
        // below, so they can run first.
        HideSurePrompt();
        HideOptions();
        keyboardInterface = (KeyboardInterface)hUD.GetComponent(typeof(KeyboardInterface));
        saveLoad = (SaveLoad)globalFunctions.GetComponent(typeof(SaveLoad));
        optionsFunctions = (Options)options.GetComponent(typeof(Options));
        globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
    }

    public virtual void ShowSurePrompt(int state)
    {
        // The opening sound comes from here, and the button branches in Update add their own click
        // sound on top of it.
        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuOpenWindow);
        surePromptState = state;
        baseLevel = false;
        surePromptTextYes.SetActive(true);
        surePromptTextNo.SetActive(true);
        surePrompt.SetActive(true);
    }
    
    public virtual void HideSurePrompt()
    {
        surePromptState = 0;
        baseLevel = true;
        surePromptTextYes.SetActive(false);
        surePromptTextNo.SetActive(false);
        surePrompt.SetActive(false);
    }

    public virtual void YesSurePrompt()
    {
        switch(surePromptState)
        {
        // The load coroutine is started on the SaveLoad component, so it runs there and not on
        // this menu.
        case 1:
            saveLoad.StartCoroutine(saveLoad.LoadActiveSavegame());
            HideSurePrompt();
            keyboardInterface.StartCoroutine(keyboardInterface.LowerPauseMenu(false));
            break;
        case 2:
            HideSurePrompt();
            ((GlobalGameControls)globalGameControls).BackToMainMenu();
            break;
        // Application.Quit is ignored in the editor, so the prompt is hidden afterwards to leave
        // the menu usable there.
        case 3:
            Application.Quit();
            HideSurePrompt();
            break;
        }
        
    }
    
    /// <summary>
    /// Resets the options panel from the active options on every opening, so edits that were never
    /// applied are dropped.
    /// </summary>
    public virtual void ShowOptions()
    {
        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuOpenWindow);
        options.SetActive(true);
        baseLevel = false;
        optionsText.SetActive(true);
        ((Options)optionsFunctions).SetSlidersToAUO();
    }

    public virtual void HideOptions()
    {
        options.SetActive(false);
        baseLevel = true;
        optionsText.SetActive(false);
    }

    public virtual void Update()
    {
        Ray ray;
        RaycastHit hitObject = default(RaycastHit);
        ray = hUDCam.ScreenPointToRay(Input.mousePosition);
        // Clicks and Escape are ignored while the options panel is open, and Options handles its
        // own input then.
        if(!(options.activeInHierarchy))
        {
            if(Input.GetMouseButtonDown(0))
            {
                if(Physics.Raycast(ray, out hitObject, 1000F, layerMask))
                {
                    if(hitObject.transform.gameObject == buttonResume)
                    {
                        keyboardInterface.StartCoroutine(keyboardInterface.LowerPauseMenu(false));
                    }
                    if(hitObject.transform.gameObject == buttonLoadLastSave)
                    {
                        ShowSurePrompt(1);
                        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                    }
                    if(hitObject.transform.gameObject == buttonOptions)
                    {
                        ShowOptions();
                        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                    }
                    if(hitObject.transform.gameObject == buttonQuitToMenu)
                    {
                        ShowSurePrompt(2);
                        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                    }
                    if(hitObject.transform.gameObject == buttonQuitToDesktop)
                    {
                        ShowSurePrompt(3);
                        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                    }
                    // Prompt Yes and No are tested in the same raycast as the main buttons, so
                    // answering the prompt needs no separate input path.
                    if(hitObject.transform.gameObject == buttonSurePromptYes)
                    {
                        YesSurePrompt();
                        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                    }
                    if(hitObject.transform.gameObject == buttonSurePromptNo)
                    {
                        HideSurePrompt();
                        Camera.main.gameObject.audio.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.menuButton);
                    }
                }
            }
            // Escape only closes the prompt, and it is not checked while the options panel is
            // open.
            if(Input.GetKeyDown(KeyCode.Escape) && surePrompt.activeInHierarchy)
                HideSurePrompt();
        }
    }
}
