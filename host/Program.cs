// The start: `dotnet run --project host [-- --data DIR]`, then one command a line on standard input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "dungeon-crawler");
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data")
			{
				data = args[i + 1];
			}
		}
		var host = new GameHost(data, Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!host.Run(line))
			{
				break;
			}
		}
		return 0;
	}
}
