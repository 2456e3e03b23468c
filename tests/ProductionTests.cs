/*
 * Works production buildings and the apple tree through their context menus. Menu is the path
 * prefix of the production menu, Bakery finds Bakery_0's component, and BakeryHolds writes a good
 * into the server's bakery, timed from the server clock, for a later Restart to load. The tests
 * queue bread and collect it, check which ready good a tap takes, move the bakery while a good
 * bounces, keep the tutorial blink after the menu is rebuilt, buy slots, refuse missing
 * ingredients, page the recipes, finish a bought building with a speed-up and pick apples. After
 * each step the client's counts are compared with the server farm's items, slots or state.
 */
using GameServerStandIn;
using UnityEngine;
using Xunit;

// J4: production buildings and trees (issue 9): queue and collect, buy a slot, construction, the tree menu.
public class ProductionTests : GameTest
{
	const string Menu = "UI Root/UICMProductionBuilding/";

	static BuildingTypeProductionBuilding Bakery { get { return Find("Bakery_0").GetComponent<BuildingTypeProductionBuilding>(); } }

	[Fact]
	public void ProduceOneItemAndCollectIt()
	{
		BuildingTypeProductionBuilding bakery = Bakery;
		Click(bakery.gameObject);
		// Dragging bread (7101) onto the bakery queues it and takes its wheat from stock at once,
		// leaving 3.
		Drag(Find(Menu + "uiCMInventoriesParent/ITEM_[7101]"), bakery.gameObject);

		Assert.Equal(3, Count("7001"));
		Assert.Single(bakery.inventoriesInProduction);
		// A ready good stays in inventoryInReady until a tap collects it.
		Assert.True(Until(() => bakery.inventoryInReady.Count == 1, 6f), "the bread was not made");

		Click(bakery.gameObject);
		Assert.Equal(1, Count("7101"));
		Assert.Empty(bakery.inventoryInReady);
		// The bread gives 3 experience, and the server then holds one bread.
		Assert.True(Until(() => LevelHandler.get.Experience == 3), "no experience for the bread");
		Assert.Equal(1, Farm.Item("7101"));
		Assert.Equal(3, Farm.Item("7001"));
		NoErrors();
	}

	// A good in the bakery on the server, four seconds long, that ends secondsAgo before now (negative: after).
	static void BakeryHolds(string id, string uid, int secondsAgo)
	{
		long now = GameServer.NowMs();
		// For example, secondsAgo 20 gives a start 24 seconds ago and an end 20 seconds ago; -4
		// starts now and ends four seconds from now.
		Farm.Find("Bakery_0").inventory.Add(new Good { id = id, uid = uid, timeStart = now - 1000L * (secondsAgo + 4), timeEnd = now - 1000L * secondsAgo });
	}

	[Fact]
	public void ATapTakesTheGoodThatIsShownFirst()
	{
		// Popcorn and a soy bun ready, and bread that the client finishes four seconds after the load.
		BakeryHolds("7105", "Popcorn_1", 20);
		// The popcorn finished first and the soy bun later.
		BakeryHolds("7106", "SoyBun_1", 10);
		BakeryHolds("7101", "Bread_1", -4);
		Restart();
		BuildingTypeProductionBuilding bakery = Bakery;
		Click(bakery.gameObject);
		// The first tap takes the popcorn, the oldest ready good, while the bread still bakes.
		Assert.Equal(1, Count("7105"));
		Assert.True(Until(() => bakery.inventoryInReady.Count == 2, 8f), "the bread was not made");

		// The soy bun heads the stack now, so the tap takes it and leaves the bread.
		Click(bakery.gameObject);
		Assert.Equal(1, Count("7106"));
		Assert.Equal(0, Count("7101"));
		Assert.Equal("Bread_1", Assert.Single(bakery.inventoryInReady).Key);
		NoErrors();
	}

	[Fact]
	public void TheBakeryMovedWhileItsGoodRestsUpThereThrowsNothing()
	{
		BakeryHolds("7105", "Popcorn_1", 20);
		Restart();
		CameraAtRest();
		BuildingTypeProductionBuilding bakery = Bakery;
		// The first ready good's world height is sampled at rest; the bounce lifts it by more than
		// 29 units.
		Transform good = bakery.inventoryInReadyObjects[0].transform;
		float rest = good.position.y;
		// The good bounces up after a few seconds and rests up there before it comes down.
		Assert.True(Until(() => good.position.y > rest + 29f, 8f), "the good did not bounce");

		// Dropped on a field, the bakery goes back to its place.
		Drag(bakery.gameObject, Find("Field_0"));
		// These frames let the bounce and the bakery's return play out, so any exception thrown
		// meanwhile shows in NoErrors.
		Frames(6.5f);
		NoErrors();
	}

	[Fact]
	public void TheTutorialsItemBlinksAgainWhenTheMenuIsBuiltAgain()
	{
		// The first three steps done and a feed grinder on the map: the next step blinks the chicken feed.
		TutorialHandler.get.SkipTutorialToServerID("4");
		// The server map gets a feed grinder with two slots at cell (20, 4), which Restart loads.
		Farm.map.Add(new MapObject { id = "1002", uid = "Feed Grinder_0", x = 20, y = 4, slots = 2 });
		Restart();
		Assert.True(Until(() => TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.ID == "4"), "the step did not start");

		Click("Feed Grinder_0");
		Frames(0.3f);
		// A blink is read as a localScale x above 1.01 after 0.3 seconds; the second tap rebuilds
		// the menu, and the blink must return.
		Assert.True(Find(Menu + "uiCMInventoriesParent/ITEM_[7026]").transform.localScale.x > 1.01f, "the item does not blink");
		Click("Feed Grinder_0");
		Frames(0.3f);
		Assert.True(Find(Menu + "uiCMInventoriesParent/ITEM_[7026]").transform.localScale.x > 1.01f, "the rebuilt item does not blink");
		NoErrors();
	}

