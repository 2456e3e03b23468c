/*
 * Checks building placement on the cell grid by dragging store items and map objects to world
 * points. World turns a cell into the world point that a drag aims at, At asks CellHandler which
 * building covers a cell, and BuyField opens the store and drags the field item 2001 onto a cell.
 * The tests buy, refuse a taken cell, move, mirror, store and re-place buildings, each time
 * comparing the client's map and resources with the server farm's saved map objects, gold and
 * stored decor.
 */
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// J6: placing buildings — buy from the store, move, store and re-place a decoration.
public class PlacementTests : GameTest
{
	// Drags aim at world points once the camera rests.
	public PlacementTests() { CameraAtRest(); }

	static Vector3 World(int x, int y) { return CellHandler.get.CellVectorToWorldPosition(new CellVector(x, y)); }

	static BuildingType At(int x, int y) { return CellHandler.get.GetBuildingAtPosition(new CellVector(x, y)); }

	void BuyField(int x, int y)
	{
		Click("ui_store_button_open");
		Drag(Find("ui_store_item_2001"), World(x, y));
	}

	[Fact]
	public void AFieldDraggedFromTheStoreIsBoughtAndPlaced()
	{
		int gold = ResourceHandler.get.Gold;

		BuyField(20, 20);

		// A field costs 10 gold.
		Assert.Equal(gold - 10, ResourceHandler.get.Gold);
		// A field dropped at (20, 20) also covers (21, 21), while the server saves only its origin
		// cell, 20, 20.
		BuildingType field = At(21, 21);
		Assert.True(field is BuildingTypeField);
		Assert.Same(field, BuildingHandler.get.BuildingsOnMap[field.data.UID]);
		Assert.True(Until(() => Farm.Find(field.data.UID) != null));
		MapObject saved = Farm.Find(field.data.UID);
		Assert.Equal("2001", saved.id);
		Assert.Equal(20, saved.x);
		Assert.Equal(20, saved.y);
		Assert.Equal(gold - 10, Farm.gold);
		NoErrors();
	}

	[Fact]
	public void ADropOnATakenCellIsRefused()
	{
		int gold = ResourceHandler.get.Gold;
		int buildings = BuildingHandler.get.BuildingsOnMap.Count;
		int saved = Farm.map.Count;
		BuildingType field0 = At(10, 20);

		// Field_0 already stands at (10, 20), so this drop must change nothing: gold, building
		// count, saved map and the single field on that cell all stay.
		BuyField(10, 20);
		// A few frames pass before the checks, so a request sent by the drop would have time to
		// show.
		Frames(0.3f);

		Assert.Equal(gold, ResourceHandler.get.Gold);
		Assert.Equal(buildings, BuildingHandler.get.BuildingsOnMap.Count);
		Assert.Equal(saved, Farm.map.Count);
		Assert.Same(field0, At(10, 20));
		Assert.Equal(1, Object.FindObjectsOfType<BuildingTypeField>().Count(b => b.data.ID == "2001" && b.GetCellPosition.x == 10 && b.GetCellPosition.y == 20));
		NoErrors();
	}

	[Fact]
	public void AMovedBuildingFreesItsOldCellsAndTakesTheNewOnes()
	{
		BuildingType field0 = At(10, 20);

		Drag(Find("Field_0"), World(20, 10));

		// Both the origin and the far corner of the old footprint are freed, and the same two
		// cells at the new place point to the field.
		Assert.Null(At(10, 20));
		Assert.Null(At(11, 21));
		Assert.Same(field0, At(20, 10));
		Assert.Same(field0, At(21, 11));
		Assert.True(Until(() => Farm.Find("Field_0").x == 20));
		Assert.Equal(10, Farm.Find("Field_0").y);
		NoErrors();
	}

	[Fact]
	public void ALiftedDecorationMirrorsAndMirrorsBack()
	{
		Drag(Find("Bench_0"), World(20, 28));
		// The lifted bench covers (20, 28) and (20, 29); mirroring turns its extent to (21, 28),
		// and a second mirror turns it back.
		Click("ui_cm_decor_invert_button");
		Assert.Equal("Bench_0", At(21, 28).data.UID);
		Assert.Null(At(20, 29));

		Click("ui_cm_decor_invert_button");
		Assert.Equal("Bench_0", At(20, 29).data.UID);
		Assert.Null(At(21, 28));
		NoErrors();
	}

	[Fact]
	public void AStoredDecorationIsPlacedAgainForFree()
	{
		int gold = ResourceHandler.get.Gold;
		int rubies = ResourceHandler.get.Ruby;

		// Lifting the bench opens its menu; its store button sends it to the store.
		Drag(Find("Bench_0"), World(20, 28));
		Click("ui_cm_decor_store_button");
		Assert.Null(At(20, 28));
		Assert.False(BuildingHandler.get.BuildingsOnMap.ContainsKey("Bench_0"));
		// A stored decoration is counted by its type id on the client and kept in storedDecor on
		// the server.
		Assert.Equal(1, BuildingHandler.get.data.DeletedDecorBuildingCountByID("6001"));
		Assert.True(Until(() => Farm.Find("Bench_0") == null && Farm.storedDecor.Count == 1));

		Click("ui_store_button_open");
		// The store shows a stored bench as free, with the number in storage.
		Assert.Equal("Free (1 stored)", Label("ui_store_item_6001/ui_store_item_price_label"));
		Drag(Find("ui_store_item_6001"), World(22, 22));

		Assert.True(At(22, 22) is BuildingTypeDecor);
		// The bench placed from storage keeps its uid, Bench_0.
		Assert.Equal("Bench_0", At(22, 23).data.UID);
		Assert.Equal(0, BuildingHandler.get.data.DeletedDecorBuildingCountByID("6001"));
		Assert.True(Until(() => Farm.Find("Bench_0") != null));
		Assert.Equal(22, Farm.Find("Bench_0").x);
		Assert.Empty(Farm.storedDecor);
		Assert.Equal(gold, ResourceHandler.get.Gold);
		Assert.Equal(rubies, ResourceHandler.get.Ruby);
		Assert.Equal(gold, Farm.gold);
		NoErrors();
	}

	[Fact]
	public void ALevelsGiftDecorPlacedFromTheStoreIsTheGiftOnTheServer()
	{
		// A stored barrel, and a farm three experience points short of level 4, whose gift is a bench.
		Farm.storedDecor.Add(new StoredDecor { id = "6002", uid = "Barrel_0" });
		Farm.level = 3;
		Farm.xp = 5;
		Restart();
		Click("Bush_0");
		// Using item 7201 on Bush_0 clears it, and its experience lifts the farm to level 4.
		Drag(Find("UI Root/UICMObstacle/panel/ui_context_menu_items/ITEM_[7201]"), Find("Bush_0"));
		Assert.True(Until(() => LevelHandler.get.Level == 4 && Farm.level == 4));

		Click("ui_store_button_open");
		Drag(Find("ui_store_item_6001"), World(22, 22));
		string uid = At(22, 22).data.UID;
		Assert.True(Until(() => Farm.Find(uid) != null));
		Assert.Equal("6001", Farm.Find(uid).id);
		Assert.Equal("6002", Farm.storedDecor.Single().id);
		NoErrors();
	}
}
