// Changing floors by the stairs, and the minimap charted as the player comes onto a floor, from a new game through the
// host's typed input; the enemies that a floor's markers bring: a skull of a skull room, the boss of the last floor's boss room.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FloorTests
{
	// The player set before the stairs, looking at them, as after walking there.
	static void StepBefore(GameHost game, UseStairs stairs)
	{
		GameObject player = GameObject.FindWithTag("Player");
		Vector3 at = stairs.transform.position - stairs.transform.forward * 12;
		at.y = player.transform.position.y;
		player.transform.position = at;
		Vector3 look = stairs.transform.position - at;
		look.y = 0;
		player.transform.rotation = Quaternion.LookRotation(look);
		Camera.main.transform.localRotation = Quaternion.identity;
		Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, stairs.transform.position.y, Camera.main.transform.position.z);
		game.Frames(3);
	}

	static int Charted()
	{
		return WorldFunctions.activeFloor.mapGrid.Cast<bool>().Count(b => b);
	}

	[Fact]
	public void TheStairsUpLeadToTheNextFloorAndDownBackWithTheMapChartedOnArrival()
	{
		GameHost game = Start.Game(out StringWriter log);
		foreach (string line in new[] { "wait 120", "key Space", "wait 60", "click buttonNewGame", "wait 60", "click textAreaCollider", "type Hero", "wait 5", "click buttonStart", "wait 100", "key Space", "wait 600" })
		{
			game.Run(line);
		}
		CharacterData characterData = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
		GlobalGameControls.inGameControls = true;
		game.Frames(5);
		Assert.Equal(0, characterData.activeCharacter.floor);
		Assert.True(Charted() > 0);
		int seed = WorldFunctions.activeFloor.seed;
		foreach ((bool up, int floor) in new[] { (true, 1), (false, 0) })
		{
			StepBefore(game, Object.FindObjectsOfType<UseStairs>().First(s => s.up == up));
			game.Run("key Interact");
			game.Frames(600);
			GlobalGameControls.inGameControls = true;
			game.Frames(5);
			Assert.Equal(floor, characterData.activeCharacter.floor);
			Assert.Equal(floor, WorldFunctions.activeFloor.number);
			Assert.True(Charted() > 0);
		}
		Assert.Equal(seed, WorldFunctions.activeFloor.seed); // the floor left behind is built again from its seed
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
	// notices him, flies and bites or spits at him; his blows hurt it and kill it.
	[Fact]
	public void ASkullMarkerThePlayerComesNearBecomesASkullThatFightsAndDies()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		game.Frames(5);
		Room room = WorldFunctions.activeFloor.rooms.First(r => r.worldNMEMarkers != null && r.worldNMEMarkers.Cast<WorldNMEMarker>().Any(m => m.typeIndex >= 9 && m.typeIndex <= 12));
		WorldNMEMarker marker = room.worldNMEMarkers.Cast<WorldNMEMarker>().First(m => m.typeIndex >= 9 && m.typeIndex <= 12);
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
		for (int i = 0; i < 40 && hero.hP == hp; i++)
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
	// up from the floor below the last lead to it. The boss of its marker (type 8) shows its HP bar while it fights, and
	// killed it drops the paw.
	[Fact]
	public void TheStairsToTheLastFloorLeadToTheBossRoomWhoseBossFightsWithItsBarAndDropsThePaw()
	{
		GameHost game = Start.Game(out StringWriter log);
		foreach (string line in new[] { "wait 120", "key Space", "wait 60", "click buttonNewGame", "wait 60", "click textAreaCollider", "type Hero", "wait 5", "click buttonStart", "wait 100", "key Space", "wait 600" })
		{
			game.Run(line);
		}
		GlobalGameControls.inGameControls = true;
		GlobalGameControls controls = Object.FindObjectOfType<GlobalGameControls>();
		CharacterData characterData = controls.GetComponent<CharacterData>();
		WorldParameters world = WorldFunctions.activeWorld.parameters;
		Assert.True(world.fixedHeight);
		// the hero as after climbing to the floor below the last (the floors passed stand in by the first)
		while (WorldFunctions.activeWorld.floors.length < world.height - 1)
		{
			WorldFunctions.activeWorld.floors.Push(WorldFunctions.activeFloor);
		}
		characterData.activeCharacter.floor = world.height - 2;
		StepBefore(game, Object.FindObjectsOfType<UseStairs>().First(s => s.up));
		game.Run("key Interact");
		game.Frames(600);
		GlobalGameControls.inGameControls = true;
		Assert.Equal(world.height - 1, WorldFunctions.activeFloor.number);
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
}
