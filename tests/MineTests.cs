using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// J5: the mine (issue 10): the level gate, the repair, working it with a tool and collecting the finds.
public class MineTests : GameTest
{
	static BuildingTypeMine Mine { get { return Find("Mine").GetComponent<BuildingTypeMine>(); } }

	[Fact]
	public void RepairWorkTheMineOnceAndCollect()
	{
		// The mine opens at level 2 (its data); the new farm is level 1.
		LevelHandler.get.Level = 2;
		BuildingTypeMine mine = Mine;

		Click(mine.gameObject);
		Click("UI Root/UIMine/panel/ui_mine_button_buy");
		Assert.Equal(150, ResourceHandler.get.Gold);
		Assert.Equal(BuildingTypeMine.STATE.IN_PROGRESS, mine.mineState);

		Click(mine.gameObject);
		Click("UI Root/UIBuildingProgressBar/speedUpButton");
		Click("UI Root/UIBuildingProgressBar/speedUpButton");
		Assert.True(Until(() => mine.mineState == BuildingTypeMine.STATE.GIFT), "the speed-up did not finish the repair");
		Click(mine.gameObject);
		Assert.True(Until(() => mine.mineState == BuildingTypeMine.STATE.BUILT), "the server check did not open the mine");

		// The repair's experience raises the level, as on the server, and its gifts hold pickaxes.
		Assert.True(Until(() => LevelHandler.get.Level == Farm.level));
		int pickaxes = Count("7301");
		Click(mine.gameObject);
		Drag(Find("UI Root/UICMMine/panel/ui_context_menu_items/ITEM_[7301]"), mine.gameObject);
		Assert.Equal(pickaxes - 1, Count("7301"));
		Assert.True(Until(() => mine.inventoryInReady.Count > 0), "the mine found nothing");

		string found = mine.inventoryInReady.Values.First().ID;
		int before = Count(found);
		Click(mine.gameObject);
		Assert.Equal(before + 1, Count(found));
		Assert.Equal(pickaxes - 1, Farm.Item("7301"));
		Assert.Equal(before + 1, Farm.Item(found));
		NoErrors();
	}

	[Fact]
	public void LevelGateRefusesBelowTheMinesLevel()
	{
		Click("Mine");

		Assert.Equal("Unlocks at level 2", Label("UI Root/UIPopupMessage/panel/ui_popup_message_label"));
		Assert.False(UIMine.get.visible);
		Assert.Equal(BuildingTypeMine.STATE.STILL_NOT_BUILT, Mine.mineState);
		NoErrors();
	}
}
