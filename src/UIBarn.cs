using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The barn or the silo, opened from the building (BuildingTypeSpecialBuilding, 5002 / 5003) or
/// from the "full" question (UINotEnough). The title tells the fill ("Barn 35 / 50"); each good
/// in store is a row "ui_barn_main_item_7061" with its name and count, the rows sorted by count
/// (UIBarnItemComparer), four to a line. Pressing a row shows its details (UIBarnItem); a drag on
/// the rows or the panel scrolls them (UIBarnItem / UIBarnPanel call UI_Move_*). The upgrade
/// ("ui_barn_button_upgrade") uses up the goods of the store's RequireTypeData and makes room for
/// more (InventoryDataManager.AddBarnMaxCount / AddSiloMaxCount, sent to the server); missing
/// goods can be bought with rubies (UINotEnoughInventory).
/// </summary>
public class UIBarn : UIPanelMenu
{
    public static UIBarn get { get { return Singleton<UIBarn>.Instance; } }

    /// <summary>
    /// TypesData.TYPE_INVENTORY_BARN or TYPE_INVENTORY_SILO: the store shown.
    /// </summary>
    public string storeType = TypesData.TYPE_INVENTORY_BARN;

    public int columns = 4;
    public float columnWidth = 300f;
    public float rowHeight = 250f;

    /// <summary>
    /// Rows that fit in the window; the rows below are reached by scrolling.
    /// </summary>
    public int rowsVisible = 3;

    private List<Transform> itemObjects = new List<Transform>();
    private Vector3 touchPosition;

    protected override void UI_OnInit()
    {
        UI_Button("ui_barn_button_upgrade", "UI_Upgrade", "Upgrade");
        UI_Button("ui_barn_button_close", "UI_DoHide", "Close");
        // A drag anywhere on the window scrolls the rows.
        panel.transform.GetOrAddComponent<UIBarnPanel>();
    }

    public override void UI_DoVisible()
    {
        UI_DoVisible_ByType(storeType);
    }

    /// <summary>
    /// Opens the barn (TypesData.TYPE_INVENTORY_BARN) or the silo (TYPE_INVENTORY_SILO); when it
    /// is open, shows that store instead.
    /// </summary>
    public void UI_DoVisible_ByType(string inventoryType)
    {
        UI_DoInit();
        storeType = inventoryType == TypesData.TYPE_INVENTORY_SILO ? TypesData.TYPE_INVENTORY_SILO : TypesData.TYPE_INVENTORY_BARN;

        UI_Register_Visible();
        panel.SetActive(true);

        UI_Items_Create();
        UI_Upgrade_Update();
    }

    protected override void UI_OnHide()
    {
        UIInfoPanel.get.UI_DoHide();
        UI_Items_Clear();
    }

    private bool IsSilo
    {
        get { return storeType == TypesData.TYPE_INVENTORY_SILO; }
    }

    private GameObject ItemsParent
    {
        get { return panel.transform.FindChild("ui_barn_items").gameObject; }
    }

    #region Items

    /// <summary>
    /// One row for each good in store: sprite, name and count.
    /// </summary>
    private void UI_Items_Create()
    {
        UI_Items_Clear();

        int stored = IsSilo ? InventoryHandler.get.SiloSize : InventoryHandler.get.BarnSize;
        int storedMax = IsSilo ? InventoryHandler.get.SiloMaxSize : InventoryHandler.get.BarnMaxSize;
        panel.transform.FindChild("ui_barn_title_label").GetComponent<UILabel>().text = (IsSilo ? "Silo " : "Barn ") + stored + " / " + storedMax;

        GameObject itemsParent = ItemsParent;
        itemsParent.transform.localPosition = Vector3.zero;

        // Every good in store shows, also one above the player's level (a carrot won early).
        InventoryData[] inventories = IsSilo ? InventoryHandler.get.data.GetSiloItemsSortedByCount : InventoryHandler.get.data.GetBarnItemsSortedByCount;
        for (int i = 0; i < inventories.Length; i++)
        {
            if (inventories[i].Count > 0)
            {
                itemObjects.Add(UI_Item_Create(itemsParent, inventories[i]).transform);
            }
        }

        itemObjects.Sort(new UIBarnItemComparer());
        for (int i = 0; i < itemObjects.Count; i++)
        {
            itemObjects[i].localPosition = new Vector3((i % columns - (columns - 1) * 0.5f) * columnWidth, -(i / columns) * rowHeight, 0f);
        }

        panel.transform.FindChild("ui_barn_empty_label").GetComponent<UILabel>().text = itemObjects.Count == 0 ? (IsSilo ? "The silo is empty." : "The barn is empty.") : string.Empty;
    }

