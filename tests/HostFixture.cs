// Starts the game in-process through the host, as `dotnet run --project host` does, with a data folder of its own.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Start
{
	public static GameHost Game(out StringWriter log, string dataDir = null)
	{
		dataDir ??= Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		log = new StringWriter();
		return new GameHost(dataDir, log);
	}
}
