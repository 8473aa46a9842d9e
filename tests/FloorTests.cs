// Changing floors by the stairs, and the minimap (charted as the player comes onto a floor, its keys, the player's marker),
// from a new game through the host's typed input.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FloorTests
{
	// The player set before the stairs, facing them as after walking there, then looking down at them with the mouse.
	internal static void StepBefore(GameHost game, UseStairs stairs)
	{
		GameObject player = GameObject.FindWithTag("Player");
		Vector3 at = stairs.transform.position - stairs.transform.forward * 12;
		at.y = player.transform.position.y;
		player.transform.position = at;
		Vector3 look = stairs.transform.position - at;
		look.y = 0;
		player.transform.rotation = Quaternion.LookRotation(look);
		game.Run("look 0 100");
		game.Frames(1);
		for (int i = 0; i < 12 && InteractionRaycast.hitObject != stairs.gameObject; i++)
		{
			game.Run("look 0 -10");
		}
	}

	static int Charted()
	{
		return WorldFunctions.activeFloor.mapGrid.Cast<bool>().Count(b => b);
	}

	// The stairs up lead to the next floor and down back to the one left behind, each time behind the loading screen and
	// then with the floor's notice (counted down from the dungeon's height of 10), the map charted on arrival.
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
		foreach ((bool up, int floor) in new[] { (true, 1), (false, 0) })
		{
			StepBefore(game, Object.FindObjectsOfType<UseStairs>().First(s => s.up == up));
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
			Assert.True(Charted() > 0);
		}
		Assert.Equal(seed, WorldFunctions.activeFloor.seed); // the floor left behind is built again from its seed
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
