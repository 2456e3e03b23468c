using Xunit;

// J2: fields — plant a crop, let it grow, harvest it into the silo.
public class FieldTests : GameTest
{
	const string Items = "UI Root/UICMField/panel/ui_context_menu_items/";

	[Fact]
	public void PlantRipenAndHarvestIntoTheSilo()
	{
		int seeds = Count("7001");
		int xp = LevelHandler.get.Experience;

		Click("Field_0");
		Drag(Find(Items + "ITEM_[7001]"), Find("Field_0"));
		Assert.Equal(seeds - 1, Count("7001"));
		Assert.True(Until(() => Farm.Find("Field_0").inventory.Count == 1));

		// The timer panel stays open while the crop ripens; it then drops its speed-up.
		Click("Field_0");
		Assert.True(Find("UI Root/UIInventoryProgressBar/ui_speedup_button").activeSelf);
		Assert.True(Until(() => !UIInventoryProgressBar.get.ui_speedup_button.activeSelf, 7f));

		Click("Field_0");
		Drag(Find(Items + "ITEM_[7130]"), Find("Field_0"));
		Assert.True(Until(() => LevelHandler.get.Experience > xp));
		Assert.Equal(seeds + 1, Count("7001"));
		Assert.Empty(Farm.Find("Field_0").inventory);
		Frames(0.1f);
		Assert.Equal(0, Find("Field_0/building_object_inventory_parent").transform.childCount);
		NoErrors();
	}

	[Fact]
	public void PlantingWithNoSeedsOffersToBuyThem()
	{
		RemoveAll("7001");

		Click("Field_0");
		Drag(Find(Items + "ITEM_[7001]"), Find("Field_0"));
		Assert.True(UINotEnoughInventory.get.visible);
		Assert.False(Find("Field_0").GetComponent<BuildingTypeField>().HasAddInventory);
		Assert.Empty(Farm.Find("Field_0").inventory);
	}
}
