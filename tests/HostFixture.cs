// Starts the game in-process through the host, as `dotnet run --project host` does, with a data folder of its own.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Start
{
	public static GameHost Game(out StringWriter log, string dataDir = null)
	{
		log = new StringWriter();
		return new GameHost(dataDir ?? NewDataDir(), log);
	}

	public static string NewDataDir() => Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	// From the start to the main menu: the splash, then a key.
	public static GameHost ToMainMenu(string dataDir, out StringWriter log)
	{
		GameHost game = Game(out log, dataDir);
		game.Frames(120);
		game.Run("key Space");
		game.Frames(60);
		return game;
	}

	// From the main menu, a new character "Hero" onto the first floor: the story screen, the floor's loading, Continue.
	public static void IntoFirstFloor(GameHost game)
	{
		foreach (string line in new[] { "click buttonNewGame", "wait 60", "click textAreaCollider", "type Hero", "wait 5",
			"click buttonStart", "wait 100", "key Space", "wait 600", "click btnContinue", "wait 5", "key Space" })
		{
			game.Run(line);
		}
	}

	// New games onto the first floor until the floor holds what a test needs (a random floor may lack it), ten at most.
	public static GameHost IntoAFirstFloorThatHolds(Func<Floor, bool> holds, out StringWriter log)
	{
		for (int attempt = 0; ; attempt++)
		{
			GameHost game = ToMainMenu(null, out log);
			IntoFirstFloor(game);
			if (holds(WorldFunctions.activeFloor) || attempt == 9)
			{
				return game;
			}
		}
	}
}
