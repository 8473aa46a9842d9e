// Crafting at a smithy, the shop, levelling, the skill book, quests, shrines and altars and the race unlocks, from a new game through the host.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

public class ProgressTests
{
	// A new character named Hero, as a player makes one from the main menu.
	static GameHost NewGame(out StringWriter log)
	{
		GameHost game = Start.Game(out log);
		foreach (string line in new[] { "wait 120", "key Space", "wait 60", "click buttonNewGame", "wait 60", "click textAreaCollider",
			"type Hero", "wait 5", "click buttonStart", "wait 100", "key Space", "wait 60" })
		{
			game.Run(line);
		}
		return game;
	}

	// The same, once its first floor is built and the story screen's Continue clicked.
	static GameHost NewGameOnItsFloor(out StringWriter log)
	{
		GameHost game = NewGame(out log);
		for (int i = 0; i < 400 && !Get<WorldFunctions>().floorLoaded; i++)
		{
			game.Frames(1);
		}
		game.Run("click btnContinue");
		game.Frames(5);
		return game;
	}

	// The floor type's shrines[index] before the player, standing for the first world object of a room of the built floor
	// (whose instance, saved with the floor, records its use), as the builder puts its world objects.
	static GameObject PlaceBeforeThePlayer(int index, out WorldObjectInstance instance)
	{
		Room room = WorldFunctions.activeFloor.rooms.First(r => r.worldObjectInstances.length > 0);
		instance = (WorldObjectInstance)room.worldObjectInstances[0];
		GameObject placed = (GameObject)Object.Instantiate(Get<WorldArrays>().floorTypes[0].shrines[index].prefab,
			Camera.main.transform.position + Camera.main.transform.forward * 6, Quaternion.identity);
		ChestBaseScript place = placed.GetComponent<ChestBaseScript>();
		(place.roomIndex, place.wOIIndex) = (room.arrayIndex, 0);
		return placed;
	}

	static T Get<T>() where T : Object => Object.FindObjectOfType<T>();

