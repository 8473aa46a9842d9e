// Fighting: an enemy from the content database killed dies, drops its loot and gives its XP.
// An enemy of the database is spawned in front of the player on the new game's first floor (EnemyFunctions.CreateAndSpawn,
// as the floor's enemy markers do).
using System.IO;
using UnityEngine;
using Xunit;

public class CombatTests
{
	// A new game as typed, on its first floor (a plain ground only while the new game builds none), with the first orc of
	// the database (or its enemy type of the given index) spawned the given distance in front of the player, facing him.
	internal static WorldNMEMarker NewGameWithAnOrcAhead(out GameHost game, out StringWriter log, float distance = 15, int typeIndex = 0)
	{
		game = Start.Game(out log);
		foreach (string command in new[] { "wait 120", "key Space", "wait 60", "click buttonNewGame", "wait 60", "click textAreaCollider",
			"type Hero", "wait 5", "click buttonStart", "wait 100", "key Space" })
		{
			game.Run(command);
		}
		Transform player = game.Find("Player").transform;
		WorldFunctions world = Object.FindObjectOfType<WorldFunctions>();
		for (int i = 0; i < 400 && !world.floorLoaded; i++)
		{
			game.Frames(1);
		}
		if (!world.floorLoaded)
		{
			WorldFunctions.activeFloor ??= new Floor();
			WorldFunctions.activeFloor.worldItems ??= new UnityScript.Lang.Array();
			WorldFunctions.activeFloor.worldEnemies ??= new UnityScript.Lang.Array();
			GameObject ground = new GameObject("ground");
			ground.AddComponent<BoxCollider>().size = new Vector3(1000, 2, 1000);
			ground.transform.position = new Vector3(0, -1, 0);
			player.position = new Vector3(0, 10, 0);
			world.floorLoaded = true;
		}
		game.Frames(10);
		game.Run("click btnContinue");
		game.Frames(5);
		GlobalGameControls controls = Object.FindObjectOfType<GlobalGameControls>();
		controls.keyboardInterface.EnableMouseLook();
		Vector3 ahead = player.position + player.forward * distance;
		var marker = new WorldNMEMarker { enemyType = controls.enemyArrays.enemyTypesPremade[typeIndex], typeIndex = typeIndex, position = ahead,
			eulerAngles = Quaternion.LookRotation(-player.forward).eulerAngles, mageType = -1 };
		Object.FindObjectOfType<EnemyFunctions>().CreateAndSpawn(marker);
		game.Frames(5);
		return marker;
	}

	[Fact]
	public void AnEnemyKilledDiesDropsItsLootAndGivesItsXP()
	{
		WorldNMEMarker orc = NewGameWithAnOrcAhead(out GameHost game, out StringWriter log);
		CharacterData character = Object.FindObjectOfType<CharacterData>();
		EnemyGeneralBehaviour enemy = orc.nMEInstance.gameObject.GetComponent<EnemyGeneralBehaviour>();
		int items = WorldFunctions.activeFloor.worldItems.length;
		float xp = character.activeCharacter.xP;
		for (int i = 0; i < 50 && !orc.nMEInstance.dead; i++)
		{
			enemy.tookAHitThisSwing = false;
			enemy.TakeMeleeHit(new Vector3(640, 360, 10));
			game.Frames(30);
		}
		game.Frames(100);
		Assert.True(orc.dead);
		Assert.Null(orc.nMEInstance.gameObject == null ? null : orc.nMEInstance.gameObject);
		Assert.True(character.activeCharacter.xP > xp);
		Assert.True(WorldFunctions.activeFloor.worldItems.length > items);
	}

	// An orc of the database that sees the player within its range aggroes, walks up to him and its blows lower his HP.
	[Fact]
	public void AnOrcThatSeesThePlayerAggroesWalksUpAndHitsHim()
	{
		WorldNMEMarker orc = NewGameWithAnOrcAhead(out GameHost game, out StringWriter log, 60);
		Transform player = game.Find("Player").transform;
		Character hero = Object.FindObjectOfType<CharacterData>().activeCharacter;
		float hp = hero.hP;
		game.Frames(60);
		Assert.Equal(10, orc.nMEInstance.aggro);
		for (int i = 0; i < 20 && hero.hP == hp; i++)
		{
			game.Frames(30);
		}
		Assert.True(Vector3.Distance(orc.nMEInstance.transform.position, player.position) < 30);
		Assert.True(hero.hP < hp);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
