using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NewGameTests
{
	// From the main menu to the character creation, with the typed commands a player gives.
	static GameHost ToCharacterCreation(out StringWriter log, out string data)
	{
		data = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		GameHost game = Start.Game(out log, data);
		foreach (string command in new[] { "wait 120", "key Space", "wait 60", "click buttonNewGame", "wait 60" })
		{
			game.Run(command);
		}
		return game;
	}

	[Fact]
	public void NewGameWithTypedNameAndRaceBuildsTheFirstFloorAroundThePlayerAndSaves()
	{
		GameHost game = ToCharacterCreation(out StringWriter log, out string data);
		foreach (string command in new[] { "click buttonRandom", "click textAreaCollider", "type Hero", "wait 5", "click buttonStart", "wait 100" })
		{
			game.Run(command);
		}
		Assert.Contains("Hero", game.Screen()); // the story screen tells of the hero
		game.Run("key Space");
		WorldFunctions world = Object.FindObjectOfType<WorldFunctions>();
		for (int i = 0; i < 400 && !world.floorLoaded; i++)
		{
			game.Frames(1);
		}
		game.Frames(10); // the story screen's continue button shows when the loading is over
		game.Run("click btnContinue");
		game.Frames(5);

		Character hero = Object.FindObjectOfType<CharacterData>().activeCharacter;
		Assert.Equal("Hero", hero.name);
		Assert.Equal(0, hero.floor); // the deepest floor of a dungeon of fixed height: its notice reads DUNGEON FLOOR 10
		Assert.Contains("GAME SAVED", game.Screen());
		Assert.True(world.floorLoaded);
		Floor floor = WorldFunctions.activeFloor;
		Assert.True(floor.rooms.Length > 2 && floor.corridors.Length > 0);
		// the player stands in the start cell, room 0 of the floor
		Vector3 at = (GameObject.FindWithTag("Player").transform.position - world.dungeonOrigin.position) / 100f;
		Assert.Equal(0, floor.indexGrid[Mathf.RoundToInt(at.x), Mathf.RoundToInt(at.z)]);
		Assert.Equal(10, floor.grid[Mathf.RoundToInt(at.x), Mathf.RoundToInt(at.z)]);
		Assert.True(GlobalGameControls.inGameControls);
		Assert.Single(Directory.GetFiles(data, "Hero_" + hero.iD + ".sks"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void GenerateNewFloorWithOneSeedTwiceGivesEqualGrids()
	{
		GameHost game = Start.Game(out StringWriter log);
		game.Frames(120);
		WorldFunctions world = Object.FindObjectOfType<WorldFunctions>();
		WorldParameters parameters = Object.FindObjectOfType<GlobalGameControls>().testWorldParameters;
		world.GenerateNewFloor(parameters, 0, 2);
		Floor first = world.generatedFloor;
		world.GenerateNewFloor(parameters, 0, 2);
		Floor second = world.generatedFloor;
		Assert.NotSame(first, second);
		Assert.Equal(first.grid.Cast<int>(), second.grid.Cast<int>());
		Assert.Equal(first.indexGrid.Cast<int>(), second.indexGrid.Cast<int>());
		Assert.Contains(first.grid.Cast<int>(), v => v == 6); // corridors
		Assert.Contains(first.grid.Cast<int>(), v => v == 3); // rooms
	}

	[Fact]
	public void WithNoNameTypedTheCreationsOwnNameIsTaken()
	{
		GameHost game = ToCharacterCreation(out StringWriter log, out string data);
		CharacterCreation creation = Object.FindObjectOfType<CharacterCreation>();
		string shown = creation.enteredNameText.text;
		Assert.False(string.IsNullOrEmpty(shown));
		foreach (string command in new[] { "click buttonStart", "wait 100", "key Space" })
		{
			game.Run(command);
		}
		// the new character is made when the story screen starts the game, before the floor is built
		CharacterData characterData = Object.FindObjectOfType<CharacterData>();
		for (int i = 0; i < 400 && characterData.activeCharacter.name == "" && !Object.FindObjectOfType<WorldFunctions>().floorLoaded; i++)
		{
			game.Frames(1);
		}
		Assert.Equal(shown, characterData.activeCharacter.name);
	}
}
