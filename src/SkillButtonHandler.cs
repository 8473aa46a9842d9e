/*
 * Drives the skill book screen: a grid of icons for the character's learned skills, the paths
 * between learned skills, the texts for the selected skill, and a panel for spending skill points.
 * SetSkillArrays must supply the skill data, and SetDo must run before Update and UpdateSkillbook
 * do anything. Clicks handled in Update change activeTree and activeSkill, and UpdateSkillbook
 * then refreshes paths, icons, the spend panel and texts from those two fields. pointsToSpend and
 * pointsSpent hold an uncommitted allocation that the confirm button writes into the character's
 * skill levels and skill points. Tree 3 stands for the character's racial skill.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SkillButtonHandler : MonoBehaviour
{
    public Camera HUDCam;
    public Camera skillIconCam;
    /// <summary>
    /// When true, UpdateSkillbook only hides the spend panel and fills the texts. It then skips
    /// paths, icons and the HUD points update.
    /// </summary>
    private bool newSkillBook;
    /// <summary>
    /// Each mask selects a single layer for the raycasts in Update. layerMaskUberHUD is used with
    /// the icon camera's ray (icons and spend buttons), and layerMask with the HUD camera's ray
    /// (slider knob).
    /// </summary>
    private int layerMaskUberHUD;
    private int layerMask;
    public GUIText textSkillName;
    public GUIText textDescription;
    public GUIText textDescriptionNxtLvl;
    public GUIText textDetail;
    public GameObject activeSkillIcon;
    public GUIText textSkillLevel;
    public GUIText textSkillPoints;
    public GUIText textPointsSpent;
    public GameObject skillUpPanel;
    public GameObject racialSkillIcon;
    public GameObject selectedCircle;
    private SkillbookSelectedCircle selectedCircleScript;
    public ParticleSystem learnSkillParticles;
    private SkillArrays skillArrays;
    public CharacterData characterData;
    public GameObject globalFunctions;
    public MessageText messageText;
    public GlobalGameControls globalGameControls;
    public GameObject skillpaths;
    /// <summary>
    /// The plus and minus buttons move points between pointsToSpend and pointsSpent one at a time.
    /// Their sum therefore stays at the character's skillPoints as read by the last
    /// SetSkillUpPanelActive.
    /// </summary>
    private int pointsToSpend;
    private int pointsSpent;
    /// <summary>
    /// The local position that ResetCirclePos puts the selection circle back to.
    /// </summary>
    private Vector2 circle00Pos;
    public GameObject skillIconPrefab;
    /// <summary>
    /// Counts the icons placed since the grid was last cleared. AddSkillIcon derives each icon's
    /// row and column from it.
    /// </summary>
    private int skillsAdded;
    private int skillsPerRow;
    private int rowsBeforeScrollable;
    /// <summary>
    /// Spacing between icon cells in local units. It is negative, so columns step left and rows
    /// step down. It is also the camera's scroll distance per hidden row.
    /// </summary>
    private float iconOffset;
    public Transform skillIconsParent;
    /// <summary>
    /// The lowest local y the slider knob may reach. The knob ranges from knobMax up to 0.
    /// </summary>
    private float knobMax;
    public GameObject sliderKnob;
    /// <summary>
    /// Camera local y when the knob sits at knobMax. It is 0 when the grid fits without scrolling.
    /// </summary>
    private float currentCamMaxPos;
    public GameObject scrollbarBase;
    public GameObject buttonPlus;
    public GameObject buttonMinus;
    public GameObject buttonConfirm;
    /// <summary>
    /// Tree index of the selected skill. 3 selects the racial skill, and FillTexts builds tree 4
    /// descriptions from character stats.
    /// </summary>
    public int activeTree;
    public int activeSkill;
    public bool scrolling;
    /// <summary>
    /// Gate for Update and UpdateSkillbook. It starts true and is cleared only by SetDo.
    /// </summary>
    private bool dont;

    /// <summary>
    /// Layout defaults. The circle position, icon offset and knob range are local coordinates under
    /// their parent transforms.
    /// </summary>
    public SkillButtonHandler()
    {
        newSkillBook = true;
        layerMaskUberHUD = 0x100000;
        layerMask = 0x80000;
        circle00Pos = new Vector2(-3.872803f, 181.2211f);
        skillsPerRow = 4;
        rowsBeforeScrollable = 6;
        iconOffset = -18.72135f;
        knobMax = -146.7755f;
        dont = true;
    }

    /// <summary>
    /// Caches the circle's script so that SelectSkillEffect can call PopUp without a component
    /// lookup on each click.
    /// </summary>
    public virtual void Awake() => selectedCircleScript = (SkillbookSelectedCircle) selectedCircle.GetComponent(typeof(SkillbookSelectedCircle));

    public virtual void Initiate()
    {
    }

    /// <summary>
    /// Must run before UpdateSkillbook, UpdateSkillIconGrid or any click handling, since all of
    /// them index skillArrays.trees.
    /// </summary>
    public virtual void SetSkillArrays(SkillArrays sA) => skillArrays = sA;

    /// <summary>
    /// Enables Update and UpdateSkillbook; until this is called, both return at once.
    /// </summary>
    public virtual void SetDo() => dont = false;

    /// <summary>
    /// Only plays the circle's pop-up; tree and skill are not read.
    /// </summary>
    public virtual void SelectSkillEffect(int tree, int skill) => selectedCircleScript.PopUp();

    /// <summary>
    /// Moves the particle system onto the skill's icon in world x and y, keeping its own z. It then
    /// plays the particles and the learn sound through the player's audio source.
    /// </summary>
    public virtual void LearnSkillEffect(int tree, int skill)
    {
        Vector3 position = skillArrays.trees[tree].skills[skill].icon.transform.position;
        var x = position.x;
        Vector3 vector3 = learnSkillParticles.transform.position;
        vector3.x = x;
        learnSkillParticles.transform.position = vector3;
        var y = position.y;
        var transform = learnSkillParticles.transform;
        Vector3 particlePos = transform.position;
        particlePos.y = y;
        transform.position = particlePos;
        learnSkillParticles.Play();
        // Pitch is set to 1 so that the learn sound plays unshifted.
        globalGameControls.player.audio.pitch = 1f;
        globalGameControls.player.audio.PlayOneShot(globalGameControls.sounds.learnSkill);
    }

    /// <summary>
    /// Hides every path object, then shows the active tree's paths that join two learned skills.
    /// For each learned skill that has prerequisites, the pathsToRequiredSkills entry at each
    /// learned prerequisite's index is activated. Example: skill 5 at level 2 requires skills 1 and
    /// 2, and only skill 1 is learned; path set 0 shows and path set 1 stays hidden.
    /// </summary>
    public virtual void UpdateSkillPaths()
    {
        // The root is switched on here because UpdateSkillbook switches it off while the racial
        // tree is selected.
        skillpaths.SetActive(true);
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(skillpaths.transform);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is Transform))
                current = RuntimeServices.Coerce(current, typeof(Transform));
            ((Transform) current).gameObject.SetActive(false);
            UnityRuntimeServices.Update(enumerator, (Transform) current);
        }

        var skillIndex = 0;
        for (; skillIndex < skillArrays.trees[activeTree].skills.Length; skillIndex++)
        {
            // Skill levels come from the character's skills[tree].y, indexed by skill number
            // within the tree.
            if (characterData.activeCharacter.skills[activeTree].y[skillIndex] > 0 && skillArrays.trees[activeTree].skills[skillIndex].requiredSkills.Length > 0)
            {
                var requiredIndex = 0;
                for (; requiredIndex < skillArrays.trees[activeTree].skills[skillIndex].requiredSkills.Length; requiredIndex++)
                {
                    if (characterData.activeCharacter.skills[activeTree].y[skillArrays.trees[activeTree].skills[skillIndex].requiredSkills[requiredIndex]] <= 0)
                        continue;
                    var pathIndex = 0;
                    for (; pathIndex < skillArrays.trees[activeTree].skills[skillIndex].pathsToRequiredSkills[requiredIndex].y.Length; pathIndex++)
                        skillArrays.trees[activeTree].skills[skillIndex].pathsToRequiredSkills[requiredIndex].y[pathIndex].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// For ordinary trees, each icon gets texture 1 when learned and texture 0 otherwise, and the
    /// selection circle moves over the active skill's icon. For the racial tree, the racial icon is
    /// shown and the circle is hidden.
    /// </summary>
    public virtual void UpdateSkillIcons()
    {
        if (activeTree != 3)
        {
            var skillIndex = 0;
            for (; skillIndex < skillArrays.trees[activeTree].skills.Length; skillIndex++)
            {
                if (characterData.activeCharacter.skills[activeTree].y[skillIndex] > 0)
                    skillArrays.trees[activeTree].skills[skillIndex].icon.renderer.material.mainTexture = skillArrays.trees[activeTree].skills[skillIndex].iconTextures[1];
                else
                    skillArrays.trees[activeTree].skills[skillIndex].icon.renderer.material.mainTexture = skillArrays.trees[activeTree].skills[skillIndex].iconTextures[0];
            }

            // Only x and y are copied, so the circle keeps its own z relative to the icons.
            Vector3 position = skillArrays.trees[activeTree].skills[activeSkill].icon.transform.position;
            selectedCircle.SetActive(true);
            var x = position.x;
            Vector3 vector3 = selectedCircle.transform.position;
            vector3.x = x;
            selectedCircle.transform.position = vector3;
            var y = position.y;
            var transform = selectedCircle.transform;
            Vector3 circlePos = transform.position;
            circlePos.y = y;
            transform.position = circlePos;
        }
        else
        {
            // Texture 0 is used here, while AddSkillIcon gives the racial grid icon texture 1.
            racialSkillIcon.renderer.material.mainTexture = characterData.activeCharacter.race.skills[characterData.activeCharacter.racialSkillIndex].iconTextures[0];
            selectedCircle.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the circle in x and y only, as UpdateSkillIcons does, to the world point of the
    /// clicked icon.
    /// </summary>
    public virtual void SetSelectedCircleToPos(float x, float y)
    {
        selectedCircle.SetActive(true);
        var x1 = x;
        Vector3 vector3 = selectedCircle.transform.position;
        vector3.x = x1;
        selectedCircle.transform.position = vector3;
        var y1 = y;
        var transform = selectedCircle.transform;
        Vector3 circlePos = transform.position;
        circlePos.y = y1;
        transform.position = circlePos;
    }

    /// <summary>
    /// Uses localPosition, unlike the world-space moves above, so circle00Pos is relative to the
    /// circle's parent.
    /// </summary>
    public virtual void ResetCirclePos()
    {
        var x = circle00Pos.x;
        Vector3 vector3 = selectedCircle.transform.localPosition;
        vector3.x = x;
        selectedCircle.transform.localPosition = vector3;
        var y = circle00Pos.y;
        var transform = selectedCircle.transform;
        Vector3 circlePos = transform.localPosition;
        circlePos.y = y;
        transform.localPosition = circlePos;
    }

    /// <summary>
    /// Every call discards any pending allocation, even when state is false. pointsSpent goes to 0
    /// and pointsToSpend is reloaded from the character.
    /// </summary>
    public virtual void SetSkillUpPanelActive(bool state)
    {
        textSkillPoints.gameObject.SetActive(state);
        textPointsSpent.gameObject.SetActive(state);
        pointsSpent = 0;
        pointsToSpend = characterData.activeCharacter.skillPoints;
        textSkillPoints.text = pointsToSpend.ToString();
        textPointsSpent.text = pointsSpent.ToString();
        skillUpPanel.SetActive(state);
    }

    /// <summary>
    /// Full refresh after activeTree or activeSkill changes or points are committed. It returns at
    /// once until SetDo has been called.
    /// </summary>
    public virtual void UpdateSkillbook()
    {
        if (dont)
            return;
        if (newSkillBook)
        {
            SetSkillUpPanelActive(false);
            FillTexts(activeTree, activeSkill);
        }
        else
        {
            // For the racial tree, the whole path root is hidden instead of being rebuilt.
            if (!(activeTree == 3))
                UpdateSkillPaths();
            else
                skillpaths.SetActive(false);
            UpdateSkillIcons();
            // The spend panel shows only when three things hold: the character has unspent points,
            // this object is active in the hierarchy, and the tree is not the racial one.
            var showPanel = characterData.activeCharacter.skillPoints > 0;
            if (showPanel)
            {
                showPanel = gameObject.activeInHierarchy;
            }

            if (showPanel)
                showPanel = !(activeTree == 3);
            SetSkillUpPanelActive(showPanel);
            FillTexts(activeTree, activeSkill);
            characterData.UpdateHUDPointsToSpend();
        }
    }

    /// <summary>
    /// Instantiates one icon in the next grid cell under skillIconsParent and records tree and
    /// skill on it, so that a click in Update can select it. number is the level shown by the
    /// icon's children: 2 or more picks a numeral cell through NumberToTexUV, and anything lower
    /// destroys the children so no numeral shows. Racial icons take the race skill's texture and
    /// are not stored on any skill.
    /// </summary>
    public virtual void AddSkillIcon(int tree, int skill, int number, bool racial)
    {
        var position = new Vector3();
        // The integer division already floors, so row is skillsAdded / 4 and column is the
        // remainder. Example: skillsAdded 5 gives row 1, column 1, at local (-18.72, -18.72).
        int row = Mathf.CeilToInt(skillsAdded / 4);
        var column = skillsAdded % 4;
        position.x = column * iconOffset;
        position.y = row * iconOffset;
        // Created at the origin with a 180 degree turn about y. The parent and local position set
        // next give its place in the grid.
        var icon = (GameObject) Instantiate(skillIconPrefab, Vector3.zero, Quaternion.Euler(0f, 180f, 0f));
        icon.transform.parent = skillIconsParent;
        icon.transform.localPosition = position;
        if (racial)
            icon.renderer.material.mainTexture = characterData.activeCharacter.race.skills[characterData.activeCharacter.racialSkillIndex].iconTextures[1];
        else
        {
            icon.renderer.material.mainTexture = skillArrays.trees[tree].skills[skill].iconTextures[1];
            // Stored on the skill so that UpdateSkillIcons and LearnSkillEffect can find this icon
            // later.
            skillArrays.trees[tree].skills[skill].icon = icon;
        }

        var component = (ButtonSkill) icon.GetComponent(typeof(ButtonSkill));
        component.treeNumber = tree;
        component.skillNumber = skill;
        if (number >= 2)
        {
            // Levels above 65 are clamped, so they show the same numeral cell as 65.
            var uvOffset = NumberToTexUV(Mathf.Clamp(number, 2, 65));
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(icon.transform);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                if (!(current is Transform))
                    current = RuntimeServices.Coerce(current, typeof(Transform));
                var child = (Transform) current;
                var x = uvOffset.x;
                Vector2 mainTextureOffset1 = child.gameObject.renderer.material.mainTextureOffset;
                mainTextureOffset1.x = x;
                child.gameObject.renderer.material.mainTextureOffset = mainTextureOffset1;
                UnityRuntimeServices.Update(enumerator, child);
                var y = uvOffset.y;
                Vector2 mainTextureOffset2 = child.gameObject.renderer.material.mainTextureOffset;
                mainTextureOffset2.y = y;
                child.gameObject.renderer.material.mainTextureOffset = mainTextureOffset2;
                UnityRuntimeServices.Update(enumerator, child);
            }
        }
        else
        {
            IEnumerator enumerator1 = UnityRuntimeServices.GetEnumerator(icon.transform);
            while (enumerator1.MoveNext())
            {
                object current1 = enumerator1.Current;
                if (!(current1 is Transform))
                    current1 = RuntimeServices.Coerce(current1, typeof(Transform));
                var child = (Transform) current1;
                // Unity's Destroy takes effect at the end of the frame, so the children stay in
                // place while they are being enumerated.
                Destroy(child.gameObject);
                UnityRuntimeServices.Update(enumerator1, child);
            }
        }

        // Racial icons are counted too, so the racial icon added first by UpdateSkillIconGrid
        // occupies cell 0.
        ++skillsAdded;
    }

    /// <summary>
    /// Rebuilds the icon grid from scratch. It resets the scroll, destroys the old icons, and adds
    /// the racial icon followed by every learned skill in tree and skill order. It then selects the
    /// racial skill and sets the scroll range.
    /// </summary>
    public virtual void UpdateSkillIconGrid()
    {
        ResetSlider();
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(skillIconsParent);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            if (!(current is Transform))
                current = RuntimeServices.Coerce(current, typeof(Transform));
            var child = (Transform) current;
            Destroy(child.gameObject);
            UnityRuntimeServices.Update(enumerator, child);
        }

        skillsAdded = 0;
        // The racial icon goes in with number 1, so its numeral children are removed.
        AddSkillIcon(3, 0, 1, true);
        // Selection moves to the racial skill, whose icon sits at cell 0 after this rebuild.
        activeTree = 3;
        activeSkill = 0;
        for (var tree = 0; tree < skillArrays.trees.Length; tree++)
        {
            var skill = 0;
            for (; skill < skillArrays.trees[tree].skills.Length; skill++)
            {
                if (characterData.activeCharacter.skills[tree].y[skill] > 0)
                    AddSkillIcon(tree, skill, characterData.activeCharacter.skills[tree].y[skill], false);
            }
        }

        // Rounds the row count up. Example: 25 icons give (25 + 3) / 4 = 7 rows, one more than the
        // 6 that fit, so currentCamMaxPos becomes 1 * -18.72 = -18.72.
        var rows = (skillsAdded + skillsPerRow - 1) / skillsPerRow;
        if (rows > rowsBeforeScrollable)
        {
            scrollbarBase.SetActive(true);
            currentCamMaxPos = (rows - rowsBeforeScrollable) * iconOffset;
        }
        else
        {
            scrollbarBase.SetActive(false);
            currentCamMaxPos = 0;
        }
    }

    /// <summary>
    /// Maps a numeral from 2 to 65 onto an 8 by 8 grid of texture cells, each 0.125 wide and high,
    /// filling along x and going down row by row from the top. Example: 11 gives index 9, so x =
    /// 0.125 * 1 = 0.125 and y = 1 - 0.125 * 2 = 0.75. 2 gives (0, 0.875) and 65 gives (0.875, 0).
    /// </summary>
    public virtual Vector2 NumberToTexUV(int number)
    {
        var vector2 = new Vector2();
        float index = number - 2;
        vector2.x = 0.125f * Mathf.RoundToInt(index % 8);
        // The clamp keeps y between 0 and 0.875 if a number outside 2 to 65 reaches this method.
        vector2.y = Mathf.Clamp(1f - 0.125f * (Mathf.FloorToInt(index / 8f) + 1), 0f, 0.875f);
        return vector2;
    }

    /// <summary>
    /// Puts the knob and the icon camera back to local y 0, which is the top of the scroll range.
    /// </summary>
    public virtual void ResetSlider()
    {
        var num1 = 0;
        var transform1 = sliderKnob.transform;
        Vector3 knobPos = transform1.localPosition;
        knobPos.y = num1;
        transform1.localPosition = knobPos;
        var num2 = 0;
        var transform2 = skillIconCam.transform;
        Vector3 camPos = transform2.localPosition;
        camPos.y = num2;
        transform2.localPosition = camPos;
    }

    /// <summary>
    /// Maps the knob's share of its travel onto the camera range. With the knob halfway, at about
    /// -73.39, the camera goes to half of currentCamMaxPos. When there is no scroll range, the
    /// camera stays at 0.
    /// </summary>
    public virtual void SetCamToKnobPos()
    {
        var num = currentCamMaxPos * (sliderKnob.transform.localPosition.y / knobMax);
        var transform = skillIconCam.transform;
        Vector3 camPos = transform.localPosition;
        camPos.y = num;
        transform.localPosition = camPos;
    }

    /// <summary>
    /// Fills the name, detail, description, level and icon for one skill. Tree 3 reads the race's
    /// current racial skill. Tree 4 builds a single description from the character's live stats,
    /// chosen by skill number. Other trees join one line for each stage available at the
    /// character's level.
    /// </summary>
    public virtual void FillTexts(int skillTree, int skillNumber)
    {
        string skillName;
        var currentDescriptions = new string[0];
        var nextDescriptions = new string[0];
        string detailText;
        Texture2D iconTexture;
        Skill skill;
        if (skillTree != 3)
            skill = skillArrays.trees[skillTree].skills[skillNumber];
        else
            skill = characterData.activeCharacter.race.skills[characterData.activeCharacter.racialSkillIndex];

        skillName = skill.name;
        detailText = skill.detailDescription.text;
        // "#.0" always prints one decimal but drops a leading zero, so a cooldown of 0.5 shows as
        // ".5" and 12 shows as "12.0".
        detailText = detailText.Replace("§CD§", skill.cooldown.ToString("#.0"));
        iconTexture = skill.iconTextures[1];
        // Stays 0 for tree 4, whose texts do not depend on a skill level.
        var skillLevel = 0;
        if (skillTree == 4)
        {
            switch (skillNumber)
            {
                case 0:
                    // The chance is stored as a fraction, so 0.15 shows as "15.0%". The min and
                    // max use "#", which prints nothing for 0.
                    textDescription.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((characterData.activeCharacter.meleeDmgFireProcChance * 100f).ToString("#.0"), "% chance to inflict "), characterData.activeCharacter.meleeDmgFireMin.ToString("#")), "-"), characterData.activeCharacter.meleeDmgFireMax.ToString("#")), " fire damage\nwith each melee attack.");
                    break;
                case 1:
                    textDescription.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((characterData.activeCharacter.meleeDmgIceProcChance * 100f).ToString("#.0"), "% chance to inflict "), characterData.activeCharacter.meleeDmgIceMin.ToString("#")), "-"), characterData.activeCharacter.meleeDmgIceMax.ToString("#")), " ice damage\nwith each melee attack.");
                    break;
                case 2:
                    textDescription.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((characterData.activeCharacter.specialModifiers[1].x * 100f).ToString("#.0"), "% chance to become invulnerable\nfor "), characterData.activeCharacter.specialModifiers[1].y.ToString("#.0")), " s when taking damage.");
                    break;
                case 3:
                    // Permanent firewalking replaces the chance-based text.
                    if (characterData.activeCharacter.permanentFirewalking)
                    {
                        textDescription.text = "Your every step sets the ground on fire.";
                        break;
                    }

                    textDescription.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((characterData.activeCharacter.specialModifiers[0].x * 100f).ToString("#.0"), "% chance on hit: Flamewalk\nfor "), characterData.activeCharacter.specialModifiers[0].y.ToString("#.0")), " s.");
                    break;
                case 4:
                    textDescription.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((characterData.activeCharacter.specialModifiers[2].x * 100f).ToString("#.0"), "% chance on parry: Starburst\nfor "), characterData.activeCharacter.specialModifiers[2].z.ToString("#")), " damage.");
                    break;
                case 5:
                    textDescription.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Each melee hit restores health equal to\n", (characterData.activeCharacter.meleeLifesteal * 100f).ToString("#.0")), "% of your attack damage.");
                    break;
            }
        }
        else
        {
            if (skillTree != 3)
            {
                skillLevel = characterData.activeCharacter.skills[skillTree].y[skillNumber];
            }
            else
            {
                // The racial skill is treated as level 1, and its detail text is filled in with
                // the character's background fields.
                skillLevel = 1;
                detailText = detailText.Replace("§HOMELAND§", characterData.activeCharacter.homeland);
                detailText = detailText.Replace("§FATHER§", characterData.activeCharacter.father);
                detailText = detailText.Replace("§MOTHER§", characterData.activeCharacter.mother);
                detailText = detailText.Replace("§NEMESIS§", characterData.activeCharacter.nemesis);
                detailText = detailText.Replace("§OBJECTIVE§", characterData.activeCharacter.objective);
            }

            // Returns indices into the stage array chosen just below.
            var availableStages = skill.GetAvailableStages(skillLevel, globalGameControls.simpleAttacks);
            currentDescriptions = new string[availableStages.Length];
            var stages = skill.stages;
            // With simple attacks on, skills that have a simple version describe their
            // simpleStages instead of stages.
            if (globalGameControls.simpleAttacks && skill.hasSimpleVersion)
                stages = skill.simpleStages;
            if (availableStages.Length > 0)
            {
                var stageIndex = 0;
                for (; stageIndex < availableStages.Length; stageIndex++)
                    currentDescriptions[stageIndex] = stages[availableStages[stageIndex]].GetDescription(skillLevel, globalGameControls);
            }

            var nextStages = skill.GetAvailableStages(skillLevel + 1, globalGameControls.simpleAttacks);
            nextDescriptions = new string[nextStages.Length];
            for (var nextIndex = 0; nextIndex < nextStages.Length; nextIndex++)
                nextDescriptions[nextIndex] = stages[nextStages[nextIndex]].GetDescription(skillLevel + 1, globalGameControls);
            if (currentDescriptions.Length > 0)
            {
                // Each available stage adds one line ending in a newline; with no stages, the text
                // stays empty.
                textDescription.text = string.Empty;
                for (var lineIndex = 0; lineIndex < currentDescriptions.Length; lineIndex++)
                    textDescription.text = RuntimeServices.op_Addition(textDescription.text, RuntimeServices.op_Addition(currentDescriptions[lineIndex], "\n"));
            }
            else
                textDescription.text = string.Empty;
        }

        textSkillName.text = skillName;
        textDetail.text = detailText;
        textDescriptionNxtLvl.text = string.Empty;
        activeSkillIcon.renderer.material.mainTexture = iconTexture;
        // The level is read from activeTree and activeSkill, which every call here passes as the
        // arguments.
        if (skillTree != 3)
            textSkillLevel.text = RuntimeServices.op_Addition("Level ", (object) characterData.activeCharacter.skills[activeTree].y[activeSkill]);
        else
            textSkillLevel.text = string.Empty;
    }

    /// <summary>
    /// Handles one left click per frame. The HUD ray may grab the slider knob, and the icon camera
    /// ray may hit a tree button, a skill icon, or the plus, minus or confirm button. After the
    /// knob is grabbed and while the button stays down, the knob follows the mouse and the camera
    /// follows the knob.
    /// </summary>
    public virtual void Update()
    {
        if (dont)
            return;
        var iconRay = skillIconCam.ScreenPointToRay(Input.mousePosition);
        var hudRay = HUDCam.ScreenPointToRay(Input.mousePosition);
        var hitInfo = new RaycastHit();
        var prerequisiteMet = false;
        if (Input.GetMouseButtonDown(0))
        {
            // The knob check must come first, because the second raycast overwrites hitInfo.
            if (Physics.Raycast(hudRay, out hitInfo, 1000f, layerMask) && (hitInfo.transform.gameObject == sliderKnob))
                scrolling = true;
            if (Physics.Raycast(iconRay, out hitInfo, 1000f, layerMaskUberHUD))
            {
                // A tree button shows its first target, hides its second, switches activeTree and
                // selects skill 0 of that tree.
                if (hitInfo.transform.gameObject.tag == "buttonAD")
                {
                    ((ButtonTargeter) hitInfo.transform.gameObject.GetComponent(typeof(ButtonTargeter))).target1.SetActive(true);
                    ((ButtonTargeter) hitInfo.transform.gameObject.GetComponent(typeof(ButtonTargeter))).targetText1.SetActive(true);
                    ((ButtonTargeter) hitInfo.transform.gameObject.GetComponent(typeof(ButtonTargeter))).target2.SetActive(false);
                    ((ButtonTargeter) hitInfo.transform.gameObject.GetComponent(typeof(ButtonTargeter))).targetText2.SetActive(false);
                    activeTree = ((ButtonTargeter) hitInfo.transform.gameObject.GetComponent(typeof(ButtonTargeter))).tree;
                    activeSkill = 0;
                    UpdateSkillbook();
                }

                // A skill icon selects its stored tree and skill and moves the circle onto itself.
                if (hitInfo.transform.gameObject.tag == "buttonSkill")
                {
                    activeTree = ((ButtonSkill) hitInfo.transform.gameObject.GetComponent(typeof(ButtonSkill))).treeNumber;
                    activeSkill = ((ButtonSkill) hitInfo.transform.gameObject.GetComponent(typeof(ButtonSkill))).skillNumber;
                    SelectSkillEffect(activeTree, activeSkill);
                    SetSelectedCircleToPos(hitInfo.transform.position.x, hitInfo.transform.position.y);
                    UpdateSkillbook();
                }

                if ((hitInfo.transform.gameObject == buttonPlus))
                {
                    // Points move one at a time, and neither count goes below zero.
                    if (pointsToSpend > 0)
                    {
                        --pointsToSpend;
                        ++pointsSpent;
                    }

                    textSkillPoints.text = pointsToSpend.ToString();
                    textPointsSpent.text = pointsSpent.ToString();
                }
                else if ((hitInfo.transform.gameObject == buttonMinus))
                {
                    if (pointsSpent > 0)
                    {
                        --pointsSpent;
                        ++pointsToSpend;
                    }

                    textSkillPoints.text = pointsToSpend.ToString();
                    textPointsSpent.text = pointsSpent.ToString();
                }
                else if ((hitInfo.transform.gameObject == buttonConfirm))
                {
                    // Confirm checks character level, then prerequisites, then the level cap, in
                    // that order, and shows a notice for the first check that fails.
                    if (characterData.activeCharacter.level >= skillArrays.trees[activeTree].skills[activeSkill].minPlayerLevel)
                    {
                        if (skillArrays.trees[activeTree].skills[activeSkill].requiredSkills.Length > 0)
                        {
                            // Any single learned prerequisite is enough to set prerequisiteMet.
                            for (var index = 0; index < skillArrays.trees[activeTree].skills[activeSkill].requiredSkills.Length; ++index)
                            {
                                if (characterData.activeCharacter.skills[activeTree].y[skillArrays.trees[activeTree].skills[activeSkill].requiredSkills[index]] > 0)
                                    prerequisiteMet = true;
                            }
                        }
                        else
                            prerequisiteMet = true;

                        if (prerequisiteMet)
                        {
                            if (skillArrays.trees[activeTree].skills[activeSkill].maxSkillLevel > characterData.activeCharacter.skills[activeTree].y[activeSkill] || skillArrays.trees[activeTree].skills[activeSkill].infinite)
                            {
                                // The learn effect plays only when a skill goes up from level 0
                                // and at least one point is committed.
                                if (characterData.activeCharacter.skills[activeTree].y[activeSkill] == 0 && pointsSpent > 0)
                                    LearnSkillEffect(activeTree, activeSkill);
                                // Spending past the cap commits only the levels left. Example: cap
                                // 5, level 3, 4 points pending; 4 + 3 > 5, so the skill becomes 5,
                                // 2 skill points are used and pointsSpent keeps 2. UpdateSkillbook
                                // below then resets the pending counts.
                                if (!skillArrays.trees[activeTree].skills[activeSkill].infinite && skillArrays.trees[activeTree].skills[activeSkill].maxSkillLevel < pointsSpent + characterData.activeCharacter.skills[activeTree].y[activeSkill])
                                {
                                    var levelsToMax = skillArrays.trees[activeTree].skills[activeSkill].maxSkillLevel - characterData.activeCharacter.skills[activeTree].y[activeSkill];
                                    pointsSpent -= levelsToMax;
                                    characterData.activeCharacter.skills[activeTree].y[activeSkill] = skillArrays.trees[activeTree].skills[activeSkill].maxSkillLevel;
                                    characterData.activeCharacter.skillPoints = characterData.activeCharacter.skillPoints - levelsToMax;
                                }
                                else
                                {
                                    // Infinite skills always land here, so their level keeps
                                    // growing with each commit.
                                    characterData.activeCharacter.skills[activeTree].y[activeSkill] = characterData.activeCharacter.skills[activeTree].y[activeSkill] + pointsSpent;
                                    characterData.activeCharacter.skillPoints = characterData.activeCharacter.skillPoints - pointsSpent;
                                    pointsSpent = 0;
                                }

                                globalGameControls.UpdateMovementSpeed();
                                UpdateSkillbook();
                            }
                            else
                                messageText.SpawnNoticeText("SKILL ALREADY MASTERED", 100);
                        }
                        else
                            messageText.SpawnNoticeText("PREREQUISITE SKILL NOT LEARNED", 100);
                    }
                    else
                    {
                        var message = RuntimeServices.op_Addition(RuntimeServices.op_Addition("CHARACTER LEVEL ", (object) skillArrays.trees[activeTree].skills[activeSkill].minPlayerLevel), " REQUIRED");
                        messageText.SpawnNoticeText(message, 100);
                    }
                }
            }
        }

        // Releasing the button anywhere stops the drag.
        if (Input.GetMouseButtonUp(0))
            scrolling = false;
        if (!scrolling)
            return;
        // Converts the mouse point into the knob parent's space and clamps it to the range knobMax
        // to 0, so the knob stays on the bar.
        var knobY = Mathf.Clamp(sliderKnob.transform.parent.InverseTransformPoint(HUDCam.ScreenToWorldPoint(Input.mousePosition)).y, knobMax, 0f);
        var knobTransform = sliderKnob.transform;
        Vector3 knobPos = knobTransform.localPosition;
        knobPos.y = knobY;
        knobTransform.localPosition = knobPos;
        SetCamToKnobPos();
    }
}