    private GameObject UI_Item_Create(GameObject itemsParent, InventoryData stock)
    {
        // The row keeps its own copy of the good; the info panel reads its making time.
        InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(stock.ID);
        if (inventoryData.TimeAction == null)
        {
            inventoryData.TimeAction = new TimeAction();
        }

        GameObject item = GOM.CreateObjectLocal(itemsParent, Vector3.zero, Vector3.one, "ui_barn_main_item_" + inventoryData.ID);

        GameObject spriteObject = GOM.CreateObjectLocal(item, new Vector3(0f, 40f, 0f), Vector3.one, "ui_barn_main_item_sprite");
        UI2DSprite sprite = spriteObject.AddComponent<UI2DSprite>();
        if (inventoryData.InventoryType != null && inventoryData.InventoryType.Count > 0)
        {
            sprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventoryData.InventoryType[0].objectName);
        }
        SpriteSize.SetMiddle(sprite, 140);

        GameObject nameObject = GOM.CreateObjectLocal(item, new Vector3(0f, -60f, 0f), Vector3.one, "ui_barn_main_item_name_label");
        nameObject.AddComponent<UILabel>().text = inventoryData.Name;

        GameObject countObject = GOM.CreateObjectLocal(item, new Vector3(60f, -20f, 0f), Vector3.one, "ui_barn_main_item_count_label");
        countObject.AddComponent<UILabel>().text = inventoryData.Count.ToString();

        item.AddComponent<BoxCollider>().size = new Vector3(columnWidth - 20f, rowHeight - 20f, 1f);

        UIBarnItem barnItem = item.AddComponent<UIBarnItem>();
        barnItem.inventory_data = inventoryData;
        // The row itself is the object the info panel points at (a blank one made for the field goes).
        if (barnItem.item_object != null && barnItem.item_object != item)
        {
            Destroy(barnItem.item_object);
        }
        barnItem.item_object = item;
        barnItem.size_source = Vector3.one;
        barnItem.size_target = new Vector3(1.1f, 1.1f, 1f);

