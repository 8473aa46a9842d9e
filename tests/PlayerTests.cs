// The player moves and fights on typed input: walking and running, sheathing and drawing, a sword blow, the
// wands, the sack smack and a parry, against an orc of the database in front of him (CombatTests' new game); a parry that
// turns an archer's shot. The arm's animation clips would call
// ArmMoveAux's receivers (StartDoingSwing, StopDoingSwing); the stand-in's Animator has none, so the test calls them.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	GameHost game;
	StringWriter log;
	WorldNMEMarker orc;
	Transform player;
	Character hero;
	Inventory inventory;
	ItemArrays items;

	void NewGame(float distance = 20, int typeIndex = 0)
	{
		orc = CombatTests.NewGameWithAnOrcAhead(out game, out log, distance, typeIndex);
		player = game.Find("Player").transform;
		hero = Object.FindObjectOfType<CharacterData>().activeCharacter;
		inventory = Object.FindObjectOfType<Inventory>();
		items = Object.FindObjectOfType<ItemArrays>();
		start = player.position;
	}

	void Equip(Item item)
	{
		Assert.True(inventory.AddItemAuto(item));
		game.Frames(2);
		ItemInstance added = (ItemInstance)items.inventoryItems[items.inventoryItems.length - 1];
		inventory.StartCoroutine(inventory.UseInventoryItem(added.iD));
		game.Frames(3);
	}

	// The database's first sword equipped and drawn (r).
	void DrawTheSword()
	{
		Equip(items.meleeWeaponsPremadet1[0]);
		game.Run("key r");
		game.Frames(60);
	}

	Vector3 start;

	// The player back where the new game put him (an orc that walks into him lifts him on the stand-in's controllers), the orc
	// the given distance in front of him.
	void OrcAt(float distance)
	{
		player.position = start;
		Vector3 at = player.position + player.forward * distance;
		orc.nMEInstance.transform.position = new Vector3(at.x, orc.position.y, at.z);
		game.Frames(2);
	}

	float Walk(string keys, int frames)
	{
		Vector3 from = player.position;
		foreach (string key in keys.Split(','))
		{
			game.Run("hold " + key);
		}
		game.Frames(frames);
		foreach (string key in keys.Split(','))
		{
			game.Run("release " + key);
		}
		return Vector3.Distance(new Vector3(from.x, 0, from.z), new Vector3(player.position.x, 0, player.position.z));
	}

	string State()
	{
		string exceptions = string.Join("\n", log.ToString().Split('\n').Where(l => l.Contains("Exception") || l.Contains("   at ")).Take(12));
		return " sheathed " + ArmMove.sheathed + " slots " + Inventory.equipmentSlots[3] + "/" + Inventory.equipmentSlots[6] + " igc " + GlobalGameControls.inGameControls
			+ " mp " + hero.mP + " orc " + orc.nMEInstance.hP + " at " + orc.nMEInstance.transform.position + " player " + player.position + " swinging " + ArmMove.swinging
			+ " floor " + Object.FindObjectOfType<WorldFunctions>().floorLoaded + " hp " + hero.hP + " story " + MainMenu.storyScreenActive
			+ "\n" + exceptions + "\n" + game.Screen() + string.Join("\n", log.ToString().Split('\n').TakeLast(30));
	}

	[Fact]
	public void HoldingForwardWalksAndHoldingRunTooGoesFaster()
	{
		NewGame();
		OrcAt(60); // out of the way
		float walked = Walk("w", 8);
		player.position = start;
		float ran = Walk("left shift,w", 8);
		Assert.True(walked > 1 && ran > walked * 1.2f, "walked " + walked + ", ran " + ran + State());
	}

	// The database's sword as the game's items come (a copy without a crafting map, as the start chest gives it) drawn with r
	// and sheathed again: the arm is back where it started, and nothing throws.
	[Fact]
	public void UnsheathingThenSheathingReturnsTheArmToItsStart()
	{
		NewGame();
		Equip(items.meleeWeaponsPremadet1[0]);
		int start = ArmMove.sheathed;
		game.Run("key r");
		game.Frames(60);
		Assert.True(ArmMove.sheathed == -1, State());
		game.Run("key r");
		game.Frames(60);
		Assert.Equal(start, ArmMove.sheathed);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ASwordBlowLowersTheOrcsHPByTheMeleeDamageShown()
	{
		NewGame();
		DrawTheSword();
		OrcAt(10);
		ArmMoveAux aux = Object.FindObjectOfType<ArmMoveAux>();
		float hp = orc.nMEInstance.hP;
		game.Run("hold mouse 0");
		game.Frames(5);
		game.Run("release mouse 0");
		aux.StartDoingSwing();
		// the swing ends at the blow (an orc in the air, knocked back, falls onto the blade again)
		float dealt = 0;
		for (int i = 0; i < 5 && dealt == 0; i++)
		{
			game.Frames(1);
			dealt = hp - orc.nMEInstance.hP;
		}
		aux.StopDoingSwing();
		Assert.True(dealt > 0, "no damage" + State());
		// the blow's damage jumps from the orc; an orc that hadn't noticed the player takes it times the sneak attack's multiplier
		string screen = game.Screen();
		float shown = dealt / (screen.Contains("SNEAK ATTACK") ? Object.FindObjectOfType<CharacterData>().GetStealthHitMulti() : 1);
		Assert.True(screen.Contains(shown.ToString("#.0")), dealt + State());
	}

	// Each wand kind of the database (rangedDmgTyp 0 to 5: straight shot, kinetic blast, charged shot, fireball, lightning,
	// icicles) fired at the orc in front of the player hurts it and costs mana.
	[Fact]
	public void EachWandHurtsTheOrcAndCostsManaButNotWithoutMana()
	{
		NewGame();
		float full = orc.nMEInstance.hP;
		foreach (Item wand in items.wandsPremadet1)
		{
			Equip(wand);
			if (ArmMove.sheathed != -2)
			{
				game.Run("key f");
				game.Frames(60);
			}
			OrcAt(10);
			orc.nMEInstance.hP = full;
			float mana = hero.mP;
			game.Run("hold mouse 0");
			game.Frames(5);
			game.Run("release mouse 0");
			game.Frames(80);
			Assert.True(hero.mP < mana, wand.name + " cost no mana" + State());
			Assert.True(orc.nMEInstance.hP < full, wand.name + " did no harm" + State());
		}
		Assert.Equal(6, items.wandsPremadet1.Select(wand => wand.damageType).Distinct().Count());
		Assert.DoesNotContain("Exception", log.ToString());
		hero.mP = 0;
		game.Run("hold mouse 0");
		game.Frames(5);
		game.Run("release mouse 0");
		Assert.Contains("NOT ENOUGH MANA.", game.Screen());
		Assert.Equal(0, hero.mP);
	}

	// The wand of icicles fired at the orc 45 ahead, with a second orc 25 ahead and 5.5 to the right, spreads its icicles (10, up
	// to 10 degrees apart): each carries the shot's damage over the icicles, and those whose rays meet the second orc hurt it as
	// they leave, not the orc aimed at. Up to six shots, until one meets it.
	[Fact]
	public void EachIcicleOfTheIcicleWandHurtsTheOrcItMeetsByItsShare()
	{
		NewGame();
		Vector3 beside = player.position + player.forward * 25 + player.right * 5.5f;
		var other = new WorldNMEMarker { enemyType = orc.enemyType, typeIndex = 0, position = beside, eulerAngles = orc.eulerAngles, mageType = -1 };
		Object.FindObjectOfType<EnemyFunctions>().CreateAndSpawn(other);
		Equip(items.wandsPremadet1.First(wand => wand.damageType == 5));
		if (ArmMove.sheathed != -2)
		{
			game.Run("key f");
			game.Frames(60);
		}
		CharacterData characterData = Object.FindObjectOfType<CharacterData>();
		float dealt = 0;
		for (int shot = 0; shot < 6 && dealt == 0; shot++)
		{
			other.nMEInstance.transform.position = beside;
			OrcAt(45);
			float hP = other.nMEInstance.hP;
			game.Run("hold mouse 0");
			ProjectilePayload[] icicles = { };
			for (int i = 0; i < 20 && icicles.Length == 0; i++, game.Frames(1)) // they fly off in the frame after the shot
			{
				icicles = Object.FindObjectsOfType<ProjectilePayload>().Where(icicle => icicle.magicShooter != null).ToArray();
			}
			if (icicles.Length > 0)
			{
				dealt = hP - other.nMEInstance.hP;
				float share = icicles[0].dmgData.dmg[0];
				Assert.True(share * characterData.GetIcicleAmount() >= characterData.GetRangedDmgMin(), "share " + share + State());
			}
			game.Run("release mouse 0");
			game.Frames(60);
		}
		Assert.True(dealt > 0, "the orc beside took nothing" + State());
	}

	// The sack smack (space) strikes the orc in front of the player, as hard as the skill (tree 0, skill 7) and the bag's load make it.
	[Fact]
	public void TheSackSmackHurtsTheOrcInFront()
	{
		NewGame();
		hero.skills[0].y[7] = 1;
		Assert.True(inventory.AddItemAuto(items.meleeWeaponsPremadet1[0])); // a bag with something in it
		OrcAt(10);
		float hp = orc.nMEInstance.hP;
		game.Run("key space");
		game.Frames(90);
		Assert.True(orc.nMEInstance.hP < hp, "no harm" + State());
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The sack smack (space) that meets an enemy in the frame it comes in from its marker (before its sprite's Start) throws
	// nothing, and attacks and smacks go on after it (the first one's end clears noAttack; the next smack hurts).
	[Fact]
	public void ASackSmackAtAnEnemyJustComeInFromItsMarkerThrowsNothingAndSmackingGoesOn()
	{
		NewGame();
		hero.skills[0].y[7] = 1;
		Assert.True(inventory.AddItemAuto(items.meleeWeaponsPremadet1[0])); // a bag with something in it
		OrcAt(60); // out of the way
		var marker = new WorldNMEMarker { enemyType = orc.enemyType, position = player.position + player.forward * 10,
			eulerAngles = Quaternion.LookRotation(-player.forward).eulerAngles, mageType = -1 };
		game.Run("key space");
		game.Frames(20);
		// it comes in within a frame, after the updates, as the floor's markers do (not between frames, where its Start would run first)
		inventory.StartCoroutine(ComeIn(marker));
		game.Frames(60);
		Assert.NotNull(marker.nMEInstance);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.False(GlobalGameControls.noAttack);
		game.Frames(200); // the smack's cooldown (5 s)
		float hp = marker.nMEInstance.hP;
		game.Run("key space");
		game.Frames(60);
		Assert.True(marker.nMEInstance.hP < hp, "no harm" + State());
		Assert.DoesNotContain("Exception", log.ToString());
	}

	static System.Collections.IEnumerator ComeIn(WorldNMEMarker marker)
	{
		yield return null;
		Object.FindObjectOfType<EnemyFunctions>().CreateAndSpawn(marker);
	}

	// Holding Block with the sword drawn parries the orc's blows: the orc is turned and the player isn't hurt.
	[Fact]
	public void AParryTurnsTheOrcsBlow()
	{
		NewGame();
		DrawTheSword();
		EnemyGeneralBehaviour enemy = orc.nMEInstance.gameObject.GetComponent<EnemyGeneralBehaviour>();
		float hp = hero.hP;
		game.Run("hold mouse 1");
		bool parried = false;
		for (int i = 0; i < 600 && !parried; i++)
		{
			game.Frames(1);
			parried = enemy.takingSimpleParry;
		}
		game.Run("release mouse 1");
		Assert.True(parried, "never parried" + State());
		Assert.Equal(hp, hero.hP);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The database's archer (13, a shooter) shoots at the player and its shots hurt him; holding Block with the sword drawn
	// and the skill of deflecting (tree 0, skill 5), he turns them away unhurt.
	[Fact]
	public void AParryWithTheSkillTurnsAwayTheArchersShots()
	{
		NewGame(60, 13);
		float hp = hero.hP;
		for (int i = 0; i < 20 && hero.hP == hp; i++)
		{
			game.Frames(25);
		}
		Assert.True(hero.hP < hp, "not shot" + State());
		hero.skills[0].y[5] = 1;
		DrawTheSword();
		game.Run("hold mouse 1");
		hp = hero.hP;
		NMEProjectilePayload turned = null;
		for (int i = 0; i < 300 && turned == null; i++)
		{
			game.Frames(1);
			turned = Object.FindObjectsOfType<NMEProjectilePayload>().FirstOrDefault(shot => shot.detour);
		}
		Assert.NotNull(turned);
		Assert.True(Vector3.Dot(turned.rigidbody.velocity, turned.transform.position - player.position) > 0);
		game.Frames(30);
		game.Run("release mouse 1");
		Assert.Equal(hp, hero.hP);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
