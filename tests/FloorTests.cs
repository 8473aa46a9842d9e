// Changing floors by the stairs, the minimap (charted as the player comes onto a floor, its keys, the player's marker),
// the floor's walls, doors and secret entrance stopping the player, its ramps walked up and down, and the enemies that a
// floor's markers bring (a skull of a skull room, the boss of the last floor's boss room), from a new game through the
// host's typed input.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FloorTests
{
	// The player set at a point before the stairs (or another thing of the floor) and facing it, as after walking there, then
	// looking down at it with the mouse.
	internal static void StepBefore(GameHost game, Transform thing, Vector3 at)
	{
		GameObject player = GameObject.FindWithTag("Player");
		at.y = thing.position.y + 10;
		player.transform.position = at;
		Vector3 look = thing.position - at;
		look.y = 0;
		player.transform.rotation = Quaternion.LookRotation(look);
		game.Frames(1);
		for (int i = 0; i < 100 && !player.GetComponent<CharacterController>().isGrounded; i++)
		{
			game.Frames(1);
		}
		Transform eye = Camera.main.transform;
		Bounds box = thing.GetComponent<Collider>().bounds;
		Vector3 to = box.center + Vector3.up * box.extents.y / 2 - eye.position;
		float down = Mathf.Atan(-to.y / new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg;
		game.Run("look 0 " + (Mathf.Asin(-eye.forward.y) * Mathf.Rad2Deg - down) / (eye.GetComponent<MouseLook>().sensitivityY * 0.1f));
	}

	// Where StepBefore sets the player before a thing when it is not told: 12 in front of it.
	static Vector3 Before(Transform thing) => thing.position - thing.forward * 12;

	internal static void StepBefore(GameHost game, Transform thing) => StepBefore(game, thing, Before(thing));

	static int Charted()
	{
		return WorldFunctions.activeFloor.mapGrid.Cast<bool>().Count(b => b);
	}

	// A floor as built: its grid, its ground levels and where its stairs stand.
	static string Built()
	{
		object levels = typeof(WorldFunctions).GetField("groundLevelGrid", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(Object.FindObjectOfType<WorldFunctions>());
		return string.Join(",", WorldFunctions.activeFloor.grid.Cast<int>()) + " " + string.Join(",", ((int[,])levels).Cast<int>())
			+ string.Concat(Object.FindObjectsOfType<UseStairs>().Select(s => " " + s.up + s.transform.position).OrderBy(s => s));
	}

	// The stairs up lead to the next floor and down back to the one left behind, each time behind the loading screen and
	// then with the floor's notice (counted down from the dungeon's height of 10), the map charted on arrival; a floor
	// come back to is the floor that was left, and its stairs up lead on.
	[Fact]
	public void TheStairsUpLeadToTheNextFloorAndDownBackBehindTheLoadingScreenWithTheMapChartedOnArrival()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		game.Frames(5);
		CharacterData characterData = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		GameObject loadingScreen = GameObject.Find("GlobalFunctions").GetComponent<GlobalGameControls>().loadingScreen;
		Assert.Equal(0, characterData.activeCharacter.floor);
		Assert.True(Charted() > 0);
		int seed = WorldFunctions.activeFloor.seed;
		string[] built = { Built(), null };
		foreach ((bool up, int floor) in new[] { (true, 1), (false, 0), (true, 1), (true, 2) })
		{
			StepBefore(game, Object.FindObjectsOfType<UseStairs>().First(s => s.up == up).transform);
			game.Run("key Interact");
			game.Frames(2);
			Assert.True(loadingScreen.activeInHierarchy);
			Assert.False(GlobalGameControls.inGameControls);
			for (int i = 0; i < 60 && loadingScreen.activeInHierarchy; i++)
			{
				game.Frames(10);
			}
			game.Frames(5);
			Assert.Contains("DUNGEON FLOOR " + (10 - floor), game.Screen());
			Assert.True(GlobalGameControls.inGameControls);
			Assert.Equal(floor, characterData.activeCharacter.floor);
			Assert.Equal(floor, WorldFunctions.activeFloor.number);
			Assert.DoesNotContain("Exception", log.ToString());
			Assert.True(Charted() > 0);
			if (floor < 2)
			{
				Assert.Equal(built[floor] ??= Built(), Built());
			}
			if (floor == 0)
			{
				Assert.Equal(seed, WorldFunctions.activeFloor.seed); // the floor left behind is built again from its seed
			}
		}
	}

	// The minimap, from the start: `m` hides and shows its tiles and the player's marker (on the HUD's layer), `=` and `-`
	// scale them, and the marker stands on the map's cell of the player's floor cell, also after a walk.
	[Fact]
	public void TheMinimapsKeysHideAndScaleItsTilesAndMarkerWhichStandsWhereThePlayerStands()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		Minimap map = Object.FindObjectOfType<Minimap>();
		Transform tile = map.tilesParent.Cast<Transform>().First(t => t.gameObject.activeSelf), marker = map.playerIndicator.transform;
		Assert.Equal(19, tile.gameObject.layer);
		game.Run("key m");
		Assert.False(tile.gameObject.activeInHierarchy || marker.gameObject.activeInHierarchy);
		game.Run("key m");
		Assert.True(tile.gameObject.activeInHierarchy && marker.gameObject.activeInHierarchy);
		float size = tile.lossyScale.x;
		game.Run("key =");
		Assert.Equal(2 * size, tile.lossyScale.x, 4);
		Assert.Equal(2 * size, marker.lossyScale.x, 4);
		game.Run("key -");
		game.Run("key -");
		Assert.Equal(size / 2, tile.lossyScale.x, 4);
		Assert.Equal(size / 2, marker.lossyScale.x, 4);
		game.Run("hold w");
		game.Frames(40);
		game.Run("release w");
		Vector3 cell = Object.FindObjectOfType<WorldFunctions>().PlayerGridPos();
		Vector3 onMap = map.tilesParent.InverseTransformPoint(marker.position);
		Assert.Equal((cell.x, cell.y), (Mathf.Round(onMap.x), Mathf.Round(onMap.y)));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// An enemy marker of a room that the player comes near (its lights on, the room active) becomes a live enemy.
	[Fact]
	public void AMarkerThePlayerComesNearBecomesALiveEnemy()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		game.Frames(5);
		Room room = WorldFunctions.activeFloor.rooms.Skip(1).First(r => r.worldNMEMarkers.length > 0);
		WorldNMEMarker marker = (WorldNMEMarker)room.worldNMEMarkers[0];
		Assert.Null(marker.nMEInstance);
		Object.FindObjectOfType<WorldFunctions>().EnableRoomLights(room, true);
		game.Find("Player").transform.position = marker.position + new Vector3(40, 7, 0);
		game.Run("hold w");
		game.Frames(30);
		game.Run("release w");
		Assert.NotNull(marker.nMEInstance);
		Assert.True(marker.nMEInstance.gameObject.activeInHierarchy);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// A skull marker (type 9 + skullType) of a skull room that the player comes near becomes a live skull: its SkullBehaviour
	// notices him, flies and bites or spits at him; his blows hurt it and kill it. The room is one the player sees into from
	// its floor: not an upper arcade of 4 levels, whose skulls float over its catwalks, 300 above the floor (new games
	// until the first floor has such a room). The marker is not a rare mob's, which brings another enemy; the room's other
	// enemies may hurt the player before the skull notices him.
	[Fact]
	public void ASkullMarkerThePlayerComesNearBecomesASkullThatFightsAndDies()
	{
		static bool Skull(WorldNMEMarker m) => m.typeIndex >= 9 && m.typeIndex <= 12 && !m.isRareMob;
		static bool SkullRoom(Room r) => r.height < 4 && r.worldNMEMarkers != null && r.worldNMEMarkers.Cast<WorldNMEMarker>().Any(Skull);
		GameHost game = Start.IntoAFirstFloorThatHolds(floor => floor.rooms.Any(SkullRoom), out StringWriter log);
		game.Frames(5);
		Room room = WorldFunctions.activeFloor.rooms.First(SkullRoom);
		WorldNMEMarker marker = room.worldNMEMarkers.Cast<WorldNMEMarker>().First(Skull);
		Object.FindObjectOfType<WorldFunctions>().EnableRoomLights(room, true);
		Transform player = game.Find("Player").transform;
		player.position = new Vector3(marker.position.x + 40, player.position.y, marker.position.z);
		game.Run("hold w");
		game.Frames(30);
		game.Run("release w");
		GameObject skull = marker.nMEInstance.gameObject;
		Assert.True(skull.GetComponent<SkullBehaviour>().enabled);
		Character hero = Object.FindObjectOfType<CharacterData>().activeCharacter;
		float hp = hero.hP;
		for (int i = 0; i < 40 && (hero.hP == hp || marker.nMEInstance.aggro != 10); i++)
		{
			game.Frames(25);
		}
		Assert.True(hero.hP < hp);
		Assert.Equal(10, marker.nMEInstance.aggro);
		Assert.NotEqual(marker.position, skull.transform.position);
		EnemyGeneralBehaviour enemy = skull.GetComponent<EnemyGeneralBehaviour>();
		float full = marker.nMEInstance.hP;
		enemy.TakeMeleeHit(new Vector3(640, 360, 10));
		Assert.True(marker.nMEInstance.hP < full);
		for (int i = 0; i < 50 && !marker.nMEInstance.dead; i++)
		{
			game.Frames(30);
			enemy.tookAHitThisSwing = false;
			enemy.TakeMeleeHit(new Vector3(640, 360, 10));
		}
		game.Frames(5);
		Assert.True(marker.dead);
		Assert.False(skull);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The world of a new game (the scene's parameters: fixed height, floor type 2 at the top) ends in a boss room: the stairs
	// up lead floor by floor to it. The boss of its marker (type 8) shows its HP bar while it fights, and
	// killed it drops the paw.
	[Fact]
	public void TheStairsToTheLastFloorLeadToTheBossRoomWhoseBossFightsWithItsBarAndDropsThePaw()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		GlobalGameControls controls = Object.FindObjectOfType<GlobalGameControls>();
		CharacterData characterData = controls.GetComponent<CharacterData>();
		WorldParameters world = WorldFunctions.activeWorld.parameters;
		Assert.True(world.fixedHeight);
		controls.rareMobRate = 0; // the boss's marker may come as a rare mob instead (rareMobRate): not this test's case
		// the hero climbs the stairs up, floor by floor (each built as it is reached, the type-1 and type-2 floors too)
		for (int floor = 1; floor < world.height; floor++)
		{
			characterData.activeCharacter.hP = characterData.GetMaxHP();
			StepBefore(game, Object.FindObjectsOfType<UseStairs>().First(s => s.up).transform);
			game.Run("key Interact");
			game.Frames(600);
			GlobalGameControls.inGameControls = true;
			Assert.Equal(floor, WorldFunctions.activeFloor.number);
			Assert.DoesNotContain("Exception", log.ToString());
		}
		Assert.Equal(2, WorldFunctions.activeFloor.typeIndex);
		Room room = WorldFunctions.activeFloor.rooms[3];
		WorldNMEMarker marker = (WorldNMEMarker)room.worldNMEMarkers[0];
		Object.FindObjectOfType<WorldFunctions>().EnableRoomLights(room, true);
		Transform player = game.Find("Player").transform;
		player.position = new Vector3(marker.position.x, player.position.y, marker.position.z - 60);
		game.Run("hold w");
		game.Frames(30);
		game.Run("release w");
		EnemyGeneralBehaviour boss = marker.nMEInstance.gameObject.GetComponent<EnemyGeneralBehaviour>();
		Assert.True(boss.isBoss);
		BossHPBarScript bar = controls.bossHPBarScript;
		Assert.False(bar.bar.gameObject.activeInHierarchy);
		for (int i = 0; i < 50 && !marker.nMEInstance.dead; i++)
		{
			boss.tookAHitThisSwing = false;
			boss.TakeMeleeHit(new Vector3(640, 360, 10));
			game.Frames(30);
			if (!marker.nMEInstance.dead)
			{
				Assert.True(bar.bar.gameObject.activeInHierarchy);
				float left = marker.nMEInstance.hP / marker.nMEInstance.maxHP;
				Assert.InRange(bar.juiceHolder.localScale.x, left - 0.1f, left + 0.1f);
			}
		}
		game.Frames(60);
		Assert.True(marker.dead);
		Assert.False(bar.bar.gameObject.activeInHierarchy);
		Assert.NotNull(GameObject.Find("sasquatchPaw0(Clone)"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The other two floor types (fixed as the inspector's fixedFloorType allows) are built around the player and walked on.
	[Fact]
	public void FloorsOfTheOtherTwoTypesAreBuiltAndWalkedOn()
	{
		foreach (int type in new[] { 1, 2 })
		{
			GameHost game = Start.Game(out StringWriter log);
			foreach (string line in new[] { "wait 120", "key Space", "wait 60", "click buttonNewGame", "wait 60", "click textAreaCollider", "type Hero", "wait 5" })
			{
				game.Run(line);
			}
			Object.FindObjectOfType<GlobalGameControls>().fixedFloorType = type;
			foreach (string line in new[] { "click buttonStart", "wait 100", "key Space", "wait 600", "click btnContinue", "wait 5", "key Space", "wait 60", "hold w", "wait 120", "release w" })
			{
				game.Run(line);
			}
			Assert.True(Object.FindObjectOfType<WorldFunctions>().floorLoaded);
			Assert.Equal(type, WorldFunctions.activeFloor.typeIndex);
			Assert.True(GameObject.FindWithTag("Player").GetComponent<CharacterController>().isGrounded);
			string logged = log.ToString();
			Assert.False(logged.Contains("Exception"), logged.Substring(System.Math.Max(0, logged.IndexOf("Exception"))));
		}
	}

	// The player set at a point of the floor, a little over the ground, looking along a way, as after walking there.
	static GameObject StandAt(GameHost game, Vector3 at, Vector3 way)
	{
		GameObject player = GameObject.FindWithTag("Player");
		player.transform.position = at + Vector3.up * 10;
		player.transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0, way.z));
		Camera.main.transform.localRotation = Quaternion.identity;
		game.Frames(3);
		return player;
	}

	static void Walk(GameHost game, int frames)
	{
		game.Run("hold w");
		game.Frames(frames);
		game.Run("release w");
	}

	// Nothing solid on the way ahead of a point for that distance, as wide as the player, at his height.
	static bool Clear(Vector3 from, Vector3 way, float distance)
	{
		Vector3 side = Vector3.Cross(Vector3.up, way) * 3;
		return new[] { -1, 0, 1 }.All(k => Physics.RaycastAll(from + Vector3.up * 6 + side * k, way, distance).All(hit => hit.collider.isTrigger));
	}

	// No wall of the floor is walked through: walking at a wall box one level up (beside a raised corridor) and at the
	// floor's outer wall, the player is stopped at each.
	[Fact]
	public void ThePlayerWalkingAtTheFloorsWallsIsStopped()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		WorldFunctions world = Object.FindObjectOfType<WorldFunctions>();
		Floor floor = WorldFunctions.activeFloor;
		int[,] ground = (int[,])typeof(WorldFunctions).GetField("groundLevelGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(world);
		int width = floor.grid.GetLength(0), height = floor.grid.GetLength(1);
		foreach (string wall in new[] { floor.type.wallBoxes[0].name, floor.type.outerWallPrefabs[0].name })
		{
			// the first such wall piece with a tile beside it that the player stands on at the wall's level, and his way to it clear
			var ways = Object.FindObjectsOfType<Transform>().Where(t => t.name == wall + "(Clone)").SelectMany(t =>
			{
				int x = Mathf.RoundToInt((t.position.x - world.dungeonOrigin.position.x) / 100), y = Mathf.RoundToInt((t.position.z - world.dungeonOrigin.position.z) / 100);
				int level = Mathf.RoundToInt((t.position.y - world.dungeonOrigin.position.y) / 100);
				return new[] { (1, 0), (-1, 0), (0, 1), (0, -1) }
					.Where(d => x + d.Item1 > 0 && y + d.Item2 > 0 && x + d.Item1 < width - 1 && y + d.Item2 < height - 1)
					.Where(d => floor.grid[x + d.Item1, y + d.Item2] != 4 && floor.grid[x + d.Item1, y + d.Item2] != 0 && ground[x + d.Item1, y + d.Item2] == level)
					.Select(d => (wall: world.P(x, y, level), from: world.P(x + d.Item1, y + d.Item2, level) - new Vector3(d.Item1, 0, d.Item2) * 30));
			});
			var way = ways.First(w => Clear(w.from, w.wall - w.from, 17));
			GameObject player = StandAt(game, way.from, way.wall - way.from);
			Walk(game, 40);
			float toFace = Vector3.Dot(player.transform.position - way.wall, (way.from - way.wall).normalized) - 50;
			Assert.InRange(toFace, 0, 5);
		}
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// A ramp of the floor (its stairs piece, turned toward the raised corridor it leads to) is walked up to the level
	// above and back down, the player on the ground all the way down.
	[Fact]
	public void ThePlayerWalksUpARampToTheLevelAboveAndBackDown()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		Transform ramp = Object.FindObjectsOfType<Transform>().First(t => t.name == WorldFunctions.activeFloor.type.stairs.name + "(Clone)");
		GameObject player = StandAt(game, ramp.position - ramp.forward * 90, ramp.forward);
		Walk(game, 150);
		Assert.True(Vector3.Dot(player.transform.position - ramp.position, ramp.forward) > 160);
		Assert.InRange(player.transform.position.y - ramp.position.y, 105, 107);
		game.Run("hold s");
		for (int i = 0; i < 220; i++)
		{
			game.Frames(1);
			Assert.True(player.GetComponent<CharacterController>().isGrounded);
		}
		game.Run("release s");
		Assert.True(Vector3.Dot(player.transform.position - ramp.position, ramp.forward) < -60);
		Assert.InRange(player.transform.position.y - ramp.position.y, 5, 7);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// A shut door fills its doorway: walking at it off its middle the player is stopped. Opened (Interact), it turns
	// aside about its hinge and he walks through it down its middle.
	[Fact]
	public void AShutDoorStopsThePlayerAndAnOpenedOneLetsHimThroughItsMiddle()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		DoorInteractionStandard door = Object.FindObjectsOfType<DoorInteractionStandard>().First(d => d.lockLevel == 0 && WorldFunctions.activeFloor.grid[d.gridX, d.gridY] == 5);
		Transform doorway = door.transform.parent;
		Vector3 front = doorway.position + doorway.forward * 20;
		GameObject player = StandAt(game, front - doorway.right * 40, -doorway.forward);
		Walk(game, 40);
		Assert.True(Vector3.Dot(player.transform.position - doorway.position, doorway.forward) > 0);
		StandAt(game, front, -doorway.forward);
		game.Run("key Interact");
		game.Frames(30);
		Walk(game, 40);
		Assert.True(Vector3.Dot(player.transform.position - doorway.position, doorway.forward) < -20);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The button of the floor's secret switch.
	static Transform SwitchButton(Floor floor) =>
		((WorldObjectInstance)floor.rooms[(int)floor.secretSwitch.x].worldObjectInstances[(int)floor.secretSwitch.y]).gameObject.transform.Find("button");

	// Nothing solid between a thing and the eye of the player set before it by StepBefore (a table or a shrine may stand there).
	static bool InSight(Transform thing)
	{
		Vector3 eye = Before(thing) + Vector3.up * 6, to = thing.GetComponent<Collider>().bounds.center - eye;
		return Physics.RaycastAll(eye, to, to.magnitude + 1).Where(hit => !hit.collider.isTrigger).OrderBy(hit => hit.distance).First().transform == thing;
	}

	// An unopened secret entrance stops the player walking at it, and no secret is found. Its secret switch, pressed,
	// opens it, and he walks through it into the secret. (Some floors hold no secret entrance, or something of the switch's
	// room stands before it: new games until a floor has an entrance and its switch in sight.)
	[Fact]
	public void TheSecretEntranceStopsThePlayerUntilItsSwitchOpensIt()
	{
		GameHost game = Start.IntoAFirstFloorThatHolds(floor => Object.FindObjectOfType<SecretEntranceBaseScript>() != null && InSight(SwitchButton(floor)), out StringWriter log);
		CharacterData characterData = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		Floor floor = WorldFunctions.activeFloor;
		Transform entrance = Object.FindObjectOfType<SecretEntranceBaseScript>().transform;
		int xp = characterData.activeCharacter.xP;
		GameObject player = StandAt(game, entrance.position + entrance.forward * 15, -entrance.forward);
		Walk(game, 20);
		Assert.True(Vector3.Dot(player.transform.position - entrance.position, entrance.forward) > 0);
		Assert.Equal(xp, characterData.activeCharacter.xP);
		StepBefore(game, SwitchButton(floor));
		game.Run("key Interact");
		game.Frames(60);
		Assert.True(floor.secretEntranceOpen);
		StandAt(game, entrance.position + entrance.forward * 15, -entrance.forward);
		Walk(game, 40);
		Assert.True(Vector3.Dot(player.transform.position - entrance.position, entrance.forward) < -10);
		Assert.True(characterData.activeCharacter.xP > xp);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
