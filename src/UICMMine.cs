using UnityEngine;
using System.Linq;

/// <summary>
/// Context menu of the built mine: the mining tools (the mine's RequireID items) with the player's
/// count of each. A tool dragged onto the mine is handed to it once; the mine uses one up and asks
/// the server what was found.
/// </summary>
public class UICMMine : MonoBehaviour, IUIProvider
{
	public GameObject panel;

	public bool uiResizableByScreenSize;

	[System.NonSerialized] public BuildingTypeMine buildingType;

	private GameObject uiCMInventoriesParent;

	public static UICMMine get
	{
		get { return Singleton<UICMMine>.Instance; }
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
			UI_DoVisible_SpecialBuilding(buildingType);
		}
	}

	/// <summary>
	/// Opens the menu for the mine; an open menu is rebuilt.
	/// </summary>
	public void UI_DoVisible_SpecialBuilding(BuildingTypeMine _buildingType)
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
		UIHanlder.get.UI_DoVisibled(this);
	}

	public void UI_DoHide()
	{
		if (visible)
		{
			foreach (Transform uiItem in uiCMInventoriesParent.transform)
			{
				Destroy(uiItem.gameObject);
			}

			panel.SetActive(false);
			visible = false;
			UIHanlder.get.UI_Hided(this);
		}
	}

	public void UI_DoUpdate()
	{
	}

	public void UI_DoResizeByScreenSize()
	{
	}

	public void UI_Items_Create()
	{
		InventoryData[] inventories = InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b != null).ToArray();

		for (int i = 0; i < inventories.Length; i++)
		{
			Vector3 localPosition = new Vector3((i - (inventories.Length - 1) / 2f) * 150f, 60f, 0f);
			GameObject uiItem = GOM.CreateObjectLocal(uiCMInventoriesParent, localPosition, Vector3.one, "ITEM_[" + inventories[i].ID + "]");

			UI2DSprite uiItemSprite = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_sprite").AddComponent<UI2DSprite>();
			uiItemSprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventories[i].InventoryType[0].objectName);
			SpriteSize.SetMiddle(uiItemSprite, 140);

			UILabel countLabel = GOM.CreateObjectLocal(uiItem, new Vector3(-80f, 50f, 0f), Vector3.one, "item_count").AddComponent<UILabel>();
			countLabel.text = inventories[i].Count.ToString();

			BoxCollider boxCollider = uiItem.AddComponent<BoxCollider>();
			boxCollider.size = new Vector3(140, 140, 3);

			UICMDADMine dad = uiItem.AddComponent<UICMDADMine>();
			dad.inventoryData = inventories[i];
			dad.buildingType = buildingType;
			dad.sourcePosition = uiItem.transform.position;
		}
	}

	/// <summary>
	/// The camera brings the mine and the menu into view.
	/// </summary>
	public void UI_SetPosition()
	{
		panel.transform.localPosition = Vector3.zero;
		CameraHandler.get.moveToObject = true;
		CameraHandler.get.CameraRepositionToPoint(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition, buildingType.data.BuildingCellShape), panel);
	}

	/// <summary>
	/// A tool of the mine menu. Dragged onto the mine it is handed over once and the menu closes;
	/// released anywhere else it goes back.
	/// </summary>
	public class UICMDADMine : MonoBehaviour
	{
		public InventoryData inventoryData;
		[System.NonSerialized] public BuildingTypeMine buildingType;
		public Vector3 sourcePosition;

		private bool used;

		public void OnDragStart()
		{
			used = false;
			// The collider is off while dragging, so the hovered object is what lies under the item.
			GetComponent<BoxCollider>().enabled = false;
		}

		public void OnDrag(Vector2 delta)
		{
			if (used)
			{
				return;
			}

			transform.position = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);

			// The mine's collider is on its root, so the root is what the touch is over.
			GameObject hoveredObject = CameraHandler.get.hoveredObject;
			if (hoveredObject != null && hoveredObject == buildingType.buildingRoot)
			{
				used = true;
				buildingType.Inventory_Add(inventoryData);
				OnDragEnd();
				UICMMine.get.UI_DoHide();
			}
		}

		public void OnDragEnd()
		{
			transform.position = sourcePosition;
			GetComponent<BoxCollider>().enabled = true;
		}
	}
}
