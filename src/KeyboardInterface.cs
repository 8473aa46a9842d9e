/*
 * Runs the player's per-frame keyboard and mouse input and drives the HUD panels, pause menu,
 * quest popups and special attacks that respond to it. Initiate must run before anything else,
 * because it resolves the sibling components that every other method reaches, mostly through
 * late-bound calls by member name, which fail only at run time if a member is missing. Update
 * accepts input only when the player is grounded, not typing and alive. It then toggles panels
 * through the Activate and Deactivate methods, which keep globalGameControls.inGameControls, the
 * hotbar labels and the mouse-look state consistent with what is open. Timed effects (popups,
 * jiggles, pause-menu slides, sack smack, lunge, whirlwind) are coroutines that share state
 * through fields such as popUpShowing, the jiggle tables, banged and the static lock-on fields.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class KeyboardInterface : MonoBehaviour
{
    /// <summary>
    /// Panel roots; activeInHierarchy on inventory, charsheet, skillbook, craftingSheet and shop is
    /// how Update and the Activate methods decide what is currently open.
    /// </summary>
    public GameObject inventory;

    public GameObject charsheet;

    /// <summary>
    /// Each panel has a separate text object that is shown and hidden together with its root.
    /// </summary>
    public GameObject charsheetText;

    public GameObject inventoryText;

    public GameObject shop;

    /// <summary>
    /// The wallet and its text are shown and hidden together with the inventory.
    /// </summary>
    public GameObject wallet;

    public GameObject walletText;

    /// <summary>
    /// Holds HotbarGraphics, whose number labels are raised while the inventory is open and lowered
    /// when it closes.
    /// </summary>
    public GameObject hotbar;

    /// <summary>
    /// Source of the MouseLook, CharacterMotor, CameraSway and CharacterController components that
    /// Initiate looks up; Lunge moves this object.
    /// </summary>
    public GameObject player;

    public GameObject skillbook;

    public GameObject skillbookText;

    /// <summary>
    /// Provides ArmMove and ArmSway, whose state (swinging, parrying, targeting, sheathed,
    /// runAttack) gates most actions here.
    /// </summary>
    public GameObject armStructure;

    public GameObject craftingSheet;

    public GameObject craftingSheetText;

    /// <summary>
    /// Supplies the Minimap, Crafting and CharacterData components; the other shared controllers
    /// are found by the object name GlobalFunctions in Initiate.
    /// </summary>
    public GameObject globalFunctions;

    public GameObject lvlUpPanel;

    public GameObject minimap;

    public GameObject pauseMenu;

    public GameObject hints;

    public GameObject hintsText;

    /// <summary>
    /// ShowPopUp polls this object's activeInHierarchy, so hiding it from elsewhere ends the
    /// current popup early.
    /// </summary>
    public GameObject questPopUp;

    public GameObject questPopUpSkillIcon;

    public GameObject questInInventory;

    /// <summary>
    /// Index 0 is the header line, 1 the body and 2 the skill name; the three share a parent object
    /// that is shown and hidden as a group.
    /// </summary>
    public GameObject[] questPopUpTexts;

    /// <summary>
    /// Index 0 is the heading with the floor number and 1 the quest text.
    /// </summary>
    public GameObject[] questInInventoryTexts;

    /// <summary>
    /// Components cached by Initiate and typed only as Component, so every call on them goes by
    /// member name at run time.
    /// </summary>
    private Component lvlUpPanelScript;

    private Component hotbarGraphics;

    private Component globalGameControls;

    private Component popUpScroll;

    private Component inventoryFunctions;

    private Component characterData;

    private Component skillButtonHandler;

    /// <summary>
    /// mouselook1 sits on the player and mouselook2 on the main camera; both are always switched
    /// together, and mouselook1's sensitivityX is zeroed during lock-on.
    /// </summary>
    private Behaviour mouselook1;

    private Behaviour mouselook2;

    private Behaviour charactermotor;

    private Behaviour camerasway;

    private Component armSway;

    private CharacterController controller;

    private Component armMove;

    private Component crafting;

    private Component minimapFunctions;

    private Component pauseMenuFunctions;

    private Component hintFunctions;

    /// <summary>
    /// Lowest local y that PlaceCharacterOverGround allows.
    /// </summary>
    private float controllerGroundLevel;

    public SkillArrays skillArrays;

    /// <summary>
    /// Seconds a popup stays up before it is hidden and the next queued one shown.
    /// </summary>
    public float popUpSeconds;

    /// <summary>
    /// Materials for the popup lines; the header and body are reset to entries 5 and 6 for each
    /// popup, and item popups choose another entry by skill.x.
    /// </summary>
    public Material[] popUpTextMaterials;

    /// <summary>
    /// True while a ShowPopUp coroutine owns the popup; any further ShowPopUp call is queued
    /// instead of shown.
    /// </summary>
    private bool popUpShowing;

    private int queuedPopUpType;

    private string queuedPopUpText;

    private UnityEngine.Vector2 queuedPopUpSkill;

    private bool queuedPopUpQuestComplete;

    /// <summary>
    /// First-in, first-out queue of PopUpParams; created in Initiate and emptied by DestroyPopUps.
    /// </summary>
    private UnityScript.Lang.Array queuedPopUps;

    public GameObject itemHatchBase;

    /// <summary>
    /// Indexed by the active floor's typeIndex; ActivateItemHatch leaves exactly one of these
    /// active.
    /// </summary>
    public GameObject[] itemHatchFrontByDungeonType;

    private int activePage;

    public GameObject[] skillbookPages;

    public GameObject[] skillbookTexts;

    public GameObject hudSkillsOnly;

    /// <summary>
    /// Multipliers applied to the stored original scale, sampled over normalised time 0 to 1 across
    /// jiggleTime seconds.
    /// </summary>
    public AnimationCurve jiggleCurveX;

    public AnimationCurve jiggleCurveY;

    public float jiggleTime;

    /// <summary>
    /// Multiplier on the y scale used by VerticalPopOut over popUpTime seconds.
    /// </summary>
    public AnimationCurve popUpCurve;

    public float popUpTime;

    /// <summary>
    /// Y position of the hidden pause menu; it also serves as the divisor when the curve parameter
    /// is computed.
    /// </summary>
    private float pauseMenuDownY;

    private float pauseMenuRaiseSpeed;

    public Transform pauseMenuText;

    public GameObject leftPMChain;

    public GameObject rightPMChain;

    /// <summary>
    /// Text y positions for the raised (up) and lowered (down) menu.
    /// </summary>
    private float pauseMenuTextUpY;

    private float pauseMenuTextDownY;

    /// <summary>
    /// True from the start of RaisePauseMenu until LowerPauseMenu or DisablePauseMenu; while set,
    /// Update ignores the panel keys.
    /// </summary>
    public bool pauseMenuRaised;

    public AnimationCurve pauseMenuRaisingCurve;

    /// <summary>
    /// Number of fixed-update steps in each raise or lower animation.
    /// </summary>
    private int raisePMSteps;

    private int pmrCounter;

    /// <summary>
    /// Written into the y scale of both chains by RaisePauseMenu, undoing the flattening left by
    /// VerticalPopOut.
    /// </summary>
    private float chainsOriginalScaleX;

    public GameObject leftBlackBar;

    public GameObject rightBlackBar;

    /// <summary>
    /// Black bar x positions: "in" is the resting position while the menu is up, "out" the position
    /// off to the side.
    /// </summary>
    private float leftBlackBarInX;

    private float rightBlackBarInX;

    private float leftBlackBarOutX;

    private float rightBlackBarOutX;

    public AnimationCurve blackBarCurve;

    /// <summary>
    /// Fraction of the lowering animation below which the chains collapse.
    /// </summary>
    private float chainsPopOutPoint;

    /// <summary>
    /// Maximum raycast distance for LockOnAim.
    /// </summary>
    private int lockOnRange;

    private float lockOnArrowAltitude;

    [NonSerialized]
    public static bool lockedOn;

    [NonSerialized]
    public static Transform lockOnTarget;

    private Ray lockOnRay;

    private RaycastHit lockOnHit;

    public GameObject lockOnArrowPrefab;

    private GameObject lockOnArrow;

    /// <summary>
    /// Horizontal mouse sensitivity saved by LockOnAim and restored by LockOff.
    /// </summary>
    private float originalSensitivity;

    /// <summary>
    /// Either 1 or globalGameControls.sightsSpeedMultiplier; Update multiplies all three movement
    /// caps by it.
    /// </summary>
    private float sightsSpeedMultiplierActual;

    /// <summary>
    /// Length of SackSmack in seconds, also passed to the camera jerk and the arm shy-away.
    /// </summary>
    private float sackSmackDuration;

    public GameObject sackGO;

    public Transform sackSmackTransform;

    public ParticleSystem sackPS;

    public Texture2D sackTexEmpty;

    public Texture2D sackTexHalf;

    public Texture2D sackTexFull;

    /// <summary>
    /// Seconds into a smack before enemy hits are checked.
    /// </summary>
    private float sackColliderInset;

    private float sackColliderWindow;

    /// <summary>
    /// Radius of the OverlapSphere around sackSmackTransform.
    /// </summary>
    private float sSSphereRadius;

    public Animator sackSmackBangAnimat;

    /// <summary>
    /// Lets DoSackSmackBang fire once per smack; SackSmack clears it at the start.
    /// </summary>
    private bool banged;

    /// <summary>
    /// Lunge timing: the damage window opens lungeDmgInset seconds in and lasts lungeDmgWindow
    /// seconds.
    /// </summary>
    private float lungeDuration;

    private float lungeDmgInset;

    private float lungeDmgWindow;

    /// <summary>
    /// Scales lungeMoveBaseSpeed over normalised lunge time.
    /// </summary>
    public AnimationCurve lungeMoveCurve;

    public float lungeMoveBaseSpeed;

    private float whirlwindDuration;

    private float whirlwindDmgInset;

    private float whirlwindDmgWindow;

    /// <summary>
    /// Stretches the whirlwind loop beyond whirlwindDuration: 2 × 1.2 = 2.4 s with the defaults.
    /// </summary>
    private float whirlwindDurationMulti;

    public AudioSource playerVocalsAudio;

    /// <summary>
    /// True once StartHeavyBreathing has started the sprint loop and until StopHeavyBreathing or
    /// ResetHeavyBreathing.
    /// </summary>
    private bool heavyBreathing;

    private Ray mouseRay;

    private RaycastHit mouseRayHit;

    /// <summary>
    /// Layer mask for the HUD click raycast in Update.
    /// </summary>
    private int layerMask;

    public Camera hudCam;

    /// <summary>
    /// Objects on the HUD that Update's click test compares against the hit object.
    /// </summary>
    public GameObject tinySkillbookCollider;

    public GameObject tinyCharsheetCollider;

    /// <summary>
    /// armMove.runAttack from the last Update, used to detect the frame running stops.
    /// </summary>
    private bool previousFrameRunning;

    /// <summary>
    /// Seconds of continuous runAttack before the sprint loop starts.
    /// </summary>
    private float secondsUntilHeavyBreathing;

    /// <summary>
    /// Accumulates seconds of runAttack; reset on any frame without it.
    /// </summary>
    private float heavyBreathingTimer;

    /// <summary>
    /// Original scale per jiggling object, kept while at least one jiggle on it is running.
    /// </summary>
    private Hashtable jiggleOriginalScales = new Hashtable();

    /// <summary>
    /// Number of jiggles currently running per object; entries are removed when it reaches 0.
    /// </summary>
    private Hashtable jiggleCounts = new Hashtable();

    /// <summary>
    /// Sets defaults; Unity applies saved Inspector values to serialized public fields after
    /// construction, so those public defaults may be replaced.
    /// </summary>
    public KeyboardInterface()
    {
        controllerGroundLevel = 106.5f;
        popUpSeconds = 5f;
        jiggleTime = 0.5f;
        popUpTime = 0.3f;
        pauseMenuDownY = -180.6138f;
        pauseMenuRaiseSpeed = 600f;
        pauseMenuTextUpY = 75.51553f;
        pauseMenuTextDownY = 74.60931f;
        // Starts true; Initiate immediately runs LowerPauseMenu, which clears it.
        pauseMenuRaised = true;
        raisePMSteps = 20;
        chainsOriginalScaleX = 3.01737f;
        leftBlackBarInX = 82.15572f;
        rightBlackBarInX = -82.01728f;
        leftBlackBarOutX = 227.3751f;
        rightBlackBarOutX = -233.5081f;
        chainsPopOutPoint = 0.7f;
        lockOnRange = 2000;
        lockOnArrowAltitude = 40f;
        sightsSpeedMultiplierActual = 1f;
        sackSmackDuration = 1f;
        sackColliderInset = 0.3f;
        sackColliderWindow = 0.2f;
        sSSphereRadius = 20f;
        lungeDuration = 1.5f;
        lungeDmgInset = 0.5f;
        lungeDmgWindow = 0.4f;
        lungeMoveBaseSpeed = 100f;
        whirlwindDuration = 2f;
        whirlwindDmgInset = 0.5f;
        whirlwindDmgWindow = 1.4f;
        whirlwindDurationMulti = 1.2f;
        // Used only by the HUD click raycast.
        layerMask = 524288;
        // Two seconds of running before the breathing loop; Update compares with strict
        // greater-than.
        secondsUntilHeavyBreathing = 2f;
    }

    /// <summary>
    /// Must run before any other method here: it fills the cached component fields and then puts
    /// the HUD into its closed state. The order matters, because the Deactivate calls below invoke
    /// members on those components.
    /// </summary>
    public virtual void Initiate()
    {
        this.minimapFunctions = (UnityEngine.Component)((Minimap)this.globalFunctions.GetComponent(typeof(Minimap)));
        this.skillButtonHandler = (UnityEngine.Component)((SkillButtonHandler)this.skillbook.GetComponent(typeof(SkillButtonHandler)));
        this.crafting = (UnityEngine.Component)((Crafting)this.globalFunctions.GetComponent(typeof(Crafting)));
        this.lvlUpPanelScript = (UnityEngine.Component)((LvlUpPanel)this.lvlUpPanel.GetComponent(typeof(LvlUpPanel)));
        // Components fetched by name string; the cast is the only type check.
        this.mouselook1 = (Behaviour)this.player.GetComponent("MouseLook");
        this.mouselook2 = (Behaviour)((Component)Camera.main).GetComponent("MouseLook");
        this.charactermotor = (Behaviour)this.player.GetComponent("CharacterMotor");
        this.camerasway = (Behaviour)this.player.GetComponent("CameraSway");
        this.controller = (CharacterController)this.player.GetComponent(typeof(CharacterController));
        // These three are found by the object name GlobalFunctions rather than through the
        // globalFunctions field; GameObject.Find returns null if no active object has that name.
        this.globalGameControls = (UnityEngine.Component)((GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls)));
        this.inventoryFunctions = (UnityEngine.Component)((Inventory)GameObject.Find("GlobalFunctions").GetComponent(typeof(Inventory)));
        this.popUpScroll = (UnityEngine.Component)((PopUpScroll)GameObject.Find("GlobalFunctions").GetComponent(typeof(PopUpScroll)));
        this.hotbarGraphics = (UnityEngine.Component)((HotbarGraphics)this.hotbar.GetComponent(typeof(HotbarGraphics)));
        this.armMove = (UnityEngine.Component)((ArmMove)this.armStructure.GetComponent(typeof(ArmMove)));
        this.characterData = (UnityEngine.Component)((CharacterData)this.globalFunctions.GetComponent(typeof(CharacterData)));
        this.armSway = (UnityEngine.Component)((ArmSway)this.armStructure.GetComponent(typeof(ArmSway)));
        this.pauseMenuFunctions = (UnityEngine.Component)((PauseMenu)this.pauseMenu.GetComponent(typeof(PauseMenu)));
        this.hintFunctions = (UnityEngine.Component)((Hints)this.GetComponent(typeof(Hints)));
        // HotbarGraphics and SkillButtonHandler are initialised before DeactivateBoth and
        // DeactivateSkillbook below call into them.
        UnityRuntimeServices.Invoke(this.hotbarGraphics, "Initiate", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.skillButtonHandler, "Initiate", new object[0], typeof(MonoBehaviour));
        // DeactivateBoth also gives the level-up panel script its characterData before resetting
        // it, so this is the first point where that panel has its data.
        this.DeactivateBoth();
        this.DeactivateSkillbook();
        this.DeactivateCraftingSheet();
        this.DeactivateItemHatch();
        // StartCoroutine runs LowerPauseMenu synchronously up to its first yield, and that part
        // includes EnableMouseLook. The DisableMouseLook below therefore wins when the main menu
        // is not skipped. Passing true suppresses the chain sound.
        this.StartCoroutine(this.LowerPauseMenu(true));
        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "skipMainMenu")))
        {
            this.DisableMouseLook();
        }
        // Created last; ShowPopUp pushes to this array when a popup is already showing, so popups
        // cannot be queued before Initiate has run.
        this.queuedPopUps = new UnityScript.Lang.Array();
    }

    /// <summary>
    /// Clamps local y into the range controllerGroundLevel to 10000: a y of 90 becomes 106.5, a y
    /// of 200 is left as it is, and anything above 10000 is pulled down.
    /// </summary>
    public virtual void PlaceCharacterOverGround()
    {
        float groundedY = default(float);
        Vector3 localPosition = default(Vector3);
        groundedY = Mathf.Clamp(this.player.transform.localPosition.y, this.controllerGroundLevel, 10000f);
        localPosition = this.player.transform.localPosition;
        localPosition.y = groundedY;
        this.player.transform.localPosition = localPosition;
    }

    /// <summary>
    /// Menu mode: mouse look, CharacterMotor and CameraSway are all off, and the cursor is unlocked
    /// and visible.
    /// </summary>
    public virtual void DisableMouseLook()
    {
        this.mouselook1.enabled = false;
        this.mouselook2.enabled = false;
        this.charactermotor.enabled = false;
        this.camerasway.enabled = false;
        Screen.lockCursor = false;
        Screen.showCursor = true;
    }

    /// <summary>
    /// Cursor mode with movement: the character can walk, while mouse look stays off and the cursor
    /// is free.
    /// </summary>
    public virtual void EnableOnlyKeyboardMovement()
    {
        this.mouselook1.enabled = false;
        this.mouselook2.enabled = false;
        this.charactermotor.enabled = true;
        this.camerasway.enabled = true;
        Screen.lockCursor = false;
        Screen.showCursor = true;
    }

    /// <summary>
    /// Play mode: all components are on and the cursor is locked and hidden. Update's HUD click
    /// test requires the opposite cursor state, so clicks on the tiny colliders are ignored in this
    /// mode.
    /// </summary>
    public virtual void EnableMouseLook()
    {
        this.mouselook1.enabled = true;
        this.mouselook2.enabled = true;
        this.charactermotor.enabled = true;
        this.camerasway.enabled = true;
        Screen.lockCursor = true;
        Screen.showCursor = false;
    }

    /// <summary>
    /// Must be set before a type 1 popup is shown, because ShowPopUp reads skill names and icons
    /// from skillArrays.
    /// </summary>
    public virtual void SetSkillArrays(SkillArrays sA)
    {
        this.skillArrays = sA;
    }

    /// <summary>
    /// Shows one popup at a time. popUpType selects the header: 0 new quest, 1 skill gained, 2
    /// item, 3 money, 4 level up, 5 quest complete. skill has a different meaning for each type:
    /// for type 1 it holds tree and skill indices, for type 2 x picks a material, and for type 4 x
    /// is the point count. The coroutine runs until popUpSeconds pass or the popup is hidden
    /// elsewhere, then hides it and starts the next queued one.
    /// </summary>
    public virtual IEnumerator ShowPopUp(int popUpType, string text, UnityEngine.Vector2 skill, bool questComplete)
    {
        // A popup is already on screen, so the arguments are stored and the coroutine ends at
        // once; the running popup starts this one when it finishes.
        if (this.popUpShowing)
        {
            PopUpParams queuedPopUp = (PopUpParams)new PopUpParams();
            queuedPopUp.type = popUpType;
            queuedPopUp.text = text;
            queuedPopUp.skill = skill;
            queuedPopUp.questComplete = questComplete;
            this.queuedPopUps.Push(queuedPopUp);
        }
        else
        {
            // Types 4 and 5 replace this body text; all other types show text unchanged.
            string textActual = text;
            this.popUpShowing = true;
            // The skill-name line and the icon appear only for type 1, and the body line is hidden
            // for it.
            this.questPopUpTexts[2].SetActive(popUpType == 1);
            this.questPopUpTexts[1].SetActive(!(popUpType == 1));
            this.questPopUpSkillIcon.SetActive(popUpType == 1);
            // The header and body materials are reset for every popup, because type 2 below swaps
            // the body material.
            this.questPopUpTexts[0].guiText.material = this.popUpTextMaterials[5];
            this.questPopUpTexts[1].guiText.material = this.popUpTextMaterials[6];
            // Prefix added to the headers of types 1, 2 and 3 when questComplete is true, giving
            // for example "Quest complete. Item awarded:".
            string questCompleteString = string.Empty;
            if (questComplete)
            {
                questCompleteString = "Quest complete. ";
            }
            if (popUpType == 0)
            {
                this.questPopUpTexts[0].guiText.text = "New quest acquired:";
            }
            else if (popUpType == 1)
            {
                this.questPopUpTexts[0].guiText.text = RuntimeServices.op_Addition(questCompleteString, "New skill gained:");
                this.questPopUpTexts[2].guiText.material = this.popUpTextMaterials[2];
                // skill.x selects the tree and skill.y the skill within it, both truncated to int;
                // skill (2,4) reads trees[2].skills[4].
                this.questPopUpTexts[2].guiText.text = this.skillArrays.trees[(int)skill.x].skills[(int)skill.y].name;
                this.questPopUpSkillIcon.renderer.material.mainTexture = (Texture)this.skillArrays.trees[(int)skill.x].skills[(int)skill.y].iconTextures[1];
                float iconX = default(float);
                // Converts the left edge of the skill-name text from screen to world space through
                // hudCam and subtracts half the icon's width, so the icon's right edge meets the
                // start of the text.
                iconX = this.hudCam.ScreenToWorldPoint(this.questPopUpTexts[2].guiText.GetScreenRect().min).x - this.questPopUpSkillIcon.renderer.bounds.extents.x;
                Vector3 iconPosition = default(Vector3);
                iconPosition = this.questPopUpSkillIcon.transform.position;
                iconPosition.x = iconX;
                this.questPopUpSkillIcon.transform.position = iconPosition;
            }
            else if (popUpType == 2)
            {
                this.questPopUpTexts[0].guiText.text = RuntimeServices.op_Addition(questCompleteString, "Item awarded:");
                // skill.x is one-based here: skill.x 1 selects popUpTextMaterials[0] and 3 selects
                // [2].
                this.questPopUpTexts[1].guiText.material = this.popUpTextMaterials[(int)(skill.x - 1f)];
            }
            else if (popUpType == 3)
            {
                this.questPopUpTexts[0].guiText.text = RuntimeServices.op_Addition(questCompleteString, "Money awarded:");
            }
            else if (popUpType == 4)
            {
                this.questPopUpTexts[0].guiText.text = "Level Up!";
                // The body is built from skill.x and the text argument is ignored, so skill (3,0)
                // shows "3 attribute points awarded.".
                textActual = RuntimeServices.op_Addition((object)skill.x, " attribute points awarded.");
            }
            else if (popUpType == 5)
            {
                this.questPopUpTexts[0].guiText.text = "Quest complete.";
                // Here text must carry the point count: "2" gives "2 attribute points awarded.".
                textActual = RuntimeServices.op_Addition(text, " attribute points awarded.");
            }
            // Turns the two-character sequence backslash-n into a real newline, so stored texts
            // can carry line breaks.
            this.questPopUpTexts[1].guiText.text = textActual.Replace("\\n", "\n");
            ((Component)this.questPopUpTexts[0].transform.parent).gameObject.SetActive(true);
            this.questPopUp.SetActive(true);
            this.questPopUpSkillIcon.SetActive(popUpType == 1);
            // The jiggle animates the popup's scale for jiggleTime while this coroutine keeps its
            // own timer.
            this.StartCoroutine(this.JiggleObject(this.questPopUp));
            float time = 0f;
            // The check comes before each wait, so a popup hidden by HideQuestPopUp or
            // DestroyPopUps ends on the next frame instead of waiting out popUpSeconds; opening
            // the sheets through ActivateBoth does this.
            while (true)
            {
                if (!this.questPopUp.activeInHierarchy || !(time < this.popUpSeconds))
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }
            // Cleared before ShowNextPopUp, so the new ShowPopUp call displays its popup instead
            // of queueing it again.
            this.popUpShowing = false;
            this.HideQuestPopUp();
            if (this.queuedPopUps.length > 0)
            {
                this.ShowNextPopUp();
            }
        }
    }

    /// <summary>
    /// Shift removes the oldest entry, so popups appear in the order they were queued; each one
    /// runs as a new coroutine.
    /// </summary>
    public virtual void ShowNextPopUp()
    {
        object o = this.queuedPopUps.Shift();
        if (!(o is PopUpParams))
        {
            // The array holds plain objects, so the entry is coerced back to PopUpParams before
            // its fields are read.
            o = RuntimeServices.Coerce(o, typeof(PopUpParams));
        }
        PopUpParams p = (PopUpParams)o;
        this.StartCoroutine(this.ShowPopUp(p.type, p.text, p.skill, p.questComplete));
    }

    /// <summary>
    /// Shows a type 0 popup whose body is the text of characterData.quests[questIndex]; the index
    /// is used exactly as given.
    /// </summary>
    public virtual void ShowQuestPopUp(int questIndex)
    {
        KeyboardInterface keyboardInterface = this;
        KeyboardInterface keyboardInterface2 = this;
        int popUpType = default(int);
        popUpType = 0;
        object questText = UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(this.characterData, "quests", new object[1]
        {
        questIndex
        }), "GetText", new object[0], typeof(MonoBehaviour));
        if (!(questText is string))
        {
            questText = RuntimeServices.Coerce(questText, typeof(string));
        }
        keyboardInterface.StartCoroutine(keyboardInterface2.ShowPopUp(popUpType, (string)questText, Vector2.zero, false));
    }

    /// <summary>
    /// Hides the popup and its text parent without touching the queue; a running ShowPopUp notices
    /// the inactive root and moves on to the next entry.
    /// </summary>
    public virtual void HideQuestPopUp()
    {
        ((Component)this.questPopUpTexts[0].transform.parent).gameObject.SetActive(false);
        this.questPopUp.SetActive(false);
    }

    /// <summary>
    /// Hides every text parent, the popup and its icon, and then empties the queue. A running
    /// ShowPopUp still ends on its next frame, but it finds the queue empty and shows nothing more.
    /// </summary>
    public virtual void DestroyPopUps()
    {
        for (int i = 0; i < this.questPopUpTexts.Length; i++)
        {
            ((Component)this.questPopUpTexts[i].transform.parent).gameObject.SetActive(false);
        }
        this.questPopUp.SetActive(false);
        this.questPopUpSkillIcon.SetActive(false);
        this.queuedPopUps.Clear();
    }

    /// <summary>
    /// Shows the current-quest box only when activeCharacter.questIndexAndFloor.x is above 0. x is
    /// treated as one-based, so quests[x - 1] supplies the text and x 3 reads quests[2]; y is the
    /// floor on which the quest was acquired.
    /// </summary>
    public virtual void ActivateQuestInInventory()
    {
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "questIndexAndFloor"), "x"), 0)))
        {
            this.questInInventory.SetActive(true);
            ((Component)this.questInInventoryTexts[0].transform.parent).gameObject.SetActive(true);
            string questFloorNumberString = null;
            // In a fixed-height world the floor number is counted from the top, so height 10 and y
            // 3 print as 7. Otherwise y is printed directly.
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.globalGameControls, "worldFunctions"), "activeWorld"), "parameters"), "fixedHeight")))
            {
                // The "#" format prints a whole number with no decimals, and a value of 0 prints
                // as an empty string.
                object floorNumber = UnityRuntimeServices.Invoke(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.globalGameControls, "worldFunctions"), "activeWorld"), "parameters"), "height"), UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "questIndexAndFloor"), "y")), "ToString", new object[1]
                {
                "#"
                }, typeof(MonoBehaviour));
                if (!(floorNumber is string))
                {
                    floorNumber = RuntimeServices.Coerce(floorNumber, typeof(string));
                }
                questFloorNumberString = (string)floorNumber;
            }
            else
            {
                object floorNumber = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "questIndexAndFloor"), "y"), "ToString", new object[1]
                {
                "#"
                }, typeof(MonoBehaviour));
                if (!(floorNumber is string))
                {
                    floorNumber = RuntimeServices.Coerce(floorNumber, typeof(string));
                }
                questFloorNumberString = (string)floorNumber;
            }
            // The heading reads, for example, "Current quest (acquired on floor #7):".
            this.questInInventoryTexts[0].guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Current quest (acquired on floor #", questFloorNumberString), "):");
            GUIText guiText = this.questInInventoryTexts[1].guiText;
            // parseInt converts x before 1 is subtracted from it. The quest text has its
            // backslash-n sequences turned into newlines, as in ShowPopUp.
            object questText = UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(this.characterData, "quests", new object[1]
            {
            RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[1]
            {
            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "questIndexAndFloor"), "x")
            }, typeof(MonoBehaviour)), 1)
            }), "GetText", new object[0], typeof(MonoBehaviour)), "Replace", new object[2]
            {
            "\\n",
            "\n"
            }, typeof(MonoBehaviour));
            if (!(questText is string))
            {
                questText = RuntimeServices.Coerce(questText, typeof(string));
            }
            guiText.text = (string)questText;
            this.StartCoroutine(this.JiggleObject(this.questInInventory));
        }
    }

    /// <summary>
    /// DeactivateBoth calls this, so closing the sheets always hides the quest box too.
    /// </summary>
    public virtual void DeactivateQuestInInventory()
    {
        this.questInInventory.SetActive(false);
        ((Component)this.questInInventoryTexts[0].transform.parent).gameObject.SetActive(false);
    }

    public virtual void ActivateMinimap()
    {
        this.minimap.SetActive(true);
    }

    public virtual void DeactivateMinimap()
    {
        this.minimap.SetActive(false);
    }

    /// <summary>
    /// Lowers the hotbar number labels, using the inventory's current hotkey ids and names.
    /// </summary>
    public virtual void PopDownHotkeyNumbers()
    {
        UnityRuntimeServices.Invoke(this.hotbarGraphics, "PopDownNumbers", new object[2]
        {
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeys"),
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeyItemNames")
        }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Closes the inventory and wallet and hands control back to the game. It also releases any
    /// scroll attached to the mouse and closes the shop, whose goodbye sound plays only if the shop
    /// was open.
    /// </summary>
    public virtual void DeactivateInventory()
    {
        this.inventory.SetActive(false);
        this.inventoryText.SetActive(false);
        this.wallet.SetActive(false);
        this.walletText.SetActive(false);
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", true);
        RuntimeServices.SetProperty(this.popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(this.popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.hotbarGraphics, "PopDownNumbers", new object[2]
        {
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeys"),
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeyItemNames")
        }, typeof(MonoBehaviour));
        this.DeactivateShop();
    }

    /// <summary>
    /// FlushTexts(0) refreshes the inventory labels as the panel opens. Clearing inGameControls
    /// stops Update's minimap, movement and hotkey handling while the inventory is open.
    /// </summary>
    public virtual void ActivateInventory()
    {
        this.inventory.SetActive(true);
        this.inventoryText.SetActive(true);
        UnityRuntimeServices.Invoke(this.inventoryFunctions, "FlushTexts", new object[1]
        {
        0
        }, typeof(MonoBehaviour));
        RuntimeServices.SetProperty(this.popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(this.popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
        this.wallet.SetActive(true);
        this.walletText.SetActive(true);
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", false);
        this.StartCoroutine(this.JiggleObject(this.inventory));
        // Raises the hotbar number labels while the inventory is open; DeactivateInventory and
        // DeactivateBoth lower them again.
        UnityRuntimeServices.Invoke(this.hotbarGraphics, "PopUpNumbers", new object[2]
        {
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeys"),
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeyItemNames")
        }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Closes only the character sheet and its level-up panel and returns control to the game; the
    /// inventory and shop are left as they are.
    /// </summary>
    public virtual void DeactivateCharsheet()
    {
        this.charsheet.SetActive(false);
        this.charsheetText.SetActive(false);
        UnityRuntimeServices.Invoke(this.characterData, "SetLvlUpPanelActive", new object[1]
        {
        false
        }, typeof(MonoBehaviour));
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", true);
        RuntimeServices.SetProperty(this.popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(this.popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
    }

    public virtual void ActivateCharsheet()
    {
        this.charsheet.SetActive(true);
        this.charsheetText.SetActive(true);
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", false);
        // The XP graphics and sheet text are rebuilt on every opening, so the sheet reflects the
        // character's current values.
        UnityRuntimeServices.Invoke(this.characterData, "UpdateXPGraphics", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.characterData, "UpdateCharsheet", new object[0], typeof(MonoBehaviour));
        // The level-up panel is shown and reset only while attributePoints is nonzero; with 0
        // points it is forced hidden.
        if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "attributePoints"), 0))
        {
            UnityRuntimeServices.Invoke(this.characterData, "SetLvlUpPanelActive", new object[1]
            {
            true
            }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(this.lvlUpPanelScript, "Reset", new object[0], typeof(MonoBehaviour));
        }
        else
        {
            UnityRuntimeServices.Invoke(this.characterData, "SetLvlUpPanelActive", new object[1]
            {
            false
            }, typeof(MonoBehaviour));
        }
        this.StartCoroutine(this.JiggleObject(this.charsheet));
        this.DeactivateShop();
    }

    /// <summary>
    /// Shows the item hatch with exactly one front: all fronts are hidden, then the one at the
    /// active floor's typeIndex is shown. typeIndex must be a valid index into
    /// itemHatchFrontByDungeonType, or the array access throws.
    /// </summary>
    public virtual void ActivateItemHatch()
    {
        this.StartCoroutine(this.JiggleObject(this.itemHatchBase));
        this.itemHatchBase.SetActive(true);
        for (int i = 0; i < this.itemHatchFrontByDungeonType.Length; i++)
        {
            this.itemHatchFrontByDungeonType[i].SetActive(false);
        }
        this.itemHatchFrontByDungeonType[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.globalGameControls, "worldFunctions"), "activeFloor"), "typeIndex"))].SetActive(true);
    }

    public virtual void DeactivateItemHatch()
    {
        this.itemHatchBase.SetActive(false);
    }

    /// <summary>
    /// ClearSheet runs before hiding, so the crafting sheet is empty the next time it opens.
    /// </summary>
    public virtual void DeactivateCraftingSheet()
    {
        UnityRuntimeServices.Invoke(this.crafting, "ClearSheet", new object[0], typeof(MonoBehaviour));
        this.craftingSheet.SetActive(false);
        this.craftingSheetText.SetActive(false);
    }

    public virtual void ActivateCraftingSheet()
    {
        this.craftingSheet.SetActive(true);
        this.craftingSheetText.SetActive(true);
        // Cleared again on opening, so the sheet starts empty whichever path closed it.
        UnityRuntimeServices.Invoke(this.crafting, "ClearSheet", new object[0], typeof(MonoBehaviour));
        this.StartCoroutine(this.JiggleObject(this.craftingSheet));
        this.DeactivateShop();
    }

    /// <summary>
    /// Full close of the character sheet and inventory. It hides the panels, the level-up panel,
    /// the tiny skillbook, the quest box, mouse scrolls, hotbar labels and the shop, then resets
    /// arm states. It sets inGameControls true but leaves mouse look alone; the callers in Update
    /// switch that separately.
    /// </summary>
    public virtual void DeactivateBoth()
    {
        UnityRuntimeServices.Invoke(this.globalGameControls, "BreakHint", new object[1]
        {
        (object)HintBreak.CloseInv
        }, typeof(MonoBehaviour));
        this.charsheet.SetActive(false);
        this.charsheetText.SetActive(false);
        UnityRuntimeServices.Invoke(this.characterData, "SetLvlUpPanelActive", new object[1]
        {
        false
        }, typeof(MonoBehaviour));
        // The level-up script receives characterData before Reset. Initiate reaches this line
        // through DeactivateBoth, so later Reset calls from the sheet-opening methods find the
        // reference set.
        RuntimeServices.SetProperty(this.lvlUpPanelScript, "characterData", this.characterData);
        UnityRuntimeServices.Invoke(this.lvlUpPanelScript, "Reset", new object[0], typeof(MonoBehaviour));
        this.inventory.SetActive(false);
        this.inventoryText.SetActive(false);
        this.wallet.SetActive(false);
        this.walletText.SetActive(false);
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", true);
        UnityRuntimeServices.Invoke(this.characterData, "SetTinySkillbookActive", new object[1]
        {
        false
        }, typeof(MonoBehaviour));
        this.DeactivateQuestInInventory();
        RuntimeServices.SetProperty(this.popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(this.popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.hotbarGraphics, "PopDownNumbers", new object[2]
        {
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeys"),
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeyItemNames")
        }, typeof(MonoBehaviour));
        this.DeactivateShop();
        // ArmMove.ResetStates also runs after every skillbook change.
        UnityRuntimeServices.Invoke(this.armMove, "ResetStates", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// Opens the character sheet and inventory together, with the quest box, tiny skillbook and
    /// hotbar labels, and closes the skillbook, crafting sheet and item hatch. Any quest popup is
    /// hidden; its ShowPopUp coroutine then ends and starts the next queued popup, if any.
    /// </summary>
    public virtual void ActivateBoth()
    {
        // The skillbook is closed first because DeactivateSkillbook sets inGameControls true, and
        // this method then sets it false.
        if (this.skillbook.activeInHierarchy)
        {
            this.DeactivateSkillbook();
        }
        this.charsheet.SetActive(true);
        this.charsheetText.SetActive(true);
        this.inventory.SetActive(true);
        this.inventoryText.SetActive(true);
        UnityRuntimeServices.Invoke(this.inventoryFunctions, "FlushTexts", new object[1]
        {
        0
        }, typeof(MonoBehaviour));
        this.wallet.SetActive(true);
        this.walletText.SetActive(true);
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", false);
        UnityRuntimeServices.Invoke(this.characterData, "UpdateXPGraphics", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.characterData, "UpdateCharsheet", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.characterData, "SetTinySkillbookActive", new object[1]
        {
        true
        }, typeof(MonoBehaviour));
        // ActivateQuestInInventory does nothing when there is no current quest.
        this.ActivateQuestInInventory();
        this.HideQuestPopUp();
        // The same attributePoints rule as ActivateCharsheet decides whether the level-up panel
        // appears.
        if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "attributePoints"), 0))
        {
            UnityRuntimeServices.Invoke(this.characterData, "SetLvlUpPanelActive", new object[1]
            {
            true
            }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(this.lvlUpPanelScript, "Reset", new object[0], typeof(MonoBehaviour));
        }
        else
        {
            UnityRuntimeServices.Invoke(this.characterData, "SetLvlUpPanelActive", new object[1]
            {
            false
            }, typeof(MonoBehaviour));
        }
        RuntimeServices.SetProperty(this.popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(this.popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
        if (this.craftingSheet.activeInHierarchy)
        {
            this.DeactivateCraftingSheet();
        }
        this.DeactivateItemHatch();
        if (this.skillbook.activeInHierarchy)
        {
            this.DeactivateSkillbook();
        }
        this.StartCoroutine(this.JiggleObject(this.charsheet));
        this.StartCoroutine(this.JiggleObject(this.inventory));
        UnityRuntimeServices.Invoke(this.hotbarGraphics, "PopUpNumbers", new object[2]
        {
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeys"),
        UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeyItemNames")
        }, typeof(MonoBehaviour));
        // BreakHint and AddHint take numeric hint identifiers. The two AddHint calls run only when
        // hintsSeen[2] is set for the active character.
        UnityRuntimeServices.Invoke(this.globalGameControls, "BreakHint", new object[1]
        {
        4
        }, typeof(MonoBehaviour));
        if (RuntimeServices.ToBool(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "hintsSeen", new object[1]
        {
        2
        })))
        {
            UnityRuntimeServices.Invoke(this.globalGameControls, "AddHint", new object[1]
            {
            3
            }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(this.globalGameControls, "AddHint", new object[1]
            {
            12
            }, typeof(MonoBehaviour));
        }
        UnityRuntimeServices.Invoke(this.armMove, "ResetStates", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// Opens the skillbook with the HUD skill bar and refreshes its icon grid and page. It does not
    /// close other panels; Update and the click handler close them first.
    /// </summary>
    public virtual void ActivateSkillbook()
    {
        this.skillbook.SetActive(true);
        this.skillbookText.SetActive(true);
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", false);
        this.hudSkillsOnly.SetActive(true);
        UnityRuntimeServices.Invoke(this.skillButtonHandler, "UpdateSkillIconGrid", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.skillButtonHandler, "UpdateSkillbook", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.globalGameControls, "BreakHint", new object[1]
        {
        5
        }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.characterData, "SetTinyCharsheetActive", new object[1]
        {
        true
        }, typeof(MonoBehaviour));
        this.StartCoroutine(this.JiggleObject(this.skillbook));
        UnityRuntimeServices.Invoke(this.armMove, "ResetStates", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// Resets the skillbook's circle position and clears scrolling before hiding it, so it reopens
    /// in its reset state. inGameControls returns to true even if other panels are still open;
    /// ActivateBoth and ActivateShop set it false again afterwards.
    /// </summary>
    public virtual void DeactivateSkillbook()
    {
        UnityRuntimeServices.Invoke(this.skillButtonHandler, "ResetCirclePos", new object[0], typeof(MonoBehaviour));
        RuntimeServices.SetProperty(this.skillButtonHandler, "scrolling", false);
        UnityRuntimeServices.Invoke(this.skillButtonHandler, "UpdateSkillbook", new object[0], typeof(MonoBehaviour));
        this.skillbook.SetActive(false);
        this.skillbookText.SetActive(false);
        this.hudSkillsOnly.SetActive(false);
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", true);
        UnityRuntimeServices.Invoke(this.characterData, "SetTinyCharsheetActive", new object[1]
        {
        false
        }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.armMove, "ResetStates", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// Opens a shop. It plays the greeting and sets up the active floor's shop while that floor's
    /// shopInitialized is false. It closes the skillbook and character sheet and opens the
    /// inventory beside the shop. ActivateInventory runs after the two Deactivate calls, so
    /// inGameControls ends false.
    /// </summary>
    public virtual void ActivateShop()
    {
        UnityRuntimeServices.Invoke(this.inventoryFunctions, "PlaySoundShopGreet", new object[0], typeof(MonoBehaviour));
        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.globalGameControls, "worldFunctions"), "activeFloor"), "shopInitialized")))
        {
            UnityRuntimeServices.Invoke(this.inventoryFunctions, "InitializeShop", new object[0], typeof(MonoBehaviour));
        }
        this.DeactivateSkillbook();
        this.DeactivateCharsheet();
        this.ActivateInventory();
        this.shop.SetActive(true);
        this.StartCoroutine(this.JiggleObject(this.shop));
    }

    /// <summary>
    /// The goodbye sound plays only when the shop was visible, so the many close paths that call
    /// this stay silent otherwise.
    /// </summary>
    public virtual void DeactivateShop()
    {
        if (this.shop.activeInHierarchy)
        {
            UnityRuntimeServices.Invoke(this.inventoryFunctions, "PlaySoundShopGoodbye", new object[0], typeof(MonoBehaviour));
        }
        this.shop.SetActive(false);
    }

    /// <summary>
    /// Closes every panel, but does not touch the pause menu or mouse look; Update's Escape path
    /// re-enables mouse look after calling it.
    /// </summary>
    public virtual void DeactivateAll()
    {
        this.DeactivateBoth();
        this.DeactivateSkillbook();
        this.DeactivateCraftingSheet();
        this.DeactivateItemHatch();
        this.DeactivateShop();
    }

    /// <summary>
    /// ActivateBoth closes the skillbook and crafting sheet if they are open, so the two calls
    /// after it are what leave all three panels open.
    /// </summary>
    public virtual void ActivateAll()
    {
        this.ActivateBoth();
        this.ActivateSkillbook();
        this.ActivateCraftingSheet();
    }

    /// <summary>
    /// Passes the two arrays straight to HotbarGraphics.SetOccupiedNumbersUp; their lengths are not
    /// checked here.
    /// </summary>
    public virtual void LoadHotkeyPositions(int[] hotkeyItems, string[] hotkeyItemNames)
    {
        UnityRuntimeServices.Invoke(this.hotbarGraphics, "SetOccupiedNumbersUp", new object[2]
        {
        hotkeyItems,
        hotkeyItemNames
        }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Scales gO's x and y by jiggleCurveX and jiggleCurveY, sampled at timer / jiggleTime, then
    /// restores the original scale. Overlapping jiggles on the same object share one stored
    /// original, so a second call mid-animation does not adopt the stretched scale.
    /// </summary>
    public virtual IEnumerator JiggleObject(GameObject gO)
    {
        Vector3 originalScale = gO.transform.localScale;
        // If another jiggle on this object is still running, its stored scale replaces the
        // current, possibly stretched, one.
        if (this.jiggleOriginalScales.ContainsKey(gO))
        {
            originalScale = (Vector3)this.jiggleOriginalScales[gO];
        }
        this.jiggleOriginalScales[gO] = originalScale;
        // Counts concurrent jiggles per object. Two starts give a count of 2; the first to finish
        // restores the scale and drops the count to 1, and the second drops it to 0 and removes
        // both entries.
        this.jiggleCounts[gO] = (this.jiggleCounts.ContainsKey(gO) ? (int)this.jiggleCounts[gO] : 0) + 1;
        float timer = 0f;
        timer = 0f;
        while (timer < this.jiggleTime)
        {
            float jiggledX = default(float);
            // Curve values multiply the original scale, so a curve value of 1.2 on an x scale of 2
            // gives 2.4.
            jiggledX = (float)(originalScale.x * this.jiggleCurveX.Evaluate(timer / this.jiggleTime));
            Vector3 scaleForX = default(Vector3);
            scaleForX = gO.transform.localScale;
            scaleForX.x = jiggledX;
            gO.transform.localScale = scaleForX;
            float jiggledY = default(float);
            jiggledY = (float)(originalScale.y * this.jiggleCurveY.Evaluate(timer / this.jiggleTime));
            Vector3 scaleForY = default(Vector3);
            scaleForY = gO.transform.localScale;
            scaleForY.y = jiggledY;
            gO.transform.localScale = scaleForY;
            // Time advances by Time.deltaTime after each end-of-frame wait, so the loop lasts
            // about jiggleTime seconds whatever the frame rate.
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
        }
        // The exact original is restored, because the last curve sample is taken before timer
        // reaches jiggleTime.
        gO.transform.localScale = originalScale;
        this.jiggleCounts[gO] = (int)this.jiggleCounts[gO] - 1;
        if ((int)this.jiggleCounts[gO] <= 0)
        {
            this.jiggleCounts.Remove(gO);
            this.jiggleOriginalScales.Remove(gO);
        }
    }

    /// <summary>
    /// Animates gO's y scale by popUpCurve over popUpTime, then sets the y scale to 0, leaving the
    /// object flat. This method does not restore it; RaisePauseMenu rewrites the chains' y scale
    /// before they are shown again.
    /// </summary>
    public virtual IEnumerator VerticalPopOut(GameObject gO)
    {
        Vector3 originalScale = gO.transform.localScale;
        float timer = 0f;
        timer = 0f;
        while (timer < this.popUpTime)
        {
            float poppedY = default(float);
            poppedY = (float)(originalScale.y * this.popUpCurve.Evaluate(timer / this.popUpTime));
            Vector3 scale = default(Vector3);
            scale = gO.transform.localScale;
            scale.y = poppedY;
            gO.transform.localScale = scale;
            yield return new WaitForEndOfFrame();
            timer += Time.deltaTime;
        }
        int endY = default(int);
        endY = 0;
        Vector3 endScale = default(Vector3);
        endScale = gO.transform.localScale;
        // The y scale ends at 0 whatever the curve's last sample was.
        endScale.y = endY;
        gO.transform.localScale = endScale;
    }

    /// <summary>
    /// Slides the pause menu up over raisePMSteps fixed updates while the black bars slide in and
    /// the chains jiggle. It does nothing while the active character has 0 or fewer hit points.
    /// pauseMenuRaised is set before the animation, so Update treats the menu as raised from the
    /// first frame.
    /// </summary>
    public virtual IEnumerator RaisePauseMenu()
    {
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "hP"), 0)))
        {
            yield break;
        }
        this.pauseMenu.SetActive(true);
        float leftChainScaleY = default(float);
        // chainsOriginalScaleX goes into the y scale of both chains, undoing the flattening that
        // VerticalPopOut left when the menu was last lowered.
        leftChainScaleY = this.chainsOriginalScaleX;
        Vector3 leftChainScale = default(Vector3);
        leftChainScale = this.leftPMChain.transform.localScale;
        leftChainScale.y = leftChainScaleY;
        this.leftPMChain.transform.localScale = leftChainScale;
        float rightChainScaleY = default(float);
        rightChainScaleY = this.chainsOriginalScaleX;
        Vector3 rightChainScale = default(Vector3);
        rightChainScale = this.rightPMChain.transform.localScale;
        rightChainScale.y = rightChainScaleY;
        this.rightPMChain.transform.localScale = rightChainScale;
        this.StartCoroutine(this.JiggleObject(this.leftPMChain));
        this.StartCoroutine(this.JiggleObject(this.rightPMChain));
        ((Component)this.pauseMenuText).gameObject.SetActive(true);
        this.pauseMenuRaised = true;
        // Menu mode: mouse look is turned off, the cursor is shown and in-game controls are
        // suspended.
        this.DisableMouseLook();
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", false);
        RuntimeServices.SetProperty(this.popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(this.popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
        this.leftBlackBar.SetActive(true);
        this.rightBlackBar.SetActive(true);
        // Both bars start at their out positions, so the slide begins off to the sides.
        float leftBarStartX = default(float);
        leftBarStartX = this.leftBlackBarOutX;
        Vector3 leftBarStartPosition = default(Vector3);
        leftBarStartPosition = this.leftBlackBar.transform.localPosition;
        leftBarStartPosition.x = leftBarStartX;
        this.leftBlackBar.transform.localPosition = leftBarStartPosition;
        float rightBarStartX = default(float);
        rightBarStartX = this.rightBlackBarOutX;
        Vector3 rightBarStartPosition = default(Vector3);
        rightBarStartPosition = this.rightBlackBar.transform.localPosition;
        rightBarStartPosition.x = rightBarStartX;
        this.rightBlackBar.transform.localPosition = rightBarStartPosition;
        object menuChains = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds"), "menuChains");
        if (!(menuChains is AudioClip))
        {
            menuChains = RuntimeServices.Coerce(menuChains, typeof(AudioClip));
        }
        Camera.main.gameObject.audio.PlayOneShot((AudioClip)menuChains);
        float amount = default(float);
        amount = 0f;
        // stepSize * i / pauseMenuDownY reduces to i / raisePMSteps, so with 20 steps the curves
        // are sampled at 0, 0.05, up to 0.95. With pauseMenuDownY at -180.6138, stepSize is about
        // -9.03, and step 10 samples 0.5.
        float stepSize = this.pauseMenuDownY / (float)this.raisePMSteps;
        int i = default(int);
        i = 0;
        while (i < this.raisePMSteps)
        {
            amount = this.pauseMenuRaisingCurve.Evaluate(stepSize * (float)i / this.pauseMenuDownY);
            float menuY = default(float);
            // Menu y is amount times pauseMenuDownY, so amount 1 is the hidden position and amount
            // 0 the final y of 0.
            menuY = amount * this.pauseMenuDownY;
            Vector3 menuPosition = default(Vector3);
            menuPosition = this.pauseMenu.transform.localPosition;
            menuPosition.y = menuY;
            this.pauseMenu.transform.localPosition = menuPosition;
            float textY = default(float);
            // The text moves the other way: amount 0 puts it at pauseMenuTextUpY and amount 1 at
            // pauseMenuTextDownY.
            textY = this.pauseMenuTextDownY + (1f - amount) * (this.pauseMenuTextUpY - this.pauseMenuTextDownY);
            Vector3 textPosition = default(Vector3);
            textPosition = this.pauseMenuText.localPosition;
            textPosition.y = textY;
            this.pauseMenuText.localPosition = textPosition;
            // The bars use their own curve; bar x runs from the in position at amount 0 to the out
            // position at amount 1.
            amount = this.blackBarCurve.Evaluate(stepSize * (float)i / this.pauseMenuDownY);
            float leftBarX = default(float);
            leftBarX = this.leftBlackBarInX + amount * (this.leftBlackBarOutX - this.leftBlackBarInX);
            Vector3 leftBarPosition = default(Vector3);
            leftBarPosition = this.leftBlackBar.transform.localPosition;
            leftBarPosition.x = leftBarX;
            this.leftBlackBar.transform.localPosition = leftBarPosition;
            float rightBarX = default(float);
            rightBarX = this.rightBlackBarInX + amount * (this.rightBlackBarOutX - this.rightBlackBarInX);
            Vector3 rightBarPosition = default(Vector3);
            rightBarPosition = this.rightBlackBar.transform.localPosition;
            rightBarPosition.x = rightBarX;
            this.rightBlackBar.transform.localPosition = rightBarPosition;
            // Each step waits for a fixed update, so the animation lasts raisePMSteps physics
            // steps rather than a set number of seconds.
            yield return new WaitForFixedUpdate();
            i++;
        }
        // The loop never samples 1.0, so the final positions are set explicitly: bars in, menu at
        // y 0 and text up.
        float leftBarEndX = default(float);
        leftBarEndX = this.leftBlackBarInX;
        Vector3 leftBarEndPosition = default(Vector3);
        leftBarEndPosition = this.leftBlackBar.transform.localPosition;
        leftBarEndPosition.x = leftBarEndX;
        this.leftBlackBar.transform.localPosition = leftBarEndPosition;
        float rightBarEndX = default(float);
        rightBarEndX = this.rightBlackBarInX;
        Vector3 rightBarEndPosition = default(Vector3);
        rightBarEndPosition = this.rightBlackBar.transform.localPosition;
        rightBarEndPosition.x = rightBarEndX;
        this.rightBlackBar.transform.localPosition = rightBarEndPosition;
        int menuEndY = default(int);
        menuEndY = 0;
        Vector3 menuEndPosition = default(Vector3);
        menuEndPosition = this.pauseMenu.transform.localPosition;
        menuEndPosition.y = menuEndY;
        this.pauseMenu.transform.localPosition = menuEndPosition;
        float textEndY = default(float);
        textEndY = this.pauseMenuTextUpY;
        Vector3 textEndPosition = default(Vector3);
        textEndPosition = this.pauseMenuText.localPosition;
        textEndPosition.y = textEndY;
        this.pauseMenuText.localPosition = textEndPosition;
        // Hit points are checked again after the animation; if they have dropped to 0 or below
        // meanwhile, the menu is lowered at once without sound.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "hP"), 0)))
        {
            this.StartCoroutine(this.LowerPauseMenu(true));
        }
    }

    /// <summary>
    /// Reverses RaisePauseMenu. It returns control and mouse look at once, then runs the same
    /// curves with i counting down from raisePMSteps to 1. At the end it hides the menu, text and
    /// bars and leaves them at their lowered positions. noSound skips the chain sound, as in
    /// Initiate.
    /// </summary>
    public virtual IEnumerator LowerPauseMenu(bool noSound)
    {
        // Cleared before the animation, so Update accepts the panel keys again while the menu is
        // still sliding away.
        this.pauseMenuRaised = false;
        this.EnableMouseLook();
        RuntimeServices.SetProperty(this.globalGameControls, "inGameControls", true);
        RuntimeServices.SetProperty(this.popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(this.popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
        // Both bars start from the in position that the raise left them in.
        float leftBarStartX = default(float);
        leftBarStartX = this.leftBlackBarInX;
        Vector3 leftBarStartPosition = default(Vector3);
        leftBarStartPosition = this.leftBlackBar.transform.localPosition;
        leftBarStartPosition.x = leftBarStartX;
        this.leftBlackBar.transform.localPosition = leftBarStartPosition;
        float rightBarStartX = default(float);
        rightBarStartX = this.rightBlackBarInX;
        Vector3 rightBarStartPosition = default(Vector3);
        rightBarStartPosition = this.rightBlackBar.transform.localPosition;
        rightBarStartPosition.x = rightBarStartX;
        this.rightBlackBar.transform.localPosition = rightBarStartPosition;
        if (!noSound)
        {
            object menuChains = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds"), "menuChains");
            if (!(menuChains is AudioClip))
            {
                menuChains = RuntimeServices.Coerce(menuChains, typeof(AudioClip));
            }
            Camera.main.gameObject.audio.PlayOneShot((AudioClip)menuChains);
        }
        float stepSize = this.pauseMenuDownY / (float)this.raisePMSteps;
        bool popping = false;
        float amount = default(float);
        amount = 0f;
        int i = default(int);
        // Samples run from 20/20 = 1.0 down to 1/20 = 0.05, mirroring the raise.
        i = this.raisePMSteps;
        while (i > 0)
        {
            amount = this.pauseMenuRaisingCurve.Evaluate(stepSize * (float)i / this.pauseMenuDownY);
            float menuY = default(float);
            menuY = amount * this.pauseMenuDownY;
            Vector3 menuPosition = default(Vector3);
            menuPosition = this.pauseMenu.transform.localPosition;
            menuPosition.y = menuY;
            this.pauseMenu.transform.localPosition = menuPosition;
            float textY = default(float);
            textY = this.pauseMenuTextDownY + (1f - amount) * (this.pauseMenuTextUpY - this.pauseMenuTextDownY);
            Vector3 textPosition = default(Vector3);
            textPosition = this.pauseMenuText.localPosition;
            textPosition.y = textY;
            this.pauseMenuText.localPosition = textPosition;
            amount = this.blackBarCurve.Evaluate(stepSize * (float)i / this.pauseMenuDownY);
            float leftBarX = default(float);
            leftBarX = this.leftBlackBarInX + amount * (this.leftBlackBarOutX - this.leftBlackBarInX);
            Vector3 leftBarPosition = default(Vector3);
            leftBarPosition = this.leftBlackBar.transform.localPosition;
            leftBarPosition.x = leftBarX;
            this.leftBlackBar.transform.localPosition = leftBarPosition;
            float rightBarX = default(float);
            rightBarX = this.rightBlackBarInX + amount * (this.rightBlackBarOutX - this.rightBlackBarInX);
            Vector3 rightBarPosition = default(Vector3);
            rightBarPosition = this.rightBlackBar.transform.localPosition;
            rightBarPosition.x = rightBarX;
            this.rightBlackBar.transform.localPosition = rightBarPosition;
            // The chains collapse once, on the first step where i / raisePMSteps falls below
            // chainsPopOutPoint. With 20 steps and 0.7, i 14 gives exactly 0.7 and no pop; i 13
            // gives 0.65 and starts VerticalPopOut on both chains.
            if (!popping && !(UnityBuiltins.parseFloat(i) / UnityBuiltins.parseFloat(this.raisePMSteps) >= this.chainsPopOutPoint))
            {
                this.StartCoroutine(this.VerticalPopOut(this.leftPMChain));
                this.StartCoroutine(this.VerticalPopOut(this.rightPMChain));
                popping = true;
            }
            yield return new WaitForFixedUpdate();
            i--;
        }
        // After the loop everything is left in the lowered state: the same positions
        // DisablePauseMenu sets.
        this.leftBlackBar.SetActive(false);
        this.rightBlackBar.SetActive(false);
        float leftBarEndX = default(float);
        leftBarEndX = this.leftBlackBarOutX;
        Vector3 leftBarEndPosition = default(Vector3);
        leftBarEndPosition = this.leftBlackBar.transform.localPosition;
        leftBarEndPosition.x = leftBarEndX;
        this.leftBlackBar.transform.localPosition = leftBarEndPosition;
        float rightBarEndX = default(float);
        rightBarEndX = this.rightBlackBarOutX;
        Vector3 rightBarEndPosition = default(Vector3);
        rightBarEndPosition = this.rightBlackBar.transform.localPosition;
        rightBarEndPosition.x = rightBarEndX;
        this.rightBlackBar.transform.localPosition = rightBarEndPosition;
        this.pauseMenu.SetActive(false);
        ((Component)this.pauseMenuText).gameObject.SetActive(false);
        float menuEndY = default(float);
        menuEndY = this.pauseMenuDownY;
        Vector3 menuEndPosition = default(Vector3);
        menuEndPosition = this.pauseMenu.transform.localPosition;
        menuEndPosition.y = menuEndY;
        this.pauseMenu.transform.localPosition = menuEndPosition;
        float textEndY = default(float);
        textEndY = this.pauseMenuTextDownY;
        Vector3 textEndPosition = default(Vector3);
        textEndPosition = this.pauseMenuText.localPosition;
        textEndPosition.y = textEndY;
        this.pauseMenuText.localPosition = textEndPosition;
    }

    /// <summary>
    /// Jumps straight to LowerPauseMenu's end state, with no animation or sound. Unlike
    /// LowerPauseMenu, it does not turn mouse look on or set inGameControls.
    /// </summary>
    public virtual void DisablePauseMenu()
    {
        this.pauseMenuRaised = false;
        RuntimeServices.SetProperty(this.popUpScroll, "attachedToMouse", false);
        UnityRuntimeServices.Invoke(this.popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
        this.leftBlackBar.SetActive(false);
        this.rightBlackBar.SetActive(false);
        float leftBarX = default(float);
        leftBarX = this.leftBlackBarOutX;
        Vector3 leftBarPosition = default(Vector3);
        leftBarPosition = this.leftBlackBar.transform.localPosition;
        leftBarPosition.x = leftBarX;
        this.leftBlackBar.transform.localPosition = leftBarPosition;
        float rightBarX = default(float);
        rightBarX = this.rightBlackBarOutX;
        Vector3 rightBarPosition = default(Vector3);
        rightBarPosition = this.rightBlackBar.transform.localPosition;
        rightBarPosition.x = rightBarX;
        this.rightBlackBar.transform.localPosition = rightBarPosition;
        this.pauseMenu.SetActive(false);
        ((Component)this.pauseMenuText).gameObject.SetActive(false);
        float menuY = default(float);
        menuY = this.pauseMenuDownY;
        Vector3 menuPosition = default(Vector3);
        menuPosition = this.pauseMenu.transform.localPosition;
        menuPosition.y = menuY;
        this.pauseMenu.transform.localPosition = menuPosition;
        float textY = default(float);
        textY = this.pauseMenuTextDownY;
        Vector3 textPosition = default(Vector3);
        textPosition = this.pauseMenuText.localPosition;
        textPosition.y = textY;
        this.pauseMenuText.localPosition = textPosition;
    }

    /// <summary>
    /// Locks onto whatever the main camera faces within lockOnRange units, but only if the hit
    /// object is on layer 16 or 13. While locked, mouselook1's horizontal sensitivity is 0, and an
    /// arrow marker sits lockOnArrowAltitude units above the target.
    /// </summary>
    public virtual void LockOnAim()
    {
        if (Physics.Raycast(((Component)Camera.main).transform.position, ((Component)Camera.main).transform.forward, out this.lockOnHit, (float)this.lockOnRange))
        {
            if (((Component)this.lockOnHit.collider).gameObject.layer == 16 || ((Component)this.lockOnHit.collider).gameObject.layer == 13)
            {
                lockOnTarget = this.lockOnHit.transform;
                lockedOn = true;
                // The current sensitivity is saved for LockOff to restore.
                this.originalSensitivity = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.mouselook1, "sensitivityX"));
                RuntimeServices.SetProperty(this.mouselook1, "sensitivityX", 0);
                this.lockOnArrow = (GameObject)UnityEngine.Object.Instantiate(this.lockOnArrowPrefab, lockOnTarget.position + Vector3.up * this.lockOnArrowAltitude, lockOnTarget.rotation);
                // Parenting makes the arrow follow the target, and it is destroyed along with the
                // target.
                this.lockOnArrow.transform.parent = lockOnTarget;
            }
        }
    }

    /// <summary>
    /// Destroys the arrow and restores the saved sensitivity. Only lockedOn is cleared, and
    /// lockedOn is what Update's speed selection reads; lockOnTarget stays set.
    /// </summary>
    public virtual void LockOff()
    {
        UnityEngine.Object.Destroy(this.lockOnArrow);
        lockedOn = false;
        RuntimeServices.SetProperty(this.mouselook1, "sensitivityX", (float)this.originalSensitivity);
    }

    /// <summary>
    /// Plays the hit effect at most once per smack, because the banged flag, cleared at the start
    /// of each SackSmack, blocks any later call. The clip is the entry of
    /// sounds.sackSmackBangByEncumberance at the bracket index.
    /// </summary>
    public virtual void DoSackSmackBang(int encumberanceBracket, float encumberance)
    {
        if (this.banged)
        {
            return;
        }
        this.banged = true;
        this.sackSmackBangAnimat.SetTrigger("bang");
        object bangClip = RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds"), "sackSmackBangByEncumberance", new object[1]
        {
        encumberanceBracket
        });
        if (!(bangClip is AudioClip))
        {
            bangClip = RuntimeServices.Coerce(bangClip, typeof(AudioClip));
        }
        AudioClip ac = (AudioClip)bangClip;
        // The shared audio source is stopped before its pitch is changed and the bang played.
        UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.globalGameControls, "sackSmackAudioSource"), "Stop", new object[0], typeof(MonoBehaviour));
        float pitchByEncumberance = default(float);
        // Pitch falls across each third of encumbrance, because Repeat gives the position inside
        // the current third. For 0.5 that is 0.1667 / 0.3333 = 0.5, so the pitch is 0.85 + 0.5 ×
        // 0.3 = 1.0. The start of a third gives 1.15, and its end approaches 0.85.
        pitchByEncumberance = 0.85f + ((1f - Mathf.Repeat(encumberance, 0.3333f) / 0.3333f) * 0.3f);
        object sackSmackAudioSource = UnityRuntimeServices.GetProperty(this.globalGameControls, "sackSmackAudioSource");
        RuntimeServices.SetProperty(sackSmackAudioSource, "pitch", pitchByEncumberance);
        // PropagateValueTypeChanges stores the edited object back into the member it was read
        // from.
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
        {
        new UnityRuntimeServices.MemberValueTypeChange(this.globalGameControls, "sackSmackAudioSource", sackSmackAudioSource)
        });
        UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.globalGameControls, "sackSmackAudioSource"), "PlayOneShot", new object[1]
        {
        ac
        }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Runs one sack smack when characterData.CanSackSmack allows it and the arm is not parrying,
    /// targeting or swinging. It sets noAttack for sackSmackDuration seconds and plays a swing. It
    /// picks the sack texture and bang sound by encumbrance. From sackColliderInset seconds on, it
    /// checks a sphere around sackSmackTransform and hits each enemy id at most once.
    /// </summary>
    public virtual IEnumerator SackSmack()
    {
        if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(this.characterData, "CanSackSmack", new object[0], typeof(MonoBehaviour))) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "parrying")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "targeting")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "swinging")))
        {
            // Encumbrance is refreshed before inventorySlotsInUse is read below.
            UnityRuntimeServices.Invoke(this.characterData, "SetInventoryEncumbrance", new object[0], typeof(MonoBehaviour));
            // noAttack also stops Update from starting another smack until this one ends.
            RuntimeServices.SetProperty(this.globalGameControls, "noAttack", true);
            UnityRuntimeServices.Invoke(this.globalGameControls, "BreakHint", new object[1]
            {
            (object)HintBreak.SackSmack
            }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(this.camerasway, "SackSmackJerk", new object[1]
            {
            this.sackSmackDuration
            }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(this.armSway, "ShyAway", new object[1]
            {
            this.sackSmackDuration
            }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(this.characterData, "SetSackSmackCooldown", new object[0], typeof(MonoBehaviour));
            this.PlaySoundSackSmack();
            // Clears any bang trigger left over from the previous smack and re-arms
            // DoSackSmackBang.
            this.sackSmackBangAnimat.ResetTrigger("bang");
            this.banged = false;
            // Stop and Clear remove old particles, so exactly one new particle is emitted.
            this.sackPS.Stop();
            this.sackPS.Clear();
            this.sackPS.Emit(1);
            int encumberanceBracket = default(int);
            encumberanceBracket = 0;
            float encumberance = default(float);
            // Fraction of inventory slots in use, computed in floats: 10 of 30 slots gives 0.333…,
            // which is not below 0.3333 and so falls in bracket 1.
            encumberance = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseFloat", new object[1]
            {
            UnityRuntimeServices.GetProperty(this.characterData, "inventorySlotsInUse")
            }, typeof(MonoBehaviour)), UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseFloat", new object[1]
            {
            UnityRuntimeServices.GetProperty(this.globalGameControls, "inventorySlotAmount")
            }, typeof(MonoBehaviour))));
            // Brackets: below 0.3333 is empty (0), below 0.6666 is half (1), and anything else is
            // full (2). 15 of 30 gives 0.5 and bracket 1; 20 of 30 gives 0.667 and bracket 2.
            if (!(encumberance >= 0.3333f))
            {
                encumberanceBracket = 0;
                this.sackGO.renderer.material.mainTexture = this.sackTexEmpty;
            }
            else if (!(encumberance >= 0.6666f))
            {
                encumberanceBracket = 1;
                this.sackGO.renderer.material.mainTexture = this.sackTexHalf;
            }
            else
            {
                encumberanceBracket = 2;
                this.sackGO.renderer.material.mainTexture = this.sackTexFull;
            }
            float sackSmackDurationElapsed = default(float);
            sackSmackDurationElapsed = 0f;
            bool passedColliderDuration = default(bool);
            passedColliderDuration = false;
            UnityScript.Lang.Array sackRedListIDs = default(UnityScript.Lang.Array);
            // Ids of enemies already hit during this smack; a new list is made for every smack.
            sackRedListIDs = new UnityScript.Lang.Array();
            Collider[] hitColliders = default(Collider[]);
            hitColliders = null;
            bool ignoreThisEnemy = default(bool);
            ignoreThisEnemy = false;
            Component enemyCollider = default(Component);
            enemyCollider = null;
            int enemyUIDToAdd = default(int);
            enemyUIDToAdd = 0;
            int j = default(int);
            for (sackSmackDurationElapsed = 0f; sackSmackDurationElapsed <= this.sackSmackDuration; sackSmackDurationElapsed += Time.deltaTime)
            {
                if (!passedColliderDuration)
                {
                    if (!(sackSmackDurationElapsed < this.sackColliderInset))
                    {
                        // The sphere is queried on each frame this branch runs, so the same enemy
                        // can be returned many times; the id list below filters out repeats.
                        hitColliders = Physics.OverlapSphere(this.sackSmackTransform.position, this.sSSphereRadius, 65536);
                        for (j = 0; j < hitColliders.Length; j++)
                        {
                            ignoreThisEnemy = false;
                            // Each collider found must carry an EnemyColliderScript whose
                            // enemyGeneralBehaviour.instance.iD identifies the enemy.
                            enemyCollider = (UnityEngine.Component)((EnemyColliderScript)((Component)hitColliders[j]).gameObject.GetComponent(typeof(EnemyColliderScript)));
                            enemyUIDToAdd = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyCollider, "enemyGeneralBehaviour"), "instance"), "iD"));
                            // Linear scan of the ids already hit; it keeps scanning after a match,
                            // which does not change the outcome.
                            for (int i = 0; i < sackRedListIDs.length; i++)
                            {
                                if (RuntimeServices.EqualityOperator(enemyUIDToAdd, sackRedListIDs[i]))
                                {
                                    ignoreThisEnemy = true;
                                }
                            }
                            // First contact with this enemy: play the bang (once per smack), apply
                            // TakeSackSmack, then record the id.
                            if (!ignoreThisEnemy)
                            {
                                this.DoSackSmackBang(encumberanceBracket, encumberance);
                                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(enemyCollider, "enemyGeneralBehaviour"), "TakeSackSmack", new object[0], typeof(MonoBehaviour));
                                sackRedListIDs.Push(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyCollider, "enemyGeneralBehaviour"), "instance"), "iD"));
                            }
                        }
                    }
                }
                else if (!(sackSmackDurationElapsed < this.sackColliderInset + this.sackColliderWindow))
                {
                    passedColliderDuration = true;
                }
                // Elapsed time grows by Time.deltaTime after each end-of-frame wait, so the smack
                // lasts about sackSmackDuration seconds.
                yield return new WaitForEndOfFrame();
            }
            // Attacks are allowed again before ArmMove is asked to resume. That request is made
            // only when the arm is in its melee ready animation, sheathed is -1 and
            // GetSSInProgress is false.
            RuntimeServices.SetProperty(this.globalGameControls, "noAttack", false);
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "isInMeleeReadyAnimation")) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), -1) && !RuntimeServices.ToBool(UnityRuntimeServices.Invoke(this.armMove, "GetSSInProgress", new object[0], typeof(MonoBehaviour))))
            {
                UnityRuntimeServices.Invoke(this.armMove, "ParryOrSwingAfterSwingIfPressingButton", new object[0], typeof(MonoBehaviour));
            }
        }
    }

    /// <summary>
    /// Picks the special attack by melee weapon slot type: types 1 and 16 lunge if CanLunge, types
    /// 2 and 3 whirlwind if CanWhirlwind. Nothing happens when simpleAttacks is on or the slot type
    /// is anything else.
    /// </summary>
    public virtual void LungeOrWhirlwind()
    {
        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "simpleAttacks")))
        {
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.inventoryFunctions, "meleeWeaponSlotType"), 1) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.inventoryFunctions, "meleeWeaponSlotType"), 16))
            {
                if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(this.characterData, "CanLunge", new object[0], typeof(MonoBehaviour))))
                {
                    // Lunge checks CanLunge and the arm state again itself before doing anything.
                    this.StartCoroutine(this.Lunge());
                }
            }
            else if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.inventoryFunctions, "meleeWeaponSlotType"), 2) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.inventoryFunctions, "meleeWeaponSlotType"), 3)) && RuntimeServices.ToBool(UnityRuntimeServices.Invoke(this.characterData, "CanWhirlwind", new object[0], typeof(MonoBehaviour))))
            {
                this.StartCoroutine(this.Whirlwind());
            }
        }
    }

    /// <summary>
    /// Dashes the player along the facing captured at the start for lungeDuration seconds, with
    /// noAttack and noMove set throughout. globalGameControls.lungeDmgActive is true from
    /// lungeDmgInset to lungeDmgInset + lungeDmgWindow: 0.5 s to 0.9 s with the defaults.
    /// </summary>
    public virtual IEnumerator Lunge()
    {
        if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(this.characterData, "CanLunge", new object[0], typeof(MonoBehaviour))) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "parrying")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "targeting")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "swinging")))
        {
            RuntimeServices.SetProperty(this.globalGameControls, "noAttack", true);
            RuntimeServices.SetProperty(this.globalGameControls, "noMove", true);
            UnityRuntimeServices.Invoke(this.camerasway, "LungeJerk", new object[1]
            {
            this.lungeDuration
            }, typeof(MonoBehaviour));
            // Cleared first, so the window logic below starts from inactive.
            RuntimeServices.SetProperty(this.globalGameControls, "lungeDmgActive", false);
            UnityRuntimeServices.Invoke(this.characterData, "SetLungeCooldown", new object[0], typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(this.armMove, "runLungeAnim", new object[1]
            {
            this.lungeDuration
            }, typeof(MonoBehaviour));
            float duration = default(float);
            duration = 0f;
            bool lunged = default(bool);
            lunged = false;
            // Captured once, so turning during the lunge does not steer it.
            Vector3 direction = this.player.transform.forward;
            for (duration = 0f; duration <= this.lungeDuration; duration += Time.deltaTime)
            {
                // lungeDmgActive is read back from globalGameControls every frame; lunged stops
                // the window from reopening after it has closed.
                if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "lungeDmgActive")) && !lunged)
                {
                    if (duration >= this.lungeDmgInset)
                    {
                        RuntimeServices.SetProperty(this.globalGameControls, "lungeDmgActive", true);
                    }
                }
                else if (duration >= this.lungeDmgInset + this.lungeDmgWindow)
                {
                    RuntimeServices.SetProperty(this.globalGameControls, "lungeDmgActive", false);
                    lunged = true;
                }
                // Speed is lungeMoveBaseSpeed times the curve at the fraction elapsed: with the
                // default 100 and a curve value of 0.5 at 0.75 s, the player moves at 50 units per
                // second. SimpleMove also applies gravity.
                this.controller.SimpleMove(direction * this.lungeMoveBaseSpeed * this.lungeMoveCurve.Evaluate(duration / this.lungeDuration));
                yield return new WaitForEndOfFrame();
            }
            RuntimeServices.SetProperty(this.globalGameControls, "noAttack", false);
            RuntimeServices.SetProperty(this.globalGameControls, "noMove", false);
        }
    }

    /// <summary>
    /// Spins the camera and arm for whirlwindDuration with noAttack set, but keeps the loop going
    /// for whirlwindDuration × whirlwindDurationMulti, 2.4 s with the defaults. Damage and weapon
    /// trails are on from whirlwindDmgInset to whirlwindDmgInset + whirlwindDmgWindow, 0.5 s to 1.9
    /// s, in the same pattern as Lunge. This method does not set noMove, so the player can still
    /// walk.
    /// </summary>
    public virtual IEnumerator Whirlwind()
    {
        if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(this.characterData, "CanWhirlwind", new object[0], typeof(MonoBehaviour))) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "parrying")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "targeting")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "swinging")))
        {
            RuntimeServices.SetProperty(this.globalGameControls, "noAttack", true);
            UnityRuntimeServices.Invoke(this.camerasway, "WhirlwindSpin", new object[1]
            {
            this.whirlwindDuration
            }, typeof(MonoBehaviour));
            RuntimeServices.SetProperty(this.globalGameControls, "whirlwindDmgActive", false);
            UnityRuntimeServices.Invoke(this.characterData, "SetWhirlwindCooldown", new object[0], typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(this.armMove, "runWhirlwindAnim", new object[1]
            {
            this.whirlwindDuration
            }, typeof(MonoBehaviour));
            float duration = default(float);
            duration = 0f;
            bool whirled = default(bool);
            whirled = false;
            for (duration = 0f; duration <= this.whirlwindDuration * this.whirlwindDurationMulti; duration += Time.deltaTime)
            {
                if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "whirlwindDmgActive")) && !whirled)
                {
                    if (duration >= this.whirlwindDmgInset)
                    {
                        RuntimeServices.SetProperty(this.globalGameControls, "whirlwindDmgActive", true);
                        UnityRuntimeServices.Invoke(this.armMove, "SetTrailRenderersEnabled", new object[1]
                        {
                        true
                        }, typeof(MonoBehaviour));
                    }
                }
                else if (duration >= this.whirlwindDmgInset + this.whirlwindDmgWindow)
                {
                    // whirled keeps the window closed once it has ended; this branch keeps running
                    // every frame afterwards and sends false again each time.
                    RuntimeServices.SetProperty(this.globalGameControls, "whirlwindDmgActive", false);
                    whirled = true;
                    UnityRuntimeServices.Invoke(this.armMove, "SetTrailRenderersEnabled", new object[1]
                    {
                    false
                    }, typeof(MonoBehaviour));
                }
                yield return new WaitForEndOfFrame();
            }
            RuntimeServices.SetProperty(this.globalGameControls, "noAttack", false);
        }
    }

    /// <summary>
    /// Clears the flag and timer without stopping audio, so a sprint loop that is already playing
    /// keeps playing.
    /// </summary>
    public virtual void ResetHeavyBreathing()
    {
        this.heavyBreathing = false;
        this.heavyBreathingTimer = 0f;
    }

    /// <summary>
    /// Starts the race's looping sprintLoop clip on playerVocalsAudio; the heavyBreathing flag
    /// stops repeated calls from restarting it each frame.
    /// </summary>
    public virtual void StartHeavyBreathing()
    {
        if (!this.heavyBreathing)
        {
            this.heavyBreathing = true;
            this.playerVocalsAudio.Stop();
            this.playerVocalsAudio.loop = true;
            AudioSource audioSource = this.playerVocalsAudio;
            object sprintLoop = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "race"), "sounds"), "sprintLoop");
            if (!(sprintLoop is AudioClip))
            {
                sprintLoop = RuntimeServices.Coerce(sprintLoop, typeof(AudioClip));
            }
            audioSource.clip = (AudioClip)sprintLoop;
            this.playerVocalsAudio.Play();
        }
    }

    /// <summary>
    /// Stops the loop and plays the race's sprintEnd clip once, but only while audio is playing and
    /// heavyBreathing is set. After a run too short to start the loop, the flag is false and no end
    /// clip plays.
    /// </summary>
    public virtual void StopHeavyBreathing()
    {
        if (this.playerVocalsAudio.isPlaying && this.heavyBreathing)
        {
            this.heavyBreathing = false;
            this.playerVocalsAudio.Stop();
            this.playerVocalsAudio.loop = false;
            AudioSource audioSource = this.playerVocalsAudio;
            object sprintEnd = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "race"), "sounds"), "sprintEnd");
            if (!(sprintEnd is AudioClip))
            {
                sprintEnd = RuntimeServices.Coerce(sprintEnd, typeof(AudioClip));
            }
            audioSource.PlayOneShot((AudioClip)sprintEnd);
        }
    }

    /// <summary>
    /// Plays a random clip from sounds.swing on the shared sack smack audio source, at a random
    /// pitch.
    /// </summary>
    public virtual void PlaySoundSackSmack()
    {
        // Random.Range with ints excludes the upper bound, so with 4 swing clips an index from 0
        // to 3 is picked.
        object swingClip = RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds"), "swing", new object[1]
        {
        UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds"), "swing"), "length")))
        });
        if (!(swingClip is AudioClip))
        {
            swingClip = RuntimeServices.Coerce(swingClip, typeof(AudioClip));
        }
        AudioClip ac = (AudioClip)swingClip;
        UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.globalGameControls, "sackSmackAudioSource"), "Stop", new object[0], typeof(MonoBehaviour));
        float pitchByRandomizer = default(float);
        // Random.Range with floats includes both ends, so the pitch lies between 0.7 and 0.9.
        pitchByRandomizer = UnityEngine.Random.Range(0.7f, 0.9f);
        object sackSmackAudioSource = UnityRuntimeServices.GetProperty(this.globalGameControls, "sackSmackAudioSource");
        RuntimeServices.SetProperty(sackSmackAudioSource, "pitch", pitchByRandomizer);
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
        {
        new UnityRuntimeServices.MemberValueTypeChange(this.globalGameControls, "sackSmackAudioSource", sackSmackAudioSource)
        });
        UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.globalGameControls, "sackSmackAudioSource"), "PlayOneShot", new object[1]
        {
        ac
        }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Per-frame input. The first block needs the player grounded, no text entry and hit points
    /// above 0; it handles the panel keys, Escape, HUD clicks, the minimap, movement speeds and
    /// heavy breathing. The second block needs inGameControls and hit points but not grounding; it
    /// handles hotkeys, weapon switching, sack smack and quicksave. Escape during a hint and F12
    /// are handled in every state.
    /// </summary>
    public virtual void Update()
    {
        if (this.controller.isGrounded && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "textInput")) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "hP"), 0)))
        {
            // The panel keys are ignored while the pause menu is up.
            if (!this.pauseMenuRaised)
            {
                if (Input.GetButtonDown("Inventory & Character Sheet"))
                {
                    // Opening is refused during a swing or parry; closing is refused while an item
                    // is being dragged (draggedItem 1 or more).
                    if (!this.charsheet.activeInHierarchy && !this.inventory.activeInHierarchy)
                    {
                        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "swinging")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "parrying")))
                        {
                            this.ActivateBoth();
                        }
                    }
                    else
                    {
                        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(this.inventoryFunctions, "draggedItem"), 1)))
                        {
                            this.DeactivateBoth();
                        }
                        // This hint check runs whenever the key closes, or tries to close, the
                        // sheets.
                        if (RuntimeServices.ToBool(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "hintsSeen", new object[1]
                        {
                        3
                        })))
                        {
                            UnityRuntimeServices.Invoke(this.globalGameControls, "AddHint", new object[1]
                            {
                            4
                            }, typeof(MonoBehaviour));
                        }
                        if (this.craftingSheet.activeInHierarchy)
                        {
                            this.DeactivateCraftingSheet();
                        }
                        this.DeactivateItemHatch();
                    }
                    // Mouse look follows the resulting panel state rather than the key, so a
                    // refused close leaves the cursor free.
                    if (this.charsheet.activeInHierarchy || this.inventory.activeInHierarchy)
                    {
                        this.DisableMouseLook();
                    }
                    else
                    {
                        this.EnableMouseLook();
                    }
                }
                // Skill Book toggles in the same way, but opening it first closes the sheets,
                // crafting sheet and hatch, and opening is blocked while an item is being dragged.
                if (Input.GetButtonDown("Skill Book"))
                {
                    if (this.skillbook.activeInHierarchy)
                    {
                        this.DeactivateSkillbook();
                    }
                    else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(this.inventoryFunctions, "draggedItem"), 1)))
                    {
                        if (this.charsheet.activeInHierarchy || this.inventory.activeInHierarchy)
                        {
                            this.DeactivateBoth();
                            UnityRuntimeServices.Invoke(this.hotbarGraphics, "PopDownNumbers", new object[2]
                            {
                            UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeys"),
                            UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeyItemNames")
                            }, typeof(MonoBehaviour));
                        }
                        if (this.craftingSheet.activeInHierarchy)
                        {
                            this.DeactivateCraftingSheet();
                        }
                        this.DeactivateItemHatch();
                        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "swinging")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "parrying")))
                        {
                            this.ActivateSkillbook();
                        }
                    }
                    if (this.charsheet.activeInHierarchy || this.inventory.activeInHierarchy || this.skillbook.activeInHierarchy)
                    {
                        this.DisableMouseLook();
                    }
                    else
                    {
                        this.EnableMouseLook();
                    }
                }
            }
            // Escape is checked even while the pause menu is up, but not while a hint is showing;
            // that case is handled near the end of Update.
            if (Input.GetKeyDown(KeyCode.Escape) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "hintShowingNow")))
            {
                // With no panel open, Escape raises the pause menu, or lowers it with sound but
                // only while pauseMenuFunctions.baseLevel is true. With any panel open, Escape
                // closes everything and restores mouse look.
                if (!this.charsheet.activeInHierarchy && !this.inventory.activeInHierarchy && !this.craftingSheet.activeInHierarchy && !this.skillbook.activeInHierarchy)
                {
                    if (!this.pauseMenuRaised)
                    {
                        this.StartCoroutine(this.RaisePauseMenu());
                    }
                    else if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.pauseMenuFunctions, "baseLevel")))
                    {
                        this.StartCoroutine(this.LowerPauseMenu(false));
                    }
                }
                else
                {
                    this.DeactivateAll();
                    this.EnableMouseLook();
                }
            }
            // Clicks reach the HUD only in cursor mode, that is after DisableMouseLook or
            // EnableOnlyKeyboardMovement.
            if (Input.GetMouseButtonDown(0) && !Screen.lockCursor && Screen.showCursor)
            {
                // Ray from hudCam through the mouse position, tested up to 1000 units against
                // layerMask.
                this.mouseRay = this.hudCam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
                if (Physics.Raycast(this.mouseRay, out this.mouseRayHit, 1000f, this.layerMask))
                {
                    // The tiny skillbook opens the skillbook after closing the other panels,
                    // unless the skillbook is already open.
                    if (((Component)this.mouseRayHit.transform).gameObject == this.tinySkillbookCollider)
                    {
                        if (!this.skillbook.activeInHierarchy)
                        {
                            if (this.charsheet.activeInHierarchy || this.inventory.activeInHierarchy)
                            {
                                this.DeactivateBoth();
                                UnityRuntimeServices.Invoke(this.hotbarGraphics, "PopDownNumbers", new object[2]
                                {
                                UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeys"),
                                UnityRuntimeServices.GetProperty(this.inventoryFunctions, "hotKeyItemNames")
                                }, typeof(MonoBehaviour));
                            }
                            if (this.craftingSheet.activeInHierarchy)
                            {
                                this.DeactivateCraftingSheet();
                            }
                            this.DeactivateItemHatch();
                            this.ActivateSkillbook();
                        }
                    }
                    else if (((Component)this.mouseRayHit.transform).gameObject == this.tinyCharsheetCollider && (!this.charsheet.activeInHierarchy || !this.inventory.activeInHierarchy))
                    {
                        // The tiny character sheet opens both sheets unless both are already
                        // visible; mouse look is left off because the cursor is already free.
                        this.ActivateBoth();
                    }
                }
            }
            // The minimap, movement speeds and breathing are handled only while inGameControls is
            // true. The inventory, character sheet, skillbook and pause menu clear that flag when
            // they open.
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "inGameControls")))
            {
                if (Input.GetButtonDown("Toggle Minimap"))
                {
                    if (this.minimap.activeInHierarchy)
                    {
                        this.DeactivateMinimap();
                    }
                    else
                    {
                        this.ActivateMinimap();
                    }
                }
                // The + and - keys are exclusive within one frame, with + taking precedence; both
                // act only while the minimap is visible.
                if (Input.GetButtonDown("Minimap Scale +"))
                {
                    if (this.minimap.activeInHierarchy)
                    {
                        UnityRuntimeServices.Invoke(this.minimapFunctions, "IncreaseMapSize", new object[0], typeof(MonoBehaviour));
                    }
                }
                else if (Input.GetButtonDown("Minimap Scale -") && this.minimap.activeInHierarchy)
                {
                    UnityRuntimeServices.Invoke(this.minimapFunctions, "DecreaseMapSize", new object[0], typeof(MonoBehaviour));
                }
                // Caps are rewritten every frame. Running changes only the forward cap: the
                // backwards and sideways caps are the same for running and walking, taken from the
                // lock-on or free set according to lockedOn.
                if (Input.GetButton("Run"))
                {
                    if (lockedOn)
                    {
                        // If CanSprintWhileLockedOn is false, this branch writes no caps.
                        if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(this.characterData, "CanSprintWhileLockedOn", new object[0], typeof(MonoBehaviour))))
                        {
                            object forwardSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "lockOnRunSpeed");
                            object forwardMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                            RuntimeServices.SetProperty(forwardMovement, "maxForwardSpeed", forwardSpeed);
                            // PropagateValueTypeChanges stores the edited movement back into
                            // charactermotor.movement, so the change holds even when movement is a
                            // struct copied on read.
                            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                            {
                            new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", forwardMovement)
                            });
                            object backwardsSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "lockOnBackwardsSpeed");
                            object backwardsMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                            RuntimeServices.SetProperty(backwardsMovement, "maxBackwardsSpeed", backwardsSpeed);
                            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                            {
                            new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", backwardsMovement)
                            });
                            object sidewaysSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "lockOnSidewaysSpeed");
                            object sidewaysMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                            RuntimeServices.SetProperty(sidewaysMovement, "maxSidewaysSpeed", sidewaysSpeed);
                            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                            {
                            new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", sidewaysMovement)
                            });
                        }
                    }
                    else
                    {
                        object forwardSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "runSpeed");
                        object forwardMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                        RuntimeServices.SetProperty(forwardMovement, "maxForwardSpeed", forwardSpeed);
                        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                        {
                        new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", forwardMovement)
                        });
                        object backwardsSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "backwardsSpeed");
                        object backwardsMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                        RuntimeServices.SetProperty(backwardsMovement, "maxBackwardsSpeed", backwardsSpeed);
                        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                        {
                        new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", backwardsMovement)
                        });
                        object sidewaysSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "sidewaysSpeed");
                        object sidewaysMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                        RuntimeServices.SetProperty(sidewaysMovement, "maxSidewaysSpeed", sidewaysSpeed);
                        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                        {
                        new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", sidewaysMovement)
                        });
                    }
                }
                else if (lockedOn)
                {
                    object forwardSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "lockOnWalkSpeed");
                    object forwardMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                    RuntimeServices.SetProperty(forwardMovement, "maxForwardSpeed", forwardSpeed);
                    UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                    {
                    new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", forwardMovement)
                    });
                    object backwardsSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "lockOnBackwardsSpeed");
                    object backwardsMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                    RuntimeServices.SetProperty(backwardsMovement, "maxBackwardsSpeed", backwardsSpeed);
                    UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                    {
                    new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", backwardsMovement)
                    });
                    object sidewaysSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "lockOnSidewaysSpeed");
                    object sidewaysMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                    RuntimeServices.SetProperty(sidewaysMovement, "maxSidewaysSpeed", sidewaysSpeed);
                    UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                    {
                    new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", sidewaysMovement)
                    });
                }
                else
                {
                    object forwardSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "walkSpeed");
                    object forwardMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                    RuntimeServices.SetProperty(forwardMovement, "maxForwardSpeed", forwardSpeed);
                    UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                    {
                    new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", forwardMovement)
                    });
                    object backwardsSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "backwardsSpeed");
                    object backwardsMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                    RuntimeServices.SetProperty(backwardsMovement, "maxBackwardsSpeed", backwardsSpeed);
                    UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                    {
                    new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", backwardsMovement)
                    });
                    object sidewaysSpeed = UnityRuntimeServices.GetProperty(this.globalGameControls, "sidewaysSpeed");
                    object sidewaysMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                    RuntimeServices.SetProperty(sidewaysMovement, "maxSidewaysSpeed", sidewaysSpeed);
                    UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                    {
                    new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", sidewaysMovement)
                    });
                }
                // All three caps are then scaled by sightsSpeedMultiplierActual: a walkSpeed of 6
                // and a multiplier of 0.5 give a forward cap of 3. The multiplier was set in the
                // second block of the previous frame.
                object scaledForwardSpeed = RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.charactermotor, "movement"), "maxForwardSpeed"), this.sightsSpeedMultiplierActual);
                object scaledForwardMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                RuntimeServices.SetProperty(scaledForwardMovement, "maxForwardSpeed", scaledForwardSpeed);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                {
                new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", scaledForwardMovement)
                });
                object scaledBackwardsSpeed = RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.charactermotor, "movement"), "maxBackwardsSpeed"), this.sightsSpeedMultiplierActual);
                object scaledBackwardsMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                RuntimeServices.SetProperty(scaledBackwardsMovement, "maxBackwardsSpeed", scaledBackwardsSpeed);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                {
                new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", scaledBackwardsMovement)
                });
                object scaledSidewaysSpeed = RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.charactermotor, "movement"), "maxSidewaysSpeed"), this.sightsSpeedMultiplierActual);
                object scaledSidewaysMovement = UnityRuntimeServices.GetProperty(this.charactermotor, "movement");
                RuntimeServices.SetProperty(scaledSidewaysMovement, "maxSidewaysSpeed", scaledSidewaysSpeed);
                UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                {
                new UnityRuntimeServices.MemberValueTypeChange(this.charactermotor, "movement", scaledSidewaysMovement)
                });
                // armMove.runAttack drives breathing: after more than secondsUntilHeavyBreathing
                // seconds of it the sprint loop starts, and the first frame without it stops the
                // loop.
                if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.armMove, "runAttack")))
                {
                    this.heavyBreathingTimer += Time.deltaTime;
                    if (!(this.heavyBreathingTimer <= this.secondsUntilHeavyBreathing))
                    {
                        this.StartHeavyBreathing();
                    }
                }
                else
                {
                    this.heavyBreathingTimer = 0f;
                    if (this.previousFrameRunning)
                    {
                        this.StopHeavyBreathing();
                    }
                }
                // Remembered for the next frame, so StopHeavyBreathing is called only on the frame
                // running stops.
                this.previousFrameRunning = RuntimeServices.UnboxBoolean(UnityRuntimeServices.GetProperty(this.armMove, "runAttack"));
            }
        }
        // The second block needs inGameControls and hit points but not grounding, so hotkeys and
        // weapon keys also work in mid-air.
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "inGameControls")) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.characterData, "activeCharacter"), "hP"), 0)))
        {
            // Hotkeys 1 to 9 pass their digit to UseHotkey and Hotkey 0 passes 0; several can fire
            // in the same frame.
            if (Input.GetButtonDown("Hotkey 1"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                1
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 2"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                2
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 3"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                3
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 4"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                4
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 5"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                5
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 6"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                6
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 7"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                7
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 8"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                8
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 9"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                9
                }, typeof(MonoBehaviour));
            }
            if (Input.GetButtonDown("Hotkey 0"))
            {
                UnityRuntimeServices.Invoke(this.inventoryFunctions, "UseHotkey", new object[1]
                {
                0
                }, typeof(MonoBehaviour));
            }
            // Unsheathe, Draw and Switch form an else-if chain checked in that order, so at most
            // one acts per frame. Unsheathe and Switch need a nonzero equipmentSlots[3], Draw a
            // nonzero equipmentSlots[6], and each dispatches on armMove.sheathed.
            if (Input.GetButtonDown("Unsheathe"))
            {
                if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this.inventoryFunctions, "equipmentSlots", new object[1] { 3 }), 0))
                {
                    // sheathed -1 calls StartSheathe, 1 breaks the Unsheathe hint and unsheathes,
                    // and -2 calls HolsterAndUnsheathe; the character image is refreshed after the
                    // last two.
                    if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), -1))
                    {
                        UnityRuntimeServices.Invoke(this.armMove, "StartSheathe", new object[0], typeof(MonoBehaviour));
                    }
                    else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), 1))
                    {
                        UnityRuntimeServices.Invoke(this.globalGameControls, "BreakHint", new object[1]
                        {
                        (object)HintBreak.Unsheathe
                        }, typeof(MonoBehaviour));
                        UnityRuntimeServices.Invoke(this.armMove, "Unsheathe", new object[0], typeof(MonoBehaviour));
                        UnityRuntimeServices.Invoke(this.inventoryFunctions, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
                    }
                    else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), -2))
                    {
                        UnityRuntimeServices.Invoke(this.armMove, "HolsterAndUnsheathe", new object[0], typeof(MonoBehaviour));
                        UnityRuntimeServices.Invoke(this.inventoryFunctions, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
                    }
                }
            }
            else if (Input.GetButtonDown("Draw"))
            {
                if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this.inventoryFunctions, "equipmentSlots", new object[1] { 6 }), 0))
                {
                    // sheathed -2 calls HolsterWand, 1 calls DrawWand and -1 calls SheatheAndDraw,
                    // with the image refreshed after the last two.
                    if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), -2))
                    {
                        UnityRuntimeServices.Invoke(this.armMove, "HolsterWand", new object[0], typeof(MonoBehaviour));
                    }
                    else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), 1))
                    {
                        UnityRuntimeServices.Invoke(this.armMove, "DrawWand", new object[0], typeof(MonoBehaviour));
                        UnityRuntimeServices.Invoke(this.inventoryFunctions, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
                    }
                    else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), -1))
                    {
                        UnityRuntimeServices.Invoke(this.armMove, "SheatheAndDraw", new object[0], typeof(MonoBehaviour));
                        UnityRuntimeServices.Invoke(this.inventoryFunctions, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
                    }
                }
            }
            else if (Input.GetButtonDown("Switch Melee/Ranged") && !RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this.inventoryFunctions, "equipmentSlots", new object[1] { 3 }), 0))
            {
                // With slot 6 filled, Switch alternates between the two weapons: -2 holsters and
                // unsheathes, 1 unsheathes, and -1 sheathes and draws. With slot 6 empty, it can
                // only unsheathe, and only from state 1.
                if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(this.inventoryFunctions, "equipmentSlots", new object[1] { 6 }), 0))
                {
                    if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), -2))
                    {
                        UnityRuntimeServices.Invoke(this.armMove, "HolsterAndUnsheathe", new object[0], typeof(MonoBehaviour));
                    }
                    else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), 1))
                    {
                        UnityRuntimeServices.Invoke(this.armMove, "Unsheathe", new object[0], typeof(MonoBehaviour));
                        UnityRuntimeServices.Invoke(this.inventoryFunctions, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
                    }
                    else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), -1))
                    {
                        UnityRuntimeServices.Invoke(this.armMove, "SheatheAndDraw", new object[0], typeof(MonoBehaviour));
                        UnityRuntimeServices.Invoke(this.inventoryFunctions, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
                    }
                }
                else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), 1))
                {
                    UnityRuntimeServices.Invoke(this.armMove, "Unsheathe", new object[0], typeof(MonoBehaviour));
                    UnityRuntimeServices.Invoke(this.inventoryFunctions, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
                }
            }
            // sheathed -3 switches on the sights speed multiplier; the movement code earlier in
            // Update applies it from the next frame.
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.armMove, "sheathed"), -3))
            {
                this.sightsSpeedMultiplierActual = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.globalGameControls, "sightsSpeedMultiplier"));
            }
            else
            {
                this.sightsSpeedMultiplierActual = 1f;
            }
            // SackSmack, Lunge and Whirlwind each set noAttack while they run, so the smack key
            // does nothing during any of them.
            if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "noAttack")) && Input.GetButtonDown("Sack Smack"))
            {
                this.StartCoroutine(this.SackSmack());
            }
            // F6 calls saveLoad.SaveConsole only while quicksaveEnabled is set.
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "quicksaveEnabled")) && Input.GetKeyDown(KeyCode.F6))
            {
                UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.globalGameControls, "saveLoad"), "SaveConsole", new object[0], typeof(MonoBehaviour));
            }
        }
        // Escape during a hint only breaks the hint, since the pause-menu Escape handler above
        // skips this case.
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.globalGameControls, "hintShowingNow")) && Input.GetKeyDown(KeyCode.Escape))
        {
            UnityRuntimeServices.Invoke(this.globalGameControls, "BreakHint", new object[0], typeof(MonoBehaviour));
        }
        // F12 toggles hints in every state, even with the pause menu up or the player dead.
        if (Input.GetKeyDown(KeyCode.F12))
        {
            UnityRuntimeServices.Invoke(this.globalGameControls, "ToggleHints", new object[0], typeof(MonoBehaviour));
        }
    }
}