	static Array Bag() => (Array)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(Get<Inventory>(), "arrays"), "inventoryItems");

	static ItemInstance AddToBag(Item item)
	{
		Get<Inventory>().AddItemAuto(item);
		return (ItemInstance)Bag()[Bag().length - 1];
	}

	[Fact]
	public void CraftingALongbladeWithATypedNameGivesALongswordOfThatNameAndTakesThePart()
	{
		GameHost game = NewGame(out StringWriter log);
		new GameObject("smithy").AddComponent<SmithyInteraction>().Interact();
		game.Frames(30);
		Item blade = (Item)Get<ItemFunctions>().templateItems[11].Clone();
		blade.damageMin = 4;
		blade.damageMax = 7;
		Get<Crafting>().AddComponent(AddToBag(blade));
		foreach (string line in new[] { "click craftButtonGreen", "click craftingNameField", "type Skewer", "click promptButtonOK" })
		{
			game.Run(line);
		}
		Item made = ((ItemInstance)Assert.Single(Bag())).item;
		Assert.Equal("Skewer", made.name);
		Assert.Equal(16, made.type);
		Assert.True(made.freeCrafted);
		Assert.Equal(11, Assert.Single(made.craftingMap).type);
		Assert.Contains("ACH_CRAFTITEM_1_18", Get<Cheever>().unlocked);
		Assert.False(GlobalGameControls.textInput);
	}

	// On the second floor (a shop floor), reached by the stairs up, `e` at the shopkeeper opens the shop: an item clicked
	// in the shop is bought for its worth and put into the bag, dropped back onto the shop it is sold for its sale price
	// (an item that can't be sold stays and pays nothing), and Escape closes the shop. (The log is not checked: an item's
	// pop-up throws for some modifiers whose icons the skill database's tree 4 lacks.)
	[Fact]
	public void TheShopkeeperOpensTheShopWhereBuyingCostsTheWorthAndSellingPaysTheSalePrice()
	{
		GameHost game = NewGameOnItsFloor(out StringWriter log);
		UseStairs stairs = Object.FindObjectsOfType<UseStairs>().First(s => s.up);
		FloorTests.StepBefore(game, stairs.transform);
		game.Run("key Interact");
		game.Frames(600);
		Assert.Equal(1, WorldFunctions.activeFloor.number);
		ShopInteraction shopkeeper = Get<ShopInteraction>();
		FloorTests.StepBefore(game, shopkeeper.transform, shopkeeper.transform.position + shopkeeper.transform.forward * 40);
		game.Run("key Interact");
		game.Frames(30);
		KeyboardInterface keys = Get<KeyboardInterface>();
		Assert.True(keys.shop.activeInHierarchy);

		Inventory inventory = Get<Inventory>();
		Character hero = Get<CharacterData>().activeCharacter;
		ItemInstance offer = (ItemInstance)WorldFunctions.activeFloor.shopItems[0];
		int worth = inventory.GetWorth(offer.item);
		hero.money = worth;
		game.Click("shopSquare_" + offer.position.x + "_" + offer.position.y);
		game.Click("square_0_0");
		Assert.Equal(0, hero.money);
		ItemInstance bought = (ItemInstance)Assert.Single(Bag());
		Assert.Equal(offer.item.name, bought.item.name);
		Assert.Equal(new Vector2(0, 0), new Vector2(bought.position.x, bought.position.y));

		int price = inventory.GetSalePrice(bought.item);
		game.Click("square_0_0");
		game.Click("shopSquare_0_0");
		Assert.Equal(price, hero.money);
		Assert.Equal(0, Bag().length);

		// an item that can't be sold stays in the bag and pays nothing
		Item key = (Item)Get<ItemFunctions>().templateItems[25].Clone();
		ItemInstance kept = AddToBag(key);
		inventory.SellItem(kept.iD);
		Assert.Equal(price, hero.money);
		Assert.Equal(1, Bag().length);

		if (GlobalGameControls.hintShowingNow)
		{
			game.Run("key Escape"); // puts away the hint that the bag shows first
		}
		game.Run("key Escape");
		Assert.False(keys.shop.activeInHierarchy);
	}

	[Fact]
	public void EnoughXPRaisesTheLevelAndThePointsAndAPointSpentRaisesStrength()
	{
		GameHost game = NewGame(out StringWriter log);
		CharacterData data = Get<CharacterData>();
		Character hero = data.activeCharacter;
		int strength = hero.baseStr;
		data.AddXP(data.GetXPThreshold() - 1);
		Assert.Equal(1, hero.level);
		data.AddXP(1);
		game.Frames(200);
		Assert.Equal(2, hero.level);
		Assert.Equal(0, hero.xP);
		int points = hero.attributePoints;
		Assert.True(points > 0);
		Assert.Equal(1, hero.skillPoints);

		Get<KeyboardInterface>().ActivateBoth();
		game.Frames(30);
		foreach (string line in new[] { "click buttonStrPlus", "click buttonStrPlus", "click buttonStrMinus", "click buttonConfirm" })
		{
			game.Run(line);
		}
		Assert.Equal(strength + 1, hero.baseStr);
		Assert.Equal(points - 1, hero.attributePoints);
	}

	[Fact]
	public void LearningASkillNeedsTheLevelAndAPoint()
	{
		GameHost game = NewGame(out StringWriter log);
		CharacterData data = Get<CharacterData>();
		Character hero = data.activeCharacter;
		KeyboardInterface keys = Get<KeyboardInterface>();
		void Learn(int skill)
		{
			keys.ActivateSkillbook();
			SkillButtonHandler book = Get<SkillButtonHandler>();
			game.Frames(30);
			game.Run("click skillTreeTab0");
			book.activeSkill = skill;
			foreach (string line in new[] { "click buttonPlus", "click buttonConfirm" })
			{
				game.Run(line);
			}
			keys.DeactivateSkillbook();
		}
		int before = hero.skills[0].y[0];
		Learn(0);
		Assert.Equal(before, hero.skills[0].y[0]);

		data.AddXP(data.GetXPThreshold());
		game.Frames(200);
		int blade4 = hero.skills[0].y[3];
		Learn(3);
		Assert.Contains("CHARACTER LEVEL 3 REQUIRED", game.Screen());
		Assert.Equal(blade4, hero.skills[0].y[3]);
		Assert.Equal(1, hero.skillPoints);

		before = hero.skills[0].y[0];
		Learn(0);
		Assert.Equal(before + 1, hero.skills[0].y[0]);
		Assert.Equal(0, hero.skillPoints);
	}

	// On a first floor that holds a quest face (the inspector's quest face floor rate at 1), `e` at the face takes a quest:
	// its pop-up shows, the character's quest is set for floor 0 and the face's floor records it; its goal met (the
	// triggers that its kills send) pays a reward of XP and one of money, points, a skill or an item.
	[Fact]
	public void AQuestTakenAtTheQuestFaceOfTheFirstFloorPaysItsRewardWhenItsGoalIsMet()
	{
		GameHost game = Start.ToMainMenu(null, out StringWriter log);
		Get<GlobalGameControls>().questFaceFloorRate = 1;
		Start.IntoFirstFloor(game);
		Transform face = Get<QuestfaceWorld>().transform;
		FloorTests.StepBefore(game, face, face.position - face.forward * 30);
		game.Run("key Interact");
		game.Frames(5);
		CharacterData data = Get<CharacterData>();
		Character hero = data.activeCharacter;
		int quest = (int)hero.questIndexAndFloor.x - 1;
		Assert.True(quest >= 0);
		Assert.Equal(0, hero.questIndexAndFloor.y);
		Assert.Equal(new Vector2(quest, 2), WorldFunctions.activeFloor.questAndState);
		Quest taken = data.quests[quest];
		Assert.Contains(taken.GetText(), game.Screen());

		int level = hero.level, xp = hero.xP, money = hero.money, points = hero.attributePoints, skills = hero.skills.Sum(t => t.y.Sum());
		int bag = Bag().length;
		int steps = (int)taken.values[0] * (quest == 1 ? (int)taken.values[1] : 1);
		for (int i = 0; i < steps; i++)
		{
			data.TriggerQuest(quest);
		}
		game.Frames(10);
		Assert.Equal(Vector2.zero, hero.questIndexAndFloor);
		Assert.True(hero.level > level || hero.xP > xp);
		Assert.True(hero.money > money || hero.attributePoints > points || hero.skills.Sum(t => t.y.Sum()) > skills || Bag().length > bag);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// A shrine of type 0 (of the floor type's shrines), put in a room of the built floor as the builder puts its world objects,
	// fills the HP on Interact and leaves its used, empty self in the room's saved state.
	[Fact]
	public void AShrineOfType0FillsTheHPAndIsThenUsed()
	{
		GameHost game = NewGameOnItsFloor(out StringWriter log);
		GameObject shrine = PlaceBeforeThePlayer(0, out WorldObjectInstance instance);
		CharacterData characterData = Get<CharacterData>();
		characterData.activeCharacter.hP = 10;
		game.Frames(3);
		game.Run("key Interact");
		game.Frames(3);
		Assert.Equal(characterData.GetMaxHP(), characterData.activeCharacter.hP);
		Assert.False(shrine);
		Assert.True(instance.used);
		Assert.Equal("shrineUsed(Clone)", instance.gameObject.name);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The altar of the floor type (its shrines[3], which the builder puts in an altar room) judges an item that falls on it:
	// a tier-1 item is punished with damage, a tier-2 one rewarded with a potion, and the offered item is gone.
	[Fact]
	public void AnItemOnTheAltarIsJudgedPunishedOrRewarded()
	{
		GameHost game = NewGameOnItsFloor(out StringWriter log);
		Vector3 at = Camera.main.transform.position + Camera.main.transform.forward * 20;
		Object.Instantiate(Get<WorldArrays>().floorTypes[0].shrines[3].prefab, at, Quaternion.identity);
		game.Frames(40);
		ItemFunctions itemFunctions = Get<ItemFunctions>();
		Character hero = Get<CharacterData>().activeCharacter;
		float hp = hero.hP;
		int offered = itemFunctions.CreateRandomSingle(1);
		itemFunctions.Spawn(at + Vector3.up * 3, offered);
		game.Frames(30);
		Assert.True(hero.hP < hp, "not punished " + game.Screen());
		Assert.DoesNotContain(WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>(), i => i.iD == offered);
		offered = itemFunctions.CreateRandomSingle(2);
		int[] before = WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().Select(i => i.iD).Append(offered).ToArray();
		itemFunctions.Spawn(at + Vector3.up * 3, offered);
		game.Frames(30);
		Assert.Contains("YOU ARE REWARDED FOR YOUR DEVOTION.", game.Screen());
		ItemInstance reward = Assert.Single(WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>(), i => !before.Contains(i.iD));
		Assert.Contains("Potion", reward.item.name);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The blood altar (the floor type's shrines[13]) takes max HP for a skill and is then used; used, it takes the HP for
	// nothing; when the price kills, the Demon race is unlocked.
	[Fact]
	public void TheBloodAltarTakesMaxHPForASkillAndUnlocksTheDemonWhenItKills()
	{
		GameHost game = NewGameOnItsFloor(out StringWriter log);
		PlaceBeforeThePlayer(13, out WorldObjectInstance instance);
		Character hero = Get<CharacterData>().activeCharacter;
		float penalty = hero.hPPenalty;
		int skills = hero.skills.Sum(t => t.y.Sum());
		game.Frames(3);
		game.Run("key Interact");
		game.Frames(3);
		Assert.True(hero.hPPenalty > penalty);
		Assert.True(hero.skills.Sum(t => t.y.Sum()) > skills);
		Assert.True(instance.used);
		skills = hero.skills.Sum(t => t.y.Sum());
		hero.hP = 1;
		game.Run("key Interact");
		game.Frames(3);
		Assert.Equal(skills, hero.skills.Sum(t => t.y.Sum()));
		Assert.Contains("YOU HAVE UNLOCKED A NEW CHARACTER: DEMON", log.ToString() + game.Screen());
		Assert.DoesNotContain("Exception", log.ToString());
	}

	// The paw the boss drops (GlobalGameControls.DropSasquatchPaw, as its death calls it), used, unlocks the Sasquatch race.
	[Fact]
	public void ThePawTheBossDropsUnlocksTheSasquatch()
	{
		GameHost game = NewGameOnItsFloor(out StringWriter log);
		Get<GlobalGameControls>().DropSasquatchPaw(Camera.main.transform.position + Camera.main.transform.forward * 8);
		game.Frames(60);
		Transform paw = GameObject.Find("sasquatchPaw0(Clone)").transform;
		Camera.main.transform.LookAt(paw);
		game.Run("key Interact");
		game.Frames(3);
		Assert.Contains("YOU HAVE UNLOCKED A NEW CHARACTER: SASQUATCH", log.ToString() + game.Screen());
		Assert.Contains("ACH_UNLOCK_SASQUATCH_1_22", Get<Cheever>().unlocked);
		Assert.False(paw);
	}
}