	[Fact]
	public void BuyingASlotChargesThreeRubiesASlotAndAddsOne()
	{
		Click("Bakery_0");
		// With two slots, the add-slot button sits in the third drop slot; its price is three
		// rubies per slot already held, 3 × 2 = 6, then 3 × 3 = 9.
		GameObject addSlot = Find(Menu + "uiCMDropSlotsObjects_2/cm_slot_CMAddSlot");
		Assert.Equal("6", Label(Menu + "uiCMDropSlotsObjects_2/cm_slot_CMAddSlot/cm_slot_CMAddSlot_PriceLabel"));

		// Rubies still read 25 after the first tap; the second pays the 6, down to 19.
		Click(addSlot);
		Assert.Equal(25, ResourceHandler.get.Ruby);

		Click(addSlot);
		Frames(0.2f);
		Assert.Equal(19, ResourceHandler.get.Ruby);
		Assert.Equal(3, Bakery.data.SlotsCount);
		Assert.Equal("9", Label(Menu + "uiCMDropSlotsObjects_3/cm_slot_CMAddSlot/cm_slot_CMAddSlot_PriceLabel"));
		Assert.Equal(19, Farm.rubies);
		Assert.Equal(3, Farm.Find("Bakery_0").slots);
		NoErrors();
	}

	[Fact]
	public void AfterARestartAtTheLastSlotTheMenuClosesForTheNext()
	{
		// Seven slots are set on the server; after Restart, a tap on the field must show the field
		// menu and close the production menu.
		Farm.Find("Bakery_0").slots = 7;
		Restart();
		Click("Bakery_0");
		Click("Field_0");

		Assert.True(UICMField.get.visible);
		Assert.False(UICMProductionBuilding.get.visible);
		NoErrors();
	}

	[Fact]
	public void MissingIngredientsOfferThemAndQueueNothing()
	{
		BuildingTypeProductionBuilding bakery = Bakery;
		Click(bakery.gameObject);
		// Recipe 7102 needs an egg the farm lacks, so the window names it, the four of 7003 stay,
		// and nothing is queued on client or server.
		Drag(Find(Menu + "uiCMInventoriesParent/ITEM_[7102]"), bakery.gameObject);

		Assert.True(UINotEnoughInventory.get.visible);
		Assert.Equal("Egg x1", Label("UI Root/UINotEnoughInventory/panel/ui_not_enough_inventory_item_0"));
		Assert.Equal(4, Count("7003"));
		Assert.Empty(bakery.inventoriesInProduction);
		Assert.Empty(Farm.Find("Bakery_0").inventory);
		NoErrors();
	}

	[Fact]
	public void SecondRecipePageHoldsTheSixthRecipe()
	{
		Click("Bakery_0");
		// The big page button turns to page 2, where the sixth recipe, 7106, is the only child.
		Click(Menu + "uiCMPageBigChangeButtonObject");

		Assert.Equal(2, UICMProductionBuilding.get.currentPage);
		Assert.Equal(1, Find(Menu + "uiCMInventoriesParent").transform.childCount);
		Find(Menu + "uiCMInventoriesParent/ITEM_[7106]");
		NoErrors();
	}

	[Fact]
	public void ABoughtBuildingIsBuiltAndClaimedForExperience()
	{
		Click("UI Root/UIStore/ui_store_button_open");
		// Store item 1002 is dropped at world point (0, 0, -5) and starts out in progress.
		Drag(Find("UI Root/UIStore/panel/ui_store_items/ui_store_item_1002"), new Vector3(0f, 0f, -5f));
		BuildingTypeProductionBuilding grinder = Find("Feed Grinder_0").GetComponent<BuildingTypeProductionBuilding>();
		Assert.Equal(TypesData.STATE_IN_PROGRESS, grinder.Building_State);

		Click(grinder.gameObject);
		Assert.True(UIBuildingProgressBar.get.visible);
		Click("UI Root/UIBuildingProgressBar/speedUpButton");
		Click("UI Root/UIBuildingProgressBar/speedUpButton");
		// Two speed-up taps finish the construction; a tap on the ready building then claims it,
		// and its experience lifts the level to 2 with 4 left over.
		Assert.True(Until(() => grinder.Building_State == TypesData.STATE_READY), "the speed-up did not finish it");

		Click(grinder.gameObject);
		Assert.True(Until(() => grinder.Building_State == TypesData.STATE_BUILT), "the finished building was not claimed");
		Assert.True(Until(() => LevelHandler.get.Level == 2 && LevelHandler.get.Experience == 4), "no experience for the building");
		Assert.Equal(GameServer.STATE_BUILT, Farm.Find("Feed Grinder_0").state);
		NoErrors();
	}

	[Fact]
	public void TheTreeMenuPicksTheFruitAndTheTreeGrowsTheNext()
	{
		GameObject tree = Find("Apple Tree_0");
		Click(tree);
		// Dragging 7133 onto the tree picks its fruit: one apple (7011) in stock, the tree growing
		// again and its menu closed.
		Drag(Find("UI Root/UICMProductionTree/uiCMInventoriesParent/ITEM_[7133]"), tree);

		Assert.Equal(1, Count("7011"));
		Assert.Equal(TypesData.STATE_IN_PROGRESS, tree.GetComponent<BuildingTypeProductionTree>().buildingState);
		Assert.False(UICMProductionTree.get.visible);
		Assert.Equal(1, Farm.Item("7011"));
		NoErrors();
	}
}
