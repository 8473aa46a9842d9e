// The world's objects (doors, chests, switches, traps, barrels, billboards) as the floor's prefabs in the world
// database carry them, met in the game scene and driven through the host's typed input.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldObjectTests
{
	// The game at the main menu with in-game controls on and an empty floor 1 as the active one; the player at
	// the origin looking along +z.
	static GameHost InGame(out StringWriter log, out FloorType type)
	{
		GameHost game = Start.Game(out log);
		game.Frames(120);
		game.Run("key Space");
		game.Frames(30);
		GlobalGameControls.inGameControls = true;
		CharacterData characterData = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		characterData.activeCharacter ??= new Character { hP = 100, level = 1 };
		WorldFunctions.activeFloor = new Floor { number = 1, doorOpenGrid = new bool[8, 8], lockedDoors = new UnityScript.Lang.Array() };
		type = ((WorldArrays)Resources.Load("DBs/DB-WorldArrays", typeof(WorldArrays))).floorTypes[0];
		GameObject player = GameObject.FindWithTag("Player");
		player.transform.position = Vector3.zero;
		player.transform.rotation = Quaternion.identity;
		Camera.main.transform.localRotation = Quaternion.identity;
		return game;
	}

	static GameObject Place(GameObject prefab, float distance)
	{
		Vector3 at = Camera.main.transform.position + Vector3.forward * distance - Vector3.up * Camera.main.transform.position.y;
		return (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
	}

	[Fact]
	public void InteractingWithADoorOpensItAndRecordsItForTheSave()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		GameObject door = Place(type.doorPrefabs[0], 20);
		DoorInteractionStandard script = door.GetComponentInChildren<DoorInteractionStandard>();
		script.gridX = 2;
		script.gridY = 3;
		game.Frames(2);
		game.Run("key Interact");
		game.Frames(40);
		Assert.True(WorldFunctions.activeFloor.doorOpenGrid[2, 3]);
		Assert.Equal(252f, script.transform.localEulerAngles.y, 2);
		// the opened door's leaf stands aside of its doorway, turned about the hinge: the player turns to it
		GameObject player = GameObject.FindWithTag("Player");
		Vector3 leaf = script.door_collider.transform.position - player.transform.position;
		player.transform.rotation = Quaternion.LookRotation(new Vector3(leaf.x, 0, leaf.z));
		game.Frames(2);
		game.Run("key Interact");
		game.Frames(40);
		Assert.False(WorldFunctions.activeFloor.doorOpenGrid[2, 3]);
		Assert.Equal(0f, script.transform.localEulerAngles.y, 2);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ALockedOrJammedDoorStaysShutAndSaysWhy()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		DoorInteractionStandard script = Place(type.doorPrefabs[0], 20).GetComponentInChildren<DoorInteractionStandard>();
		game.Frames(2);
		foreach ((int lockLevel, string notice) in new[] { (1, "COPPER KEY REQUIRED"), (2, "SILVER KEY REQUIRED"), (12, "THE DOOR IS JAMMED."), (22, "THE DOOR IS LOCKED FROM THE OTHER SIDE.") })
		{
			script.lockLevel = lockLevel;
			game.Run("key Interact");
			game.Frames(40);
			Assert.Contains(notice, game.Screen());
			Assert.Equal(0f, script.transform.localEulerAngles.y, 2);
		}
		// the barred door: its bar, slid from the far side, unlocks it and marks its instance used
		WorldObjectInstance wOI = OneInstanceRoom();
		Object.Destroy(script.transform.parent.gameObject);
		GameObject barred = Place(type.traps[13].prefab, 20);
		game.Frames(2);
		barred.transform.Find("door/bar/handle").GetComponent<InteractionHandler>().Interact();
		game.Frames(20);
		Assert.True(wOI.used);
		game.Run("key Interact");
		game.Frames(40);
		Assert.Equal(252f, barred.transform.Find("door").localEulerAngles.y, 2);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The floor's room 0 holding one world-object instance, as the chest's, switch's and barrel's scripts mark it used.
	static WorldObjectInstance OneInstanceRoom()
	{
		var wOI = new WorldObjectInstance();
		Floor floor = WorldFunctions.activeFloor;
		floor.rooms = new[] { new Room { worldObjectInstances = new UnityScript.Lang.Array { wOI } } };
		floor.worldItems = new UnityScript.Lang.Array();
		WorldFunctions.activeWorld = new World { parameters = new WorldParameters() };
		return wOI;
	}

	[Fact]
	public void OpeningAChestSpawnsItsLootAndMarksItUsed()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		WorldObjectInstance wOI = OneInstanceRoom();
		Place(type.standardChest.prefab, 15);
		game.Frames(2);
		game.Run("key Interact");
		game.Frames(20);
		Assert.True(wOI.used);
		Assert.True(WorldFunctions.activeFloor.worldItems.length > 0);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ASecretSwitchOpensTheSecretEntranceAndTheSecretGivesXPOnce()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		WorldObjectInstance wOI = OneInstanceRoom();
		var worldFunctions = GameObject.Find("GlobalFunctions").GetComponent<WorldFunctions>();
		GameObject entrance = (GameObject)Object.Instantiate(type.secretEntrancePrefab[0], new Vector3(0, 0, 60), Quaternion.identity);
		typeof(WorldFunctions).GetField("activeSecretEntrance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(worldFunctions, entrance);
		Place(type.traps[3].prefab, 10);
		game.Frames(2);
		game.Run("key Interact");
		game.Frames(60);
		Assert.True(wOI.used);
		Assert.True(WorldFunctions.activeFloor.secretEntranceOpen);
		Assert.Contains("YOU HEAR THE SOUNDS OF MACHINERY.", game.Screen());
		Assert.Equal(88f, entrance.transform.Find("doorRight").localEulerAngles.y, 0);
		var characterData = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		int xp = characterData.activeCharacter.xP;
		GameObject.FindWithTag("Player").transform.position = entrance.transform.Find("secretFound").position;
		game.Frames(10);
		Assert.True(characterData.activeCharacter.xP > xp);
		Assert.Contains("YOU HAVE FOUND A SECRET.", game.Screen());
		Assert.Null(entrance.transform.Find("secretFound"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void TheSecretBookOpensTheEntranceOnlyForTheFloorsCode()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		OneInstanceRoom();
		var worldFunctions = GameObject.Find("GlobalFunctions").GetComponent<WorldFunctions>();
		worldFunctions.currentSecretCode = new[] { 3, 1 };
		GameObject entrance = (GameObject)Object.Instantiate(type.secretEntrancePrefab[0], new Vector3(0, 0, 60), Quaternion.identity);
		typeof(WorldFunctions).GetField("activeSecretEntrance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(worldFunctions, entrance);
		GameObject book = Place(type.traps[14].prefab, 10);
		game.Frames(30);
		game.Run("key Interact");
		game.Frames(5);
		Assert.Null(book.transform.Find("cover"));
		foreach (int[] code in new[] { new[] { 1, 3 }, new[] { 3, 1 } })
		{
			Assert.False(WorldFunctions.activeFloor.secretEntranceOpen);
			foreach (int number in code)
			{
				book.transform.Find("button" + number + "/press").GetComponent<InteractionHandler>().Interact();
				game.Frames(20);
			}
		}
		Assert.True(WorldFunctions.activeFloor.secretEntranceOpen);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void SteppingOnASpikeTrapHurtsThePlayer()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		var characterData = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		GameObject player = GameObject.FindWithTag("Player");
		player.GetComponent<CharacterMotor>().enabled = true;
		player.transform.position = new Vector3(0, 0, -300);
		game.Frames(1);
		// the plate just under the player's feet
		Vector3 feet = player.GetComponent<CharacterController>().bounds.center;
		feet.y = player.GetComponent<CharacterController>().bounds.min.y - 1.5f;
		Object.Instantiate(type.traps[0].prefab, feet, Quaternion.identity);
		float hp = characterData.activeCharacter.hP = characterData.GetMaxHP();
		game.Frames(100);
		// the spikes came up under the player, hurt it and pushed it off along the trap's forward
		Assert.True(characterData.activeCharacter.hP < hp);
		Assert.True(player.transform.position.z > -250);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ABarrelThatBurnsOutExplodesAndIsMarkedUsed()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		WorldObjectInstance wOI = new WorldObjectInstance();
		GameObject barrel = Place(System.Array.Find(type.mediumWOsUniversal, w => w.name == "barrel").prefab, 15);
		barrel.GetComponent<WOIHolder>().wOI = wOI;
		game.Frames(2);
		barrel.GetComponent<ExplosiveBarrel>().TakeDmg(10);
		game.Frames(400);
		Assert.True(barrel == null);
		Assert.True(wOI.used);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ABillboardSeenFromTheSideSwitchesItsSpriteSide()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		// as on an item or an enemy: the billboard at its holder's origin (Billboard measures from its localPosition)
		var board = new GameObject("board");
		board.transform.parent = new GameObject("holder") { transform = { position = new Vector3(0, 0.8f, 20) } }.transform;
		board.transform.localPosition = Vector3.zero;
		board.transform.rotation = Quaternion.Euler(0, 180, 0);
		var sprite = new GameObject("sprite");
		sprite.transform.parent = board.transform;
		sprite.transform.localPosition = Vector3.zero;
		sprite.AddComponent<Renderer>();
		var anim = sprite.AddComponent<anim_basic>();
		anim.animations = System.Enum.GetValues<BillboardSide>().Take(8).Select(side => new anibasic { side = side, name = side.ToString(), textureMaterial = new Material { name = side.ToString() }, frames = 1, fps = 1 }).ToArray();
		board.AddComponent<Billboard>();
		game.Frames(3);
		board.transform.rotation = Quaternion.Euler(0, 90, 0);
		game.Frames(3);
		Assert.Contains(sprite.GetComponent<Renderer>().material.name, new[] { "Left", "Right" });
		board.transform.rotation = Quaternion.Euler(0, 180, 0);
		game.Frames(3);
		Assert.Equal("Front", sprite.GetComponent<Renderer>().material.name);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// Bread lies on the tables of generated floors (carriers' small-object markers; new games until a floor has some):
	// looked at, `e` eats it, marks its instance used and heals the player over some seconds.
	[Fact]
	public void BreadOnAGeneratedFloorsTableIsEatenWithE()
	{
		GameHost game = null;
		StringWriter log = null;
		Edible bread = null;
		for (int i = 0; i < 12 && bread == null; i++)
		{
			game = Start.ToMainMenu(null, out log);
			Start.IntoFirstFloor(game);
			bread = Object.FindObjectOfType<Edible>();
		}
		WorldObjectInstance table = WorldFunctions.activeFloor.rooms.SelectMany(r => r.worldObjectInstances.Cast<WorldObjectInstance>())
			.Single(w => w.subObjects.Cast<WorldObjectInstance>().Any(s => s.gameObject == bread.gameObject));
		WorldObjectInstance eaten = table.subObjects.Cast<WorldObjectInstance>().Single(s => s.gameObject == bread.gameObject);
		Bounds top = table.gameObject.GetComponent<Collider>().bounds;
		Assert.Equal("table", table.worldObject.name);
		Assert.Equal(top.max.y, bread.GetComponent<Collider>().bounds.min.y, 1);
		Vector3 away = bread.transform.position - top.center;
		away.y = 0;
		FloorTests.StepBefore(game, bread.transform, bread.transform.position + away.normalized * 16);
		CharacterData characterData = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		characterData.activeCharacter.hP = characterData.GetMaxHP() / 2;
		game.Frames(2);
		game.Run("key e");
		game.Frames(2);
		Assert.True(bread == null);
		Assert.True(eaten.used);
		// what the food gives back over its seconds (the room's enemies may hit meanwhile)
		float healed = 0;
		for (int i = 0; i < 300; i++)
		{
			float hP = characterData.activeCharacter.hP;
			game.Frames(1);
			healed += Mathf.Max(characterData.activeCharacter.hP - hP, 0);
		}
		Assert.True(healed > 2);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
