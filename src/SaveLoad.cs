/*
 * Saves and restores a whole run as one tagged ES2 file per character in the persistent data
 * folder. The saved state covers the character, inventory, hotkeys, equipment, dungeon floors and
 * world generation parameters. SaveConsole builds a Savegame snapshot from the live game, then
 * SaveToFile writes every value under a short tag; helpers add a path-like prefix for nested
 * rooms, corridors, items, enemies and world objects. LoadFromFile reads those tags back into
 * activeSavegame over several frames, regenerating each kept floor from its saved seed and laying
 * the saved state over it, and LoadActiveSavegame then pushes that Savegame into the running game.
 * The writer, reader and data fields are shared with the helpers, so the helpers only work while
 * SaveToFile or LoadFromFile has set them up, and Initialize must run first so the components they
 * call are resolved.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class SaveLoad : MonoBehaviour
{
    public GameObject databases;

    ItemArrays itemArrays;
    WorldArrays worldArrays;
    EnemyArrays enemyArrays;
    ItemFunctions itemFunctions;
    /// <summary>
    /// Holds the same object as enemyArrays once SetNMEArrays has run; the Clone calls use this
    /// field, while the marker and enemy loaders use enemyArrays.
    /// </summary>
    EnemyArrays nmeArrays;
    Inventory inventory;
    CharacterData characterData;
    public WorldFunctions worldFunctions;
    GlobalGameControls globalGameControls;
    MessageText messageText;
    public GameObject armStructure;
    ArmMove armMove;
    KeyboardInterface keyboardInterface;
    /// <summary>
    /// How many of the newest floors SaveToFile writes in full. With this at 1 and five floors in
    /// the world, indices 0 to 3 get only a seed tag of -1 and index 4 gets its complete state.
    /// </summary>
    int saveThisManyFloors = 1;

    /// <summary>
    /// Snapshot shared by saving and loading: SaveConsole and LoadFromFile replace it. ClearFloors,
    /// GetActiveNewCharData, DoInvShitForVetStart and SaveThatActiveCharJustDied dereference it
    /// without a null check, so they need one of those two to have run; only LoadActiveSavegame
    /// tests it for null.
    /// </summary>
    Savegame activeSavegame;
    public GameObject saveIcon;
    public GameObject saveIconText;
    /// <summary>
    /// Matched with Contains against FileInfo.Extension in the directory scans, so a file whose
    /// extension is ".sks" counts, as does any other extension containing these letters.
    /// </summary>
    public string fileExtension = "sks";

    /// <summary>
    /// The writer is created and disposed inside each SaveToFile call and used by the Save helpers
    /// in between; data and reader are set by LoadFromFile and read by the Load helpers.
    /// </summary>
    ES2Writer writer;
    ES2Reader reader;
    /// <summary>
    /// Name of the file last written by SaveToFile or last opened by LoadFromFile.
    /// </summary>
    string fileName;
    ES2Data data;

    // prop / comp / manager setters

    public virtual void SetItemArrays(ItemArrays iA)
    {
        itemArrays = iA;
    }

    /// <summary>
    /// Both enemy-array fields receive the same object, so either name can be used by the save and
    /// load code.
    /// </summary>
    public virtual void SetNMEArrays(EnemyArrays eA)
    {
        enemyArrays = eA;
        nmeArrays = eA;
    }

    public virtual void SetWorldArrays(WorldArrays wA)
    {
        worldArrays = wA;
    }

    /// <summary>
    /// Resolves the collaborators used everywhere else: the arm mover from armStructure; the
    /// inventory, character data, game controls and message text from this GameObject; item
    /// functions from a static on GlobalGameControls; and the keyboard interface through the game
    /// controls instance. globalGameControls has to be assigned before keyboardInterface is read
    /// from it, which is why that line comes last.
    /// </summary>
    public virtual void Initialize()
    {
        
        armMove = (ArmMove)armStructure.GetComponent(typeof(ArmMove));
        inventory = (Inventory)GetComponent(typeof(Inventory));
        characterData = (CharacterData)GetComponent(typeof(CharacterData));
        globalGameControls = (GlobalGameControls)GetComponent(typeof(GlobalGameControls));
        itemFunctions = (ItemFunctions)GlobalGameControls.itemFunctions;
        messageText = (MessageText)GetComponent(typeof(MessageText));
        keyboardInterface = globalGameControls.keyboardInterface;
    }

    /// <summary>
    /// Empties the active savegame's floor list and then swaps in a fresh empty array, so anything
    /// still holding the old list also sees it emptied.
    /// </summary>
    public virtual void ClearFloors()
    {
        activeSavegame.world.floors.Clear();
        activeSavegame.world.floors = new UnityScript.Lang.Array();
    }


    /// <summary>
    /// Copies the identity and story fields of the saved character, plus dungeon depth and depth
    /// bracket from the saved world parameters, into a new NewCharData. The bool permadeath becomes
    /// 1 for true and 0 for false, and veteranIndex is set to 0 whatever the saved veteran level
    /// is.
    /// </summary>
    public virtual NewCharData GetActiveNewCharData()
    {
        NewCharData newCharDataToReturn = new NewCharData();

        newCharDataToReturn.name = activeSavegame.character.name;
        newCharDataToReturn.raceIndex = activeSavegame.character.raceIndex;
        newCharDataToReturn.headIndex = activeSavegame.character.head;
        newCharDataToReturn.colorIndex = activeSavegame.character.colorIndex;
        newCharDataToReturn.dungeonDepth = activeSavegame.world.parameters.height;
        newCharDataToReturn.depthBracket = activeSavegame.world.parameters.depthBracket;
        newCharDataToReturn.permadeath = 0;
        if (activeSavegame.character.permadeath) newCharDataToReturn.permadeath = 1;
        newCharDataToReturn.veteranIndex = 0;
        newCharDataToReturn.storyIndex = activeSavegame.character.storyIndex;
        newCharDataToReturn.homeland = activeSavegame.character.homeland;
        newCharDataToReturn.nemesis = activeSavegame.character.nemesis;
        newCharDataToReturn.father = activeSavegame.character.father;
        newCharDataToReturn.mother = activeSavegame.character.mother;
        newCharDataToReturn.objective = activeSavegame.character.objective;
        newCharDataToReturn.dungeonName = activeSavegame.character.dungeonName;
        newCharDataToReturn.storyProgress = activeSavegame.character.storyProgress;

        return newCharDataToReturn;
    }

    /// <summary>
    /// The icon and its caption are switched together so neither shows without the other.
    /// </summary>
    public virtual void SetIconActive(bool state)
    {
        saveIcon.SetActive(state);
        saveIconText.SetActive(state);
    }

    /// <summary>
    /// Coroutine that snapshots the current game and writes it to disk while the save icon is
    /// visible. The character, each inventory item and the world go into the Savegame through their
    /// Clone methods instead of by reference. Player input is suspended for the duration and put
    /// back to its earlier value at the end.
    /// </summary>
    public virtual IEnumerator SaveConsole()
    {
        // The earlier flag is kept so that a save started while in-game controls were already off
        // leaves them off afterwards.
        bool inGameControlsBefore = GlobalGameControls.inGameControls;
        GlobalGameControls.inGameControls = false;

        globalGameControls.RecordCharPlayTime();
        globalGameControls.TakeTime();

        // The icon is turned on and two frames are allowed to pass before the blocking file write
        // below, so the icon is on screen while the write runs.
        SetIconActive(true);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame(); // sometimes it takes a few frames for the icon to appear

        activeSavegame = new Savegame();

        activeSavegame.character = characterData.activeCharacter.Clone();
        // The position is taken from the world functions rather than left as cloned, so the file
        // stores where the player is standing at the moment of saving.
        activeSavegame.character.position = worldFunctions.GetPlayerPosition();

        activeSavegame.inventoryItems = new UnityScript.Lang.Array();

        // Each live inventory ItemInstance is cloned into a new array, in the same order as
        // itemArrays.inventoryItems.
        for (int i = 0; i < itemArrays.inventoryItems.length; i++)
        {
            activeSavegame.inventoryItems.Push(((ItemInstance)itemArrays.inventoryItems[i]).Clone());
        }

        // Hotkeys use a fixed 11 slots copied from Inventory's static arrays, which therefore need
        // at least 11 entries each.
        activeSavegame.hotKeys = new int[11];
        activeSavegame.hotKeyItemNames = new string[11];
        for (int h = 0; h < 11; h++)
        {
            activeSavegame.hotKeys[h] = Inventory.hotKeys[h];
            activeSavegame.hotKeyItemNames[h] = Inventory.hotKeyItemNames[h];
        }

        // Copies the first inventory.slotsAmount entries of the static Inventory.equipmentSlots;
        // the saved array length follows slotsAmount, not the static array's length.
        activeSavegame.equipmentSlots = new int[inventory.slotsAmount];
        for (int es = 0; es < inventory.slotsAmount; es++)
        {
            activeSavegame.equipmentSlots[es] = Inventory.equipmentSlots[es];
        }

        // record positions of things
        worldFunctions.WriteWOIPositions();
        worldFunctions.WriteNMEPositions();
        
        // The two position-writing calls above run before this Clone, so whatever they store in
        // the active world is part of the snapshot.
        activeSavegame.world = WorldFunctions.activeWorld.Clone(nmeArrays.enemyTypesPremade, nmeArrays);

        // SaveToFile is synchronous; by the time it returns the file has been written and the
        // writer disposed, so hiding the icon next marks the real end of the write.
        SaveToFile(activeSavegame);

        SetIconActive(false);

        GlobalGameControls.inGameControls = inGameControlsBefore;

        messageText.SpawnNoticeText("GAME SAVED", 100);
    }

    /// <summary>
    /// Applies only the inventory, hotkey and character-sheet parts of activeSavegame, without
    /// loading a world or resetting arm, camera and status effects as LoadActiveSavegame does.
    /// Hotkey positions go into the keyboard interface before the inventory assigns hotkeys from
    /// the savegame, the same order LoadActiveSavegame uses.
    /// </summary>
    public virtual void DoInvShitForVetStart()
    {
        inventory.PopulateInventory(activeSavegame);
        keyboardInterface.LoadHotkeyPositions(activeSavegame.hotKeys, activeSavegame.hotKeyItemNames);
        inventory.AssignHotkeysFromSavegame(activeSavegame);
        characterData.UpdateCharsheet();
        characterData.UpdateHUDPointsToSpend();
        characterData.ApplyCharacterGraphics();
        characterData.UpdateHPGraphics();
        characterData.UpdateMPGraphics();
    }


    /// <summary>
    /// Coroutine that applies activeSavegame to the running game behind the loading screen: it
    /// stops player sounds and zone effects, installs the saved character, loads the saved world
    /// unless a veteran start is in progress, then rebuilds inventory, hotkeys, HUD, arm state and
    /// timed effects. It does nothing but show a notice when no savegame has been loaded or made.
    /// </summary>
    public virtual IEnumerator LoadActiveSavegame()
    {
        if (activeSavegame != null)
        {
            globalGameControls.loadingScreen.SetActive(true);

            globalGameControls.StopPlayerSounds();
            globalGameControls.SetPlayerInBossKickZone(false);
            globalGameControls.StopPlayerTarSlow();

            // The live character is set from a clone of the saved one and then linked to the
            // current active world and to the race table.
            characterData.activeCharacter = activeSavegame.character.Clone();
            characterData.activeCharacter.world = WorldFunctions.activeWorld;
            characterData.activeCharacter.SetRace(characterData.races);

            // In a veteran start the current world is kept; otherwise a clone of the saved world
            // and the character's position go to LoadSavedWorld, and this coroutine waits for it
            // to finish before filling the inventory.
            if (!GlobalGameControls.doingVeteranStart)
            {
                yield return StartCoroutine(worldFunctions.LoadSavedWorld(activeSavegame.world.Clone(nmeArrays.enemyTypesPremade, nmeArrays), characterData.activeCharacter.position));
            }
            
            inventory.PopulateInventory(activeSavegame);
            characterData.UpdateCharsheet();
            characterData.UpdateHUDPointsToSpend();
            characterData.ApplyCharacterGraphics();
            // Sheathing and holstering are started as coroutines but not waited for; the state
            // resets on the next lines run in the same frame.
            StartCoroutine(armMove.StartSheathe());
            StartCoroutine(armMove.HolsterWand());
            armMove.ResetStates();
            armMove.magicShooter.Reset();
            keyboardInterface.DeactivateAll();
            keyboardInterface.EnableMouseLook();
            keyboardInterface.LoadHotkeyPositions(activeSavegame.hotKeys, activeSavegame.hotKeyItemNames);
            inventory.AssignHotkeysFromSavegame(activeSavegame);
            characterData.UpdateHPGraphics();
            characterData.UpdateMPGraphics();
            characterData.ReattachCamera();

            // A saved invulnerable value above zero restarts the effect through StartInvul(0); any
            // other value clears the flag so no effect carries over from before the load.
            if (characterData.activeCharacter.invulnerable > 0)
            {
                characterData.isInvulnerable = true;
                StartCoroutine(characterData.StartInvul(0));
            } else characterData.isInvulnerable = false;

            // Same rule as invulnerability: a positive saved firewalking value restarts the
            // effect, otherwise the flag is cleared.
            if (characterData.activeCharacter.firewalking > 0)
            {
                characterData.isFirewalking = true;
                StartCoroutine(characterData.StartFirewalking(0));
            } else characterData.isFirewalking = false;

            // Lights are only redone when a world was actually loaded above, matching the earlier
            // veteran-start test.
            if (!GlobalGameControls.doingVeteranStart) worldFunctions.SelectivelyDoLights();
        }
        else
        {
            // Reached when neither LoadFromFile nor SaveConsole has set activeSavegame.
            messageText.SpawnNoticeText("NO SAVEGAME FOUND", 100);
        }
    }

    // delete the savegames of the character with the given charID that has permadeath.
    public virtual void DeleteSavegameByCharID(int charID)
    {
        // Scans every file in the persistent data folder. The && chain stops at the first false
        // test, so c.iD is loaded only after its tag is found, and c.pD is read last. A file with
        // c.iD 7 and c.pD true is deleted for charID 7, while the same file with c.pD false is
        // left in place.
        DirectoryInfo directory = new DirectoryInfo(Application.persistentDataPath);

        foreach (FileInfo file in directory.GetFiles())
        {
            if (file.Extension.Contains(fileExtension) && ES2.Exists(file.Name + "?tag=c.iD") && ES2.Load<int>(file.Name + "?tag=c.iD") == charID && ES2.Load<bool>(file.Name + "?tag=c.pD"))
            {
                ES2.Delete(file.Name);
            }
        }
    }

    /// <summary>
    /// Counts files whose extension contains fileExtension; no tag inside the file is checked.
    /// </summary>
    public virtual int GetAmountOfSaves()
    {
        DirectoryInfo directory = new DirectoryInfo(Application.persistentDataPath);

        int result = 0;
        foreach (FileInfo file in directory.GetFiles())
        {
            if (file.Extension.Contains(fileExtension)) result++;
        }

        return result;
    }


    /// <summary>
    /// Builds the save file name from the character's name with every character outside a-z, A-Z
    /// and 0-9 removed, then an underscore, the character iD and the extension. A character named
    /// "Sir Bob-9" with iD 42 gives "SirBob9_42.sks".
    /// </summary>
    public virtual string GetFileName(Savegame savegame)
    {
        string pattern = "[^a-zA-Z0-9]";
        string rmvdsct = Regex.Replace(savegame.character.name, pattern, String.Empty);
        return rmvdsct + "_" + savegame.character.iD.ToString() + "." + fileExtension;
    }

    // find the savegame that corresponds to the active character and save that the character is dead.
    public virtual void SaveThatActiveCharJustDied()
    {
        // The file is found by the name GetFileName builds from activeSavegame's character, and is
        // written only if it already has a c.iD tag, so a character that was never saved gets no
        // file.
        string fName = GetFileName(activeSavegame);
        if (ES2.Exists(fName + "?tag=c.iD"))
        {
            // Overwrites the c.actD tag, which SaveToFile sets to false on every save.
            ES2.Save(true, fName + "?tag=c.actD");
        }
    }

    /// <summary>
    /// Writes the savegame tag by tag. LoadFromFile and its helpers look values up by tag name, so
    /// each tag here must match the one they ask for, including the nested prefixes built for
    /// floors, rooms, corridors, items and enemies; the order of writes only has to match within
    /// this method's own loops.
    /// </summary>
    public virtual void SaveToFile(Savegame s)
    {
        fileName = GetFileName(s);
        // The old file is deleted first so the new file is built only from the tags this call
        // writes.
        ES2.Delete(fileName);

        writer = ES2Writer.Create(fileName);

        // save the game version number
        writer.Write(globalGameControls.gameVersion, "gameVersion");

        // Each save starts the character as not dead; SaveThatActiveCharJustDied flips this tag to
        // true in place later.
        writer.Write(false, "c.actD"); // actually dead
        writer.Write(s.character.itemSpawnCount, "c.iSC");
        writer.Write(s.character.iD, "c.iD");
        writer.Write(s.character.position, "c.p");
        writer.Write(s.character.floor, "c.f");
        writer.Write(s.character.accumDLevel, "c.aDL");
        writer.Write(s.character.activeRoomIndex, "c.aRI");
        writer.Write(s.character.activeCorridorIndex, "c.aCI");
        writer.Write(s.character.permadeath, "c.pD");

        // One tag per veteran level: a veteranLevel of 2 writes c.vDB[0] and c.vDB[1], and the
        // loader reads exactly veteranLevel entries back.
        writer.Write(s.character.veteranLevel, "c.vL");
        for (int i = 0; i < s.character.veteranLevel; i++)
        {
            writer.Write(s.character.veteranDepthBrackets[i], "c.vDB[" + i + "]");
        }
        

        writer.Write(s.character.name, "c.n");
        writer.Write(s.character.raceIndex, "c.rI");
        writer.Write(s.character.notActualRaceIndex, "c.nARI");
        writer.Write(s.character.notActualColorIndex, "c.nACI");
        writer.Write(s.character.racialSkillIndex, "c.rSI");
        writer.Write(s.character.head, "c.hD");
        writer.Write(s.character.colorIndex, "c.cI");

        writer.Write(s.character.hotKeys, "c.hK");

        writer.Write(s.character.baseStr, "c.bSt");
        writer.Write(s.character.baseDex, "c.bDx");
        writer.Write(s.character.baseInt, "c.bIn");
        writer.Write(s.character.baseArm, "c.bAr");

        writer.Write(s.character.str, "c.str");
        writer.Write(s.character.dex, "c.dex");
        writer.Write(s.character.@int, "c.int");
        writer.Write(s.character.arm, "c.arm");

        writer.Write(s.character.baseCritChance, "c.bCC");
        writer.Write(s.character.baseMeleeDmg, "c.bMD");
        writer.Write(s.character.baseMeleeSpd, "c.bMS");
        writer.Write(s.character.meleeDmgMin, "c.mDMi");
        writer.Write(s.character.meleeDmgMax, "c.mDMa");
        writer.Write(s.character.meleeSpd, "c.mSp");
        writer.Write(s.character.meleeDmgTyp, "c.mDT");

        writer.Write(s.character.baseRangedDmg, "c.bRD");
        writer.Write(s.character.baseRangedSpd, "c.bRS");
        writer.Write(s.character.rangedDmgMin, "c.rDMi");
        writer.Write(s.character.rangedDmgMax, "c.rDMa");
        writer.Write(s.character.rangedSpd, "c.rSp");
        writer.Write(s.character.rangedDmgTyp, "c.rDT");
        writer.Write(s.character.rangedAcc, "c.rAc");
        writer.Write(s.character.rangedRecoil, "c.rRe");
        writer.Write(s.character.rangedRecoilRecovery, "c.rRR");
        writer.Write(s.character.rangedManaCost, "c.rMC");

        writer.Write(s.character.level, "c.l");
        writer.Write(s.character.xP, "c.xP");
        writer.Write(s.character.maxHP, "c.maxHP");
        writer.Write(s.character.hPPenalty, "c.hPP");
        writer.Write(s.character.hP, "c.hP");
        writer.Write(s.character.maxMP, "c.maxMP");
        writer.Write(s.character.mP, "c.mP");
        writer.Write(s.character.money, "c.mon");
        writer.Write(s.character.stam, "c.stam");
        writer.Write(s.character.meleeCritChance, "c.mCC");
        writer.Write(s.character.meleeCritMultiplier, "c.mCM");
        writer.Write(s.character.rangedCritChance, "c.rCC");
        writer.Write(s.character.rangedCritMultiplier, "c.rCM");

        // Only the y part of each skill is stored, under c.s[i].y, after a count tag; the loader
        // reads entries 0 to 5 by index.
        writer.Write(s.character.skills.Length, "c.s.l");
        for (int iii = 0; iii < s.character.skills.Length; iii++)
        {
            writer.Write(s.character.skills[iii].y, "c.s[" + iii + "].y");
        }
        // Count first, then one tag per entry, so the loader can size its rebuilt array from
        // c.sGL.l.
        writer.Write(s.character.skillsGainedByLevel.length, "c.sGL.l");
        for (int ik = 0; ik < s.character.skillsGainedByLevel.length; ik++)
        {
            writer.Write(s.character.skillsGainedByLevel[ik], "c.sGL[" + ik + "]");
        }

        writer.Write(s.character.attributePoints, "c.aTP");
        writer.Write(s.character.skillPoints, "c.sP");

        writer.Write(s.character.meleeHeadshotMultiplier, "c.mHM");
        writer.Write(s.character.rangedHeadshotMultiplier, "c.rHM");

        writer.Write(s.character.meleeKnockback, "c.mKB");
        writer.Write(s.character.rangedKnockback, "c.rKB");

        writer.Write(s.character.meleeDmgIceMin, "c.mDIM");
        writer.Write(s.character.meleeDmgIceMax, "c.mDIMx");
        writer.Write(s.character.meleeDmgIceProcChance, "c.mDIC");
        writer.Write(s.character.meleeDmgFireMin, "c.mDFM");
        writer.Write(s.character.meleeDmgFireMax, "c.mDFMx");
        writer.Write(s.character.meleeDmgFireProcChance, "c.mDFC");
        writer.Write(s.character.meleeLifesteal, "c.mLS");
        writer.Write(s.character.invulnerable, "c.invu");
        writer.Write(s.character.firewalking, "c.fWK");

        writer.Write(s.character.hintsSeen, "c.hTS");
        writer.Write(s.character.specialModifiers, "c.sMo");
        writer.Write(s.character.permanentFirewalking, "c.pFWK");

        writer.Write(s.character.questIndexAndFloor, "c.qI");
        // questIndexAndFloor.x holds a quest index offset by one, with 0 meaning no quest: x = 3
        // looks up quests[2]. If that quest has sameTime set the counter is saved as 0; in every
        // other case, including no quest, the live questCounter is written.
        if (s.character.questIndexAndFloor.x > 0)
        {
            if (characterData.quests[(int)(s.character.questIndexAndFloor.x - 1)].sameTime)
            {
                writer.Write(UnityScript.Lang.UnityBuiltins.parseInt(0), "c.qC");
            }
            else writer.Write(s.character.questCounter, "c.qC");
        } else writer.Write(s.character.questCounter, "c.qC");
        writer.Write(s.character.storyProgress, "c.sTP");
        writer.Write(s.character.completedEnding, "c.cEd");
        writer.Write(s.character.playTime, "c.pT");
        writer.Write(s.character.deathCounter, "c.dC");

        // Inventory
        writer.Write(s.inventoryItems.length, "iI.l");
        // Each entry gets the prefix iI[m]. and SaveItemToFile adds i. inside it, so entry 0's
        // item lands under iI[0].i.*, which is why the loader passes iI[i].i. to LoadItemFromFile.
        for (int m = 0; m < s.inventoryItems.length; m++)
        {
            SaveItemToFile(((ItemInstance)s.inventoryItems[m]).item, "iI[" + m + "].");
            writer.Write(((ItemInstance)s.inventoryItems[m]).iD, "iI[" + m + "].iD");
            writer.Write(((ItemInstance)s.inventoryItems[m]).position, "iI[" + m + "].p");
        }

        // hotkeys
        writer.Write(s.hotKeys, "hK");
        // Hotkeys and their item names are written as whole arrays and read back with LoadArray.
        writer.Write(s.hotKeyItemNames, "hKIN");

        // equipment
        writer.Write(s.equipmentSlots, "eSl");

        // Floors

        writer.Write(s.world.floors.length, "w.f.l");
        // The full floor count is written, but only indices at or above length minus
        // saveThisManyFloors get their state. With three floors and the field at 1, indices 0 and
        // 1 take the else branch and index 2 is saved. Skipped floors still get a seed of -1,
        // which the loader turns into a null entry so indices stay aligned.
        for (int n = 0; n < s.world.floors.length; n++)
        {
            if (n >= s.world.floors.length - saveThisManyFloors)
            {
                Floor floor = (Floor)s.world.floors[n];
                writer.Write(floor.seed, "w.f[" + n + "].seed");
                writer.Write(floor.number, "w.f[" + n + "].n");
                // Both grids are written as 2D bool arrays; the loader reads them with the
                // reader's Read2DArray rather than through data.
                bool[,] boolGrid = floor.mapGrid;
                writer.Write(boolGrid, "w.f[" + n + "].mGd");
                boolGrid = floor.doorOpenGrid;
                writer.Write(boolGrid, "w.f[" + n + "].dOGd");
                writer.Write(floor.secretEntranceOpen, "w.f[" + n + "].sEO");
                // Besides the item and its iD and position, each world item stores
                // notActuallyInWorld, and the floor's worldItemCount is written as its own tag
                // after the list.
                writer.Write(floor.worldItems.length, "w.f[" + n + "].wI.l");
                for (int wI = 0; wI < floor.worldItems.length; wI++)
                {
                    SaveItemToFile(((ItemInstance)floor.worldItems[wI]).item, "w.f[" + n + "].wI[" + wI + "].");
                    writer.Write(((ItemInstance)floor.worldItems[wI]).iD, "w.f[" + n + "].wI[" + wI + "].iD");
                    writer.Write(((ItemInstance)floor.worldItems[wI]).position, "w.f[" + n + "].wI[" + wI + "].p");
                    writer.Write(((ItemInstance)floor.worldItems[wI]).notActuallyInWorld, "w.f[" + n + "].wI[" + wI + "].nAIW");
                }
                writer.Write(floor.worldItemCount, "w.f[" + n + "].wIC");

                // Enemy instances are stored in list order; a marker's nMEInstanceIndex refers to
                // a position in this list, which the loader uses to link the two.
                writer.Write(floor.worldEnemies.length, "w.f[" + n + "].wE.l");
                for (int enmi = 0; enmi < floor.worldEnemies.length; enmi++)
                {
                    SaveEnemyInstanceToFile((EnemyInstance)floor.worldEnemies[enmi],"w.f[" + n + "].wE[" + enmi + "].");
                }
                writer.Write(floor.worldEnemyCount, "w.f[" + n + "].wEC");

                // Rooms and corridors are written by index with no count tag; the loader pairs
                // each saved index with the room or corridor at the same index in the regenerated
                // floor.
                for (int r = 0; r < floor.rooms.Length; r++)
                {
                    SaveRoomToFile(floor.rooms[r], "w.f[" + n + "].r[" + r + "].");
                }
                for (int c = 0; c < floor.corridors.Length; c++)
                {
                    SaveCorridorToFile(floor.corridors[c], "w.f[" + n + "].c[" + c + "].");
                }

                // Locked doors and shop items are only written when their lists exist; the loader
                // tests for the matching .l count tag to decide whether to rebuild them.
                if (floor.lockedDoors != null)
                {
                    writer.Write(floor.lockedDoors.length, "w.f[" + n + "].lD.l");
                    for (int lD = 0; lD < floor.lockedDoors.length; lD++)
                    {
                        writer.Write(floor.lockedDoors[lD], "w.f[" + n + "].lD[" + lD + "]");
                    }
                }

                if (floor.shopItems != null)
                {
                    writer.Write(floor.shopItems.length, "w.f[" + n + "].sI.l");
                    for (int si = 0; si < floor.shopItems.length; si++)
                    {
                        SaveItemToFile(((ItemInstance)floor.shopItems[si]).item, "w.f[" + n + "].sI[" + si + "].");
                        writer.Write(((ItemInstance)floor.shopItems[si]).iD, "w.f[" + n + "].sI[" + si + "].iD");
                        writer.Write(((ItemInstance)floor.shopItems[si]).position, "w.f[" + n + "].sI[" + si + "].p");
                    }

                }
                writer.Write(floor.shopInitialized, "w.f[" + n + "].sInit");
                writer.Write(floor.braziersLit, "w.f[" + n + "].bLt");
                writer.Write(floor.questAndState, "w.f[" + n + "].qAS");
                writer.Write(floor.goldenTongueUsed, "w.f[" + n + "].gTU");
            } else
            {
                writer.Write(-1, "w.f[" + n + "].seed");
                print("not saving this floor: " + n);
            }

        }

        // save parameters

        writer.Write(s.world.parameters.fixedHeight, "w.pr.fH");
        writer.Write(s.world.parameters.height, "w.pr.h");
        writer.Write(s.world.parameters.depthBracket, "w.pr.dB");
        writer.Write(s.world.parameters.floorSizeX, "w.pr.fSX");
        writer.Write(s.world.parameters.floorSizeY, "w.pr.fSY");
        writer.Write(s.world.parameters.roomSizeMin, "w.pr.rSMi");
        writer.Write(s.world.parameters.roomSizeMax, "w.pr.rSMa");
        writer.Write(s.world.parameters.roomHeightMax, "w.pr.rHMa");
        writer.Write(s.world.parameters.lightsPerSquare, "w.pr.lPS");
        writer.Write(s.world.parameters.entrancesPerSquare, "w.pr.ePS");
        writer.Write(s.world.parameters.maxCorridorLength, "w.pr.mCL");
        writer.Write(s.world.parameters.corridorBendiness, "w.pr.cB");
        writer.Write(s.world.parameters.specialRoomsMin, "w.pr.sRMi");
        writer.Write(s.world.parameters.specialRoomsMax, "w.pr.sRMa");
        writer.Write(s.world.parameters.roomNumberMultiplier, "w.pr.rNM");
        writer.Write(s.world.parameters.removeDeadEndiness, "w.pr.rDE");
        writer.Write(s.world.parameters.deadEndShorteningCycles, "w.pr.dESC");
        writer.Write(s.world.parameters.corridorDetailTypeIndex, "w.pr.cDTI");
        writer.Write(s.world.parameters.wOsLargePerSquare, "w.pr.wLPS");
        writer.Write(s.world.parameters.wOsMediumPerSquare, "w.pr.wMPS");
        writer.Write(s.world.parameters.wOsSmallProbability, "w.pr.wSP");
        writer.Write(s.world.parameters.wOsWallPerSquare, "w.pr.wWPS");
        writer.Write(s.world.parameters.typeIndex, "w.pr.tI");
        writer.Write(s.world.parameters.smithyInterval, "w.pr.smI");
        writer.Write(s.world.parameters.shopInterval, "w.pr.shI");
        writer.Write(s.world.parameters.spikeTrapRate, "w.pr.sTR");
        writer.Write(s.world.parameters.chestRoomRate, "w.pr.cRR");
        writer.Write(s.world.parameters.shadowShooterRate, "w.pr.sSR");
        writer.Write(s.world.parameters.pendulumRate, "w.pr.pR");
        writer.Write(s.world.parameters.tarPuddleRate, "w.pr.tPR");
        writer.Write(s.world.parameters.turretRoomRate, "w.pr.tRR");
        writer.Write(s.world.parameters.doubleTurretRate, "w.pr.dTR");
        writer.Write(s.world.parameters.cellBlockSecretPassageRate, "w.pr.cBSPR");
        writer.Write(s.world.parameters.dirtyCornerRate, "w.pr.dCR");

        // save

        writer.Save(); // Save everything to disk.

        // Dispose releases the writer; the next SaveToFile creates a new one.
        writer.Dispose();

        print("Game saved to file: " + fileName);
    }

    /// <summary>
    /// Writes the changeable state of one corridor under the given prefix: its world objects and
    /// enemy markers, each list preceded by a count tag only when the list exists, then its charted
    /// flag.
    /// </summary>
    public virtual void SaveCorridorToFile(Corridor corridor, string extraString)
    {
        int i;
        if (corridor.worldObjectInstances != null)
        {
            writer.Write(corridor.worldObjectInstances.length, extraString + "wOI.l");
            for (i = 0; i < corridor.worldObjectInstances.length; i++)
            {
                SaveWorldObjectInstanceToFile((WorldObjectInstance)corridor.worldObjectInstances[i], extraString + "wOI[" + i + "].");
            }
        }
        if (corridor.worldNMEMarkers != null)
        {
            writer.Write(corridor.worldNMEMarkers.length, extraString + "wNM.l");
            for (i = 0; i < corridor.worldNMEMarkers.length; i++)
            {
                SaveWorldNMEMarkerToFile((WorldNMEMarker)corridor.worldNMEMarkers[i], extraString + "wNM[" + i + "].");
            }
        }
        writer.Write(corridor.charted, extraString + "ct");
    }

    /// <summary>
    /// Same tag layout as SaveCorridorToFile. The loader replaces a regenerated room's markers only
    /// when the wNM.l tag written here is present.
    /// </summary>
    public virtual void SaveRoomToFile(Room room, string extraString)
    {
        int i;
        if (room.worldObjectInstances != null)
        {
            writer.Write(room.worldObjectInstances.length, extraString + "wOI.l");
            for (i = 0; i < room.worldObjectInstances.length; i++)
            {
                SaveWorldObjectInstanceToFile((WorldObjectInstance)room.worldObjectInstances[i], extraString + "wOI[" + i + "].");
            }
        }
        if (room.worldNMEMarkers != null)
        {
            writer.Write(room.worldNMEMarkers.length, extraString + "wNM.l");
            for (i = 0; i < room.worldNMEMarkers.length; i++)
            {
                SaveWorldNMEMarkerToFile((WorldNMEMarker)room.worldNMEMarkers[i], extraString + "wNM[" + i + "].");
            }
        }
        writer.Write(room.charted, extraString + "ct");
    }

    /// <summary>
    /// Besides position and state flags, each marker stores born and nMEInstanceIndex, which the
    /// loader uses to link born markers to the floor's enemy instances.
    /// </summary>
    public virtual void SaveWorldNMEMarkerToFile(WorldNMEMarker worldNMEMarker, string extraString)
    {
        writer.Write(worldNMEMarker.typeIndex, extraString + "tI");
        writer.Write(worldNMEMarker.isRareMob, extraString + "iR");
        writer.Write(worldNMEMarker.position, extraString + "p");
        writer.Write(worldNMEMarker.eulerAngles, extraString + "eA");
        writer.Write(worldNMEMarker.keyHolder, extraString + "kH");
        writer.Write(worldNMEMarker.dead, extraString + "d");
        writer.Write(worldNMEMarker.headless, extraString + "hl");
        writer.Write(worldNMEMarker.spiked, extraString + "s");
        writer.Write(worldNMEMarker.consumed, extraString + "c");
        writer.Write(worldNMEMarker.bloodPoolIndex, extraString + "bPI");
        writer.Write(worldNMEMarker.born, extraString + "b");
        writer.Write(worldNMEMarker.nMEInstanceIndex, extraString + "nII");
        writer.Write(worldNMEMarker.mageType, extraString + "mT");
    }

    /// <summary>
    /// The enemy type object itself is not written; typeIndex and isRareMob are enough for the
    /// loader to pick it again from the enemy arrays.
    /// </summary>
    public virtual void SaveEnemyInstanceToFile(EnemyInstance nMEInstance, string extraString)
    {
        writer.Write(nMEInstance.iD, extraString + "iD");
        writer.Write(nMEInstance.typeIndex, extraString + "tI");
        writer.Write(nMEInstance.isRareMob, extraString + "iR");
        writer.Write(nMEInstance.hP, extraString + "hP");
        writer.Write(nMEInstance.mP, extraString + "mP");
        writer.Write(nMEInstance.maxHP, extraString + "maxHP");
        writer.Write(nMEInstance.maxMP, extraString + "maxMP");
        writer.Write(nMEInstance.blockReaction, extraString + "bR");
        writer.Write(nMEInstance.simpleParryRate, extraString + "sPR");
        writer.Write(nMEInstance.blockRecovery, extraString + "bRc");
        writer.Write(nMEInstance.hitRecovery, extraString + "hR");
        writer.Write(nMEInstance.attackTime, extraString + "aT");
        writer.Write(nMEInstance.attackInterval, extraString + "aIt");
        writer.Write(nMEInstance.blockBreakerTime, extraString + "bBT");
        writer.Write(nMEInstance.blockBreakerPushSpeed, extraString + "bBP");
        writer.Write(nMEInstance.dead, extraString + "d");
        writer.Write(nMEInstance.aggro, extraString + "ag");
        writer.Write(nMEInstance.knockback, extraString + "kB");
        writer.Write(nMEInstance.critChance, extraString + "cC");
        writer.Write(nMEInstance.baseDmg, extraString + "bD");
        writer.Write(nMEInstance.movementSpeed, extraString + "mS");
        writer.Write(nMEInstance.originalPosition, extraString + "oP");
        writer.Write(nMEInstance.weaponID, extraString + "wID");
        writer.Write(nMEInstance.weapon2ID, extraString + "w2ID");
        writer.Write(nMEInstance.explosionTime, extraString + "exT");
        writer.Write(nMEInstance.speedMultiplier, extraString + "sM");
        writer.Write(nMEInstance.mageType, extraString + "mTy");
    }

    public virtual void SaveWorldObjectInstanceToFile(WorldObjectInstance worldObjectInstance, string extraString)
    {
        // A null object writes no tags, so its p tag is absent and
        // LoadWorldObjectInstanceDataOntoWOI skips that index when loading.
        if (worldObjectInstance != null)
        {
            writer.Write(worldObjectInstance.position, extraString + "p");
            writer.Write(worldObjectInstance.rotation, extraString + "r");
            writer.Write(worldObjectInstance.used, extraString + "u");
            // Sub-objects recurse with sO[i]. appended, so nested tags read like
            // w.f[0].r[2].wOI[0].sO[1].p.
            if (worldObjectInstance.subObjects != null)
            {
                writer.Write(worldObjectInstance.subObjects.length, extraString + "sO.l");
                for (int i = 0; i < worldObjectInstance.subObjects.length; i++)
                {
                   SaveWorldObjectInstanceToFile((WorldObjectInstance)worldObjectInstance.subObjects[i],  extraString + "sO[" + i + "].");
                }
            }
        }
    }

    /// <summary>
    /// Writes one item under the given prefix. Either the name or the three w values is stored,
    /// followed by iD, level, modifiers, requirements, stats, the crafting map for free-crafted
    /// items, and skills; LoadItemFromFile reads the same tags with i. already in its prefix.
    /// </summary>
    public virtual void SaveItemToFile(Item item, string extraString)
    {
        // Free-crafted items, items with a negative textureIndex, tier 5, type 25, or all three w
        // values zero store their name as text. Every other item stores w1 to w3, and the loader
        // rebuilds the name from them with GetItemNameFromWs. The loader picks its branch by
        // whether the i.n tag exists.
        if (item.freeCrafted || item.textureIndex < 0 || item.tier == 5 || item.type == 25 || (item.w1 == 0 && item.w2 == 0 && item.w3 == 0))
        {
            writer.Write(item.name, extraString + "i.n");
        } else
        {
            writer.Write(item.w1, extraString + "i.w1");
            writer.Write(item.w2, extraString + "i.w2");
            writer.Write(item.w3, extraString + "i.w3");
        }

        writer.Write(item.iD, extraString + "i.iD");
        writer.Write(item.level, extraString + "i.lv");
        // Modifiers and requirements are stored as a count plus change and attEnum pairs; the
        // attribute string is not stored because the loader derives it from the enum.
        writer.Write(item.modifiers.Length, extraString + "i.m.l");
        if (item.modifiers.Length > 0)
        {
            for (int im = 0; im < item.modifiers.Length; im++)
            {
                writer.Write(item.modifiers[im].change, extraString + "i.m[" + im + "].c");
                writer.Write(item.modifiers[im].attEnum, extraString + "i.m[" + im + "].aE");
                
            }
        }
        writer.Write(item.requirements.Length, extraString + "i.rq.l");
        if (item.requirements.Length > 0)
        {
            for (int irQ = 0; irQ < item.requirements.Length; irQ++)
            {
                writer.Write(item.requirements[irQ].change, extraString + "i.rq[" + irQ + "].c");
                writer.Write(item.requirements[irQ].attEnum, extraString + "i.rq[" + irQ + "].aE");
                
            }
        }
        writer.Write(item.type, extraString + "i.ty");
        writer.Write(item.textureIndex, extraString + "i.tI");
        writer.Write(item.inventoryDimensions, extraString + "i.iDim");
        writer.Write(item.damageMin, extraString + "i.dMi");
        writer.Write(item.damageMax, extraString + "i.dMa");
        writer.Write(item.speed, extraString + "i.spd");
        writer.Write(item.manaCost, extraString + "i.mC");
        writer.Write(item.accuracy, extraString + "i.ac");
        writer.Write(item.recoil, extraString + "i.rc");
        writer.Write(item.recoilRecovery, extraString + "i.rR");
        writer.Write(item.tier, extraString + "i.t");
        writer.Write(item.damageType, extraString + "i.dT");
        writer.Write(item.freeCrafted, extraString + "i.fC");
        // Each crafting-map entry's item is saved recursively under i.cM[cm].i., so nesting grows
        // the tag, for example iI[0].i.cM[1].i.n.
        if (item.freeCrafted)
        {
            writer.Write(item.craftingMap.Length, extraString + "i.cM.l");
            for (int cm = 0; cm < item.craftingMap.Length; cm++)
            {
                SaveItemToFile(item.craftingMap[cm].item, extraString + "i.cM[" + cm + "].");
                writer.Write(item.craftingMap[cm].type, extraString + "i.cM[" + cm + "].ty");
                writer.Write(item.craftingMap[cm].position, extraString + "i.cM[" + cm + "].p");
                writer.Write(item.craftingMap[cm].rotation, extraString + "i.cM[" + cm + "].r");
            }
        }
        writer.Write(item.charges, extraString + "i.cg");
        writer.Write(item.fireDamageMin, extraString + "i.fDMi");
        writer.Write(item.fireDamageMax, extraString + "i.fDMa");
        writer.Write(item.fireDamageProcChance, extraString + "i.fDC");
        writer.Write(item.iceDamageMin, extraString + "i.iDMi");
        writer.Write(item.iceDamageMax, extraString + "i.iDMa");
        writer.Write(item.iceDamageProcChance, extraString + "i.iDC");
        writer.Write(item.goodness, extraString + "i.gd");
        // A null skill list is written as a count of 0 with no entries.
        if (item.skills != null)
        {
            writer.Write(item.skills.length, extraString + "i.s.l");
            for (int s = 0; s < item.skills.length; s++)
            {
                writer.Write(item.skills[s], extraString + "i.s[" + s + "]");
            }
        }
        else writer.Write(0, extraString + "i.s.l");
        writer.Write(item.specialModifiers, extraString + "i.sMo");

        
    }


    /// <summary>
    /// Coroutine that reads a save file into a new activeSavegame. It rejects files without a
    /// gameVersion tag or outside the compatible version range, then loads the character,
    /// inventory, hotkeys, equipment and world parameters. Unless an ending has been completed, it
    /// rebuilds each kept floor from its seed and overlays the saved state. The yields spread the
    /// work across frames, so a caller must wait on this coroutine before using activeSavegame.
    /// </summary>
    public virtual IEnumerator LoadFromFile(String fileNamePar)
    {
        int i;
        int iCount;
        int rCount;
        int eCount;
        int wiCount;
        ItemInstance iI;
        int n;
        int m;

        Floor tempFloor;
        int iL;

        fileName = fileNamePar;
        print(fileName);
        if (ES2.Exists(fileName + "?tag=gameVersion"))
        {
            float dataGameVersion = ES2.Load<float>(fileName + "?tag=gameVersion");
            // Both ends are inclusive: with lastCompatibleVersion 1.2 and gameVersion 1.5, files
            // from 1.2 through 1.5 load. Anything else stops the coroutine before activeSavegame
            // is replaced, leaving the previous savegame in place.
            if (dataGameVersion >= globalGameControls.lastCompatibleVersion && dataGameVersion <= globalGameControls.gameVersion)
            {
                print("Loading " + fileName + " ...");
            } else
            {
                print(" has an incompatible version number.");
                yield break;
            }
        } else
        {
            print(" is not a valid Slasher's Keep savegame.");
            yield break;
        }

        // data holds every tag for the Load and TagExists lookups used below and in the helpers;
        // reader is opened as well because 2D grids are read through it.
        data = ES2.LoadAll(fileName);
        reader = ES2Reader.Create(fileName);
        print("data loaded");



        activeSavegame = new Savegame();
            // The test character is cloned as a base, so any field not stored in the file keeps
            // the test character's value, and each saved field is then written over it.
            activeSavegame.character = globalGameControls.testCharacter.Clone();
            activeSavegame.character.itemSpawnCount = data.Load<int>("c.iSC");
            activeSavegame.character.iD = data.Load<int>("c.iD");
            activeSavegame.character.position = data.Load<Vector3>("c.p");
            activeSavegame.character.floor = data.Load<int>("c.f");
            activeSavegame.character.accumDLevel = data.Load<int>("c.aDL");
            activeSavegame.character.activeRoomIndex = data.Load<int>("c.aRI");
            activeSavegame.character.activeCorridorIndex = data.Load<int>("c.aCI");
            activeSavegame.character.permadeath = data.Load<bool>("c.pD");
        activeSavegame.character.veteranLevel = data.Load<int>("c.vL");
        // With a veteran level of 0 no brackets are read and the base character's list is kept.
        if (activeSavegame.character.veteranLevel > 0)
        {
            activeSavegame.character.veteranDepthBrackets = new UnityScript.Lang.Array();

            for (i = 0; i < activeSavegame.character.veteranLevel; i++)
            {
                activeSavegame.character.veteranDepthBrackets.Push(data.Load<int>("c.vDB[" + i + "]"));
            }
        }
        
        activeSavegame.character.name = data.Load<string>("c.n");
        activeSavegame.character.raceIndex = data.Load<int>("c.rI");
        activeSavegame.character.notActualColorIndex = data.Load<int>("c.nACI");
        activeSavegame.character.notActualRaceIndex = data.Load<int>("c.nARI");
        activeSavegame.character.racialSkillIndex = data.Load<int>("c.rSI");
        activeSavegame.character.head = data.Load<int>("c.hD");

        activeSavegame.character.colorIndex = data.Load<int>("c.cI");
        
        activeSavegame.character.hotKeys = data.LoadArray<int>("c.hK");

        yield return new WaitForEndOfFrame();

            activeSavegame.character.baseStr = data.Load<int>("c.bSt");
            activeSavegame.character.baseDex = data.Load<int>("c.bDx");
            activeSavegame.character.baseInt = data.Load<int>("c.bIn");
            activeSavegame.character.baseArm = data.Load<int>("c.bAr");

            activeSavegame.character.str = data.Load<int>("c.str");
            activeSavegame.character.dex = data.Load<int>("c.dex");
            activeSavegame.character.@int = data.Load<int>("c.int");
            activeSavegame.character.arm = data.Load<int>("c.arm");

            activeSavegame.character.baseCritChance = data.Load<float>("c.bCC");
            activeSavegame.character.baseMeleeDmg = data.Load<float>("c.bMD");
            activeSavegame.character.baseMeleeSpd = data.Load<float>("c.bMS");
            activeSavegame.character.meleeDmgMin = data.Load<float>("c.mDMi");
            activeSavegame.character.meleeDmgMax = data.Load<float>("c.mDMa");
            activeSavegame.character.meleeSpd = data.Load<float>("c.mSp");
            activeSavegame.character.meleeDmgTyp = data.Load<int>("c.mDT");

            activeSavegame.character.baseRangedDmg = data.Load<float>("c.bRD");
            activeSavegame.character.baseRangedSpd = data.Load<float>("c.bRS");
            activeSavegame.character.rangedDmgMin = data.Load<float>("c.rDMi");
            activeSavegame.character.rangedDmgMax = data.Load<float>("c.rDMa");
            activeSavegame.character.rangedSpd = data.Load<float>("c.rSp");
            activeSavegame.character.rangedDmgTyp = data.Load<int>("c.rDT");
            activeSavegame.character.rangedAcc = data.Load<float>("c.rAc");
            activeSavegame.character.rangedRecoil = data.Load<float>("c.rRe");
            activeSavegame.character.rangedRecoilRecovery = data.Load<float>("c.rRR");
            activeSavegame.character.rangedManaCost = data.Load<float>("c.rMC");

            activeSavegame.character.level = data.Load<int>("c.l");
            activeSavegame.character.xP = data.Load<int>("c.xP");
            activeSavegame.character.maxHP = data.Load<float>("c.maxHP");
            activeSavegame.character.hPPenalty = data.Load<float>("c.hPP");
            activeSavegame.character.hP = data.Load<float>("c.hP");
            activeSavegame.character.maxMP = data.Load<float>("c.maxMP");
            activeSavegame.character.mP = data.Load<float>("c.mP");
            activeSavegame.character.money = data.Load<int>("c.mon");
            activeSavegame.character.stam = data.Load<float>("c.stam");
            activeSavegame.character.meleeCritChance = data.Load<float>("c.mCC");
            activeSavegame.character.meleeCritMultiplier = data.Load<float>("c.mCM");
            activeSavegame.character.rangedCritChance = data.Load<float>("c.rCC");
            activeSavegame.character.rangedCritMultiplier = data.Load<float>("c.rCM");

            yield return new WaitForEndOfFrame();

            // Reads skill entries 0 to 5 into the base character's existing skills array, which
            // needs at least six entries.
            for (i = 0; i < 6; i++)
            {
                activeSavegame.character.skills[i].y = data.LoadArray<int>("c.s[" + i + "].y");
            }
            int plgSkillsLength = data.Load<int>("c.sGL.l");
            activeSavegame.character.skillsGainedByLevel = new UnityScript.Lang.Array();
            for (i = 0; i < plgSkillsLength; i++)
            {
                activeSavegame.character.skillsGainedByLevel.Push(data.Load<Vector3>("c.sGL[" + i + "]"));
            }

        yield return new WaitForEndOfFrame();

            activeSavegame.character.attributePoints = data.Load<int>("c.aTP");
            activeSavegame.character.skillPoints = data.Load<int>("c.sP");

            activeSavegame.character.meleeHeadshotMultiplier = data.Load<float>("c.mHM");
            activeSavegame.character.rangedHeadshotMultiplier = data.Load<float>("c.rHM");

            activeSavegame.character.meleeKnockback = data.Load<float>("c.mKB");
            activeSavegame.character.rangedKnockback = data.Load<float>("c.rKB");

            activeSavegame.character.meleeDmgIceMin = data.Load<float>("c.mDIM");
                activeSavegame.character.meleeDmgIceMax = data.Load<float>("c.mDIMx");
                activeSavegame.character.meleeDmgIceProcChance = data.Load<float>("c.mDIC");
                activeSavegame.character.meleeDmgFireMin = data.Load<float>("c.mDFM");
                activeSavegame.character.meleeDmgFireMax = data.Load<float>("c.mDFMx");
                activeSavegame.character.meleeDmgFireProcChance = data.Load<float>("c.mDFC");

                activeSavegame.character.meleeLifesteal = data.Load<float>("c.mLS");
                activeSavegame.character.invulnerable = data.Load<float>("c.invu");
                activeSavegame.character.firewalking = data.Load<float>("c.fWK");
            
            activeSavegame.character.hintsSeen = data.LoadArray<bool>("c.hTS");
            activeSavegame.character.specialModifiers = data.LoadArray<Vector3>("c.sMo");

            activeSavegame.character.permanentFirewalking = data.Load<bool>("c.pFWK");

            // The counter is loaded as stored, so a sameTime quest comes back with 0 from the rule
            // in SaveToFile.
            activeSavegame.character.questIndexAndFloor = data.Load<Vector2>("c.qI");
            activeSavegame.character.questCounter = data.Load<int>("c.qC");
            // quest counter

            activeSavegame.character.storyProgress = data.Load<int>("c.sTP");
            activeSavegame.character.completedEnding = data.Load<int>("c.cEd");
            activeSavegame.character.playTime = data.Load<float>("c.pT");
            activeSavegame.character.deathCounter = data.Load<int>("c.dC");

        // Inventory
        yield return new WaitForEndOfFrame();
        // Items are rebuilt one per frame in saved order, with the iI[i].i. prefix matching what
        // SaveToFile wrote.
        int invLength = data.Load<int>("iI.l");
        iI = null;
        activeSavegame.inventoryItems = new UnityScript.Lang.Array();
        for (i = 0; i < invLength; i++)
        {
            yield return new WaitForEndOfFrame();
            iI = new ItemInstance();
            iI.item = LoadItemFromFile("iI[" + i + "].i.");
            iI.iD = data.Load<int>("iI[" + i + "].iD");
            iI.position = data.Load<Vector3>("iI[" + i + "].p");
            activeSavegame.inventoryItems.Push(iI);
        }
        yield return new WaitForEndOfFrame();

            // hotkeys
            activeSavegame.hotKeys = data.LoadArray<int>("hK");
            activeSavegame.hotKeyItemNames = data.LoadArray<string>("hKIN");

            // equipment
            activeSavegame.equipmentSlots = data.LoadArray<int>("eSl");

            // Floors
            activeSavegame.world = new World();
                activeSavegame.world.parameters = globalGameControls.testWorldParameters;
            activeSavegame.world.parameters = new WorldParameters();
            activeSavegame.world.parameters.fixedHeight = data.Load<bool>("w.pr.fH");
            activeSavegame.world.parameters.height = data.Load<int>("w.pr.h");
            activeSavegame.world.parameters.depthBracket = data.Load<int>("w.pr.dB");
            activeSavegame.world.parameters.floorSizeX = data.Load<int>("w.pr.fSX");
            activeSavegame.world.parameters.floorSizeY = data.Load<int>("w.pr.fSY");
            activeSavegame.world.parameters.roomSizeMin = data.Load<int>("w.pr.rSMi");
            activeSavegame.world.parameters.roomSizeMax = data.Load<int>("w.pr.rSMa");
            activeSavegame.world.parameters.roomHeightMax = data.Load<int>("w.pr.rHMa");
            activeSavegame.world.parameters.lightsPerSquare = data.Load<float>("w.pr.lPS");
            activeSavegame.world.parameters.entrancesPerSquare = data.Load<float>("w.pr.ePS");
            activeSavegame.world.parameters.maxCorridorLength = data.Load<int>("w.pr.mCL");
            activeSavegame.world.parameters.corridorBendiness = data.Load<float>("w.pr.cB");
            activeSavegame.world.parameters.specialRoomsMin = data.Load<int>("w.pr.sRMi");
            activeSavegame.world.parameters.specialRoomsMax = data.Load<int>("w.pr.sRMa");
            activeSavegame.world.parameters.roomNumberMultiplier = data.Load<float>("w.pr.rNM");
            activeSavegame.world.parameters.removeDeadEndiness = data.Load<float>("w.pr.rDE");
            activeSavegame.world.parameters.deadEndShorteningCycles = data.Load<int>("w.pr.dESC");
            activeSavegame.world.parameters.corridorDetailTypeIndex = data.Load<int>("w.pr.cDTI");
            activeSavegame.world.parameters.wOsLargePerSquare = data.Load<float>("w.pr.wLPS");
            activeSavegame.world.parameters.wOsMediumPerSquare = data.Load<float>("w.pr.wMPS");
            activeSavegame.world.parameters.wOsSmallProbability = data.Load<float>("w.pr.wSP");
            activeSavegame.world.parameters.wOsWallPerSquare = data.Load<float>("w.pr.wWPS");
            activeSavegame.world.parameters.typeIndex = data.Load<int>("w.pr.tI");
            activeSavegame.world.parameters.smithyInterval = data.Load<int>("w.pr.smI");
            activeSavegame.world.parameters.shopInterval = data.Load<int>("w.pr.shI");
            activeSavegame.world.parameters.spikeTrapRate = data.Load<float>("w.pr.sTR");
            activeSavegame.world.parameters.chestRoomRate = data.Load<float>("w.pr.cRR");
            activeSavegame.world.parameters.shadowShooterRate = data.Load<float>("w.pr.sSR");
            activeSavegame.world.parameters.pendulumRate = data.Load<float>("w.pr.pR");
            activeSavegame.world.parameters.tarPuddleRate = data.Load<float>("w.pr.tPR");
            activeSavegame.world.parameters.turretRoomRate = data.Load<float>("w.pr.tRR");
            activeSavegame.world.parameters.doubleTurretRate = data.Load<float>("w.pr.dTR");
            activeSavegame.world.parameters.cellBlockSecretPassageRate = data.Load<float>("w.pr.cBSPR");
            activeSavegame.world.parameters.dirtyCornerRate = data.Load<float>("w.pr.dCR");

            // Floors start empty. A character with completedEnding above 0 gets no floors loaded
            // at all, and the reader is simply closed.
            activeSavegame.world.floors = new UnityScript.Lang.Array();
        if (activeSavegame.character.completedEnding > 0)
        {
            reader.Dispose();
        }
        else
        {
            // n is the saved floor count, including floors that were saved only as a -1 seed.
            n = data.Load<int>("w.f.l");
            m = 0;

            tempFloor = null;
            iL = 0;
            for (iL = 0; iL < n; iL++)
            {
                yield return new WaitForEndOfFrame();
                // A seed of -1 marks a floor SaveToFile skipped. Such floors, and every floor
                // while GlobalGameControls.mustMakeNewFloorForOldSavegame is set, become a null
                // entry, so saved index iL stays at list index iL.
                if (data.Load<int>("w.f[" + iL + "].seed") != -1 && !GlobalGameControls.mustMakeNewFloorForOldSavegame)
                {
                    // The floor is regenerated from the world parameters loaded above plus its
                    // saved number and seed, and the result is taken from
                    // worldFunctions.generatedFloor. The saved state below is then laid over it,
                    // which is why the parameters must be loaded before this loop.
                    worldFunctions.GenerateNewFloor(activeSavegame.world.parameters, data.Load<int>("w.f[" + iL + "].n"), data.Load<int>("w.f[" + iL + "].seed"));
                    tempFloor = worldFunctions.generatedFloor;


                    // The generated grids are replaced wholesale with the saved ones.
                    tempFloor.mapGrid = reader.Read2DArray<bool>("w.f[" + iL + "].mGd");
                    tempFloor.doorOpenGrid = reader.Read2DArray<bool>("w.f[" + iL + "].dOGd");

                    tempFloor.secretEntranceOpen = data.Load<bool>("w.f[" + iL + "].sEO");




                    // World items are rebuilt from the file, with one frame yielded per item,
                    // rather than taken from the generator.
                    tempFloor.worldItems = new UnityScript.Lang.Array();
                    iCount = data.Load<int>("w.f[" + iL + "].wI.l");
                    for (i = 0; i < iCount; i++)
                    {
                        iI = new ItemInstance();
                        iI.item = LoadItemFromFile("w.f[" + iL + "].wI[" + i + "].i.");
                        iI.iD = data.Load<int>("w.f[" + iL + "].wI[" + i + "].iD");
                        iI.position = data.Load<Vector3>("w.f[" + iL + "].wI[" + i + "].p");
                        iI.notActuallyInWorld = data.Load<bool>("w.f[" + iL + "].wI[" + i + "].nAIW");
                        tempFloor.worldItems.Push(iI);
                        yield return new WaitForEndOfFrame();
                    }

                    tempFloor.worldItemCount = data.Load<int>("w.f[" + iL + "].wIC");

                    tempFloor.worldEnemies = new UnityScript.Lang.Array();



                    eCount = data.Load<int>("w.f[" + iL + "].wE.l");
                    for (i = 0; i < eCount; i++)
                    {
                        // Enemy instances are loaded before markers are linked below, because
                        // linking indexes into this list.
                        tempFloor.worldEnemies.Push(LoadEnemyInstanceFromFile("w.f[" + iL + "].wE[" + i + "]."));
                    }
                    tempFloor.worldEnemyCount = data.Load<int>("w.f[" + iL + "].wEC");


            yield return new WaitForEndOfFrame();
            int rp;
            rp = 0;
            // Only state is laid over the regenerated rooms: markers are replaced when a wNM.l tag
            // exists, charted is read, and the generated world objects get their saved position,
            // rotation and used flag by index. A room without a saved marker list keeps the
            // generator's markers.
            for (rp = 0; rp < tempFloor.rooms.Length; rp++)
            {
                if (data.TagExists("w.f[" + iL + "].r[" + rp + "].wNM.l"))
                {
                    if (tempFloor.rooms[rp].worldNMEMarkers != null) tempFloor.rooms[rp].worldNMEMarkers.Clear();
                    tempFloor.rooms[rp].worldNMEMarkers = new UnityScript.Lang.Array();
                    rCount = data.Load<int>("w.f[" + iL + "].r[" + rp + "].wNM.l");
                    for (i = 0; i < rCount; i++)
                    {
                        tempFloor.rooms[rp].worldNMEMarkers.Push(LoadWorldNMEMarkerFromFile("w.f[" + iL + "].r[" + rp + "].wNM[" + i + "]."));
                                    
                    }
                }
                tempFloor.rooms[rp].charted = data.Load<bool>("w.f[" + iL + "].r[" + rp + "].ct");
                // The count comes from the generated list, not the file; indices with no saved
                // tags are skipped inside LoadWorldObjectInstanceDataOntoWOI.
                if (tempFloor.rooms[rp].worldObjectInstances != null)
                {
                    wiCount = tempFloor.rooms[rp].worldObjectInstances.length;
                    for (i = 0; i < wiCount; i++)
                    {
                        LoadWorldObjectInstanceDataOntoWOI("w.f[" + iL + "].r[" + rp + "].wOI[" + i + "].", (WorldObjectInstance)tempFloor.rooms[rp].worldObjectInstances[i]);
                    }
                }
            }
            int cp = 0;
            // Corridors follow the same overlay as rooms, except that charted is read after the
            // world objects.
            for (cp = 0; cp < tempFloor.corridors.Length; cp++)
            {
                if (data.TagExists("w.f[" + iL + "].c[" + cp + "].wNM.l"))
                {
                    if (tempFloor.corridors[cp].worldNMEMarkers != null) tempFloor.corridors[cp].worldNMEMarkers.Clear();
                    tempFloor.corridors[cp].worldNMEMarkers = new UnityScript.Lang.Array();
                    eCount = data.Load<int>("w.f[" + iL + "].c[" + cp + "].wNM.l");
                    for (i = 0; i < eCount; i++)
                    {
                        tempFloor.corridors[cp].worldNMEMarkers.Push(LoadWorldNMEMarkerFromFile("w.f[" + iL + "].c[" + cp + "].wNM[" + i + "]."));
                    }
                }
                if (tempFloor.corridors[cp].worldObjectInstances != null)
                {
                    wiCount = tempFloor.corridors[cp].worldObjectInstances.length;
                    for (i = 0; i < wiCount; i++)
                    {
                        LoadWorldObjectInstanceDataOntoWOI("w.f[" + iL + "].c[" + cp + "].wOI[" + i + "].", (WorldObjectInstance)tempFloor.corridors[cp].worldObjectInstances[i]);
                    }
                }
                tempFloor.corridors[cp].charted = data.Load<bool>("w.f[" + iL + "].c[" + cp + "].ct");
            }

            // Without a saved count tag, the generated floor's locked doors and shop items are
            // left as they are.
            if (data.TagExists("w.f[" + iL + "].lD.l"))
            {
                        
                int lD = data.Load<int>("w.f[" + iL + "].lD.l");
                tempFloor.lockedDoors = new UnityScript.Lang.Array();
                for (i = 0; i < lD; i++)
                {
                    tempFloor.lockedDoors.Push(data.Load<Vector3>("w.f[" + iL + "].lD[" + i + "]"));
                }
            } else print ("no locked doors");

            if (data.TagExists("w.f[" + iL + "].sI.l"))
            {
                tempFloor.shopItems = new UnityScript.Lang.Array();
                iCount = data.Load<int>("w.f[" + iL + "].sI.l");
                for (i = 0; i < iCount; i++)
                {
                    iI = new ItemInstance();
                    iI.item = LoadItemFromFile("w.f[" + iL + "].sI[" + i + "].i.");
                    iI.iD = data.Load<int>("w.f[" + iL + "].sI[" + i + "].iD");
                    iI.position = data.Load<Vector3>("w.f[" + iL + "].sI[" + i + "].p");
                    tempFloor.shopItems.Push(iI);
                }
            } else print("no shopitems");

                    yield return new WaitForEndOfFrame();
                    tempFloor.shopInitialized = data.Load<bool>("w.f[" + iL + "].sInit");

                    tempFloor.braziersLit = data.Load<int>("w.f[" + iL + "].bLt");
                    tempFloor.questAndState = data.Load<Vector2>("w.f[" + iL + "].qAS");

                    tempFloor.goldenTongueUsed = data.Load<bool>("w.f[" + iL + "].gTU");

                    // Every born marker, first in rooms and then in corridors, is joined both ways
                    // with worldEnemies[nMEInstanceIndex]. A marker with index 4 takes enemy 4 as
                    // its instance, and enemy 4 points back to that marker. This needs every room
                    // and corridor to have a non-null marker list.
                    m = 0;
                    int i1 = 0;
                    while (i1 < tempFloor.rooms.Length)
                    {
                        for (m = 0; m < tempFloor.rooms[i1].worldNMEMarkers.length; m++)
                            if (((WorldNMEMarker)tempFloor.rooms[i1].worldNMEMarkers[m]).born)
                            {
                                ((WorldNMEMarker)tempFloor.rooms[i1].worldNMEMarkers[m]).nMEInstance = (EnemyInstance)tempFloor.worldEnemies[((WorldNMEMarker)tempFloor.rooms[i1].worldNMEMarkers[m]).nMEInstanceIndex];
                                ((EnemyInstance)tempFloor.worldEnemies[((WorldNMEMarker)tempFloor.rooms[i1].worldNMEMarkers[m]).nMEInstanceIndex]).worldNMEMarker = (WorldNMEMarker)tempFloor.rooms[i1].worldNMEMarkers[m];
                            }
                        i1++;
                    }
                    i1 = 0;
                    while (i1 < tempFloor.corridors.Length)
                    {
                        for (m = 0; m < tempFloor.corridors[i1].worldNMEMarkers.length; m++)
                            if (((WorldNMEMarker)tempFloor.corridors[i1].worldNMEMarkers[m]).born)
                            {
                                ((WorldNMEMarker)tempFloor.corridors[i1].worldNMEMarkers[m]).nMEInstance = (EnemyInstance)tempFloor.worldEnemies[((WorldNMEMarker)tempFloor.corridors[i1].worldNMEMarkers[m]).nMEInstanceIndex];
                                ((EnemyInstance)tempFloor.worldEnemies[((WorldNMEMarker)tempFloor.corridors[i1].worldNMEMarkers[m]).nMEInstanceIndex]).worldNMEMarker = (WorldNMEMarker)tempFloor.corridors[i1].worldNMEMarkers[m];
                            }
                        i1++;
                    }

                    activeSavegame.world.floors.Push(tempFloor);
                } else
                {
                    // The null keeps later floors at their saved indices.
                    activeSavegame.world.floors.Push(null);
                    print ("not loading this floor: " + iL);
                }
            }
            // The reader is closed once per load, after the last floor; the data tags stay
            // available in the data field.
            reader.Dispose();
                }
    }


    /// <summary>
    /// Builds a whole corridor from tags under the given prefix, including its layout, adjacency
    /// lists, world objects, markers and light objects. Each optional list is created only when its
    /// count tag exists, otherwise it stays at the new Corridor's default.
    /// </summary>
    public virtual Corridor LoadCorridorFromFile(string fileNameAndTag)
    {
        Corridor corridor = new Corridor();


        int i;
        int ai;

        corridor.arrayIndex = data.Load<int>(fileNameAndTag + "arrayIndex");
        if (data.TagExists(fileNameAndTag + "colliderPositions")) corridor.colliderPositions = data.LoadArray<Vector2>(fileNameAndTag + "colliderPositions");
        corridor.originX = data.Load<int>(fileNameAndTag + "originX");
        corridor.originY = data.Load<int>(fileNameAndTag + "originY");
        corridor.endX = data.Load<int>(fileNameAndTag + "endX");
        corridor.endY = data.Load<int>(fileNameAndTag + "endY");
        corridor.length = data.Load<int>(fileNameAndTag + "length");
        corridor.height = data.Load<int>(fileNameAndTag + "height");
        if (data.TagExists(fileNameAndTag + "directions")) corridor.directions = data.LoadArray<Vector2>(fileNameAndTag + "directions");

        if (data.TagExists(fileNameAndTag + "aCI.l"))
        {
            ai = data.Load<int>(fileNameAndTag + "aCI.l");
            corridor.adjacentCorridorIndices = new UnityScript.Lang.Array();
            for (i = 0; i < ai; i++)
            {
                corridor.adjacentCorridorIndices.Push(data.Load<int>(fileNameAndTag + "aCI[" + i + "]"));
            }
        }
        if (data.TagExists(fileNameAndTag + "aRI.l"))
        {
            ai = data.Load<int>(fileNameAndTag + "aRI.l");
            corridor.adjacentRoomIndices = new UnityScript.Lang.Array();
            for (i = 0; i < ai; i++)
            {
                corridor.adjacentRoomIndices.Push(data.Load<int>(fileNameAndTag + "aRI[" + i + "]"));
            }
        }

        corridor.detailTypeIndex = data.Load<int>(fileNameAndTag + "detailTypeIndex");

        if (data.TagExists(fileNameAndTag + "wOI.l"))
        {
            corridor.worldObjectInstances = new UnityScript.Lang.Array();
            int wiCount = data.Load<int>(fileNameAndTag + "wOI.l");
            for (i = 0; i < wiCount; i++)
            {
                corridor.worldObjectInstances.Push(LoadWorldObjectInstanceFromFile(fileNameAndTag + "wOI[" + i + "]."));
            }
        }
        if (data.TagExists(fileNameAndTag + "wNM.l"))
        {
            corridor.worldNMEMarkers = new UnityScript.Lang.Array();
            int eCount = data.Load<int>(fileNameAndTag + "wNM.l");
            for (i = 0; i < eCount; i++)
            {
                corridor.worldNMEMarkers.Push(LoadWorldNMEMarkerFromFile(fileNameAndTag + "wNM[" + i + "]."));
            }
        }
        if (data.TagExists(fileNameAndTag + "lightWOIs.l"))
        {
            corridor.lightWOIs = new UnityScript.Lang.Array();
            int wiCount = data.Load<int>(fileNameAndTag + "lightWOIs.l");
            for (i = 0; i < wiCount; i++)
            {
                corridor.lightWOIs.Push(LoadWorldObjectInstanceFromFile(fileNameAndTag + "lightWOIs[" + i + "]."));
            }
        }
        corridor.charted = data.Load<bool>(fileNameAndTag + "ct");
        corridor.exitWalkerThrough = data.Load<bool>(fileNameAndTag + "exitWalkerThrough");
        corridor.exitWalkerThroughAmount = data.Load<int>(fileNameAndTag + "exitWalkerThroughAmount");
        corridor.targetWalkerThrough = data.Load<bool>(fileNameAndTag + "targetWalkerThrough");


        return corridor;
    }


    /// <summary>
    /// Builds a whole room from tags under the given prefix, in the same way as
    /// LoadCorridorFromFile. entrances.l is read without an existence test, and miniMaze and
    /// objectGrid go through the reader, so the reader must still be open.
    /// </summary>
    public virtual Room LoadRoomFromFile(string fileNameAndTag)
    {
        Room room = new Room();

        int i;
        int eCount;
        int ai;
        int wiCount;

        room.arrayIndex = data.Load<int>(fileNameAndTag + "arrayIndex");
        room.originX = data.Load<int>(fileNameAndTag + "originX");
        room.originY = data.Load<int>(fileNameAndTag + "originY");
        room.sizeX = data.Load<int>(fileNameAndTag + "sizeX");
        room.sizeY = data.Load<int>(fileNameAndTag + "sizeY");
        room.height = data.Load<int>(fileNameAndTag + "height");
        if (data.TagExists(fileNameAndTag + "lights")) room.lights = data.LoadArray<int>(fileNameAndTag + "lights");
        eCount = data.Load<int>(fileNameAndTag + "entrances.l");
        room.entrances = new UnityScript.Lang.Array();
        for (i = 0; i < eCount; i++)
        {
            room.entrances.Push(data.Load<Vector4>(fileNameAndTag + "entrances[" + i + "]"));
        }

        if (data.TagExists(fileNameAndTag + "aCI.l"))
        {
            ai = data.Load<int>(fileNameAndTag + "aCI.l");
            room.adjacentCorridorIndices = new UnityScript.Lang.Array();
            for (i = 0; i < ai; i++)
            {
                room.adjacentCorridorIndices.Push(data.Load<int>(fileNameAndTag + "aCI[" + i + "]"));
            }
        }
        if (data.TagExists(fileNameAndTag + "aRI.l"))
        {
            ai = data.Load<int>(fileNameAndTag + "aRI.l");
            room.adjacentRoomIndices = new UnityScript.Lang.Array();
            for (i = 0; i < ai; i++)
            {
                room.adjacentRoomIndices.Push(data.Load<int>(fileNameAndTag + "aRI[" + i + "]"));
            }
        }
        // Room type and special room type are stored as ints and cast back to their enums.
        room.type = (RoomType)data.Load<int>(fileNameAndTag + "type");
        room.detailTypeIndex = data.Load<int>(fileNameAndTag + "detailTypeIndex");
        room.specialRoomType = (SpecialRoomType)data.Load<int>(fileNameAndTag + "specialRoomType");

        if (data.TagExists(fileNameAndTag + "wOI.l"))
        {
            room.worldObjectInstances = new UnityScript.Lang.Array();
            wiCount = data.Load<int>(fileNameAndTag + "wOI.l");
            for (i = 0; i < wiCount; i++)
            {
                room.worldObjectInstances.Push(LoadWorldObjectInstanceFromFile(fileNameAndTag + "wOI[" + i + "]."));
                
            }
        }
        if (data.TagExists(fileNameAndTag + "wNM.l"))
        {
            room.worldNMEMarkers = new UnityScript.Lang.Array();
            eCount = data.Load<int>(fileNameAndTag + "wNM.l");
            for (i = 0; i < eCount; i++)
            {
                room.worldNMEMarkers.Push(LoadWorldNMEMarkerFromFile(fileNameAndTag + "wNM[" + i + "]."));
            }
        }
        if (data.TagExists(fileNameAndTag + "lightWOIs.l"))
        {
            room.lightWOIs = new UnityScript.Lang.Array();
            wiCount = data.Load<int>(fileNameAndTag + "lightWOIs.l");
            for (i = 0; i < wiCount; i++)
            {
                room.lightWOIs.Push(LoadWorldObjectInstanceFromFile(fileNameAndTag + "lightWOIs[" + i + "]."));
            }
        }
        if (data.TagExists(fileNameAndTag + "miniMaze")) room.miniMaze = reader.Read2DArray<bool>(fileNameAndTag + "miniMaze");

        if (data.TagExists(fileNameAndTag + "objectGrid")) room.objectGrid = reader.Read2DArray<int>(fileNameAndTag + "objectGrid");


        room.charted = data.Load<bool>(fileNameAndTag + "ct");
        room.middlePosition = data.Load<Vector3>(fileNameAndTag + "middlePosition");
        room.exitWalkerThrough = data.Load<bool>(fileNameAndTag + "exitWalkerThrough");
        room.exitWalkerThroughAmount = data.Load<int>(fileNameAndTag + "exitWalkerThroughAmount");
        room.targetWalkerThrough = data.Load<bool>(fileNameAndTag + "targetWalkerThrough");

        room.treasureLevel = data.Load<int>(fileNameAndTag + "treasureLevel");
        room.challengeRoomLevel = data.Load<int>(fileNameAndTag + "challengeRoomLevel");

        return room;
    }

    /// <summary>
    /// Rebuilds one enemy marker. Rare mobs get enemyArrays.goldBlob; others get enemyTypesPremade
    /// at typeIndex, so SetNMEArrays must have run and the saved index must be in range of that
    /// array.
    /// </summary>
    public virtual WorldNMEMarker LoadWorldNMEMarkerFromFile(string fileNameAndTag)
    {
        WorldNMEMarker result = new WorldNMEMarker();

        result.typeIndex = data.Load<int>(fileNameAndTag + "tI");
        result.isRareMob = data.Load<bool>(fileNameAndTag + "iR");
        result.position = data.Load<Vector3>(fileNameAndTag + "p");
        result.eulerAngles = data.Load<Vector3>(fileNameAndTag + "eA");
        result.keyHolder = data.Load<int>(fileNameAndTag + "kH");
        result.dead = data.Load<bool>(fileNameAndTag + "d");
        result.headless = data.Load<bool>(fileNameAndTag + "hl");
        result.spiked = data.Load<bool>(fileNameAndTag + "s");
        result.consumed = data.Load<bool>(fileNameAndTag + "c");
        result.bloodPoolIndex = data.Load<int>(fileNameAndTag + "bPI");
        result.born = data.Load<bool>(fileNameAndTag + "b");
        result.nMEInstanceIndex = data.Load<int>(fileNameAndTag + "nII");

        if (!result.isRareMob) result.enemyType = enemyArrays.enemyTypesPremade[(int)result.typeIndex];
        else result.enemyType = enemyArrays.goldBlob;

        result.mageType = data.Load<int>(fileNameAndTag + "mT");


        return result;
    }

    /// <summary>
    /// Mirrors SaveEnemyInstanceToFile tag for tag; enemyType is chosen from isRareMob and
    /// typeIndex exactly as in LoadWorldNMEMarkerFromFile.
    /// </summary>
    public virtual EnemyInstance LoadEnemyInstanceFromFile(string fileNameAndTag)
    {
        EnemyInstance result = new EnemyInstance();

        result.iD = data.Load<int>(fileNameAndTag + "iD");
        result.typeIndex = data.Load<int>(fileNameAndTag + "tI");

        result.isRareMob = data.Load<bool>(fileNameAndTag + "iR");
        if (result.isRareMob) result.enemyType = enemyArrays.goldBlob;
        else result.enemyType = enemyArrays.enemyTypesPremade[(int)result.typeIndex];
        result.hP = data.Load<float>(fileNameAndTag + "hP");
        result.mP = data.Load<float>(fileNameAndTag + "mP");
        result.maxHP = data.Load<float>(fileNameAndTag + "maxHP");
        result.maxMP = data.Load<float>(fileNameAndTag + "maxMP");
        result.blockReaction = data.Load<float>(fileNameAndTag + "bR");
        result.simpleParryRate = data.Load<float>(fileNameAndTag + "sPR");
        result.blockRecovery = data.Load<float>(fileNameAndTag + "bRc");
        result.hitRecovery = data.Load<float>(fileNameAndTag + "hR");
        result.attackTime = data.Load<float>(fileNameAndTag + "aT");
        result.attackInterval = data.Load<float>(fileNameAndTag + "aIt");
        result.blockBreakerTime = data.Load<float>(fileNameAndTag + "bBT");
        result.blockBreakerPushSpeed = data.Load<float>(fileNameAndTag + "bBP");
        result.dead = data.Load<bool>(fileNameAndTag + "d");
        result.aggro = data.Load<int>(fileNameAndTag + "ag");
        result.knockback = data.Load<float>(fileNameAndTag + "kB");
        result.critChance = data.Load<float>(fileNameAndTag + "cC");
        result.baseDmg = data.Load<float>(fileNameAndTag + "bD");
        result.movementSpeed = data.Load<float>(fileNameAndTag + "mS");
        result.originalPosition = data.Load<Vector3>(fileNameAndTag + "oP");
        result.weaponID = data.Load<int>(fileNameAndTag + "wID");
        result.weapon2ID = data.Load<int>(fileNameAndTag + "w2ID");
        result.explosionTime = data.Load<float>(fileNameAndTag + "exT");
        result.speedMultiplier = data.Load<float>(fileNameAndTag + "sM");
        result.mageType = data.Load<int>(fileNameAndTag + "mTy");

        return result;
    }


    /// <summary>
    /// Returns a new world object, with its sub-objects rebuilt recursively, when the wOIn tag
    /// exists. Otherwise it logs the missing tag and returns null, which the caller pushes into its
    /// list as is.
    /// </summary>
    public virtual WorldObjectInstance LoadWorldObjectInstanceFromFile(string fileNameAndTag)
    {
        int oLength;

        if (data.TagExists(fileNameAndTag + "wOIn"))
        {
            WorldObjectInstance result = new WorldObjectInstance();
            int i = 0;

            result.wOType = data.Load<int>(fileNameAndTag + "wOT");
            result.worldObjectIndex = data.Load<int>(fileNameAndTag + "wOIn");
            result.sizeBracket = data.Load<int>(fileNameAndTag + "sB");
            result.universal = data.Load<bool>(fileNameAndTag + "u");
            result.gridPos = data.Load<Vector2>(fileNameAndTag + "gP");
            result.position = data.Load<Vector3>(fileNameAndTag + "p");
            result.rotation = data.Load<Quaternion>(fileNameAndTag + "r");
            result.used = data.Load<bool>(fileNameAndTag + "u");
            if (data.TagExists(fileNameAndTag + "sO.l"))
            {
                oLength = data.Load<int>(fileNameAndTag + "sO.l");
                result.subObjects = new UnityScript.Lang.Array();
                for (i = 0; i < oLength; i++)
                {
                    result.subObjects.Push(LoadWorldObjectInstanceFromFile(fileNameAndTag + "sO[" + i + "]."));
                }
            }
            return result;
        } else
        {
            print ("tag: " + fileNameAndTag + "worldObjectIndex doesn't exist.");
            return null;
        }
    }


    public virtual void LoadWorldObjectInstanceDataOntoWOI(string fileNameAndTag, WorldObjectInstance wOI)
    {
        // Without a saved p tag the object keeps its generated values, which covers indices that
        // SaveWorldObjectInstanceToFile wrote nothing for.
        if (!data.TagExists(fileNameAndTag + "p")) return;
        wOI.position = data.Load<Vector3>(fileNameAndTag + "p");
        wOI.rotation = data.Load<Quaternion>(fileNameAndTag + "r");
        wOI.used = data.Load<bool>(fileNameAndTag + "u");

        // sub objects
        if (wOI.subObjects != null)
        {
            // Recursion walks the object's existing sub-objects by index with the same sO[i].
            // prefix the save used; saved sub-objects beyond this count are ignored.
            for (int i = 0; i < wOI.subObjects.length; i++)
            {
                LoadWorldObjectInstanceDataOntoWOI(fileNameAndTag + "sO[" + i + "].", (WorldObjectInstance)wOI.subObjects[i]);
            }
        }
    }

    /// <summary>
    /// Rebuilds an item from tags under a prefix that already ends in i. so "t" reads i.t. Tier and
    /// type are read first because the name rebuild below needs them.
    /// </summary>
    public virtual Item LoadItemFromFile(string fileNameAndTag)
    {
        Item item = new Item();


        int i;
        int modLength;

        item.tier = data.Load<int>(fileNameAndTag + "t");
        item.type = data.Load<int>(fileNameAndTag + "ty");
        // Mirrors the naming choice in SaveItemToFile: a stored n tag is used directly, otherwise
        // the name is rebuilt from w1, w2 and w3 with the item's type and tier.
        if (data.TagExists(fileNameAndTag + "n")) item.name = data.Load<string>(fileNameAndTag + "n");
        else
        {
            item.w1 = data.Load<int>(fileNameAndTag + "w1");
            item.w2 = data.Load<int>(fileNameAndTag + "w2");
            item.w3 = data.Load<int>(fileNameAndTag + "w3");
            item.name = itemFunctions.GetItemNameFromWs(item.w1, item.w2, item.w3, item.type, item.tier);
        }

        item.iD = data.Load<int>(fileNameAndTag + "iD");
        item.level = data.Load<int>(fileNameAndTag + "lv");
        modLength = data.Load<int>(fileNameAndTag + "m.l");
        // The array is sized from the stored count; a count of 0 gives an empty array and the loop
        // is skipped.
        item.modifiers = new Modifier[modLength];
        if (modLength > 0)
        {
            for (i = 0; i < item.modifiers.Length; i++)
            {
                item.modifiers[i] = new Modifier();
                item.modifiers[i].change = data.Load<float>(fileNameAndTag + "m[" + i + "].c");
                item.modifiers[i].attEnum = (MoAtt)data.Load<int>(fileNameAndTag + "m[" + i + "].aE");
                // The attribute string is not stored in the file, so it is derived from the enum
                // here.
                item.modifiers[i].attribute = itemFunctions.GetAttributeStringFromEnum((int)item.modifiers[i].attEnum);

            }
        }
        modLength = data.Load<int>(fileNameAndTag + "rq.l");
        item.requirements = new Modifier[modLength];
        if (modLength > 0)
        {
            for (i = 0; i < item.requirements.Length; i++)
            {
                item.requirements[i] = new Modifier();
                item.requirements[i].change = data.Load<float>(fileNameAndTag + "rq[" + i + "].c");
                item.requirements[i].attEnum = (MoAtt)data.Load<int>(fileNameAndTag + "rq[" + i + "].aE");
                item.requirements[i].attribute = itemFunctions.GetAttributeStringFromEnum((int)item.requirements[i].attEnum);

            }
        }

        item.freeCrafted = data.Load<bool>(fileNameAndTag + "fC");

        item.textureIndex = data.Load<int>(fileNameAndTag + "tI");
        item.inventoryDimensions = data.Load<Vector2>(fileNameAndTag + "iDim");
        item.damageMin = data.Load<int>(fileNameAndTag + "dMi");
        item.damageMax = data.Load<int>(fileNameAndTag + "dMa");
        item.speed = data.Load<float>(fileNameAndTag + "spd");
        item.manaCost = data.Load<int>(fileNameAndTag + "mC");
        item.accuracy = data.Load<float>(fileNameAndTag + "ac");
        item.recoil = data.Load<float>(fileNameAndTag + "rc");
        item.recoilRecovery = data.Load<float>(fileNameAndTag + "rR");
        item.damageType = data.Load<int>(fileNameAndTag + "dT");
        // The crafting map is read only for free-crafted items with a cM.l tag; each entry's item
        // is loaded recursively with the cM[i].i. prefix.
        if (item.freeCrafted)
        {
            if (data.TagExists(fileNameAndTag + "cM.l"))
            {
                modLength = data.Load<int>(fileNameAndTag + "cM.l");
                item.craftingMap = new CraftingMapItem[modLength];
                for (i = 0; i < modLength; i++)
                {
                    item.craftingMap[i] = new CraftingMapItem();
                    item.craftingMap[i].item = LoadItemFromFile(fileNameAndTag + "cM[" + i + "].i.");
                    item.craftingMap[i].type = data.Load<int>(fileNameAndTag + "cM[" + i + "].ty");
                    item.craftingMap[i].position = data.Load<Vector3>(fileNameAndTag + "cM[" + i + "].p");
                    item.craftingMap[i].rotation = data.Load<float>(fileNameAndTag + "cM[" + i + "].r");
                }
            }
        }
        // Textures are set only after textureIndex, freeCrafted and the crafting map are loaded,
        // since this call receives the whole item.
        itemFunctions.SetItemTexturesFromIndex(item);

        item.charges = data.Load<int>(fileNameAndTag + "cg");
        item.fireDamageMin = data.Load<int>(fileNameAndTag + "fDMi");
        item.fireDamageMax = data.Load<int>(fileNameAndTag + "fDMa");
        item.fireDamageProcChance = data.Load<float>(fileNameAndTag + "fDC");
        item.iceDamageMin = data.Load<int>(fileNameAndTag + "iDMi");
        item.iceDamageMax = data.Load<int>(fileNameAndTag + "iDMa");
        item.iceDamageProcChance = data.Load<float>(fileNameAndTag + "iDC");
        item.goodness = data.Load<float>(fileNameAndTag + "gd");
        item.specialModifiers = data.LoadArray<Vector3>(fileNameAndTag + "sMo");

        // Both branches create a new list, so item.skills is not null after loading even for items
        // saved with no skills.
        if (data.TagExists(fileNameAndTag + "s.l"))
        {
            item.skills = new UnityScript.Lang.Array();
            modLength = data.Load<int>(fileNameAndTag + "s.l");
            for (i = 0; i < modLength; i++)
            {
                item.skills.Push(data.Load<Vector3>(fileNameAndTag + "s[" + i + "]"));
            }
        }
        else item.skills = new UnityScript.Lang.Array();

        return item;
    }


}
