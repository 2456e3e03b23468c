using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

/// <summary>
/// Context menu of a paddock. It offers the feed (the paddock's RequireID items that are not gather
/// tools) with the player's count, and, while an animal has a product waiting, the collect tool
/// (the paddock's gather items, or else the waiting products themselves). An item dragged over the
/// paddock's animals feeds them or collects from them, one animal at a time.
/// </summary>
public class UICMAnimalPaddock : MonoBehaviour, IUIProvider
{
	public GameObject panel;

	public bool uiResizableByScreenSize;

	[System.NonSerialized] public BuildingTypeAnimalPaddock buildingType;

	public List<string> uiAnimationBlinkTargetsID = new List<string>();

	private GameObject uiCMInventoriesParent;

	private Dictionary<string, GameObject> uiCMDragInventories = new Dictionary<string, GameObject>();
	private Dictionary<string, string> uiAnimationBlinkInProccessesID = new Dictionary<string, string>();

	// The IDs the shown items were built for; UI_DoUpdate rebuilds when they change.
	private string uiCMShownInventoriesIDs = string.Empty;

	public static UICMAnimalPaddock get
	{
		get { return Singleton<UICMAnimalPaddock>.Instance; }
	}

	public bool inited { get; set; }

	public bool visible { get; set; }

	public bool resizable
	{
		get { return uiResizableByScreenSize; }
		set { uiResizableByScreenSize = value; }
	}

	public string name
	{
		get { return transform.name; }
		set { transform.name = value; }
	}

	void Awake()
	{
		UI_DoBuild();
	}

	public void UI_DoInit()
	{
		if (!inited)
		{
			UI_DoBuild();
			UIHanlder.get.UI_Add(this);
			inited = true;
		}
	}

	private void UI_DoBuild()
	{
		if (uiCMInventoriesParent != null)
		{
			return;
		}

		if (panel == null)
		{
			panel = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, "panel");
		}

		GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_drag_window").AddComponent<UI2DSprite>();
		uiCMInventoriesParent = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_items");

