/*
 * Runs the title screen and the story screen shown between the menu and gameplay. A splash waits
 * until the game's data has loaded, then any key raises an animated buttons menu. Clicks on that
 * menu are picked by a raycast from the HUD camera and open character creation, load game, options
 * or a confirm prompt; the baseLevel and splashLevel flags record which layer is on top and gate
 * input in Update. Starting or loading a game lowers the menu and runs ShowStoryScreen, which
 * shows the race's story page or epilogue on an unrolling scroll. It then sets startLoadingNow so
 * the waiting caller can begin loading behind it, and closes once the continue button sets
 * continuePlease. Most calls into the other game components look members up by name at runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Menu controller. Most public GameObject fields are scene objects it toggles with SetActive or
/// moves along one axis. Nearly every method reads the private component references that Initiate
/// fills, so Initiate has to run before anything else here.
/// </summary>
[Serializable]
public class MainMenu : MonoBehaviour
{
    public GameObject globalFunctions;

    public Camera hUDCam;

    /// <summary>
    /// Held as Component and reached only through by-name runtime lookups such as "sounds",
    /// "LoadArrays", "StartGame" and "inGameControls". Renaming one of those members on the other
    /// component is not caught at compile time and fails only when the lookup runs.
    /// </summary>
    private Component globalGameControls;

    public GameObject splash;

    public GameObject splashText;

    public GameObject pressAnyKeyText;

    public GameObject scene;

    public GameObject buttonsMenu;

    public GameObject buttonsMenuText;

    /// <summary>
    /// Unlike the Component fields, this one is strongly typed, and UpdateList, DeleteSelectedSlot
    /// and SetTextBehindSurePromptActive are called on it directly.
    /// </summary>
    public LoadGameMenu loadGameMenu;

    public GameObject buttonNewGame;

    public GameObject buttonLoadGame;

    public GameObject buttonOptions;

    public GameObject buttonQuitToDesktop;

    public GameObject buttonSurePromptYes;

    public GameObject buttonSurePromptNo;

    public GameObject surePrompt;

    public GameObject surePromptTextYes;

    public GameObject surePromptTextNo;

    public GameObject options;

    public GameObject optionsText;

    private Component optionsFunctions;

    public GameObject characterCreation;

    public GameObject characterCreationText;

    private Component characterCreationFunctions;

    public GameObject loadGame;

    public GameObject loadGameText;

    public Transform cameraOrigin;

    /// <summary>
    /// Which question the confirm prompt is asking: 0 while hidden, 2 delete savegame, 3 quit to
    /// desktop. State 1 leaves the label text as it was and makes Yes do nothing. ShowSurePrompt
    /// writes it, and YesSurePrompt and HideSurePrompt read it.
    /// </summary>
    private int surePromptState;

    /// <summary>
    /// True only while the buttons menu is up with no panel over it. Every Show method for a panel
    /// clears it and the matching Hide method sets it again. Escape lowers the whole menu only
    /// while this is true.
    /// </summary>
    public bool baseLevel;

    /// <summary>
    /// True while the splash screen is the active layer. In that state Update ignores menu clicks
    /// and, once the arrays have loaded, waits for any key instead.
    /// </summary>
    public bool splashLevel = true;

    public GUIText versionNumberText;

    private Component popUpScroll;

    private Component messageText;

    private Component characterData;

    public GUIText surePromptLabelText;

    /// <summary>
    /// When set before ShowStoryScreen runs, the story screen first shows deathRestartText. At its
    /// end it restores the in-game camera, mouse look and controls, then clears this flag.
    /// </summary>
    public bool restartingFromDeath;

    /// <summary>
    /// Static, so every instance sees the same value. It is raised just before ShowStoryScreen
    /// starts and lowered when that coroutine closes the screen.
    /// </summary>
    [NonSerialized] public static bool storyScreenActive;

    /// <summary>
    /// Handshake between callers and ShowStoryScreen. A caller clears it, starts ShowStoryScreen
    /// and polls once per frame. ShowStoryScreen sets it once the text is in place and the scroll
    /// is open, so the game begins loading while the story is still on screen.
    /// </summary>
    public bool startLoadingNow;

    public GameObject storyScreen;

    public GameObject scroll;

    public GameObject scrollUpper;

    public GameObject scrollLower;

    public GameObject storyTextActual;

    public GameObject storyTextAnyKeyTo;

    public GameObject storyText;

    public GameObject storyIllustration;

    public GameObject storyIllustrationSlim;

    public GameObject loadingScreen;

    public GameObject blackScreen;

    public GameObject blackScreenFront;

    public AnimationCurve curveScroll;

    /// <summary>
    /// The scroll grows from scrollSmallScale to full scale over scrollScaleTime. Its upper and
    /// lower halves then slide from their Closed Y to their Open Y local positions, driven by
    /// curveScroll.
    /// </summary>
    private float scrollScaleTime = 0.7f;

    private float scrollOpenTime = 0.33f;

    private float scrollSmallScale = 0.2f;

    private float scrollUpperClosedY = 38.66894f;

    private float scrollLowerClosedY = -30.60195f;

    private float scrollUpperOpenY = 139.9407f;

    private float scrollLowerOpenY = -142.2166f;

    public GameObject storyScreenButtonsBase;

    /// <summary>
    /// Pip sprite sets. Numbers is indexed by the selected pip, clamped to its last sprite. None is
    /// picked at random for reachable pips that are not selected. Empty is picked at random for
    /// pages not yet reached.
    /// </summary>
    public Sprite[] storyPipSpritesNumbers;

    public Sprite[] storyPipSpritesNone;

    public Sprite[] storyPipSpritesEmpty;

    public GameObject storyPipPrefabButton;

    public GameObject storyPipPrefabEmpty;

    public GameObject storyPipPrefabSelected;

    public GameObject storyLeftBtn;

    public GameObject storyRightBtn;

    public GameObject storyPipsBase;

    /// <summary>
    /// Horizontal gap in local units between neighbouring pips, and also between the outermost pip
    /// and each arrow button.
    /// </summary>
    private float pipSpacing = 15;

    /// <summary>
    /// Rebuilt by each GeneratePips call with one entry per story page plus one more for the
    /// epilogue. ClickStoryButton maps a clicked pip back to its page index by searching this
    /// array.
    /// </summary>
    public GameObject[] storyPipButtons;

    public GameObject btnContinue;

    /// <summary>
    /// The pip most recently passed to GeneratePips. The left and right arrows step from it.
    /// </summary>
    private int currentSelectedPip;

    /// <summary>
    /// Set by ClickStoryButton when btnContinue is clicked. ShowStoryScreen waits on it and clears
    /// it at its start and again after the death page.
    /// </summary>
    private bool continuePlease;

    public GUIText textToTheSide;

    public GameObject picUniform;

    public TextAsset deathRestartText;

    public Texture2D[] storyPics;

    public GameObject mainMenuText;

    /// <summary>
    /// Drives PressAnyKeyBlink. The prompt stays visible for blinkTime seconds and hidden for
    /// blinkDowntime seconds, and blinkTimer counts up through the current phase.
    /// </summary>
    private float blinkTimer;

    private float blinkTime = 1;

    private float blinkDowntime = 0.3f;

    public AnimationCurve jiggleCurveX;

    public AnimationCurve jiggleCurveY;

    public float jiggleTime = 0.5f;

    public AnimationCurve popUpCurve;

    public float popUpTime = 0.3f;

    /// <summary>
    /// Local Y of the buttons menu when lowered. The raised position is 0, which RaiseButtonsMenu
    /// sets at its end. This value is also the divisor that turns a step index into a curve
    /// parameter.
    /// </summary>
    private float buttonsMenuDownY = -180.6138f;

    private float buttonsMenuRaiseSpeed = 600;

    public GameObject leftPMChain;

    public GameObject rightPMChain;

    /// <summary>
    /// Local Y of the menu text when raised. The raise and lower steps blend between this value and
    /// buttonsMenuTextDownY.
    /// </summary>
    private float buttonsMenuTextUpY;

    private float buttonsMenuTextDownY = -0.90622f;

    /// <summary>
    /// Set true as RaiseButtonsMenu starts, and false by LowerButtonsMenu, SetButtonsMenuDown and
    /// ShowSimpleExitScreen.
    /// </summary>
    public bool buttonsMenuRaised = true;

    public AnimationCurve buttonsMenuRaisingCurve;

    /// <summary>
    /// Number of fixed-update steps in the raise and lower animations. With 20 steps, the curve
    /// parameter changes by 0.05 per step.
    /// </summary>
    private int raisePMSteps = 20;

    private int pmrCounter;

    /// <summary>
    /// Written into the Y scale of both chains when RaiseButtonsMenu starts. This restores the
    /// height that VerticalPopOut leaves at zero after a lowering.
    /// </summary>
    private float chainsOriginalScaleX = 3.01737f;

    public GameObject leftBlackBar;

    public GameObject rightBlackBar;

    /// <summary>
    /// Black bar X positions. They sit at In while the menu is raised and at Out while it is
    /// lowered or hidden. The animations place each bar at In + blackBarCurve value × (Out − In).
    /// </summary>
    private float leftBlackBarInX = -111.9471f;

    private float rightBlackBarInX = 52.22592f;

    private float leftBlackBarOutX = -262.353f;

    private float rightBlackBarOutX = 201.1235f;

    public AnimationCurve blackBarCurve;

    /// <summary>
    /// While the menu is lowering, the chains start their pop-out once the remaining fraction i /
    /// raisePMSteps falls below this value. With 20 steps that first happens at i = 13 (0.65).
    /// </summary>
    private float chainsPopOutPoint = 0.7f;

    private Vector3 mousePos;

    /// <summary>
    /// Only bit 19 is set, so the menu raycast in Update hits colliders on layer 19 and nothing
    /// else.
    /// </summary>
    private int layerMask = 1 << 19;

    /// <summary>
    /// Caches the helper components, parks the camera at the menu's origin, shows the splash with
    /// the story screen hidden, and starts the data load.
    /// </summary>
    public virtual void Initiate()
    {
        // The casts check the component types once. After this, every use goes through the
        // Component fields by member name.
        globalGameControls = (GlobalGameControls) globalFunctions.GetComponent(typeof(GlobalGameControls));
        optionsFunctions = (Options) options.GetComponent(typeof(Options));
        popUpScroll = (PopUpScroll) globalFunctions.GetComponent(typeof(PopUpScroll));
        messageText = (MessageText) globalFunctions.GetComponent(typeof(MessageText));
        characterCreationFunctions = (CharacterCreation) characterCreation.GetComponent(typeof(CharacterCreation));
        characterData = (CharacterData) globalFunctions.GetComponent(typeof(CharacterData));
        // Moves the camera to cameraOrigin for the menu. The start-game paths and the death
        // restart later call ReattachCamera on the same component.
        UnityRuntimeServices.Invoke(characterData, "AttachCameraTo", new object[] {cameraOrigin},
            typeof(MonoBehaviour));
        splash.SetActive(true);
        splashText.SetActive(true);
        storyScreen.SetActive(false);
        storyText.SetActive(false);
        // Until this coroutine sees the arrays loaded, Update's splash branch does not react to
        // keys.
        StartCoroutine_Auto(WaitThenLoadArrays());
    }

    /// <summary>
    /// Waits half a second, asks globalGameControls to load its arrays, then polls every frame
    /// until ArraysAreLoaded reports true. Only then does it put the prompt text on the splash. If
    /// loading never finishes, the coroutine never ends and the prompt keeps its earlier text.
    /// </summary>
    public virtual IEnumerator WaitThenLoadArrays()
    {
        yield return new WaitForSeconds(0.5f);
        UnityRuntimeServices.Invoke(globalGameControls, "LoadArrays", new object[] { }, typeof(MonoBehaviour));
        while (!RuntimeServices.ToBool(UnityRuntimeServices.Invoke(globalGameControls, "ArraysAreLoaded",
            new object[] { }, typeof(MonoBehaviour))))
            yield return new WaitForEndOfFrame();
        ((GUIText) pressAnyKeyText.GetComponent(typeof(GUIText))).text = "PRESS ANY KEY";
    }

    /// <summary>
    /// Returns from elsewhere to the splash. It re-parks the camera at the menu origin and waits
    /// one frame before reactivating the splash. Setting splashLevel makes Update listen for any
    /// key again.
    /// </summary>
    public virtual IEnumerator BackToHere()
    {
        UnityRuntimeServices.Invoke(characterData, "AttachCameraTo", new object[] {cameraOrigin},
            typeof(MonoBehaviour));
        yield return new WaitForEndOfFrame();
        splash.SetActive(true);
        splashText.SetActive(true);
        splashLevel = true;
        baseLevel = false;
        mainMenuText.SetActive(true);
    }

    /// <summary>
    /// Plays the open-window sound, records which question is being asked, and shows the prompt
    /// over the menu. Clearing baseLevel stops Escape from lowering the menu underneath.
    /// </summary>
    public virtual void ShowSurePrompt(int state)
    {
        Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"),
                "menuOpenWindow"), typeof(AudioClip)));
        surePromptState = state;
        baseLevel = false;
        surePromptTextYes.SetActive(true);
        surePromptTextNo.SetActive(true);
        surePrompt.SetActive(true);
        ((Component) surePromptLabelText).gameObject.SetActive(true);
        // Only states 2 and 3 write a label. State 1, or any other value, keeps whatever text the
        // label already had.
        switch (surePromptState)
        {
            case 1:
                return;
            case 2:
                surePromptLabelText.text = "Delete this savegame?";
                return;
            case 3:
                surePromptLabelText.text = "Quit to desktop?";
                return;
        }
    }

    /// <summary>
    /// Closes the prompt and hands control back to the menu layer.
    /// </summary>
    public virtual void HideSurePrompt()
    {
        // The delete prompt hides text in the load-game list, so it is turned back on here. This
        // check has to run before the state is reset on the next line.
        if (2 == surePromptState) loadGameMenu.SetTextBehindSurePromptActive(true);
        surePromptState = 0;
        baseLevel = true;
        surePromptTextYes.SetActive(false);
        surePromptTextNo.SetActive(false);
        surePrompt.SetActive(false);
        ((Component) surePromptLabelText).gameObject.SetActive(false);
    }

    /// <summary>
    /// Carries out the confirmed action for the current state. With state 1, or with no prompt open
    /// (state 0), it does nothing and the prompt stays as it is.
    /// </summary>
    public virtual void YesSurePrompt()
    {
        switch (surePromptState)
        {
            case 1:
                return;
            case 2:
                // Deletes first, then hides. HideSurePrompt sees state 2 and restores the
                // load-game text.
                loadGameMenu.DeleteSelectedSlot();
                HideSurePrompt();
                break;
            case 3:
                // In the Unity editor Application.Quit has no effect, so the prompt is hidden next
                // and the menu stays usable.
                Application.Quit();
                HideSurePrompt();
                break;
        }
    }

    /// <summary>
    /// Opens the options panel over the menu with the open-window sound. It asks the options
    /// component to run SetSlidersToAUO each time, so the sliders are refreshed on every opening.
    /// </summary>
    public virtual void ShowOptions()
    {
        Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"),
                "menuOpenWindow"), typeof(AudioClip)));
        options.SetActive(true);
        baseLevel = false;
        optionsText.SetActive(true);
        UnityRuntimeServices.Invoke(optionsFunctions, "SetSlidersToAUO", new object[] { }, typeof(MonoBehaviour));
    }

    public virtual void HideOptions()
    {
        options.SetActive(false);
        baseLevel = true;
        optionsText.SetActive(false);
    }

    /// <summary>
    /// Opens character creation over the menu and calls the component's Initialize each time it is
    /// shown.
    /// </summary>
    public virtual void ShowCharacterCreation()
    {
        Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"),
                "menuOpenWindow"), typeof(AudioClip)));
        characterCreation.SetActive(true);
        baseLevel = false;
        characterCreationText.SetActive(true);
        UnityRuntimeServices.Invoke(characterCreationFunctions, "Initialize", new object[] { },
            typeof(MonoBehaviour));
    }

    public virtual void HideCharacterCreation()
    {
        characterCreation.SetActive(false);
        baseLevel = true;
        characterCreationText.SetActive(false);
    }

    /// <summary>
    /// New-game path. It closes character creation, waits for the full lowering animation,
    /// optionally shows the story screen, and then hands newCharData to
    /// globalGameControls.StartGame. Both flags are cleared so Update neither treats input as the
    /// splash nor lets Escape act on the menu.
    /// </summary>
    public virtual IEnumerator StartGame(NewCharData newCharData)
    {
        HideCharacterCreation();
        baseLevel = false;
        splashLevel = false;
        yield return StartCoroutine_Auto(LowerButtonsMenu());
        // When skipStoryScreen is true the story screen and its wait are skipped, and loading
        // starts as soon as the menu is down.
        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "skipStoryScreen")))
        {
            startLoadingNow = false;
            storyScreenActive = true;
            StartCoroutine_Auto(ShowStoryScreen(newCharData, 0));
            // Waits until ShowStoryScreen raises startLoadingNow. The story screen keeps running
            // afterwards until the player continues.
            while (!startLoadingNow)
                yield return new WaitForEndOfFrame();
        }

        UnityRuntimeServices.Invoke(globalGameControls, "StartGame", new object[] {newCharData},
            typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(characterData, "ReattachCamera", new object[] { }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Load-game path. It differs from StartGame in three ways: the menu snaps down without
    /// animation, the story screen is always shown whatever skipStoryScreen says, and
    /// StartGameFromLoadGame is called without arguments.
    /// </summary>
    public virtual IEnumerator StartGameFromLoadGame(NewCharData newCharData)
    {
        HideLoadGame();
        baseLevel = false;
        splashLevel = false;
        SetButtonsMenuDown();
        startLoadingNow = false;
        storyScreenActive = true;
        StartCoroutine_Auto(ShowStoryScreen(newCharData, 0));
        while (!startLoadingNow)
            yield return new WaitForEndOfFrame();
        UnityRuntimeServices.Invoke(globalGameControls, "StartGameFromLoadGame", new object[] { },
            typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(characterData, "ReattachCamera", new object[] { }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// A plain void entry point that starts StartGameFromLoadGame as a coroutine on this component.
    /// </summary>
    public virtual void StartGameFromLoadGameExtra(NewCharData newCharData)
    {
        StartCoroutine_Auto(StartGameFromLoadGame(newCharData));
    }

    /// <summary>
    /// Opens the story screen for the active save without waiting on startLoadingNow. It takes
    /// NewCharData from saveLoad but overwrites its storyProgress with the active character's, so
    /// the page shown follows the character.
    /// </summary>
    public virtual void JustShowStoryScreen()
    {
        startLoadingNow = false;
        storyScreenActive = true;
        NewCharData newCharData = (NewCharData) RuntimeServices.Coerce(
            UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "saveLoad"),
                "GetActiveNewCharData", new object[] { }, typeof(MonoBehaviour)), typeof(NewCharData));
        newCharData.storyProgress = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "storyProgress"));
        StartCoroutine_Auto(ShowStoryScreen(newCharData, 0));
    }

    /// <summary>
    /// Shows the story screen from a running game. The buttons menu and black bars are snapped to
    /// their lowered state with no animation and the options panel is closed. A fresh NewCharData
    /// is built from the active character and passed in with exitScreen 1.
    /// </summary>
    public virtual IEnumerator ShowSimpleExitScreen()
    {
        HideOptions();
        leftBlackBar.SetActive(false);
        rightBlackBar.SetActive(false);
        // Bars go to Out and menu and text to their down Y, which matches the end state of
        // LowerButtonsMenu.
        var leftBlackBarTemp = leftBlackBarOutX;
        var leftBlackBarTempPosition = leftBlackBar.transform.localPosition;
        var leftBlackBarTempX = leftBlackBarOutX;
        leftBlackBarTempPosition.x = leftBlackBarTempX;
        var localPosition = leftBlackBarTempPosition;
        leftBlackBar.transform.localPosition = localPosition;
        var rightBlackBarTemp = rightBlackBarOutX;
        var rightBlackBarTempPosition = rightBlackBar.transform.localPosition;
        var rightBlackBarTempX = rightBlackBarOutX;
        rightBlackBarTempPosition.x = rightBlackBarTempX;
        var blackBarTempPosition = rightBlackBarTempPosition;
        rightBlackBar.transform.localPosition = blackBarTempPosition;
        buttonsMenu.SetActive(false);
        buttonsMenuText.gameObject.SetActive(false);
        var buttonsMenuDownYTemp = buttonsMenuDownY;
        var buttonsMenuTempPosition = buttonsMenu.transform.localPosition;
        var buttonsMenuTempY = buttonsMenuDownY;
        buttonsMenuTempPosition.y = buttonsMenuTempY;
        var position = buttonsMenuTempPosition;
        buttonsMenu.transform.localPosition = position;
        var buttonsMenuTextDownYTemp = buttonsMenuTextDownY;
        var buttonsMenuTextTempPosition = buttonsMenuText.transform.localPosition;
        var buttonsMenuTextTempY = buttonsMenuTextDownY;
        buttonsMenuTextTempPosition.y = buttonsMenuTextTempY;
        position = buttonsMenuTextTempPosition;
        buttonsMenuText.transform.localPosition = position;
        buttonsMenuRaised = false;
        baseLevel = false;
        splashLevel = false;
        var newCharData = new NewCharData();
        // The race index is raceIndex, unless notActualRaceIndex is 0 or more, in which case that
        // value wins. The same rule is repeated everywhere this class picks a race.
        int rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex"));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual",
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
                "notActualRaceIndex"), 0)))
            rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "notActualRaceIndex"));
        newCharData.raceIndex = rIActual;
        NewCharData newCharData2 = newCharData;
        // Each text field is read by name and coerced to string when it is not one already, then
        // copied into the new NewCharData.
        object homelandValue = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
            "homeland");
        if (!(homelandValue is string)) homelandValue = RuntimeServices.Coerce(homelandValue, typeof(string));
        newCharData2.homeland = (string) homelandValue;
        NewCharData newCharData3 = newCharData;
        object fatherValue = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
            "father");
        if (!(fatherValue is string)) fatherValue = RuntimeServices.Coerce(fatherValue, typeof(string));
        newCharData3.father = (string) fatherValue;
        NewCharData newCharData4 = newCharData;
        object nemesisValue = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
            "nemesis");
        if (!(nemesisValue is string)) nemesisValue = RuntimeServices.Coerce(nemesisValue, typeof(string));
        newCharData4.nemesis = (string) nemesisValue;
        NewCharData newCharData5 = newCharData;
        object motherValue = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
            "mother");
        if (!(motherValue is string)) motherValue = RuntimeServices.Coerce(motherValue, typeof(string));
        newCharData5.mother = (string) motherValue;
        NewCharData newCharData6 = newCharData;
        object objectiveValue = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
            "objective");
        if (!(objectiveValue is string)) objectiveValue = RuntimeServices.Coerce(objectiveValue, typeof(string));
        newCharData6.objective = (string) objectiveValue;
        NewCharData newCharData7 = newCharData;
        object dungeonNameValue = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
            "dungeonName");
        if (!(dungeonNameValue is string)) dungeonNameValue = RuntimeServices.Coerce(dungeonNameValue, typeof(string));
        newCharData7.dungeonName = (string) dungeonNameValue;
        // depthBracket is read through activeCharacter.world.parameters.
        newCharData.depthBracket =
            RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(
                    UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "world"), "parameters"),
                "depthBracket"));
        newCharData.storyProgress = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "storyProgress"));
        // Waits for the story screen's release signal, then one more frame, before splashLevel
        // goes back on. The story screen itself can still be open at that point.
        startLoadingNow = false;
        StartCoroutine_Auto(ShowStoryScreen(newCharData, 1));
        while (!startLoadingNow)
            yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        splashLevel = true;
    }

    /// <summary>
    /// Rebuilds the pip row under storyPipsBase for the given race and progress, one pip per story
    /// page plus one for the epilogue. Pips up to the progress are clickable, and the selected one
    /// shows its number sprite. Later pips are empty. Arrow buttons are shown only when a step in
    /// their direction is possible. Example: with 4 story texts, 5 pips sit at local X −30, −15, 0,
    /// 15 and 30.
    /// </summary>
    public virtual void GeneratePips(NewCharData newCharData, int selectedPip)
    {
        currentSelectedPip = selectedPip;
        int loadProgress = 0;
        int rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex"));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual",
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
                "notActualRaceIndex"), 0)))
            rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "notActualRaceIndex"));
        PlayerRace playerRace = null;
        // With no NewCharData (the SetStoryText path), both race and progress come from the active
        // character.
        if (RuntimeServices.EqualityOperator(newCharData, null))
        {
            object obj = RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual});
            if (!(obj is PlayerRace)) obj = RuntimeServices.Coerce(obj, typeof(PlayerRace));
            playerRace = (PlayerRace) obj;
            // Progress is clamped to 0 through storyTexts length + 1. For example, 4 texts gives a
            // range of 0 to 5.
            loadProgress = Mathf.Clamp(
                RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
                    UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "storyProgress")), 0,
                Extensions.get_length(playerRace.storyTexts) + 1);
        }
        else
        {
            object obj2 = RuntimeServices.GetSlice(characterData, "races", new object[] {newCharData.raceIndex});
            if (!(obj2 is PlayerRace)) obj2 = RuntimeServices.Coerce(obj2, typeof(PlayerRace));
            playerRace = (PlayerRace) obj2;
            // With NewCharData given, its race and storyProgress are used as they are, without
            // clamping.
            loadProgress = newCharData.storyProgress;
        }

        // Clears the previous row before building the new one.
        foreach (object item in storyPipsBase.transform)
        {
            object obj3 = item;
            if (!(obj3 is Transform)) obj3 = RuntimeServices.Coerce(obj3, typeof(Transform));
            Transform child = (Transform) obj3;
            Destroy(child.gameObject);
        }

        // One slot per story text plus one for the epilogue.
        storyPipButtons = new GameObject[Extensions.get_length(playerRace.storyTexts) + 1];
        float pipSpacingTemp = 0;
        int arrayLength = Extensions.get_length(playerRace.storyTexts) + 1 - 1;
        // Half the distance from the first pip to the last. With 4 texts, arrayLength is 4 and
        // halfWidth = 4 × 15 / 2 = 30, which centres the row on storyPipsBase.
        float halfWidth = arrayLength * pipSpacing / 2;
        // At the first pip there is nothing to the left. Otherwise the arrow sits one spacing
        // beyond the first pip, in world X: base − 30 − 15 = base − 45 in the 4-text example.
        if (selectedPip == 0)
            storyLeftBtn.SetActive(false);
        else
        {
            storyLeftBtn.SetActive(true);
            var storyLeftBtnTemp = storyPipsBase.transform.position.x - halfWidth - pipSpacing;
            var leftBtnTempPosition = storyLeftBtn.transform.position;
            var storyLeftBtnX = storyPipsBase.transform.position.x - halfWidth - pipSpacing;
            leftBtnTempPosition.x = storyLeftBtnX;
            var position = leftBtnTempPosition;
            storyLeftBtn.transform.position = position;
        }

        int i = 0;
        // Pages 0 through loadProgress are reachable. Each pip is placed at its running offset
        // minus halfWidth.
        for (; i <= loadProgress; i++)
        {
            // The selected pip gets its number sprite, with the index clamped so a pip beyond the
            // last number sprite reuses that last sprite.
            if (i == selectedPip)
            {
                storyPipButtons[i] = (GameObject) Instantiate(storyPipPrefabSelected, storyPipsBase.transform.position,
                    Quaternion.identity);
                storyPipButtons[i].transform.parent = storyPipsBase.transform;
                var storyPipButtonsITemp = pipSpacingTemp - halfWidth;
                var storyPipButtonsITempPosition = storyPipButtons[i].transform.localPosition;
                var storyPipButtonsITempX = pipSpacingTemp - halfWidth;
                storyPipButtonsITempPosition.x = storyPipButtonsITempX;
                var localPosition = storyPipButtonsITempPosition;
                storyPipButtons[i].transform.localPosition = localPosition;
                ((SpriteRenderer) storyPipButtons[i].GetComponent(typeof(SpriteRenderer))).sprite = storyPipSpritesNumbers[
                    Mathf.Clamp(selectedPip, 0, Extensions.get_length(storyPipSpritesNumbers) - 1)];
            }
            else
            {
                // Reachable pips that are not selected get a random sprite from the None set.
                storyPipButtons[i] = (GameObject) Instantiate(storyPipPrefabButton, storyPipsBase.transform.position,
                    Quaternion.identity);
                storyPipButtons[i].transform.parent = storyPipsBase.transform;
                var storyPipButtonsITemp2 = pipSpacingTemp - halfWidth;
                var storyPipButtonsITemp2Position = storyPipButtons[i].transform.localPosition;
                var storyPipButtonsITemp2X = pipSpacingTemp - halfWidth;
                storyPipButtonsITemp2Position.x = storyPipButtonsITemp2X;
                var position = storyPipButtonsITemp2Position;
                storyPipButtons[i].transform.localPosition = position;
                ((SpriteRenderer) storyPipButtons[i].GetComponent(typeof(SpriteRenderer))).sprite =
                    storyPipSpritesNone[UnityEngine.Random.Range(0, Extensions.get_length(storyPipSpritesNone))];
            }

            pipSpacingTemp += pipSpacing;
        }

        // Pages after the progress are drawn with the Empty prefab and a random Empty sprite,
        // continuing the same spacing.
        i = loadProgress + 1;
        for (; i < Extensions.get_length(playerRace.storyTexts) + 1; i++)
        {
            storyPipButtons[i] = (GameObject) Instantiate(storyPipPrefabEmpty, storyPipsBase.transform.position,
                Quaternion.identity);
            storyPipButtons[i].transform.parent = storyPipsBase.transform;
            var storyPipButtonsITemp3 = pipSpacingTemp - halfWidth;
            var storyPipButtonsITemp3Position = storyPipButtons[i].transform.localPosition;
            var storyPipButtonsITemp3X = pipSpacingTemp - halfWidth;
            storyPipButtonsITemp3Position.x = storyPipButtonsITemp3X;
            var position = storyPipButtonsITemp3Position;
            storyPipButtons[i].transform.localPosition = position;
            ((SpriteRenderer) storyPipButtons[i].GetComponent(typeof(SpriteRenderer))).sprite = storyPipSpritesEmpty[
                UnityEngine.Random.Range(0, Extensions.get_length(storyPipSpritesEmpty))];
            pipSpacingTemp += pipSpacing;
        }

        // The right arrow is hidden when the selected pip is the furthest reachable one. Otherwise
        // it sits one spacing past the last pip, at base + halfWidth + pipSpacing.
        if (selectedPip == loadProgress)
            storyRightBtn.SetActive(false);
        else
        {
            storyRightBtn.SetActive(true);
            var storyRightBtnTemp = storyPipsBase.transform.position.x + halfWidth + pipSpacing;
            var storyRightBtnPosition = storyRightBtn.transform.position;
            var storyRightBtnX = storyPipsBase.transform.position.x + halfWidth + pipSpacing;
            storyRightBtnPosition.x = storyRightBtnX;
            var position = storyRightBtnPosition;
            storyRightBtn.transform.position = position;
        }
    }

    /// <summary>
    /// Shows page selectedPip for the active character's race, rebuilding the pips around it first.
    /// A race with no story texts leaves the text as it was.
    /// </summary>
    public virtual void SetStoryText(int selectedPip)
    {
        GeneratePips(null, selectedPip);
        int rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex"));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual",
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
                "notActualRaceIndex"), 0)))
            rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "notActualRaceIndex"));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
            UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(
                    RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                    "storyTexts"), "length"), 0)))
        {
            GameObject storyTextObject = storyTextActual;
            storyTextObject.SetActive(true);
            // A pip up to storyTexts length − 1 is a story page. The pip after that is the
            // epilogue. For example, with 4 texts, pips 0 to 3 are story pages and pip 4 is the
            // epilogue.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", selectedPip,
                RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(
                    UnityRuntimeServices.GetProperty(
                        RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                        "storyTexts"), "length"), 1))))
            {
                // An illustration index above 0 moves the text to textToTheSide and shows
                // storyPics at that index on picUniform. An index of 0 means no picture, so the
                // side text and the picture are hidden.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
                    RuntimeServices.GetSlice(
                        RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                        "storyIllustrations", new object[] {selectedPip}), 0)))
                {
                    storyTextActual.SetActive(false);
                    storyTextObject = ((Component) textToTheSide).gameObject;
                    picUniform.SetActive(true);
                    picUniform.renderer.material.mainTexture = storyPics[
                        RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(
                            RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                            "storyIllustrations", new object[] {selectedPip}))];
                }
                else
                {
                    ((Component) textToTheSide).gameObject.SetActive(false);
                    picUniform.SetActive(false);
                }

                storyTextObject.SetActive(true);
                GUIText guiText = storyTextObject.guiText;
                // The page's text has §PLAYERNAME§ replaced with the active character's name
                // through a by-name Replace call, and the result is coerced to string.
                object obj = UnityRuntimeServices.Invoke(
                    UnityRuntimeServices.GetProperty(
                        RuntimeServices.GetSlice(
                            RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                            "storyTexts", new object[] {selectedPip}), "text"), "Replace", new object[]
                    {
                        "§PLAYERNAME§",
                        UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "name")
                    }, typeof(MonoBehaviour));
                if (!(obj is string)) obj = RuntimeServices.Coerce(obj, typeof(string));
                guiText.text = (string) obj;
            }
            else
            {
                ((Component) textToTheSide).gameObject.SetActive(false);
                picUniform.SetActive(false);
                GUIText guiText2 = storyTextObject.guiText;
                // The epilogue is chosen by completedEnding − 1, so completedEnding 2 shows
                // epilogueTexts[1].
                object obj3 = UnityRuntimeServices.Invoke(
                    UnityRuntimeServices.GetProperty(
                        RuntimeServices.GetSlice(
                            RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                            "epilogueTexts", new object[]
                            {
                                RuntimeServices.InvokeBinaryOperator("op_Subtraction",
                                    UnityRuntimeServices.GetProperty(
                                        UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
                                        "completedEnding"), 1)
                            }), "text"), "Replace",
                        new object[]
                        {
                            "§PLAYERNAME§",
                            UnityRuntimeServices.GetProperty(
                                UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "name")
                        }, typeof(MonoBehaviour));
                if (!(obj3 is string)) obj3 = RuntimeServices.Coerce(obj3, typeof(string));
                guiText2.text = (string) obj3;
            }

            // The other placeholders are filled only after the player name has been inserted.
            ReplaceStuffInStoryText(storyTextObject.guiText);
        }
    }

    /// <summary>
    /// Replaces five fixed placeholder tokens with fixed literal strings. The character's own
    /// homeland, nemesis, father, mother and dungeon name are not read here.
    /// </summary>
    public virtual void ReplaceStuffInStoryText(GUIText tAct)
    {
        tAct.text = tAct.text.Replace("§HOMELAND§", "Ool");
        tAct.text = tAct.text.Replace("§NEMESIS§", "Bindrick");
        tAct.text = tAct.text.Replace("§FATHER§", "Rickhelm");
        tAct.text = tAct.text.Replace("§MOTHER§", "Ava");
        tAct.text = tAct.text.Replace("§DUNGEONNAME§", "Slasher's Keep");
    }

    /// <summary>
    /// Handles a click on the story screen: continue, a pip, or an arrow. Continue only raises
    /// continuePlease, and ShowStoryScreen reacts to it on its next frame.
    /// </summary>
    public virtual void ClickStoryButton(GameObject gO)
    {
        if (gO == btnContinue)
        {
            continuePlease = true;
            return;
        }

        int i;
        // A child of storyPipsBase is looked up in storyPipButtons, and its index becomes the
        // page. A child that is not found falls through to the arrow checks.
        if (gO.transform.parent == storyPipsBase.transform)
        {
            i = 0;
            for (; i < Extensions.get_length(storyPipButtons); i++)
            {
                if (gO == storyPipButtons[i])
                {
                    SetStoryText(i);
                    return;
                }
            }
        }

        int rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex"));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual",
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
                "notActualRaceIndex"), 0)))
            rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "notActualRaceIndex"));
        // The arrows move one page from currentSelectedPip. The upper clamp is storyTexts length,
        // which is the epilogue pip's index, so 4 texts allows pips 0 to 4.
        if (gO == storyRightBtn)
            SetStoryText(Mathf.Clamp(currentSelectedPip + 1, 0,
                RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
                    UnityRuntimeServices.GetProperty(
                        RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                        "storyTexts"), "length"))));
        else if (gO == storyLeftBtn)
            SetStoryText(Mathf.Clamp(currentSelectedPip - 1, 0, RuntimeServices.UnboxInt32(
                UnityRuntimeServices.GetProperty(
                    UnityRuntimeServices.GetProperty(
                        RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                        "storyTexts"), "length"))));
    }

    /// <summary>
    /// Shows the side text with the given asset's text and puts the picture on picUniform's
    /// material.
    /// </summary>
    public virtual void SetTextAndPic(TextAsset tA, Texture2D pic)
    {
        ((Component) textToTheSide).gameObject.SetActive(true);
        picUniform.SetActive(true);
        textToTheSide.text = tA.text;
        picUniform.renderer.material.mainTexture = pic;
    }

    public virtual void DisableTextAndPic()
    {
        ((Component) textToTheSide).gameObject.SetActive(false);
        picUniform.SetActive(false);
    }

    /// <summary>
    /// Runs the whole story screen. Sound is turned off and the screen blacked. After a death, a
    /// restart page is shown first. The scroll opens for a first page or a restart, and the page
    /// and pips are filled in. startLoadingNow is released, and the coroutine then waits for
    /// continue before hiding everything and restoring the cursor, sound and blackout. newCharData
    /// is dereferenced directly, so it must not be null.
    /// </summary>
    public virtual IEnumerator ShowStoryScreen(NewCharData newCharData, int exitScreen)
    {
        // Turned back on as the last step, after the screen closes.
        UnityRuntimeServices.Invoke(globalGameControls, "SetSoundEnabled", new object[] {false},
            typeof(MonoBehaviour));
        continuePlease = false;
        storyScreen.SetActive(true);
        blackScreen.SetActive(true);
        DisableTextAndPic();
        // Restart after death: old pips are cleared and the buttons hidden, and
        // lookingAtDeathScreen is raised until the death page is done.
        if (restartingFromDeath)
        {
            startLoadingNow = false;
            foreach (object item in storyPipsBase.transform)
            {
                object obj = item;
                if (!(obj is Transform)) obj = RuntimeServices.Coerce(obj, typeof(Transform));
                Transform child = (Transform) obj;
                Destroy(child.gameObject);
            }

            storyScreenButtonsBase.SetActive(false);
            RuntimeServices.SetProperty(globalGameControls, "lookingAtDeathScreen", true);
        }

        float timer;
        Vector3 position;
        // The scroll animation plays only for the first page (storyProgress 0) or a restart. For
        // other pages this block is skipped and the text appears without the scroll opening.
        if (0 == newCharData.storyProgress || restartingFromDeath)
        {
            scroll.SetActive(true);
            blackScreenFront.SetActive(true);
            var scrollUpperClosedYTemp = scrollUpperClosedY;
            var scrollUpperTempPosition = scrollUpper.transform.localPosition;
            var scrollUpperTempY = scrollUpperClosedY;
            scrollUpperTempPosition.y = scrollUpperTempY;
            position = scrollUpperTempPosition;
            scrollUpper.transform.localPosition = position;
            var scrollLowerClosedYTemp = scrollLowerClosedY;
            var scrollLowerTempPosition = scrollLower.transform.localPosition;
            var scrollLowerTempY = scrollLowerClosedY;
            scrollLowerTempPosition.y = scrollLowerTempY;
            position = scrollLowerTempPosition;
            scrollLower.transform.localPosition = position;
            var scrollSmallScaleTemp = scrollSmallScale;
            var scrollTempLocalScale = scroll.transform.localScale;
            var scrollTempScaleX = scrollSmallScale;
            scrollTempLocalScale.x = scrollTempScaleX;
            var localScale = scrollTempLocalScale;
            scroll.transform.localScale = localScale;
            var scrollSmallScaleTemp2 = scrollSmallScale;
            var scrollTempLocalScale2 = scroll.transform.localScale;
            var scrollTempScaleY = scrollSmallScale;
            scrollTempLocalScale2.y = scrollTempScaleY;
            localScale = scrollTempLocalScale2;
            scroll.transform.localScale = localScale;
            // The scroll starts small and rolled, jiggles for jiggleTime, and only then starts to
            // grow.
            StartCoroutine_Auto(JiggleObject(scroll));
            yield return new WaitForSeconds(jiggleTime);
            timer = 0;
            timer = 0;
            // Scale = small + curve(t) × (1 − small) on both X and Y. For example, a curve value
            // of 0.5 gives 0.2 + 0.5 × 0.8 = 0.6.
            while (timer < scrollScaleTime)
            {
                var scrollSmallScale1Temp = scrollSmallScale +
                                            curveScroll.Evaluate(timer / scrollScaleTime) * (1 - scrollSmallScale);
                var scroll1TempLocalScale = scroll.transform.localScale;
                var scroll1TempScaleX = scrollSmallScale +
                                        curveScroll.Evaluate(timer / scrollScaleTime) * (1 - scrollSmallScale);
                scroll1TempLocalScale.x = scroll1TempScaleX;
                localScale = scroll1TempLocalScale;
                scroll.transform.localScale = localScale;
                var scrollSmallScale2Temp = scrollSmallScale +
                                            curveScroll.Evaluate(timer / scrollScaleTime) * (1 - scrollSmallScale);
                var scroll2TempLocalScale = scroll.transform.localScale;
                var scroll2TempScaleY = scrollSmallScale +
                                        curveScroll.Evaluate(timer / scrollScaleTime) * (1 - scrollSmallScale);
                scroll2TempLocalScale.y = scroll2TempScaleY;
                localScale = scroll2TempLocalScale;
                scroll.transform.localScale = localScale;
                yield return new WaitForEndOfFrame();
                timer += Time.deltaTime;
            }
        }

        blackScreenFront.SetActive(false);
        storyText.SetActive(true);
        storyTextAnyKeyTo.SetActive(false);
        // The death page uses the side text and storyPics[0], and the main story text is hidden.
        if (restartingFromDeath)
        {
            storyTextActual.SetActive(false);
            SetTextAndPic(deathRestartText, storyPics[0]);
            yield return new WaitForSeconds(0.12f);
            timer = 0;
            // The halves slide open with the curve parameter timer / scrollOpenTime, while the
            // loop itself runs for scrollScaleTime. Upper Y = 38.66894 + (139.9407 − 38.66894) ×
            // curve value.
            while (timer < scrollScaleTime)
            {
                var scrollUpperClosedYClPOtx = scrollUpperClosedY + (scrollUpperOpenY - scrollUpperClosedY) *
                                               curveScroll.Evaluate(timer / scrollOpenTime);
                var scrollUpperClPOtxPosition = scrollUpper.transform.localPosition;
                var scrollUpperClPOtxY = scrollUpperClosedY + (scrollUpperOpenY - scrollUpperClosedY) *
                                         curveScroll.Evaluate(timer / scrollOpenTime);
                scrollUpperClPOtxPosition.y = scrollUpperClPOtxY;
                position = scrollUpperClPOtxPosition;
                scrollUpper.transform.localPosition = position;
                var scrollLowerClosedYClPOtx = scrollLowerClosedY + (scrollLowerOpenY - scrollLowerClosedY) *
                                               curveScroll.Evaluate(timer / scrollOpenTime);
                var scrollLowerClPOtxPosition = scrollLower.transform.localPosition;
                var scrollLowerClPOtxY = scrollLowerClosedY + (scrollLowerOpenY - scrollLowerClosedY) *
                                         curveScroll.Evaluate(timer / scrollOpenTime);
                scrollLowerClPOtxPosition.y = scrollLowerClPOtxY;
                position = scrollLowerClPOtxPosition;
                scrollLower.transform.localPosition = position;
                yield return new WaitForEndOfFrame();
                timer += Time.deltaTime;
            }

            // Snaps both halves exactly to their open Y after the timed loop.
            float scrollUpperClosedYClPOtx2 = scrollUpperClosedY + (scrollUpperOpenY - scrollUpperClosedY);
            var scrollUpperClPOtxPosition2 = scrollUpper.transform.localPosition;
            var scrollUpperClPOtxY2 = scrollUpperClosedY + (scrollUpperOpenY - scrollUpperClosedY);
            scrollUpperClPOtxPosition2.y = scrollUpperClPOtxY2;
            position = scrollUpperClPOtxPosition2;
            scrollUpper.transform.localPosition = position;
            float scrollLowerClosedYClPOtx2 = scrollLowerClosedY + (scrollLowerOpenY - scrollLowerClosedY);
            var scrollLowerClPOtxPosition2 = scrollLower.transform.localPosition;
            var scrollLowerClPOtxY2 = scrollLowerClosedY + (scrollLowerOpenY - scrollLowerClosedY);
            scrollLowerClPOtxPosition2.y = scrollLowerClPOtxY2;
            position = scrollLowerClPOtxPosition2;
            scrollLower.transform.localPosition = position;
            // Waits for continue. Once the any-key text is not showing, the buttons appear without
            // the arrows and the cursor is freed.
            while (!continuePlease)
            {
                yield return new WaitForEndOfFrame();
                if (!storyTextAnyKeyTo.activeInHierarchy)
                {
                    storyScreenButtonsBase.SetActive(true);
                    storyLeftBtn.SetActive(false);
                    storyRightBtn.SetActive(false);
                    Screen.lockCursor = false;
                    Screen.showCursor = true;
                }
            }

            // Clears the death page and the continue flag so the story page that follows needs its
            // own click.
            DisableTextAndPic();
            continuePlease = false;
            storyScreenButtonsBase.SetActive(false);
            yield return new WaitForEndOfFrame();
        }

        RuntimeServices.SetProperty(globalGameControls, "lookingAtDeathScreen", false);
        // Pips are built for the NewCharData's race and progress, with that progress selected.
        GeneratePips(newCharData, newCharData.storyProgress);
        // Race and page default to the active character, but a non-null newCharData overrides
        // both.
        int rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex"));
        int sPActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "storyProgress"));
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual",
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"),
                "notActualRaceIndex"), 0)))
            rIActual = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "notActualRaceIndex"));
        if (!RuntimeServices.EqualityOperator(newCharData, null))
        {
            rIActual = newCharData.raceIndex;
            sPActual = newCharData.storyProgress;
        }

        GameObject storyTextActualActual = storyTextActual;
        // The same page, illustration and epilogue rule as SetStoryText. storyTextActual is hidden
        // here and shown again below if it stays the chosen text object.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", sPActual,
            RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(
                    RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                    "storyTexts"), "length"), 1))))
        {
            storyTextActual.SetActive(false);
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
                RuntimeServices.GetSlice(
                    RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                    "storyIllustrations", new object[] {sPActual}), 0)))
            {
                storyTextActualActual = ((Component) textToTheSide).gameObject;
                picUniform.SetActive(true);
                picUniform.renderer.material.mainTexture = storyPics[
                    RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(
                        RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}),
                        "storyIllustrations", new object[] {sPActual}))];
            }
            else
            {
                ((Component) textToTheSide).gameObject.SetActive(false);
                picUniform.SetActive(false);
            }
        }
        else
        {
            ((Component) textToTheSide).gameObject.SetActive(false);
            picUniform.SetActive(false);
        }

        storyTextActualActual.SetActive(true);
        // A null newCharData takes the page and name from the active character. Otherwise a story
        // page uses newCharData's name, while the epilogue branch uses the active character's name
        // and completedEnding − 1.
        if (RuntimeServices.EqualityOperator(newCharData, null))
        {
            GUIText guiText = storyTextActualActual.guiText;
            object obj = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(
                RuntimeServices.GetSlice(
                    RuntimeServices.GetSlice(characterData, "races", new object[] {rIActual}), "storyTexts",
                    new object[]
                    {
                        UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "storyProgress")
                    }), "text"),
                "Replace", new object[]
                {
                    "§PLAYERNAME§",
                    UnityRuntimeServices.GetProperty(
                        UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "name")
                }, typeof(MonoBehaviour));
            if (!(obj is string)) obj = RuntimeServices.Coerce(obj, typeof(string));
            guiText.text = (string) obj;
        }
        else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual",
            newCharData.storyProgress,
            RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(
                UnityRuntimeServices.GetProperty(
                    RuntimeServices.GetSlice(characterData, "races", new object[] {newCharData.raceIndex}),
                    "storyTexts"), "length"), 1))))
        {
            GUIText guiText2 = storyTextActualActual.guiText;
            object obj3 = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(
                RuntimeServices.GetSlice(
                    RuntimeServices.GetSlice(characterData, "races", new object[] {newCharData.raceIndex}),
                    "storyTexts", new object[] {newCharData.storyProgress}), "text"), "Replace", new object[]
            {
                "§PLAYERNAME§", newCharData.name
            }, typeof(MonoBehaviour));
            if (!(obj3 is string)) obj3 = RuntimeServices.Coerce(obj3, typeof(string));
            guiText2.text = (string) obj3;
        }
        else
        {
            GUIText guiText3 = storyTextActualActual.guiText;
            object obj4 = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(
                RuntimeServices.GetSlice(
                    RuntimeServices.GetSlice(characterData, "races", new object[] {newCharData.raceIndex}),
                    "epilogueTexts", new object[]
                    {
                        RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "completedEnding"), 1)
                    }), "text"),
                "Replace", new object[]
                {
                    "§PLAYERNAME§",
                    UnityRuntimeServices.GetProperty(
                        UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "name")
                }, typeof(MonoBehaviour));
            if (!(obj4 is string)) obj4 = RuntimeServices.Coerce(obj4, typeof(string));
            guiText3.text = (string) obj4;
        }

        ReplaceStuffInStoryText(storyTextActualActual.guiText);
        // On a first page without a restart, the scroll halves open here, after the text is set.
        // On a restart they were already opened above.
        if (0 == newCharData.storyProgress && !restartingFromDeath)
        {
            yield return new WaitForSeconds(0.12f);
            timer = 0;
            while (timer < scrollScaleTime)
            {
                var scrollUpperClosedY1Z = scrollUpperClosedY + (scrollUpperOpenY - scrollUpperClosedY) *
                                           curveScroll.Evaluate(timer / scrollOpenTime);
                var scrollUpper1ZPosition = scrollUpper.transform.localPosition;
                var scrollUpper1ZY = scrollUpperClosedY + (scrollUpperOpenY - scrollUpperClosedY) *
                    curveScroll.Evaluate(timer / scrollOpenTime);
                scrollUpper1ZPosition.y = scrollUpper1ZY;
                position = scrollUpper1ZPosition;
                scrollUpper.transform.localPosition = position;
                var scrollLowerClosedY1Z = scrollLowerClosedY + (scrollLowerOpenY - scrollLowerClosedY) *
                                           curveScroll.Evaluate(timer / scrollOpenTime);
                var scrollLower1ZPosition = scrollLower.transform.localPosition;
                var scrollLower1ZY = scrollLowerClosedY + (scrollLowerOpenY - scrollLowerClosedY) *
                    curveScroll.Evaluate(timer / scrollOpenTime);
                scrollLower1ZPosition.y = scrollLower1ZY;
                position = scrollLower1ZPosition;
                scrollLower.transform.localPosition = position;
                yield return new WaitForEndOfFrame();
                timer += Time.deltaTime;
            }

            float scrollUpperClosedY1Z2 = scrollUpperClosedY + (scrollUpperOpenY - scrollUpperClosedY);
            var scrollUpper1ZPosition2 = scrollUpper.transform.localPosition;
            var scrollUpper1ZY2 = scrollUpperClosedY + (scrollUpperOpenY - scrollUpperClosedY);
            scrollUpper1ZPosition2.y = scrollUpper1ZY2;
            position = scrollUpper1ZPosition2;
            scrollUpper.transform.localPosition = position;
            float scrollLowerClosedY1Z2 = scrollLowerClosedY + (scrollLowerOpenY - scrollLowerClosedY);
            var scrollLower1ZPosition2 = scrollLower.transform.localPosition;
            var scrollLower1ZY2 = scrollLowerClosedY + (scrollLowerOpenY - scrollLowerClosedY);
            scrollLower1ZPosition2.y = scrollLower1ZY2;
            position = scrollLower1ZPosition2;
            scrollLower.transform.localPosition = position;
        }

        // Releases any caller waiting to start loading. From here the story stays up behind, or
        // alongside, the loading work.
        startLoadingNow = true;
        scroll.SetActive(false);
        bool hitKey = false;
        // The buttons and cursor appear only when neither the loading screen nor the any-key text
        // is showing, which keeps continue unavailable during loading.
        while (!continuePlease)
        {
            yield return new WaitForEndOfFrame();
            if ((false == loadingScreen.activeInHierarchy) && (false == storyTextAnyKeyTo.activeInHierarchy))
            {
                storyScreenButtonsBase.SetActive(true);
                Screen.lockCursor = false;
                Screen.showCursor = true;
            }
        }

        // Locks and hides the cursor for gameplay and tears down every part of the story screen.
        Screen.lockCursor = true;
        Screen.showCursor = false;
        storyScreenButtonsBase.SetActive(false);
        storyIllustrationSlim.SetActive(false);
        storyIllustration.SetActive(false);
        storyText.SetActive(false);
        storyScreen.SetActive(false);
        storyScreenActive = false;
        // After a death restart, the in-game camera, mouse look and controls come back, and the XP
        // display and character sheet are refreshed.
        if (restartingFromDeath)
        {
            UnityRuntimeServices.Invoke(characterData, "ReattachCamera", new object[] { }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(
                UnityRuntimeServices.GetProperty(globalGameControls, "keyboardInterface"), "EnableMouseLook",
                new object[] { }, typeof(MonoBehaviour));
            RuntimeServices.SetProperty(globalGameControls, "inGameControls", true);
            UnityRuntimeServices.Invoke(characterData, "UpdateXPGraphics", new object[] { },
                typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(characterData, "UpdateCharsheet", new object[] { }, typeof(MonoBehaviour));
        }

        restartingFromDeath = false;
        UnityRuntimeServices.Invoke(globalGameControls, "Unblack", new object[] { }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(globalGameControls, "SetSoundEnabled", new object[] {true},
            typeof(MonoBehaviour));
    }

    /// <summary>
    /// Goes through JustShowStoryScreen, which shows the epilogue when the active character's
    /// storyProgress is past the last story page.
    /// </summary>
    public virtual void ShowEpilogueScreen()
    {
        JustShowStoryScreen();
    }

    /// <summary>
    /// The save list is refreshed through UpdateList every time the panel opens.
    /// </summary>
    public virtual void ShowLoadGame()
    {
        loadGame.SetActive(true);
        loadGameMenu.UpdateList();
        baseLevel = false;
        loadGameText.SetActive(true);
    }

    public virtual void HideLoadGame()
    {
        loadGame.SetActive(false);
        baseLevel = true;
        loadGameText.SetActive(false);
    }

    /// <summary>
    /// Deactivating this component's own GameObject also stops Update and any coroutine still
    /// running on it.
    /// </summary>
    public virtual void HideMainMenu()
    {
        mainMenuText.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves the splash for the menu. The flags are set at once, while the raise animation runs as
    /// a coroutine.
    /// </summary>
    public virtual void ShowButtonsMenu()
    {
        splash.SetActive(false);
        splashText.SetActive(false);
        StartCoroutine_Auto(RaiseButtonsMenu());
        splashLevel = false;
        baseLevel = true;
    }

    /// <summary>
    /// Returns to the splash. Flags change first so input stops at once, and the splash comes back
    /// only after the lowering animation has finished.
    /// </summary>
    public virtual IEnumerator HideButtonsMenu()
    {
        splashLevel = true;
        baseLevel = false;
        yield return StartCoroutine_Auto(LowerButtonsMenu());
        splash.SetActive(true);
        splashText.SetActive(true);
    }

    /// <summary>
    /// Called every frame from Update while the splash waits. It toggles the prompt after 1 second
    /// visible and 0.3 seconds hidden, and resets the timer on each toggle.
    /// </summary>
    public virtual void PressAnyKeyBlink()
    {
        if (pressAnyKeyText.activeInHierarchy)
            if (!(blinkTimer >= blinkTime))
            {
                blinkTimer += Time.deltaTime;
            }
            else
            {
                blinkTimer = 0;
                pressAnyKeyText.SetActive(false);
            }
        else if (!(blinkTimer >= blinkDowntime))
        {
            blinkTimer += Time.deltaTime;
        }
        else
        {
            blinkTimer = 0;
            pressAnyKeyText.SetActive(true);
        }
    }

    /// <summary>
    /// Returns false in every case.
    /// </summary>
    public virtual bool ReplayableCharAvailable()
    {
        return false;
    }

    /// <summary>
    /// Scales X and Y by their curves times the starting scale for jiggleTime, then restores the
    /// starting scale exactly. Curve value 1 means the original size.
    /// </summary>
    public virtual IEnumerator JiggleObject(GameObject gO)
    {
        var originalScale = gO.transform.localScale;
        float timer = 0;
        timer = 0;
        while (timer < jiggleTime)
        {
            var antalX = originalScale.x * jiggleCurveX.Evaluate(timer / jiggleTime);
            var localScale = gO.transform.localScale;
            var localScaleX = originalScale.x * jiggleCurveX.Evaluate(timer / jiggleTime);
            localScale.x = localScaleX;
            var localScale2 = localScale;
            gO.transform.localScale = localScale2;
            var antalY = originalScale.y * jiggleCurveY.Evaluate(timer / jiggleTime);
            var localScale3 = gO.transform.localScale;
            var localScaleY = originalScale.y * jiggleCurveY.Evaluate(timer / jiggleTime);
            localScale3.y = localScaleY;
            var localScale4 = localScale3;
            gO.transform.localScale = localScale4;
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
        }

        gO.transform.localScale = originalScale;
    }

    /// <summary>
    /// Scales Y by popUpCurve times the starting Y for popUpTime, then sets Y to 0. The object is
    /// left flat until something resets its scale, as RaiseButtonsMenu does for the chains.
    /// </summary>
    public virtual IEnumerator VerticalPopOut(GameObject gO)
    {
        var originalScale = gO.transform.localScale;
        float timer = 0;
        timer = 0;
        while (timer < popUpTime)
        {
            var antal = originalScale.y * popUpCurve.Evaluate(timer / popUpTime);
            var tempZCurrentScaleY = gO.transform.localScale;
            var tempZCurrentScaleY2 = originalScale.y * popUpCurve.Evaluate(timer / popUpTime);
            tempZCurrentScaleY.y = tempZCurrentScaleY2;
            var tempZCurrentScaleY3 = tempZCurrentScaleY;
            gO.transform.localScale = tempZCurrentScaleY3;
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
        }

        int antal2 = 0;
        var tempZSetZero = gO.transform.localScale;
        var tempZSetZeroY = 0;
        tempZSetZero.y = tempZSetZeroY;
        var tempZSetZero2 = tempZSetZero;
        gO.transform.localScale = tempZSetZero2;
    }

    /// <summary>
    /// Raises the buttons menu. Chains get their height back and jiggle, scrolls on the pop-up
    /// scroll component are detached and disabled, and the bars start at Out. Over 20 fixed steps
    /// the menu, its text and the bars follow their curves, and at the end they snap to menu Y 0,
    /// text up Y and bars In.
    /// </summary>
    public virtual IEnumerator RaiseButtonsMenu()
    {
        buttonsMenu.SetActive(true);
        var chainsOriginalScaleXTemp = chainsOriginalScaleX;
        var leftPMChainTempLocalScale = leftPMChain.transform.localScale;
        var leftPMChainTempScaleY = chainsOriginalScaleX;
        leftPMChainTempLocalScale.y = leftPMChainTempScaleY;
        var localScale = leftPMChainTempLocalScale;
        leftPMChain.transform.localScale = localScale;
        var chainsOriginalScaleX2 = chainsOriginalScaleX;
        var rightPMChainTempLocalScale = rightPMChain.transform.localScale;
        var rightPMChainTempScaleY = chainsOriginalScaleX;
        rightPMChainTempLocalScale.y = rightPMChainTempScaleY;
        localScale = rightPMChainTempLocalScale;
        rightPMChain.transform.localScale = localScale;
        StartCoroutine_Auto(JiggleObject(leftPMChain));
        StartCoroutine_Auto(JiggleObject(rightPMChain));
        buttonsMenuText.gameObject.SetActive(true);
        Vector3 textWorldPos = new Vector3();
        buttonsMenuRaised = true;
        RuntimeServices.SetProperty(popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(popUpScroll, "DisableScrolls", new object[] { }, typeof(MonoBehaviour));
        leftBlackBar.SetActive(true);
        rightBlackBar.SetActive(true);
        var leftBlackBarOutXTemp = leftBlackBarOutX;
        var leftBlackBarTempPosition = leftBlackBar.transform.localPosition;
        var leftBlackBarTempX = leftBlackBarOutX;
        leftBlackBarTempPosition.x = leftBlackBarTempX;
        var position = leftBlackBarTempPosition;
        leftBlackBar.transform.localPosition = position;
        var rightBlackBarOutXTemp = rightBlackBarOutX;
        var rightBlackBarTempPosition = rightBlackBar.transform.localPosition;
        var rightBlackBarTempX = rightBlackBarOutX;
        rightBlackBarTempPosition.x = rightBlackBarTempX;
        position = rightBlackBarTempPosition;
        rightBlackBar.transform.localPosition = position;
        Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"),
                "menuChains"), typeof(AudioClip)));
        float amount = new float();
        // stepSize × i / buttonsMenuDownY reduces to i / raisePMSteps, so the curve parameter runs
        // 0, 0.05 and on up to 0.95. It never reaches 1, which is why the final positions are
        // snapped afterwards.
        float stepSize = buttonsMenuDownY / raisePMSteps;
        int i = 0;
        while (i < raisePMSteps)
        {
            amount = buttonsMenuRaisingCurve.Evaluate(stepSize * i / buttonsMenuDownY);
            // Menu Y = curve value × downY. For example, a curve value of 0.5 places it at
            // −90.3069.
            var buttonsMenuTempY1Z = amount * buttonsMenuDownY;
            var buttonsMenu1ZTempPosition = buttonsMenu.transform.localPosition;
            var buttonsMenu1ZTempY = amount * buttonsMenuDownY;
            buttonsMenu1ZTempPosition.y = buttonsMenu1ZTempY;
            var position2 = buttonsMenu1ZTempPosition;
            buttonsMenu.transform.localPosition = position2;
            var buttonsMenuTextTempY1Z = buttonsMenuTextDownY +
                                         (1 - amount) * (buttonsMenuTextUpY - buttonsMenuTextDownY);
            var buttonsMenuText1ZTempPosition = buttonsMenuText.transform.localPosition;
            var buttonsMenuText1ZTempY =
                buttonsMenuTextDownY + (1 - amount) * (buttonsMenuTextUpY - buttonsMenuTextDownY);
            buttonsMenuText1ZTempPosition.y = buttonsMenuText1ZTempY;
            var position3 = buttonsMenuText1ZTempPosition;
            buttonsMenuText.transform.localPosition = position3;
            amount = blackBarCurve.Evaluate(stepSize * i / buttonsMenuDownY);
            var leftBlackBarTemp = leftBlackBarInX + amount * (leftBlackBarOutX - leftBlackBarInX);
            var leftBlackBarTempPosition2 = leftBlackBar.transform.localPosition;
            var leftBlackBarTempX2 = leftBlackBarInX + amount * (leftBlackBarOutX - leftBlackBarInX);
            leftBlackBarTempPosition2.x = leftBlackBarTempX2;
            position2 = leftBlackBarTempPosition2;
            leftBlackBar.transform.localPosition = position2;
            var rightBlackBarTemp2 = rightBlackBarInX + amount * (rightBlackBarOutX - rightBlackBarInX);
            var rightBlackBarTempPosition2 = rightBlackBar.transform.localPosition;
            var rightBlackBarTempX2 = rightBlackBarInX + amount * (rightBlackBarOutX - rightBlackBarInX);
            rightBlackBarTempPosition2.x = rightBlackBarTempX2;
            var position1 = rightBlackBarTempPosition2;
            rightBlackBar.transform.localPosition = position1;
            // Each step waits for a fixed update, so the animation's speed follows the physics
            // timestep rather than the frame rate.
            yield return new WaitForFixedUpdate();
            i++;
        }

        var leftBlackBarInXTemp = leftBlackBarInX;
        var leftBlackBarTempPosition3 = leftBlackBar.transform.localPosition;
        var leftBlackBarTempX3 = leftBlackBarInX;
        leftBlackBarTempPosition3.x = leftBlackBarTempX3;
        position = leftBlackBarTempPosition3;
        leftBlackBar.transform.localPosition = position;
        var rightBlackBarInXTemp = rightBlackBarInX;
        var rightBlackBarTempPosition3 = rightBlackBar.transform.localPosition;
        var rightBlackBarTempX3 = rightBlackBarInX;
        rightBlackBarTempPosition3.x = rightBlackBarTempX3;
        position = rightBlackBarTempPosition3;
        rightBlackBar.transform.localPosition = position;
        int buttonsMenuTempY = 0;
        var buttonsMenuTemp = buttonsMenu.transform.localPosition;
        var buttonsMenuTempY1 = buttonsMenuTempY;
        buttonsMenuTemp.y = buttonsMenuTempY1;
        var localPosition = buttonsMenuTemp;
        buttonsMenu.transform.localPosition = localPosition;
        var buttonsMenuTextUpYTemp = buttonsMenuTextUpY;
        var buttonsMenuTextTempPosition = buttonsMenuText.transform.localPosition;
        var buttonsMenuTextTempY = buttonsMenuTextUpY;
        buttonsMenuTextTempPosition.y = buttonsMenuTextTempY;
        var position4 = buttonsMenuTextTempPosition;
        buttonsMenuText.transform.localPosition = position4;
    }

    /// <summary>
    /// Reverse of RaiseButtonsMenu. It hands control to the game through inGameControls, puts the
    /// bars at In, and steps i from 20 down to 1 (parameter 1.0 down to 0.05). The chains pop out
    /// partway through. At the end the bars, menu and text are deactivated and parked at Out and
    /// down Y.
    /// </summary>
    public virtual IEnumerator LowerButtonsMenu()
    {
        Vector3 textWorldPos = new Vector3();
        buttonsMenuRaised = false;
        RuntimeServices.SetProperty(globalGameControls, "inGameControls", true);
        RuntimeServices.SetProperty(popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(popUpScroll, "DisableScrolls", new object[] { }, typeof(MonoBehaviour));
        var leftBlackBarInXTemp = leftBlackBarInX;
        var leftBlackBarTemp = leftBlackBar.transform.localPosition;
        var leftBlackBarTempX1Z = leftBlackBarInX;
        leftBlackBarTemp.x = leftBlackBarTempX1Z;
        var localPosition = leftBlackBarTemp;
        leftBlackBar.transform.localPosition = localPosition;
        var rightBlackBarInXTemp = rightBlackBarInX;
        var rightBlackBarTemp2 = rightBlackBar.transform.localPosition;
        var rightBlackBarTempX1Z = rightBlackBarInX;
        rightBlackBarTemp2.x = rightBlackBarTempX1Z;
        localPosition = rightBlackBarTemp2;
        rightBlackBar.transform.localPosition = localPosition;
        Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"),
                "menuChains"), typeof(AudioClip)));
        float stepSize = buttonsMenuDownY / raisePMSteps;
        bool popping = false;
        float amount = new float();
        int i = raisePMSteps;
        while (i > 0)
        {
            amount = buttonsMenuRaisingCurve.Evaluate(stepSize * i / buttonsMenuDownY);
            var buttonsMenuTempY1Z = amount * buttonsMenuDownY;
            var buttonsMenu1ZTemp = buttonsMenu.transform.localPosition;
            var buttonsMenu1ZTempY = amount * buttonsMenuDownY;
            buttonsMenu1ZTemp.y = buttonsMenu1ZTempY;
            var position = buttonsMenu1ZTemp;
            buttonsMenu.transform.localPosition = position;
            var buttonsMenuTextTempY1Z = buttonsMenuTextDownY +
                                         (1 - amount) * (buttonsMenuTextUpY - buttonsMenuTextDownY);
            var buttonsMenutText1ZTemp = buttonsMenuText.transform.localPosition;
            var buttonsMentText1ZTempY =
                buttonsMenuTextDownY + (1 - amount) * (buttonsMenuTextUpY - buttonsMenuTextDownY);
            buttonsMenutText1ZTemp.y = buttonsMentText1ZTempY;
            var position2 = buttonsMenutText1ZTemp;
            buttonsMenuText.transform.localPosition = position2;
            amount = blackBarCurve.Evaluate(stepSize * i / buttonsMenuDownY);
            var leftBlackBarTemp2 = leftBlackBarInX + amount * (leftBlackBarOutX - leftBlackBarInX);
            var leftBlackBarTemp3 = leftBlackBar.transform.localPosition;
            var leftBlackBarTemp4 = leftBlackBarInX + amount * (leftBlackBarOutX - leftBlackBarInX);
            leftBlackBarTemp3.x = leftBlackBarTemp4;
            var position3 = leftBlackBarTemp3;
            leftBlackBar.transform.localPosition = position3;
            var rightBlackBarTemp3 = rightBlackBarInX + amount * (rightBlackBarOutX - rightBlackBarInX);
            var rightBlackBarTemp4 = rightBlackBar.transform.localPosition;
            var rightBlackBarTemp5 = rightBlackBarInX + amount * (rightBlackBarOutX - rightBlackBarInX);
            rightBlackBarTemp4.x = rightBlackBarTemp5;
            var position4 = rightBlackBarTemp4;
            rightBlackBar.transform.localPosition = position4;
            // The popping flag makes the chains start only once. i / 20 first falls below 0.7 at i
            // = 13.
            if (!popping && !(UnityBuiltins.parseFloat(i) / UnityBuiltins.parseFloat(raisePMSteps) >= chainsPopOutPoint))
            {
                StartCoroutine_Auto(VerticalPopOut(leftPMChain));
                StartCoroutine_Auto(VerticalPopOut(rightPMChain));
                popping = true;
            }

            yield return new WaitForFixedUpdate();
            i--;
        }

        leftBlackBar.SetActive(false);
        rightBlackBar.SetActive(false);
        var leftBlackBarOutXTemp = leftBlackBarOutX;
        var leftBlackBarTemp5 = leftBlackBar.transform.localPosition;
        var leftBlackBarTempX1Z2 = leftBlackBarOutX;
        leftBlackBarTemp5.x = leftBlackBarTempX1Z2;
        var localPosition5 = leftBlackBarTemp5;
        leftBlackBar.transform.localPosition = localPosition5;
        var rightBlackBarOutXTemp = rightBlackBarOutX;
        var rightBlackBarTemp6 = rightBlackBar.transform.localPosition;
        var rightBlackBarTempX1Z2 = rightBlackBarOutX;
        rightBlackBarTemp6.x = rightBlackBarTempX1Z2;
        localPosition = rightBlackBarTemp6;
        rightBlackBar.transform.localPosition = localPosition;
        buttonsMenu.SetActive(false);
        buttonsMenuText.gameObject.SetActive(false);
        var buttonsMenuDownYTemp = buttonsMenuDownY;
        var buttonsMenuTemp = buttonsMenu.transform.localPosition;
        var buttonsMenuTempY = buttonsMenuDownY;
        buttonsMenuTemp.y = buttonsMenuTempY;
        var localPosition6 = buttonsMenuTemp;
        buttonsMenu.transform.localPosition = localPosition6;
        var buttonsMenuTextDownYTemp = buttonsMenuTextDownY;
        var buttonsMenuTextTemp = buttonsMenuText.transform.localPosition;
        var buttonsMenuTextTempY1Z2 = buttonsMenuTextDownY;
        buttonsMenuTextTemp.y = buttonsMenuTextTempY1Z2;
        var position5 = buttonsMenuTextTemp;
        buttonsMenuText.transform.localPosition = position5;
    }

    /// <summary>
    /// Instant version of the end of LowerButtonsMenu, with no sound, no animation and no chain
    /// pop-out. Control passes to the game, and the bars, menu and text are parked at their lowered
    /// values and deactivated.
    /// </summary>
    public virtual void SetButtonsMenuDown()
    {
        buttonsMenuRaised = false;
        RuntimeServices.SetProperty(globalGameControls, "inGameControls", true);
        RuntimeServices.SetProperty(popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(popUpScroll, "DisableScrolls", new object[] { }, typeof(MonoBehaviour));
        leftBlackBar.SetActive(false);
        rightBlackBar.SetActive(false);
        float leftBlackBarOutXTemp = leftBlackBarOutX;
        var leftBlackBarTemp = leftBlackBar.transform.localPosition;
        var leftBlackBarTempX1Z = leftBlackBarOutX;
        leftBlackBarTemp.x = leftBlackBarTempX1Z;
        var localPosition = leftBlackBarTemp;
        leftBlackBar.transform.localPosition = localPosition;
        float rightBlackBarOutXTemp = rightBlackBarOutX;
        var rightBlackBarTemp2 = rightBlackBar.transform.localPosition;
        var rightBlackBarTempX1Z = rightBlackBarOutX;
        rightBlackBarTemp2.x = rightBlackBarTempX1Z;
        localPosition = rightBlackBarTemp2;
        rightBlackBar.transform.localPosition = localPosition;
        buttonsMenu.SetActive(false);
        buttonsMenuText.gameObject.SetActive(false);
        float buttonsMenuDownYTemp = buttonsMenuDownY;
        var buttonsMenuTemp = buttonsMenu.transform.localPosition;
        var buttonsMenuTempY = buttonsMenuDownY;
        buttonsMenuTemp.y = buttonsMenuTempY;
        localPosition = buttonsMenuTemp;
        buttonsMenu.transform.localPosition = localPosition;
        float buttonsMenuTextDownYTemp = buttonsMenuTextDownY;
        var buttonsMenuTextTemp = buttonsMenuText.transform.localPosition;
        var buttonsMenuTextTempY1Z = buttonsMenuTextDownY;
        buttonsMenuTextTemp.y = buttonsMenuTextTempY1Z;
        var localPosition2 = buttonsMenuTextTemp;
        buttonsMenuText.transform.localPosition = localPosition2;
    }

    /// <summary>
    /// Handles menu input while the buttons menu is active. On the splash it blinks the prompt and
    /// waits for any key instead.
    /// </summary>
    public virtual void Update()
    {
        if (buttonsMenu.activeInHierarchy)
        {
            Ray ray = hUDCam.ScreenPointToRay(Input.mousePosition);
            RaycastHit rCHit = new RaycastHit();
            // A click counts only when no character creation or options panel is open, the splash
            // is not active, the left button went down this frame, and a ray from the HUD camera
            // hits layer 19 within 1000 units.
            if ((!characterCreation.activeInHierarchy) && (!options.activeInHierarchy) && !splashLevel &&
                Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out rCHit, 1000, layerMask))
            {
                // Each button is tested separately, and the click sound plays after its action.
                if (rCHit.transform.gameObject == buttonNewGame)
                {
                    ShowCharacterCreation();
                    Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
                        UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "menuButton"),
                        typeof(AudioClip)));
                }

                if (rCHit.transform.gameObject == buttonLoadGame)
                {
                    ShowLoadGame();
                    Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
                        UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "menuButton"),
                        typeof(AudioClip)));
                }

                if (rCHit.transform.gameObject == buttonOptions)
                {
                    ShowOptions();
                    Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
                        UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "menuButton"),
                        typeof(AudioClip)));
                }

                if (rCHit.transform.gameObject == buttonQuitToDesktop)
                {
                    ShowSurePrompt(3);
                    Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
                        UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "menuButton"),
                        typeof(AudioClip)));
                }

                if (rCHit.transform.gameObject == buttonSurePromptYes)
                {
                    YesSurePrompt();
                    Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
                        UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "menuButton"),
                        typeof(AudioClip)));
                }

                if (rCHit.transform.gameObject == buttonSurePromptNo)
                {
                    HideSurePrompt();
                    Camera.main.gameObject.audio.PlayOneShot((AudioClip) RuntimeServices.Coerce(
                        UnityRuntimeServices.GetProperty(
                            UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "menuButton"),
                        typeof(AudioClip)));
                }
            }

            // Escape closes the topmost layer in this order: confirm prompt, options, then
            // character creation. If none of these is open, it lowers the menu back to the splash,
            // but only when baseLevel says nothing is on top.
            if (Input.GetKeyDown(KeyCode.Escape))
                if (surePrompt.activeInHierarchy)
                    HideSurePrompt();
                else if (options.activeInHierarchy)
                    HideOptions();
                else
                {
                    if (!loadGame.activeInHierarchy)
                        if (characterCreation.activeInHierarchy)
                            HideCharacterCreation();
                        else if (baseLevel)
                            StartCoroutine_Auto(HideButtonsMenu());

                    // Closes the load-game panel. The bool test on loadGame is Unity's check that
                    // the object still exists.
                    if ((bool) loadGame && loadGame.activeInHierarchy) HideLoadGame();
                }
        }
        else if (splashLevel && RuntimeServices.ToBool(UnityRuntimeServices.Invoke(globalGameControls,
            "ArraysAreLoaded", new object[] { }, typeof(MonoBehaviour))))
        {
            PressAnyKeyBlink();
            if (Input.anyKey)
                ShowButtonsMenu();
        }
    }

    public virtual void Main()
    {
    }
}
