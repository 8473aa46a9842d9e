// Changing floors by the stairs, and the minimap charted as the player comes onto a floor, from a new game through the
// host's typed input.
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
