// Items: picking up, the bag, equipping against the requirements, potions, the hotbar and splitting a stack, with the
// content database's items, on a character made through the new game's typed input.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
	GameHost game;
	StringWriter log;
	Inventory inventory;
	CharacterData characterData;
	ItemArrays items;

	int logStart;

	// A new character "Hero" made and started as a user types it, in-game controls on.
	void NewGame()
	{
		game = Start.Game(out log);
		foreach (string line in new[] { "wait 120", "key Space", "wait 60", "click buttonNewGame", "wait 60", "click textAreaCollider",
			"type Hero", "wait 5", "click buttonStart", "wait 100", "key Space", "wait 60" })
		{
			game.Run(line);
		}
		GameObject globalFunctions = GameObject.Find("GlobalFunctions");
		inventory = globalFunctions.GetComponent<Inventory>();
		characterData = globalFunctions.GetComponent<CharacterData>();
		items = Object.FindObjectOfType<ItemArrays>();
		// the racial skill is drawn at random; one (Sasquatch's second) makes potions heal more, so a fixed one is taken
		characterData.activeCharacter.racialSkillIndex = 2;
		GlobalGameControls.inGameControls = true;
		logStart = log.ToString().Length;
	}

	// A new character "Hero" onto the first floor that the game generates, as NewGame's fields give it.
	void NewGameOnTheFirstFloor()
	{
		game = Start.ToMainMenu(Start.NewDataDir(), out log);
		Start.IntoFirstFloor(game);
		inventory = Object.FindObjectOfType<Inventory>();
		characterData = Object.FindObjectOfType<CharacterData>();
		items = Object.FindObjectOfType<ItemArrays>();
		logStart = log.ToString().Length;
	}

	// Turns the view onto the point with typed mouse moves (a move of 1 turns it 1.5 degrees).
	void LookAt(Vector3 point)
	{
		for (int i = 0; i < 3; i++)
		{
			Transform camera = Camera.main.transform;
			Vector3 to = point - camera.position;
			float yaw = Mathf.DeltaAngle(camera.eulerAngles.y, System.MathF.Atan2(to.x, to.z) * 180 / System.MathF.PI);
			float pitch = (System.MathF.Atan2(to.y, new Vector2(to.x, to.z).magnitude) - System.MathF.Asin(camera.forward.y)) * 180 / System.MathF.PI;
			game.Run("look " + yaw / 1.5f + " " + pitch / 1.5f);
		}
		game.Frames(1);
	}

	// A step back in the cell, then a look down until the start chest's lid is what the player looks at.
	void LookAtTheStartChestsLid()
	{
		game.Run("hold s");
		game.Frames(20);
		game.Run("release s");
		for (int i = 0; i < 40 && InteractionRaycast.hitObject?.name != "lid"; i++)
		{
			game.Run("look 0 -3");
		}
	}

	// Nothing thrown since the new game had started (the first floor's making is another job's).
	void NoExceptions()
	{
		string logged = log.ToString().Substring(logStart);
		Assert.False(logged.Contains("Exception"), logged);
	}

	ItemInstance[] Bag() => items.inventoryItems.Cast<ItemInstance>().ToArray();

	int Add(Item item)
	{
		Assert.True(inventory.AddItemAuto(item));
		game.Frames(2);
		return Bag().Last().iD;
	}

	void Use(int iD)
	{
		inventory.StartCoroutine(inventory.UseInventoryItem(iD));
		game.Frames(3);
	}

	[Fact]
	public void LookingAtAnItemAndInteractingPutsItInTheBagAndTakesItOffTheFloor()
	{
		NewGame();
		WorldFunctions.activeFloor ??= new Floor { number = 1, worldItems = new UnityScript.Lang.Array() };
		ItemFunctions itemFunctions = inventory.GetComponent<ItemFunctions>();
		int iD = itemFunctions.Create(items.equipmentPremadet1[0]);
		GameObject lying = itemFunctions.Spawn(Camera.main.transform.position + Camera.main.transform.forward * 2, iD);
		lying.rigidbody.isKinematic = true;
		game.Frames(3);
		Assert.Contains("Helmet\nArmor +2", game.Screen());
		game.Run("key Interact");
		game.Frames(2);
		Assert.DoesNotContain(WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>(), i => i.iD == iD);
		Assert.False(lying);
		Assert.Equal("Helmet", Assert.Single(Bag()).item.name);
		NoExceptions();
	}

	[Fact]
	public void EquippingAWeaponChangesTheSheetButOneAboveTheCharactersRequirementsIsRefused()
	{
		NewGame();
		// strength 9: above every race's start
		int tooHeavy = Add(items.meleeWeaponsPremadet3[0]);
		string bareHanded = characterData.txtMeleeDmg.text;
		Use(tooHeavy);
		Assert.Contains("REQUIREMENTS NOT MET.", game.Screen());
		Assert.Equal(0, Inventory.equipmentSlots[3]);
		Assert.Equal(bareHanded, characterData.txtMeleeDmg.text);
		inventory.RemoveItem(tooHeavy);
		int sword = Add(items.meleeWeaponsPremadet1[0]);
		Use(sword);
		Assert.Equal(sword, Inventory.equipmentSlots[3]);
		Assert.Equal(1, inventory.meleeWeaponSlotType);
		Assert.Equal(4f, characterData.activeCharacter.meleeDmgMin);
		Assert.NotEqual(bareHanded, characterData.txtMeleeDmg.text);
		NoExceptions();
	}

	[Fact]
	public void AHealthPotionHealsUpToTheMaximumAndIsUsedUp()
	{
		NewGame();
		Character hero = characterData.activeCharacter;
		int potion = Add(items.consumablesPremade[0]);
		Assert.Equal(potion, Add(items.consumablesPremade[0]));
		Assert.Equal(2, Assert.Single(Bag()).item.charges);
		hero.hP = 5;
		Use(potion);
		Assert.Equal(25f, hero.hP);
		Assert.Equal(1, Assert.Single(Bag()).item.charges);
		hero.hP = characterData.GetMaxHP() - 3;
		Use(potion);
		Assert.Equal(characterData.GetMaxHP(), hero.hP);
		Assert.Empty(Bag());
		NoExceptions();
	}

	// A hotkey pressed over a potion in the bag binds it; pressed later, it drinks it, and the HP gain's rising message
	// expires without a fault (the message lists, UnityScript Arrays, hold the nulls that a rising message pushes).
	[Fact]
	public void AHotkeyPressedOverAnItemInTheBagDrinksItLater()
	{
		NewGame();
		int potion = Add(items.consumablesPremade[0]);
		KeyboardInterface keyboard = GameObject.Find("HUD").GetComponent<KeyboardInterface>();
		keyboard.ActivateBoth();
		game.Frames(30);
		Vector3 square = inventory.hudCam.WorldToScreenPoint(GameObject.Find("square_0_0").transform.position);
		game.Run("mouse " + square.x + " " + square.y);
		game.Run("key Hotkey 1");
		Assert.Equal(potion, Inventory.hotKeys[1]);
		keyboard.DeactivateBoth();
		characterData.activeCharacter.hP = 5;
		game.Run("key Hotkey 1");
		game.Frames(2);
		Assert.Equal(25f, characterData.activeCharacter.hP);
		Assert.Empty(Bag());
		Assert.Equal(0, Inventory.hotKeys[1]);
		Assert.Contains("+20", game.Screen());
		game.Frames(110);
		Assert.DoesNotContain("+20", game.Screen());
		NoExceptions();
	}

	[Fact]
	public void ShiftClickingAStackSplitsItIntoTwoStacksThatAddUp()
	{
		NewGame();
		Item stack = items.consumablesPremade[5].Clone();
		stack.charges = 5;
		Add(stack);
		GameObject.Find("HUD").GetComponent<KeyboardInterface>().ActivateBoth();
		game.Frames(30);
		game.Run("hold left shift");
		game.Click("square_0_0");
		game.Run("release left shift");
		game.Click("square_6_4");
		Assert.Equal(new[] { (0f, 0f, 4), (6f, 4f, 1) }, Bag().Select(i => (i.position.x, i.position.y, i.item.charges)).OrderBy(s => s.x));
		Assert.All(Bag(), i => Assert.Equal("Mana Potion", i.item.name));
		NoExceptions();
	}

	// The start chest, opened in the cell by typed input (a step back, a look down at its lid, e), throws its items up: within
	// 3 s they lie still on the cell's floor within reach, and each one looked at and interacted with goes into the bag.
	[Fact]
	public void TheStartChestsItemsComeToRestInTheCellAndArePickedUpIntoTheBag()
	{
		NewGameOnTheFirstFloor();
		LookAtTheStartChestsLid();
		ItemInstance[] before = WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().ToArray();
		game.Run("key e");
		game.Frames(150);
		ItemInstance[] thrown = WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().Except(before).ToArray();
		Assert.NotEmpty(thrown);
		foreach (ItemInstance item in thrown)
		{
			Transform body = ((GameObject)item.@object).transform;
			Assert.InRange(body.rigidbody.velocity.magnitude, 0f, 0.1f);
			Assert.InRange(body.position.y, 100f, 110f);
			Assert.InRange(Vector3.Distance(body.position, Camera.main.transform.position), 0f, 200f);
		}
		// an item in front of another is picked up first
		for (int left = thrown.Length; left > 0; left--)
		{
			ItemInstance next = WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().First(i => thrown.Contains(i));
			LookAt(((GameObject)next.@object).transform.position);
			game.Run("key e");
			Assert.Equal(left - 1, WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().Count(i => thrown.Contains(i)));
		}
		Assert.Equal(thrown.Select(i => i.item.name).OrderBy(n => n), Bag().SelectMany(i => Enumerable.Repeat(i.item.name, i.item.charges)).OrderBy(n => n)); // like items stack
		NoExceptions();
	}

	// The start chest's items leave the scene with their floor when the player takes the stairs up, and lie in it once each
	// again after the stairs back down, where they are taken with e.
	[Fact]
	public void TheItemsOfAFloorLeftByTheStairsLeaveTheSceneWithItAndComeBackOnceEach()
	{
		NewGameOnTheFirstFloor();
		LookAtTheStartChestsLid();
		game.Run("key e");
		game.Frames(150);
		Transform scene = Object.FindObjectOfType<ItemFunctions>().worldItems.transform;
		foreach (bool up in new[] { true, false })
		{
			FloorTests.StepBefore(game, Object.FindObjectsOfType<UseStairs>().First(s => s.up == up).transform);
			game.Run("key e");
			game.Frames(700);
			GameObject[] lying = WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().Where(i => !i.notActuallyInWorld).Select(i => (GameObject)i.@object).ToArray();
			Assert.Equal(lying.OrderBy(o => o.name), scene.Cast<Transform>().Select(t => t.gameObject).OrderBy(o => o.name));
		}
		ItemInstance thrown = WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().First(i => i.item.name != "Silver Key");
		Assert.Single(scene.Cast<Transform>(), t => t.name == ((GameObject)thrown.@object).name);
		FloorTests.StepBefore(game, ((GameObject)thrown.@object).transform);
		game.Run("key e");
		game.Frames(2);
		Assert.Contains(Bag(), i => i.item.name == thrown.item.name);
		NoExceptions();
	}

	// An item picked up from the bag and let go where there is no bag square falls into the world, among the floor's items: it
	// comes to rest on the floor in front of the player, where it is picked up again.
	[Fact]
	public void AnItemDraggedOutOfTheBagIsDroppedIntoTheWorld()
	{
		NewGameOnTheFirstFloor();
		Add(items.equipmentPremadet1[0]);
		ItemInstance[] before = WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().ToArray();
		game.Run("key i");
		game.Frames(30);
		game.Click("square_0_0");
		game.Run("mouse 1200 80");
		game.Run("hold mouse 0");
		game.Frames(2);
		game.Run("release mouse 0");
		game.Frames(5);
		Assert.Empty(Bag());
		ItemInstance dropped = Assert.Single(WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().Except(before));
		Assert.Equal("Helmet", dropped.item.name);
		game.Run("key i");
		game.Frames(100);
		Transform body = ((GameObject)dropped.@object).transform;
		Assert.InRange(body.rigidbody.velocity.magnitude, 0f, 0.1f);
		Assert.True(Vector3.Dot(body.position - Camera.main.transform.position, Camera.main.transform.forward) > 0);
		LookAt(body.position);
		game.Run("key e");
		Assert.Equal("Helmet", Assert.Single(Bag()).item.name);
		NoExceptions();
	}

	// A melee weapon that the game generates with Melee Life Steal, a special modifier and fire or ice damage (skill tree
	// 4's hidden skills 5, 3 or 4, 0 or 1), lying on the floor and looked at, shows its pop-up with their lines and is taken
	// with e; right-clicked in the bag it is worn (tree 4 counts its skills), and it is taken off again (clicked in its slot,
	// then in the bag).
	[Fact]
	public void AnItemWithLifeStealASpecialModifierAndElementalDamageShowsItsPopUpIsTakenWornAndTakenOff()
	{
		NewGameOnTheFirstFloor();
		ItemFunctions itemFunctions = inventory.GetComponent<ItemFunctions>();
		Item Made(int iD) => WorldFunctions.activeFloor.worldItems.Cast<ItemInstance>().First(i => i.iD == iD).item;
		int iD = Enumerable.Range(0, 5000).Select(_ => itemFunctions.CreateRandomized(1, 4))
			.First(i => characterData.MeetsRequirements(Made(i)) && Made(i).modifiers.Any(m => m.attEnum == MoAtt.MeleeLifeSteal)
				&& Made(i).specialModifiers.Any(m => m.x > 0) && Made(i).fireDamageMin + Made(i).iceDamageMin > 0);
		GameObject lying = itemFunctions.Spawn(Camera.main.transform.position + Camera.main.transform.forward * 2, iD);
		lying.rigidbody.isKinematic = true;
		LookAt(lying.transform.position);
		Assert.Matches(@"Melee Life\s+Steal \+[\s\S]*(Flamewalk|Starburst) -[\s\S]*(Fiery blows|Icy swings)\s+-", game.Screen());
		game.Run("key e");
		Assert.False(lying);
		game.Run("key i");
		game.Frames(30);
		int[] hidden = characterData.activeCharacter.skills[4].y;
		ItemInstance taken = Bag().Single();
		string name = "square_" + taken.position.x + "_" + taken.position.y;
		Vector3 square = inventory.hudCam.WorldToScreenPoint(GameObject.Find(name).transform.position);
		game.Run("mouse " + square.x + " " + square.y);
		game.Run("key mouse 1");
		game.Frames(3);
		Assert.Equal(taken.iD, Inventory.equipmentSlots[3]);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { hidden[0] + hidden[1], hidden[3] + hidden[4], hidden[5] });
		game.Click("equipmentSlot_3");
		game.Click("square_0_0");
		Assert.Equal(0, Inventory.equipmentSlots[3]);
		Assert.All(hidden, count => Assert.Equal(0, count));
		NoExceptions();
	}

	// The Jellyman flask drunk turns the character into a Jellyman and unlocks that race.
	[Fact]
	public void TheJellymanFlaskTurnsTheCharacterIntoAJellymanAndUnlocksTheRace()
	{
		NewGame();
		Use(Add(items.consumablesPremade.First(i => i.name == "Jellyman Flask")));
		game.Frames(250);
		Assert.Equal(3, characterData.activeCharacter.raceIndex);
		Assert.Equal("Jellyman", characterData.activeCharacter.race.name);
		Assert.Contains("YOU HAVE UNLOCKED A NEW CHARACTER: JELLYMAN", log.ToString() + game.Screen());
		NoExceptions();
	}

	// Food of the floor's world objects, looked at and interacted with, is eaten: HP comes back over some seconds and the
	// food is marked used for the save.
	[Fact]
	public void FoodLookedAtAndInteractedWithIsEatenAndHealsOverTime()
	{
		NewGame();
		Character hero = characterData.activeCharacter;
		WorldObject bread = Object.FindObjectOfType<WorldArrays>().floorTypes[0].smallWOsUniversal.First(o => o.name == "bread");
		GameObject food = (GameObject)Object.Instantiate(bread.prefab, Camera.main.transform.position + Camera.main.transform.forward * 5, Quaternion.identity);
		WorldObjectInstance instance = new WorldObjectInstance();
		food.GetComponent<WOIHolder>().wOI = instance; // as the floor's builder gives it
		hero.hP = 10;
		game.Frames(3);
		game.Run("key Interact");
		game.Frames(2);
		Assert.False(food);
		Assert.True(instance.used);
		game.Frames(400);
		Assert.True(hero.hP > 10);
		NoExceptions();
	}
}
