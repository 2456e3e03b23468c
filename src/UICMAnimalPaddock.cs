using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Context menu of a paddock. It offers the feed (the paddock's RequireID items that are not gather
/// tools) with the player's count, and, while an animal has a product waiting, the collect tool
/// (the paddock's gather items, or else the waiting products themselves). An item dragged over the
/// paddock's animals feeds them or collects from them, one animal at a time.
/// </summary>
public class UICMAnimalPaddock : UICMDragMenu
{
	[System.NonSerialized] public BuildingTypeAnimalPaddock buildingType;

	// The IDs the shown items were built for; UI_DoUpdate rebuilds when they change.
	private string uiCMShownInventoriesIDs = string.Empty;

	public static UICMAnimalPaddock get
	{
		get { return Singleton<UICMAnimalPaddock>.Instance; }
	}

	public override void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_ByType(buildingType);
		}
	}

	/// <summary>
	/// Opens the menu for this paddock; an open menu is rebuilt.
	/// </summary>
	public void UI_DoVisible_ByType(BuildingTypeAnimalPaddock _buildingType)
	{
		UI_DoInit();
		UI_DoHide();

		buildingType = _buildingType;

		UI_DoVisible_Items(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition, buildingType.Shape));
	}

	/// <summary>
	/// Rebuilds the items when the animals' needs changed (one got hungry or has a product ready,
	/// e.g. after a speed-up); otherwise only the counts are refreshed. Nothing is rebuilt while an
	/// item is being dragged.
	/// </summary>
	public override void UI_DoUpdate()
	{
		if (!visible)
		{
			return;
		}

		bool dragging = uiCMDragInventories.Values.Any(b => b != null && b.GetComponent<UICMDADAnimalPaddock>().dragging);

		if (!dragging && GetInventoriesIDs(GetInventories) != uiCMShownInventoriesIDs)
		{
			UI_DoClear();
			UI_Items_Create(GetInventories);
			UI_AnimationBlinkCheck();
			return;
		}

		foreach (GameObject uiItem in uiCMDragInventories.Values)
		{
			if (uiItem != null)
			{
				uiItem.GetComponent<UICMDADAnimalPaddock>().UI_DoUpdate();
			}
		}
	}

	/// <summary>
	/// The feed first, then the collect tool while any animal here has a product waiting.
	/// </summary>
	public override InventoryData[] GetInventories
	{
		get
		{
			InventoryData[] requireInventories = InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b != null).ToArray();

			List<InventoryData> inventories = requireInventories.Where(b => b.Type != TypesData.TYPE_INVENTORY_GATHER).ToList();

			List<BuildingTypeAnimal> animalsReady = buildingType.buildingChilds.Where(b => b != null && b.inventoryCompleted).ToList();
			if (animalsReady.Count > 0)
			{
				InventoryData[] gatherInventories = requireInventories.Where(b => b.Type == TypesData.TYPE_INVENTORY_GATHER).ToArray();
				if (gatherInventories.Length == 0)
				{
					gatherInventories = animalsReady.Select(b => b.data.CreateID).Distinct().Select(b => InventoryHandler.get.data.GetInventoryDataByID(b)).Where(b => b != null).ToArray();
				}
				inventories.AddRange(gatherInventories);
			}

			return inventories.ToArray();
		}
	}

	private string GetInventoriesIDs(InventoryData[] inventories)
	{
		return string.Join(",", inventories.Select(b => b.ID).ToArray());
	}

	protected override void UI_Items_Create(InventoryData[] inventories)
	{
		uiCMShownInventoriesIDs = GetInventoriesIDs(inventories);
		base.UI_Items_Create(inventories);
	}

	protected override void UI_Item_Init(GameObject uiItem, UILabel countLabel, InventoryData inventoryData)
	{
		// A gather tool or an animal's own product collects; anything else is feed.
		bool gather = inventoryData.Type == TypesData.TYPE_INVENTORY_GATHER || buildingType.buildingChilds.Any(b => b != null && b.data.CreateID == inventoryData.ID);
		countLabel.gameObject.SetActive(!gather);

		UICMDADAnimalPaddock dad = uiItem.AddComponent<UICMDADAnimalPaddock>();
		dad.inventoryData = inventoryData;
		dad.buildingType = buildingType;
		dad.gather = gather;
		dad.uiItemCountLabel = countLabel;
		dad.UI_DoInit();
	}

	/// <summary>
	/// A feed or collect item of the paddock menu. While dragged it follows the touch; each animal
	/// of the paddock it passes over is fed (or collected from) once. The release puts it back
	/// and closes the menu.
	/// </summary>
	public class UICMDADAnimalPaddock : UICMDADItem
	{
		[System.NonSerialized] public BuildingTypeAnimalPaddock buildingType;
		public bool gather;
		[System.NonSerialized] public UILabel uiItemCountLabel;
		public bool dragging;

		private bool notEnough;
		private List<BuildingTypeAnimal> animalsHandled = new List<BuildingTypeAnimal>();

		public void UI_DoUpdate()
		{
			uiItemCountLabel.text = InventoryHandler.get.data.GetItemCount(inventoryData.ID).ToString();
		}

		public void OnDragStart()
		{
			// An empty stock still drags; the animal then offers to buy the feed.
			notEnough = InventoryHandler.get.data.GetItemCount(inventoryData.ID) == 0;
			animalsHandled.Clear();
			dragging = true;
			UI_Collider_Visible(false);
		}

		public void OnDrag(Vector2 delta)
		{
			GameObject hoveredObject = UI_Drag_Follow(delta);
			if (hoveredObject == null)
			{
				return;
			}

			// An animal's collider is on its root, so the root is what the touch is over.
			BuildingTypeAnimal animal = buildingType.buildingChilds.FirstOrDefault(b => b != null && b.buildingRoot == hoveredObject);
			if (animal == null || animalsHandled.Contains(animal))
			{
				return;
			}

			animalsHandled.Add(animal);

			if (gather)
			{
				animal.Inventory_Remove();
			}
			else
			{
				inventoryData.AnimalNotEnough = notEnough;
				animal.Inventory_Add(inventoryData);
				notEnough = InventoryHandler.get.data.GetItemCount(inventoryData.ID) == 0;
			}

			UI_DoUpdate();
		}

		public void OnDragEnd()
		{
			dragging = false;
			UI_Drag_Back();
			UICMAnimalPaddock.get.UI_DoHide();
		}
	}
}
