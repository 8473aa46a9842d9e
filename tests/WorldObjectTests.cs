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

	[Fact]
	public void ALockedDoorTriedWithoutAKeyIsNotRecordedOpenForTheSave()
	{
		GameHost game = InGame(out StringWriter log, out FloorType type);
		DoorInteractionStandard script = Place(type.doorPrefabs[0], 20).GetComponentInChildren<DoorInteractionStandard>();
		script.gridX = 2;
		script.gridY = 3;
		script.lockLevel = 1;
		game.Frames(2);
		game.Run("key Interact");
		game.Frames(40);
		Assert.Contains("COPPER KEY REQUIRED", game.Screen());
		Assert.False(WorldFunctions.activeFloor.doorOpenGrid[2, 3]);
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
		// as on an item or an enemy: the billboard at its holder's origin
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

	// A new game's first floor on which the builder placed the floor type's shrines[index] (new games until one has it).
	static GameHost NewFloorWith(int index, out StringWriter log, out WorldObjectInstance[] placed)
	{
		WorldObjectInstance[] Placed(Floor floor) =>
			floor.rooms.SelectMany(r => r.worldObjectInstances.Cast<WorldObjectInstance>()).Where(w => w.worldObject == floor.type.shrines[index]).ToArray();
		GameHost game = Start.IntoAFirstFloorThatHolds(floor => Placed(floor).Length > 0, out log);
		placed = Placed(WorldFunctions.activeFloor);
		return game;
	}

	// On a floor whose exit is locked, the key holder (shrines[6]) leaves the silver key on the floor where it stood, as the
	// other item spawners (shrines[4], [5], the copper key's [7], [10]) leave theirs; the key looked at is taken with e, and the locked exit
	// then opens with e, taking the key.
	[Fact]
	public void TheKeyHoldersSilverKeyTakenWithEOpensTheLockedExit()
	{
		GameHost game = NewFloorWith(6, out StringWriter log, out WorldObjectInstance[] holders);
		Assert.True(WorldFunctions.activeFloor.exitLocked);
		game.Frames(400);
		Floor floor = WorldFunctions.activeFloor;
		ItemInstance[] lying = floor.worldItems.Cast<ItemInstance>().ToArray();
		foreach (WorldObjectInstance spawner in floor.rooms.SelectMany(r => r.worldObjectInstances.Cast<WorldObjectInstance>())
			.Where(w => new[] { 4, 5, 6, 7, 10 }.Any(i => w.worldObject == floor.type.shrines[i])))
		{
			Assert.True(spawner.used);
			Assert.Contains(lying, i => new Vector2(i.position.x - spawner.position.x, i.position.z - spawner.position.z).magnitude < 5);
		}
		GameObject key = (GameObject)lying.Single(i => i.item.name == "Silver Key").@object;
		Assert.InRange(key.transform.position.y, 100f, 110f);
		FloorTests.StepBefore(game, key.transform);
		game.Run("key e");
		game.Frames(2);
		Assert.False(key);
		Assert.NotEqual(-1000, Object.FindObjectOfType<Inventory>().HasSilverKey());
		DoorInteractionStandard exit = Object.FindObjectsOfType<DoorInteractionStandard>().Single(d => d.lockLevel == 2);
		FloorTests.StepBefore(game, exit.door_collider.transform);
		game.Run("key e");
		game.Frames(60);
		Assert.Equal(0, exit.lockLevel);
		Assert.Equal(252f, exit.transform.localEulerAngles.y, 1);
		Assert.DoesNotContain(Object.FindObjectOfType<ItemArrays>().inventoryItems.Cast<ItemInstance>(), i => i.item.name == "Silver Key");
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The database's first sword equipped and drawn (r), as a new character gets it from the start chest.
	static void DrawTheSword(GameHost game)
	{
		Inventory inventory = Object.FindObjectOfType<Inventory>();
		ItemArrays items = Object.FindObjectOfType<ItemArrays>();
		Assert.True(inventory.AddItemAuto(items.meleeWeaponsPremadet1[0]));
		game.Frames(2);
		inventory.StartCoroutine(inventory.UseInventoryItem(((ItemInstance)items.inventoryItems[items.inventoryItems.length - 1]).iD));
		game.Frames(3);
		game.Run("key r");
		game.Frames(60);
	}

	// A blow of the drawn sword (mouse 0) while stepping in to what is before the player, and a step back (the arm's clip
	// would carry the blade through the swing and call ArmMoveAux's receivers; the stand-in's Animator has none).
	static void Strike(GameHost game)
	{
		ArmMoveAux aux = Object.FindObjectOfType<ArmMoveAux>();
		game.Run("hold mouse 0");
		game.Frames(5);
		game.Run("release mouse 0");
		aux.StartDoingSwing();
		game.Run("hold w");
		game.Frames(15);
		game.Run("release w");
		aux.StopDoingSwing();
		game.Run("hold s");
		game.Frames(15);
		game.Run("release s");
		game.Frames(15);
	}

	// In the secret room the carriers (shrines[16], [17]) hold tables and loot crates (shrines[14]) at their markers, standing
	// on the room's floor; a loot crate struck with the sword breaks, is marked used and throws its loot.
	[Fact]
	public void TheSecretRoomsCarriersHoldTablesAndLootCratesWhichBreakUnderTheSwordAndThrowTheirLoot()
	{
		GameHost game = NewFloorWith(16, out StringWriter log, out WorldObjectInstance[] carriers);
		Floor floor = WorldFunctions.activeFloor;
		WorldObjectInstance[] held = floor.rooms.SelectMany(r => r.worldObjectInstances.Cast<WorldObjectInstance>())
			.Where(w => w.worldObject == floor.type.shrines[16] || w.worldObject == floor.type.shrines[17]).SelectMany(w => w.subObjects.Cast<WorldObjectInstance>()).ToArray();
		Assert.Contains(held, w => w.worldObject == floor.type.shrines[14]);
		game.Frames(60);
		foreach (WorldObjectInstance thing in held)
		{
			Assert.InRange(thing.gameObject.GetComponent<Collider>().bounds.min.y, 99f, 101f);
		}
		WorldObjectInstance crate = held.First(w => w.worldObject == floor.type.shrines[14]);
		DrawTheSword(game);
		int items = floor.worldItems.length;
		for (int i = 0; i < 40 && crate.gameObject; i++)
		{
			Transform box = crate.gameObject.transform;
			FloorTests.StepBefore(game, box, box.position + (carriers[0].position - box.position).normalized * 20);
			Strike(game);
		}
		Assert.False(crate.gameObject);
		Assert.True(crate.used);
		Assert.True(floor.worldItems.length > items);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The floor type's shrines[index] (whose placing needs a deeper floor than a new game's first) put into the first floor
	// as its builder puts world objects: an instance in a room, its object made from the prefab on the floor before the
	// player and linked to the instance as the floor's loading links it.
	static GameObject PutBeforeThePlayer(int index, float distance, out WorldObjectInstance wOI)
	{
		Floor floor = WorldFunctions.activeFloor;
		Transform player = GameObject.FindWithTag("Player").transform;
		Physics.Raycast(player.position + player.forward * distance, Vector3.down, out RaycastHit ground);
		wOI = new WorldObjectInstance { worldObject = floor.type.shrines[index], worldObjectIndex = index, position = ground.point };
		floor.rooms[0].worldObjectInstances.Push(wOI);
		GameObject placed = (GameObject)Object.Instantiate(wOI.worldObject.prefab, ground.point, Quaternion.LookRotation(-player.forward));
		placed.GetComponent<WOIHolder>().wOI = wOI;
		return wOI.gameObject = placed;
	}

	// A reload station of the bomber skulls' rooms (shrines[8], [9]): its crystal struck with the sword breaks, the station is
	// no more a reload station (its tag gone) and its instance is used.
	[Fact]
	public void AReloadStationsCrystalBreaksUnderTheSword()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		DrawTheSword(game);
		foreach (int index in new[] { 8, 9 })
		{
			GameObject station = PutBeforeThePlayer(index, 30, out WorldObjectInstance wOI);
			Assert.Equal("rldSttn", station.tag);
			Transform crystal = station.transform.Find("crystal");
			for (int i = 0; i < 40 && crystal; i++)
			{
				FloorTests.StepBefore(game, crystal, station.transform.position + station.transform.forward * 20);
				Strike(game);
			}
			Assert.False(crystal);
			Assert.True(wOI.used);
			Assert.Equal("", station.tag);
		}
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The still of floor type 2 (shrines[15]): e puts the blue and the green flask from the bag into it, the blue one is taken
	// back with e and put in again, and a last e brews the Jellyman flask, which it leaves before itself.
	[Fact]
	public void TheStillTakesTheTwoFlasksAndBrewsTheJellymanFlask()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		ItemFunctions itemFunctions = Object.FindObjectOfType<ItemFunctions>();
		itemFunctions.AddJellymanFlaskToInv(1);
		itemFunctions.AddJellymanFlaskToInv(2);
		GameObject still = PutBeforeThePlayer(15, 25, out _);
		Transform apparatus = still.transform.Find("still"), blue = still.transform.Find("blueFlask");
		FloorTests.StepBefore(game, apparatus, still.transform.position + still.transform.forward * 14);
		foreach (string flask in new[] { "blueFlask", "greenFlask" })
		{
			game.Run("key e");
			game.Frames(2);
			Assert.True(still.transform.Find(flask).gameObject.activeSelf);
		}
		Assert.Empty(Object.FindObjectOfType<ItemArrays>().inventoryItems);
		FloorTests.StepBefore(game, blue, still.transform.position + still.transform.forward * 14);
		game.Run("key e");
		game.Frames(2);
		Assert.False(blue.gameObject.activeSelf);
		Assert.Single(Object.FindObjectOfType<ItemArrays>().inventoryItems);
		FloorTests.StepBefore(game, apparatus, still.transform.position + still.transform.forward * 14);
		game.Run("key e");
		game.Frames(2);
		Assert.True(blue.gameObject.activeSelf);
		int items = WorldFunctions.activeFloor.worldItems.length;
		game.Run("key e");
		game.Frames(500);
		ItemInstance brewed = (ItemInstance)WorldFunctions.activeFloor.worldItems[items];
		Assert.Equal(Object.FindObjectOfType<ItemFunctions>().generalPremadeItems[7].name, brewed.item.name);
		Assert.InRange(Vector3.Distance(((GameObject)brewed.@object).transform.position, still.transform.position), 0f, 20f);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// Bread lies on the tables of generated floors (carriers' small-object markers; new games until a floor has some):
	// looked at, `e` eats it, marks its instance used and heals the player over some seconds.
	[Fact]
	public void BreadOnAGeneratedFloorsTableIsEatenWithE()
	{
		GameHost game = Start.IntoAFirstFloorThatHolds(_ => Object.FindObjectOfType<Edible>() != null, out StringWriter log);
		Edible bread = Object.FindObjectOfType<Edible>();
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
