// Save files through the game's own writing code, the load menu, delete, the version check, death.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens the main menu on a fresh data directory from Start.NewDataDir, so the .sks files
/// that Directory.GetFiles counts are only the ones the test itself writes.
/// </summary>
public class SaveLoadTests
{
	// A savegame of a character written by SaveLoad.SaveToFile, as a save console writes it (a world without floors).
	static string Save(string name, int iD, bool permadeath = false, int completedEnding = 0)
	{
		// The saved character comes from gGC.testCharacter through Clone and then takes the name,
		// iD, permadeath and ending flags passed by the caller.
		GlobalGameControls gGC = UnityEngine.Object.FindObjectOfType<GlobalGameControls>();
		Savegame s = new Savegame();
		s.character = gGC.testCharacter.Clone();
		s.character.name = name;
		s.character.iD = iD;
		s.character.permadeath = permadeath;
		s.character.completedEnding = completedEnding;
		// The bag is empty, there are 11 hotkeys with their item names, 13 equipment slots and a
		// world with the test world parameters but no floors, so the file holds a character with
		// no items and no floor.
		s.inventoryItems = new UnityScript.Lang.Array();
		s.hotKeys = new int[11];
		s.hotKeyItemNames = new string[11];
		s.equipmentSlots = new int[13];
		s.world = new World { parameters = gGC.testWorldParameters, floors = new UnityScript.Lang.Array() };
		SaveLoad saveLoad = UnityEngine.Object.FindObjectOfType<SaveLoad>();
		saveLoad.SaveToFile(s);
		// Returns the file name GetFileName makes for this savegame; the tests combine it with the
		// data directory to check the file on disk, or hand it to ES2 and LoadFromFile.
		return saveLoad.GetFileName(s);
	}

	/// <summary>
	/// The names follow the bag's array order, and they are compared as a whole array after the
	/// load, so a changed order fails as well.
	/// </summary>
	static string[] InventoryNames() =>
		UnityEngine.Object.FindObjectOfType<ItemArrays>().inventoryItems.Cast<ItemInstance>().Select(i => i.item.name).ToArray();

	// A new game autosaves its first floor; a door opened and a save at the floor's console; after a new start of the
	// program the save is in Load Game and loads the same character onto the same floor with the door open.
	[Fact]
	public void AGameSavedAtTheConsoleLoadsAfterARestartWithTheSameCharacterAndFloor()
	{
		string data = Start.NewDataDir();
		GameHost game = Start.ToMainMenu(data, out StringWriter log);
		Start.IntoFirstFloor(game);
		game.Frames(20);
		// The pattern Hero_*.sks matches the autosave of the character named Hero, and
		// Assert.Single requires exactly one such file.
		Assert.Single(Directory.GetFiles(data, "Hero_*.sks"));
		// A door with lock level 0 whose state is saved; doorOpenGrid at its gridX and gridY after
		// the load shows whether the floor's state came back.
		DoorInteractionStandard door = UnityEngine.Object.FindObjectsOfType<DoorInteractionStandard>().First(d => d.lockLevel == 0 && !d.dontSaveState);
		door.Interact();
		CharacterData characterData = UnityEngine.Object.FindObjectOfType<CharacterData>();
		// Three points of damage before the save make the HP differ from a fresh character's, so
		// equal HP after the load must come from the file.
		characterData.TakeDmg(3, false, 0);
		Character before = characterData.activeCharacter.Clone();
		string[] inventory = InventoryNames();
		int seed = WorldFunctions.activeFloor.seed;
		UnityEngine.Object.FindObjectOfType<SaveConsole>().Interact();
		game.Frames(10);
		Assert.Contains("GAME SAVED", game.Screen());

		// ToMainMenu on the same data directory starts the program again, and log now refers to
		// the new host's writer.
		game = Start.ToMainMenu(data, out log);
		game.Run("click buttonLoadGame");
		Assert.Contains("Hero", game.Screen());
		foreach (string line in new[] { "click slotLoad0", "wait 200", "key Space", "wait 600", "click btnContinue", "wait 5", "key Space", "wait 20" })
		{
			game.Run(line);
		}
		characterData = UnityEngine.Object.FindObjectOfType<CharacterData>();
		Assert.Equal(before.name, characterData.activeCharacter.name);
		Assert.Equal(before.level, characterData.activeCharacter.level);
		Assert.Equal(before.hP, characterData.activeCharacter.hP);
		Assert.Equal(inventory, InventoryNames());
		Assert.Equal(seed, WorldFunctions.activeFloor.seed);
		Assert.True(WorldFunctions.activeFloor.doorOpenGrid[door.gridX, door.gridY]);
	}

