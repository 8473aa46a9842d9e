// Options from the main menu (sliders, boxes, Apply, Defaults, kept for the next start), the main menu's Quit, the pause
// menu in game and hints.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests
{
	// Drags a slider's knob with the mouse to the point `amount` (0..1) of the way from its track's left end to its right end
	// on the screen.
	static void Drag(GameHost game, string knob, float amount)
	{
		Transform k = game.Find(knob).transform;
		Camera hud = game.Find("HUDCam").GetComponent<Camera>();
		Vector3 from = hud.WorldToScreenPoint(k.position);
		Vector3 a = hud.WorldToScreenPoint(k.parent.TransformPoint(Vector3.zero)), b = hud.WorldToScreenPoint(k.parent.TransformPoint(new Vector3(-80, 0, 0)));
		Vector3 to = a.x < b.x ? Vector3.Lerp(a, b, amount) : Vector3.Lerp(b, a, amount);
		game.Run($"mouse {from.x} {from.y}");
		game.Run("hold mouse 0");
		game.Run($"mouse {to.x} {to.y}");
		game.Run("release mouse 0");
	}

	// Each slider's knob (look sensitivities, field of view, volumes) dragged to the right raises its value.
	[Fact]
	public void EachSliderDraggedToTheRightRaisesItsValue()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		game.Run("click buttonOptions");
		for (int i = 0; i < 7; i++)
		{
			GUIText value = game.Find("optionsSliderText" + i).GetComponent<GUIText>();
			Drag(game, "optionsSliderKnob" + i, 0.25f);
			float left = float.Parse(value.text);
			Drag(game, "optionsSliderKnob" + i, 0.75f);
			Assert.True(float.Parse(value.text) > left, "slider " + i);
		}
	}

	[Fact]
	public void OptionsChangedAndAppliedAreKeptForTheNextStart()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		GameHost game = Start.ToMainMenu(data, out StringWriter log);
		game.Run("click buttonOptions");
		Drag(game, "optionsSliderKnob2", 0.5f);
		Drag(game, "optionsSliderKnob1", 0.75f);
		Drag(game, "optionsSliderKnob4", 0.5f);
		game.Run("click checkboxHints");
		game.Run("click buttonApply");
		Assert.Contains("SETTINGS SAVED.", game.Screen());
		// the "both" slider set look X and look Y together, then look Y its own
		Assert.Equal(105, PlayerPrefs.GetFloat("lookSensX"), 0);
		Assert.Equal(153, PlayerPrefs.GetFloat("lookSensY"), 0);
		Assert.Equal(50, PlayerPrefs.GetFloat("volMaster"), 0);
		Assert.Equal(0, PlayerPrefs.GetInt("showHints"));
		Assert.DoesNotContain("Exception", log.ToString());

		game = Start.ToMainMenu(data, out log);
		Assert.Equal(0.5f * 0.8f, AudioListener.volume, 3);
		Assert.False(GlobalGameControls.showHints);
		game.Run("click buttonOptions");
		// look X and look Y stand at their own values
		Assert.Contains("105", game.Screen().Split('\n', StringSplitOptions.TrimEntries));
		Assert.Contains("153", game.Screen().Split('\n', StringSplitOptions.TrimEntries));
		Assert.Contains("50", game.Screen().Split('\n', StringSplitOptions.TrimEntries));
		Assert.Null(game.Find("checkboxXHints"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void DefaultsRestoresTheDefaultOptionsAndBackClosesThem()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		game.Run("click buttonOptions");
		Drag(game, "optionsSliderKnob3", 1);
		game.Run("click buttonApply");
		Assert.Equal(100, PlayerPrefs.GetFloat("fOV"), 0);
		game.Run("click buttonDefaults");
		Assert.Equal(75, PlayerPrefs.GetFloat("fOV"), 0);
		Assert.Equal(75, Camera.main.fieldOfView, 0);
		Assert.Contains("75", game.Screen().Split('\n', StringSplitOptions.TrimEntries));
		game.Run("click buttonBack");
		Assert.Null(game.Find("buttonApply"));
		Assert.NotNull(game.Find("buttonNewGame"));
	}

	[Fact]
	public void QuitAsksFirstNoKeepsTheGameYesEndsIt()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		game.Run("click buttonQuitToDesktop");
		Assert.Contains("Quit to desktop?", game.Screen());
		Assert.True(game.Run("click buttonSurePromptNo"));
		Assert.DoesNotContain("Quit to desktop?", game.Screen());
		Assert.False(game.Quit);
		game.Run("click buttonQuitToDesktop");
		Assert.False(game.Run("click buttonSurePromptYes"));
		Assert.True(game.Quit);
	}

	// Escape in game raises the pause menu and Resume lowers it; Quit to menu, after its sure prompt, leaves the game.
	[Fact]
	public void EscapeRaisesThePauseMenuResumeLowersItAndQuitToMenuLeavesTheGame()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		game.Frames(120);
		KeyboardInterface keys = UnityEngine.Object.FindObjectOfType<KeyboardInterface>();
		if (GlobalGameControls.hintShowingNow)
		{
			game.Run("key Escape"); // Escape first closes the hint on screen
		}
		game.Run("key Escape");
		game.Frames(60);
		Assert.True(keys.pauseMenuRaised);
		Assert.False(GlobalGameControls.inGameControls);
		Assert.True(game.Run("click buttonResume"));
		game.Frames(60);
		Assert.False(keys.pauseMenuRaised);
		Assert.True(GlobalGameControls.inGameControls);

		game.Run("key Escape");
		game.Frames(60);
		Assert.True(game.Run("click buttonQuitToMenu"));
		Assert.True(game.Run("click buttonSurePromptYes"));
		game.Frames(120);
		Assert.False(GlobalGameControls.inGameControls);
		Assert.Null(game.Find("HUD"));
		game.Run("key Space");
		game.Frames(60);
		Assert.NotNull(game.Find("buttonNewGame"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// Hints show on the HUD in game; the game's new-game start raises the HUD (here raised as InitializeGame does).
	[Fact]
	public void AHintShowsAndIsClosedByItsBreakTypeByEscapeAndF12TurnsHintsOff()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		GlobalGameControls controls = GameObject.Find("GlobalFunctions").GetComponent<GlobalGameControls>();
		controls.hUD.SetActive(true);
		GameObject.Find("GlobalFunctions").GetComponent<CharacterData>().activeCharacter ??= new Character { hP = 100, hintsSeen = new bool[19] };
		controls.AddHint(17);
		game.Frames(2);
		Assert.Contains("Press R to draw or sheathe your weapon, F for the wand.", game.Screen());
		controls.BreakHint((int)HintBreak.SackSmack);
		game.Frames(2);
		Assert.True(GlobalGameControls.hintShowingNow);
		controls.BreakHint((int)HintBreak.Unsheathe);
		game.Frames(2);
		Assert.False(GlobalGameControls.hintShowingNow);
		Assert.DoesNotContain("Press R", game.Screen());

		controls.AddHint(5);
		game.Frames(2);
		Assert.Contains("Hold the attack button", game.Screen());
		game.Run("key Escape");
		game.Frames(2);
		Assert.DoesNotContain("Hold the attack button", game.Screen());

		game.Run("key F12");
		Assert.Contains("HINTS DISABLED.", game.Screen());
		Assert.Equal(0, PlayerPrefs.GetInt("showHints"));
		controls.AddHint(6);
		game.Frames(2);
		Assert.False(GlobalGameControls.hintShowingNow);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// Walking out of the start cell passes its hint triggers (hint 1, the bag, which opening the bag ends; then hint 16, the
	// sack smack); on the next floor, walking into the item hatch's hint trigger shows hint 18.
	[Fact]
	public void WalkingIntoTheStartCellsAndTheItemHatchsHintTriggersShowsTheirHints()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Start.IntoFirstFloor(game);
		game.Frames(60);
		game.Run("hold w");
		game.Frames(30);
		game.Run("release w");
		Assert.Contains("Press I to open your bag and character sheet.", game.Screen());
		game.Run("hold w");
		game.Frames(60);
		game.Run("release w");
		game.Run("key i");
		game.Frames(2);
		Assert.Contains("Press Space to smack enemies with your sack.", game.Screen());
		game.Run("key i");
		game.Run("key Escape");

		FloorTests.StepBefore(game, UnityEngine.Object.FindObjectsOfType<UseStairs>().First(s => s.up).transform);
		game.Run("key Interact");
		game.Frames(2);
		for (int i = 0; i < 60 && !GlobalGameControls.inGameControls; i++)
		{
			game.Frames(10);
		}
		Transform trigger = UnityEngine.Object.FindObjectsOfType<HintCollider>().First(h => h.hintIndex == 18).transform;
		Minimap map = UnityEngine.Object.FindObjectOfType<Minimap>();
		Vector3 cell = UnityEngine.Object.FindObjectOfType<WorldFunctions>().WorldToGrid(trigger.position);
		Vector3 step = new[] { Vector3.forward, -Vector3.forward, Vector3.right, -Vector3.right }.First(d => map.Walkable((int)(cell.x + d.x), (int)(cell.y + d.z)));
		Transform player = GameObject.FindWithTag("Player").transform;
		player.position = trigger.position + step * 100 + Vector3.up * 8;
		player.rotation = Quaternion.LookRotation(-step);
		game.Run("hold w");
		game.Frames(40);
		game.Run("release w");
		Assert.Contains("Items put into this hatch wait in your cell's chest when you start again.", game.Screen());
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