		panel.SetActive(false);
	}

	public void UI_DoVisible()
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

		if (visible)
		{
			UI_DoHide();
		}

		buildingType = _buildingType;

		UIHanlder.get.UI_Close_BesidesThis(this);

		panel.SetActive(true);
		UI_SetPosition();
		UI_Items_Create();

		visible = true;
		UI_AnimationBlinkCheck();
		UIHanlder.get.UI_DoVisibled(this);
	}

	public void UI_DoHide()
	{
		if (visible)
		{
			UI_AnimationBlinkStop();
			UI_DoClear();
			panel.SetActive(false);
			visible = false;
			UIHanlder.get.UI_Hided(this);
		}
	}

	/// <summary>
	/// Rebuilds the items when the animals' needs changed (one got hungry or has a product ready,
	/// e.g. after a speed-up); otherwise only the counts are refreshed. Nothing is rebuilt while an
	/// item is being dragged.
	/// </summary>
	public void UI_DoUpdate()
	{
		if (!visible)
		{
			return;
		}

		bool dragging = uiCMDragInventories.Values.Any(b => b != null && b.GetComponent<UICMDADAnimalPaddock>().dragging);

		if (!dragging && GetInventoriesIDs(GetInventories) != uiCMShownInventoriesIDs)
		{
			UI_DoClear();
			UI_Items_Create();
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

	public void UI_DoResizeByScreenSize()
	{
	}

	/// <summary>
	/// The feed first, then the collect tool while any animal here has a product waiting.
	/// </summary>
	public InventoryData[] GetInventories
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

	public void UI_Items_Create()
	{
		InventoryData[] inventories = GetInventories;
		uiCMShownInventoriesIDs = GetInventoriesIDs(inventories);

		for (int i = 0; i < inventories.Length; i++)
		{
			// A gather tool or an animal's own product collects; anything else is feed.
			bool gather = inventories[i].Type == TypesData.TYPE_INVENTORY_GATHER || buildingType.buildingChilds.Any(b => b != null && b.data.CreateID == inventories[i].ID);
			UI_Item_Create(inventories[i], inventories.Length, i, gather);
		}
	}

	private void UI_Item_Create(InventoryData inventoryData, int inventoriesCount, int inventoryIteration, bool gather)
	{
		Vector3 localPosition = new Vector3((inventoryIteration - (inventoriesCount - 1) / 2f) * 150f, 60f, 0f);
		GameObject uiItem = GOM.CreateObjectLocal(uiCMInventoriesParent, localPosition, Vector3.one, "ITEM_[" + inventoryData.ID + "]");

		UI2DSprite uiItemSprite = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_sprite").AddComponent<UI2DSprite>();
		uiItemSprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventoryData.InventoryType[0].objectName);
		SpriteSize.SetMiddle(uiItemSprite, 140);

		UILabel countLabel = GOM.CreateObjectLocal(uiItem, new Vector3(-80f, 50f, 0f), Vector3.one, "item_count").AddComponent<UILabel>();
		countLabel.text = inventoryData.Count.ToString();
		countLabel.gameObject.SetActive(!gather);

		BoxCollider boxCollider = uiItem.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(140, 140, 3);

		UICMDADAnimalPaddock dad = uiItem.AddComponent<UICMDADAnimalPaddock>();
		dad.inventoryData = inventoryData;
		dad.buildingType = buildingType;
		dad.gather = gather;
		dad.uiItemCountLabel = countLabel;
		dad.sourcePosition = uiItem.transform.position;

		if (!uiCMDragInventories.ContainsKey(inventoryData.ID))
		{
			uiCMDragInventories.Add(inventoryData.ID, uiItem);
		}
	}

	public void UI_DoClear()
	{
		foreach (Transform uiItem in uiCMInventoriesParent.transform)
		{
			Destroy(uiItem.gameObject);
		}
		uiCMDragInventories.Clear();
		uiCMShownInventoriesIDs = string.Empty;
	}

	public void UI_SetPosition()
	{
		panel.transform.localPosition = Vector3.zero;
		CameraHandler.get.moveToObject = true;
		CameraHandler.get.CameraRepositionToPoint(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition, buildingType.Shape), panel);
	}

	//#ANIMATION_BLINK
	public void UI_AnimationBlinkAdd(string targetID)
	{
		if (!uiAnimationBlinkTargetsID.Contains(targetID))
		{
			uiAnimationBlinkTargetsID.Add(targetID);
		}
		UI_AnimationBlinkCheck();
	}

	public void UI_AnimationBlinkRemove(string targetID)
	{
		uiAnimationBlinkTargetsID.Remove(targetID);

		string animationHTID;
		if (uiAnimationBlinkInProccessesID.TryGetValue(targetID, out animationHTID))
		{
			UI_AnimationBlinkKill(targetID, animationHTID);
		}
	}

	public void UI_AnimationBlinkStop()
	{
		foreach (KeyValuePair<string, string> blink in uiAnimationBlinkInProccessesID.ToArray())
		{
			UI_AnimationBlinkKill(blink.Key, blink.Value);
		}
	}

	private void UI_AnimationBlinkCheck()
	{
		if (!visible)
		{
			return;
		}

		for (int i = 0; i < uiAnimationBlinkTargetsID.Count; i++)
		{
			string itemID = uiAnimationBlinkTargetsID[i];
			if (uiCMDragInventories.ContainsKey(itemID) && !uiAnimationBlinkInProccessesID.ContainsKey(itemID))
			{
				string animationHTID = GOM.RandomString();
				uiAnimationBlinkInProccessesID.Add(itemID, animationHTID);
				HOTween.To(uiCMDragInventories[itemID].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1.15f, 1.15f, 1.15f)).Id(animationHTID).Loops(-1, LoopType.Yoyo));
			}
		}
	}

	private void UI_AnimationBlinkKill(string itemID, string animationHTID)
	{
		GOM.HTIDKill(animationHTID);
		uiAnimationBlinkInProccessesID.Remove(itemID);

		GameObject uiItem;
		if (uiCMDragInventories.TryGetValue(itemID, out uiItem) && uiItem != null)
		{
			uiItem.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// A feed or collect item of the paddock menu. While dragged it follows the touch; each animal
	/// of the paddock it passes over is fed (or collected from) once. The release puts it back
	/// and closes the menu.
	/// </summary>
	public class UICMDADAnimalPaddock : MonoBehaviour
	{
		public InventoryData inventoryData;
		[System.NonSerialized] public BuildingTypeAnimalPaddock buildingType;
		public bool gather;
		[System.NonSerialized] public UILabel uiItemCountLabel;
		public Vector3 sourcePosition;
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
			// The collider is off while dragging, so the hovered object is what lies under the item.
			GetComponent<BoxCollider>().enabled = false;
		}

		public void OnDrag(Vector2 delta)
		{
			transform.position = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);

			GameObject hoveredObject = CameraHandler.get.hoveredObject;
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
			transform.position = sourcePosition;
			GetComponent<BoxCollider>().enabled = true;
			UICMAnimalPaddock.get.UI_DoHide();
		}
	}
}