	[Fact]
	public void TheLoadMenuListsTwoSavesAndDeletingOneLeavesOne()
	{
		string data = Start.NewDataDir();
		GameHost game = Start.ToMainMenu(data, out StringWriter log);
		Save("Anna", 1234);
		string bert = Save("Bert", 5678);
		game.Run("click buttonLoadGame");
		Assert.Contains("Anna", game.Screen());
		Assert.Contains("Bert", game.Screen());
		// The order of the two slots isn't fixed, so Bert's slot index is read from slotName0's
		// text: 0 if it shows Bert, otherwise 1.
		int bertSlot = game.Find("slotName0").GetComponent<GUIText>().text == "Bert" ? 0 : 1;
		game.Run("click slotDelete" + bertSlot);
		Assert.Contains("Delete this savegame?", game.Screen());
		game.Run("click buttonSurePromptYes");
		Assert.False(File.Exists(Path.Combine(data, bert)));
		Assert.Single(Directory.GetFiles(data, "*.sks"));
		Assert.Contains("Anna", game.Screen());
		Assert.DoesNotContain("Bert", game.Screen());
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ASaveBelowTheLastCompatibleVersionIsRefused()
	{
		string data = Start.NewDataDir();
		GameHost game = Start.ToMainMenu(data, out StringWriter log);
		string file = Save("Anna", 1234);
		GlobalGameControls gGC = UnityEngine.Object.FindObjectOfType<GlobalGameControls>();
		// The file's gameVersion tag is overwritten with a value 0.1 below lastCompatibleVersion,
		// so both the menu and LoadFromFile see it as too old.
		ES2.Save(gGC.lastCompatibleVersion - 0.1f, file + "?tag=gameVersion");
		game.Run("click buttonLoadGame");
		Assert.Contains("Anna", game.Screen());
		game.Run("click slotLoad0");
		game.Frames(10);
		Assert.Contains("INVALID SAVEGAME VERSION.", game.Screen());
		// After the refusal the load menu stays open with its slot.
		Assert.NotNull(game.Find("slotLoad0"));
		// SaveLoad.LoadFromFile refuses it too
		SaveLoad saveLoad = UnityEngine.Object.FindObjectOfType<SaveLoad>();
		// LoadFromFile is started as a coroutine directly, bypassing the menu, and its verdict is
		// read from the log.
		saveLoad.StartCoroutine(saveLoad.LoadFromFile(file));
		game.Frames(5);
		Assert.Contains("has an incompatible version number.", log.ToString());
		Assert.DoesNotContain("data loaded", log.ToString());
	}

	[Fact]
	public void ANormalDeathOffersThePromptAPermadeathDeathRemovesThatCharactersSaves()
	{
		string data = Start.NewDataDir();
		GameHost game = Start.ToMainMenu(data, out StringWriter log);
		string anna = Save("Anna", 1234, permadeath: true);
		string bert = Save("Bert", 5678);
		CharacterData characterData = UnityEngine.Object.FindObjectOfType<CharacterData>();
		// The active character's iD is set to Bert's 5678 without permadeath, so the death offers
		// the prompt and both files remain.
		characterData.activeCharacter.iD = 5678;
		characterData.TakeDmg(10000, false, 0);
		game.Frames(5);
		Assert.Contains("Load your last save, or quit to the main menu.", game.Screen());
		Assert.NotNull(game.Find("buttonLoad"));
		Assert.Equal(2, Directory.GetFiles(data, "*.sks").Length);

		characterData.HideDeathPrompt();
		// Now the active character is Anna (1234) with permadeath, so this death deletes her file
		// while Bert's stays.
		characterData.activeCharacter.iD = 1234;
		characterData.activeCharacter.permadeath = true;
		characterData.TakeDmg(10000, false, 0);
		game.Frames(5);
		Assert.Contains("With permadeath this character is gone for good.", game.Screen());
		Assert.False(File.Exists(Path.Combine(data, anna)));
		Assert.True(File.Exists(Path.Combine(data, bert)));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// With restart from death set in the inspector, a death shows the death screen, rebuilds a first floor and lets the
	// player be hurt again.
	[Fact]
	public void ARestartFromDeathBuildsAFirstFloorAndThePlayerCanBeHurtAgain()
	{
		GameHost game = Start.ToMainMenu(Start.NewDataDir(), out StringWriter log);
		Start.IntoFirstFloor(game);
		game.Frames(20);
		CharacterData characterData = UnityEngine.Object.FindObjectOfType<CharacterData>();
		// The seed is kept because the rebuilt first floor must carry a different one.
		int seed = WorldFunctions.activeFloor.seed;
		UnityEngine.Object.FindObjectOfType<GlobalGameControls>().doDeathRestart = true;
		characterData.TakeDmg(10000, false, 0);
		foreach (string line in new[] { "wait 200", "key Space", "wait 20", "click btnContinue", "wait 600", "click btnContinue", "wait 5", "key Space", "wait 20" })
		{
			game.Run(line);
		}
		// After the script the restart flag is cleared, and both the character and the active
		// floor are back at floor 0.
		Assert.False(GlobalGameControls.mainMenuFunctions.restartingFromDeath);
		Assert.Equal(0, characterData.activeCharacter.floor);
		Assert.Equal(0, WorldFunctions.activeFloor.number);
		Assert.NotEqual(seed, WorldFunctions.activeFloor.seed);
		float hP = characterData.activeCharacter.hP;
		characterData.TakeDmg(3, false, 0);
		Assert.True(characterData.activeCharacter.hP < hP);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ASlotOfACharacterWhoFinishedOpensCharacterCreationAsAVeteran()
	{
		GameHost game = Start.ToMainMenu(Start.NewDataDir(), out StringWriter log);
		// A completedEnding of 1 makes loading the slot open character creation with the saved
		// name instead of loading the game.
		Save("Anna", 1234, completedEnding: 1);
		game.Run("click buttonLoadGame");
		game.Run("click slotLoad0");
		game.Frames(30);
		Assert.Contains("Veteran character selected", log.ToString());
		Assert.True(GlobalGameControls.doingVeteranStart);
		Assert.NotNull(game.Find("buttonStart"));
		Assert.Null(game.Find("slotLoad0"));
		Assert.Equal("Anna", game.Find("enteredNameText").GetComponent<GUIText>().text);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
