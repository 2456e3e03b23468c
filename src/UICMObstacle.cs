using UnityEngine;
using System.Linq;

/// <summary>
/// Context menu of an obstacle: the destroyer tools among the obstacle's RequireID items, with the
/// player's count of each, as UICMDADObstacle items to drag onto it.
/// </summary>
public class UICMObstacle : MonoBehaviour, IUIProvider
{
	public GameObject panel;

	public bool uiResizableByScreenSize;

	[System.NonSerialized] public BuildingTypeObstacle buildingType;

	private GameObject uiCMInventoriesParent;

	public static UICMObstacle get
	{
		get { return Singleton<UICMObstacle>.Instance; }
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
			UI_DoVisible_Obstacle(buildingType);
		}
	}

	/// <summary>
	/// Opens the menu for this obstacle; an open menu is rebuilt.
	/// </summary>
	public void UI_DoVisible_Obstacle(BuildingTypeObstacle _buildingType)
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

			if (buildingType != null)
			{
				buildingType.GI_Building_Stroke_Hide();
			}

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
		InventoryData[] inventories = InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b != null && b.Type == TypesData.TYPE_INVENTORY_DESTROYER).ToArray();

		for (int i = 0; i < inventories.Length; i++)
		{
			UI_Item_Create(inventories[i], inventories.Length, i);
		}
	}

	/// <summary>
	/// One tool: sprite, count badge and collider. Its home position is set here, since the item
	/// does not set it itself.
	/// </summary>
	private void UI_Item_Create(InventoryData inventoryData, int inventoriesCount, int inventoryIteration)
	{
		Vector3 localPosition = new Vector3((inventoryIteration - (inventoriesCount - 1) / 2f) * 150f, 60f, 0f);
		GameObject uiItem = GOM.CreateObjectLocal(uiCMInventoriesParent, localPosition, Vector3.one, "ITEM_[" + inventoryData.ID + "]");

		UI2DSprite uiItemSprite = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_sprite").AddComponent<UI2DSprite>();
		uiItemSprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventoryData.InventoryType[0].objectName);
		SpriteSize.SetMiddle(uiItemSprite, 140);

		UILabel countLabel = GOM.CreateObjectLocal(uiItem, new Vector3(-80f, 50f, 0f), Vector3.one, "item_count").AddComponent<UILabel>();
		countLabel.text = inventoryData.Count.ToString();

		BoxCollider boxCollider = uiItem.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(140, 140, 3);

		UICMDADObstacle dad = uiItem.AddComponent<UICMDADObstacle>();
		dad.inventoryData = inventoryData;
		dad.targetBuilding = buildingType;
		dad.uiItemCountLabel = countLabel;
		dad.inventoryCountObject = countLabel.transform;
		dad.sourcePosition = uiItem.transform.position;
		dad.UI_DoInit();
	}

	public void UI_SetPosition()
	{
		panel.transform.localPosition = Vector3.zero;
		CameraHandler.get.moveToObject = true;
		CameraHandler.get.CameraRepositionToPoint(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition, buildingType.Shape), panel);
	}
}
