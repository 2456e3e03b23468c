/*
 * Checks the barn and silo through InventoryHandler and the barn panel: tests seed goods, click
 * buildings or panel buttons, then read labels, row order, sizes, limits and Farm's mirrored
 * values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J7: barn and silo — capacity, browsing, upgrades.
public class StorageTests : GameTest
{
	const string Panel = "UI Root/UIBarn/panel/";

	[Fact]
	public void TheBarnShowsItsGoodsHighestCountFirst()
	{
		InventoryHandler.get.data.AddInventory(Item("7061"), 5);

		Click("Barn");

		// 11 is the 6 goods the barn already held plus the 5 just added.
		Assert.Equal("Barn 11 / 50", Label(Panel + "ui_barn_title_label"));
		// Rows are sorted top to bottom, then left to right, so the check follows on-screen order
		// rather than child order.
		string[] rows = Find(Panel + "ui_barn_items").transform.Cast<Transform>()
			.OrderBy(t => -t.localPosition.y).ThenBy(t => t.localPosition.x)
			.Select(t => t.name).ToArray();
		Assert.Equal(new[] { "ui_barn_main_item_7061", "ui_barn_main_item_7026", "ui_barn_main_item_7301", "ui_barn_main_item_7201" }, rows);
		Assert.Equal("5", Label(Panel + "ui_barn_items/ui_barn_main_item_7061/ui_barn_main_item_count_label"));
		NoErrors();
	}

	[Fact]
	public void GoodsPastTheStoreMaximumAreRefused()
	{
		int silo = InventoryHandler.get.SiloSize;
		int wheat = Count("7001");
		int room = InventoryHandler.get.SiloMaxSize - silo;

		// One past the free room must be refused without changing the wheat count or the silo
		// total.
		Assert.False(InventoryHandler.get.data.AddInventory(Item("7001"), room + 1));
		Assert.Equal(wheat, Count("7001"));
		Assert.Equal(silo, InventoryHandler.get.SiloSize);

		Assert.True(InventoryHandler.get.data.AddInventory(Item("7001"), room));
		Assert.Equal(InventoryHandler.get.SiloMaxSize, InventoryHandler.get.SiloSize);
		// The barn keeps its own total.
		Assert.True(InventoryHandler.get.data.AddInventory(Item("7061"), 1));
	}

	[Fact]
	public void AnUpgradeSpendsItsGoodsAndRaisesTheMaximum()
	{
		InventoryHandler.get.data.AddInventory(Item("7401"), 1);
		// Farm's own count is set too, so both sides hold the one item the upgrade spends.
		Farm.items["7401"] = 1;

		Click("Barn");
		Click(Panel + "ui_barn_button_upgrade");

		Assert.Equal(75, InventoryHandler.get.BarnMaxSize);
		Assert.Equal(0, Count("7401"));
		Assert.Equal("Barn 6 / 75", Label(Panel + "ui_barn_title_label"));
		// Farm's copy changes later, so it is polled.
		Assert.True(Until(() => Farm.barnMax == 75));
		Assert.Equal(0, Farm.Item("7401"));
		Assert.Equal(50, InventoryHandler.get.SiloMaxSize);
		NoErrors();
	}

	[Fact]
	public void AnUpgradeWithoutItsGoodsOffersThemAndChangesNothing()
	{
		Click("Silo");
		Click(Panel + "ui_barn_button_upgrade");

		Assert.True(UINotEnoughInventory.get.visible);
		Assert.Equal("Bolt x1", Label("UI Root/UINotEnoughInventory/panel/ui_not_enough_inventory_item_0"));
		Assert.Equal(50, InventoryHandler.get.SiloMaxSize);
		// Waits so that any upgrade request would have been sent before the check that none was.
		Frames(0.2f);
		Assert.Equal(50, Farm.siloMax);
		Assert.DoesNotContain(GameServerStandIn.GameServer.Requests, r => r.command == 10090001);
	}
}