        return item;
    }

    private void UI_Items_Clear()
    {
        for (int i = 0; i < itemObjects.Count; i++)
        {
            if (itemObjects[i] != null)
            {
                Destroy(itemObjects[i].gameObject);
            }
        }
        itemObjects.Clear();
    }

    #endregion

    #region Scroll

    /// <summary>
    /// A drag on a row or on the window starts scrolling from the touch's point.
    /// </summary>
    public void UI_Move_Start()
    {
        touchPosition = TouchPosition;
    }

    /// <summary>
    /// The rows follow the touch up and down, from the first line at the top to the last line
    /// in view. (The touch is read from the camera handler, whatever the drag passes.)
    /// </summary>
    public void UI_Move(Vector2 delta)
    {
        Vector3 position = TouchPosition;
        Vector3 move = position - touchPosition;
        touchPosition = position;

        GameObject itemsParent = ItemsParent;
        itemsParent.transform.position += new Vector3(0f, move.y, 0f);

        int lines = (itemObjects.Count + columns - 1) / columns;
        float limit = Mathf.Max(0f, (lines - rowsVisible) * rowHeight);
        float y = Mathf.Clamp(itemsParent.transform.localPosition.y, 0f, limit);
        itemsParent.transform.localPosition = new Vector3(0f, y, 0f);
    }

    public void UI_Move_End()
    {
    }

    private Vector3 TouchPosition
    {
        get { return CameraHandler.get.uiCamera.ScreenToWorldPoint((Vector3)CameraHandler.get.currentTouch.pos); }
    }

    #endregion

    #region Upgrade

    /// <summary>
    /// The store's building ID in the required data: 5002 barn, 5003 silo.
    /// </summary>
    private string BuildingID
    {
        get { return IsSilo ? "5003" : "5002"; }
    }

    /// <summary>
    /// "Upgrade to 75: Barn Plank 0 / 1".
    /// </summary>
    private void UI_Upgrade_Update()
    {
        RequireTypeData required = InventoryHandler.get.data.GetRequiredById(BuildingID);
        string text = "Upgrade to " + (IsSilo ? InventoryHandler.get.data.GetSiloNextCount() : InventoryHandler.get.data.GetBarnNextCount());

        if (required != null && required.requireObject != null)
        {
            List<string> needs = new List<string>();
            for (int i = 0; i < required.requireObject.Count; i++)
            {
                InventoryData need = InventoryHandler.get.data.GetInventoryDataByID(required.requireObject[i].ID);
                string needName = need != null ? need.Name : required.requireObject[i].ID;
                needs.Add(needName + " " + InventoryHandler.get.data.GetInventoryCount(required.requireObject[i].ID) + " / " + required.requireObject[i].Count);
            }
            text += ": " + string.Join(", ", needs.ToArray());
        }

        panel.transform.FindChild("ui_barn_upgrade_label").GetComponent<UILabel>().text = text;
    }

    /// <summary>
    /// Uses up the upgrade's goods and makes the store bigger (by 25, by 50 from 1000 on), then
    /// tells the server the new size. Missing goods open the window that sells them for rubies,
    /// which then upgrades.
    /// </summary>
    public void UI_Upgrade()
    {
        RequireTypeData required = InventoryHandler.get.data.GetRequiredById(BuildingID);
        if (required == null)
        {
            return;
        }

        List<InventoryTypeData> needs = required.requireObject != null ? required.requireObject : new List<InventoryTypeData>();
        for (int i = 0; i < needs.Count; i++)
        {
            if (!InventoryHandler.get.data.RemoveInventoryCheck(needs[i].ID, needs[i].Count))
            {
                UINotEnoughInventory.get.UI_DoVisible_ByData(needs, UI_Upgrade_Retry, null);
                return;
            }
        }

        for (int i = 0; i < needs.Count; i++)
        {
            InventoryHandler.get.data.RemoveInventory(InventoryHandler.get.data.GetInventoryDataByID(needs[i].ID), needs[i].Count);
        }

        int storedMax;
        if (IsSilo)
        {
            InventoryHandler.get.data.AddSiloMaxCount();
            storedMax = InventoryHandler.get.SiloMaxSize;
        }
        else
        {
            InventoryHandler.get.data.AddBarnMaxCount();
            storedMax = InventoryHandler.get.BarnMaxSize;
        }

        BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10090001, BuildingID, string.Empty, string.Empty, storedMax, 0);
        BGClientHandler.get.SendCommand(UIConnectionLost.Network_Command_Complete);

        AudioHandler.get.AudioPlay("store_buy", gameObject);
        UIPopupMessage.get.UI_DoVisible((IsSilo ? "Silo" : "Barn") + " upgraded to " + storedMax + "!");

        if (visible)
        {
            UI_Items_Create();
            UI_Upgrade_Update();
        }
    }

    /// <summary>
    /// The missing goods were bought: the upgrade goes on.
    /// </summary>
    public void UI_Upgrade_Retry(InventoryData inventoryData)
    {
        UI_Upgrade();
    }

    #endregion

    private void UI_Button(string childName, string methodName, string text)
    {
        GameObject button = panel.transform.FindChild(childName).gameObject;
        UIScreenPrefabs.Button(button, gameObject, methodName, 0, new Vector3(300, 100, 1));
        button.transform.FindChild(childName + "_label").GetComponent<UILabel>().text = text;
    }
}
