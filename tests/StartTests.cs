/*
 * Boots the game, presses Space once the splash shows its prompt, and checks that the main menu
 * replaced it without any logged exception.
 */
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashShowsPressAnyKeyThenAKeyBringsTheMainMenu()
	{
		GameHost game = Start.Game(out StringWriter log);
		game.Frames(120);
		Assert.Contains("PRESS ANY KEY", game.Screen());
		game.Run("key Space");
		// Gives the menu frames to come up before it is checked.
		game.Frames(120);
		foreach (string button in new[] { "buttonNewGame", "buttonLoadGame", "buttonOptions", "buttonQuitToDesktop" })
		{
			Assert.NotNull(game.Find(button));
		}
		Assert.Contains("NEW GAME", game.Screen());
		Assert.DoesNotContain("PRESS ANY KEY", game.Screen());
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
