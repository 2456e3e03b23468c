using Xunit;

// J3: animals — feed an animal in its paddock, speed it up, collect its product into the barn.
public class AnimalTests : GameTest
{
	const string Items = "UI Root/UICMAnimalPaddock/panel/ui_context_menu_items/";

	[Fact]
	public void FeedSpeedUpAndCollectIntoTheBarn()
	{
		int feed = Count("7026"), eggs = Count("7061"), rubies = ResourceHandler.get.Ruby;
		int xp = LevelHandler.get.Experience;

		Click("ChickenPaddock1");
		Drag(Find(Items + "ITEM_[7026]"), Find("Chicken_0"));
		Assert.Equal(feed - 1, Count("7026"));
		Assert.True(Until(() => Farm.Find("Chicken_0").inventory.Count == 1));

		// The speed-up takes two taps; the second spends the rubies and the egg is ready.
		Click("Chicken_0");
		Click("UI Root/UIInventoryProgressBar/ui_speedup_button");
		Click("UI Root/UIInventoryProgressBar/ui_speedup_button");
		Assert.True(ResourceHandler.get.Ruby < rubies);
		Assert.True(Find("Chicken_0").GetComponent<BuildingTypeAnimal>().inventoryCompleted);

		Drag(Find(Items + "ITEM_[7061]"), Find("Chicken_0"));
		Assert.Equal(eggs + 1, Count("7061"));
		Assert.True(Until(() => LevelHandler.get.Experience > xp));
		Assert.True(Until(() => Farm.Find("Chicken_0").inventory.Count == 0));
		NoErrors();
	}

	[Fact]
	public void FeedingWithNoFeedOffersToBuyIt()
	{
		RemoveAll("7026");

		Click("ChickenPaddock1");
		Drag(Find(Items + "ITEM_[7026]"), Find("Chicken_0"));
		Assert.True(UINotEnoughInventory.get.visible);
		Assert.False(Find("Chicken_0").GetComponent<BuildingTypeAnimal>().HasAddInventory);
		Assert.Empty(Farm.Find("Chicken_0").inventory);
	}
}
