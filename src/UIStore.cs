using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The building store. "ui_store_button_open" in the display opens and closes it. Every building
/// that can be bought (fields, production buildings, trees, paddocks, animals, decorations) is an
/// item "ui_store_item_2001" with its name, price ("50 gold", "5 rubies") or, for a building above
/// the player's level, "Level 3"; a decoration kept in the store shows "Free (1 stored)". Dragging
/// an item onto the map makes the building there (BuildingHandler.CreateBuilding) and hands it
/// the drag: the store closes and the building's own drag places it, charging its price, or
/// discards it (a stored decoration is placed for free). The tutorial makes items blink through
/// data.UI_AnimationBlinkAdd / Remove.
/// </summary>
public class UIStore : MonoBehaviour, IUIProvider
{
    public static UIStore get { get { return Singleton<UIStore>.Instance; } }

    public GameObject panel;
    public bool uiResizableByScreenSize;

    /// <summary>
    /// The display's button that opens the store (goods and decorations fly to it).
    /// </summary>
    public GameObject ui_store_button_open;

    public int columns = 5;
    public float columnWidth = 250f;
    public float rowHeight = 300f;

    /// <summary>
    /// The IDs of the buildings whose items blink (set by the tutorial).
    /// </summary>
    public List<string> uiAnimationBlinkIDs = new List<string>();

    private Dictionary<string, GameObject> itemObjects = new Dictionary<string, GameObject>();
    private Dictionary<GameObject, string> blinkTweenIDs = new Dictionary<GameObject, string>();

    public bool inited { get; set; }
    public bool visible { get; set; }
    public bool resizable { get { return uiResizableByScreenSize; } set { uiResizableByScreenSize = value; } }
    public string name { get { return transform.name; } set { transform.name = value; } }

    /// <summary>
    /// The store keeps the list of blinking items itself; the tutorial reaches it as data.
    /// </summary>
    public UIStore data
    {
        get { return this; }
    }

    void Awake()
    {
        if (panel != null && !visible)
        {
            panel.SetActive(false);
        }
    }

    /// <summary>
    /// Registers the store (UIInit, at the start) and makes its open and close buttons.
    /// </summary>
    public void UI_DoInit()
    {
        if (!inited)
        {
            UIHanlder.get.UI_Add(this);

            UI_Button(ui_store_button_open, "UI_OpenClose");
            ui_store_button_open.transform.FindChild("ui_store_button_open_label").GetComponent<UILabel>().text = "Store";
            GameObject closeButton = panel.transform.FindChild("ui_store_button_close").gameObject;
            UI_Button(closeButton, "UI_DoHide");
            closeButton.transform.FindChild("ui_store_button_close_label").GetComponent<UILabel>().text = "Close";

            inited = true;
        }
    }

    public void UI_DoVisible()
    {
        UI_DoInit();

        if (!visible)
        {
            UIHanlder.get.UI_Close_BesidesThis(this);
            panel.SetActive(true);
            panel.transform.FindChild("ui_store_title_label").GetComponent<UILabel>().text = "Store";

            visible = true;
            UIHanlder.get.UI_DoVisibled(this);

            UI_Items_Create();
            UI_AnimationBlink_Update();
        }
    }

    public void UI_DoHide()
    {
        if (visible)
        {
            UI_Items_Clear();
            panel.SetActive(false);
            visible = false;
            UIHanlder.get.UI_Hided(this);

            UI_AnimationBlink_Update();
        }
    }

    public void UI_DoUpdate()
    {
    }

    /// <summary>
    /// The open button: opens the store, or closes it when open; not while visiting a friend.
    /// </summary>
    public void UI_OpenClose()
    {
        if (visible)
        {
            UI_DoHide();
        }
        else if (UserHandler.get.visitedUser != null)
        {
            // Nothing is built on a friend's farm.
            UIPopupMessage.get.UI_DoVisible("Go back to your farm to build!");
        }
        else
        {
            UI_DoVisible();
        }
    }

    #region Items

    /// <summary>
    /// The buildings the store sells, by level and then ID.
    /// </summary>
    private List<BuildingData> StoreBuildings
    {
        get
        {
            return BuildingHandler.get.data.BuildingsTypeData.Values
                .Where(b => b.Type == TypesData.TYPE_FIELD || b.Type == TypesData.TYPE_PRODUCTION_BUILDING ||
                            b.Type == TypesData.TYPE_PRODUCTION_TREE || b.Type == TypesData.TYPE_ANIMAL_PADDOCK ||
                            b.Type == TypesData.TYPE_ANIMAL || b.Type == TypesData.TYPE_DECOR)
                .OrderBy(b => b.RequireLevel)
                .ThenBy(b => b.ID)
                .ToList();
        }
    }

    private void UI_Items_Create()
    {
        UI_Items_Clear();

        GameObject itemsParent = panel.transform.FindChild("ui_store_items").gameObject;
        List<BuildingData> buildings = StoreBuildings;

        for (int i = 0; i < buildings.Count; i++)
        {
            BuildingData buildingData = buildings[i];
            Vector3 position = new Vector3((i % columns - (columns - 1) * 0.5f) * columnWidth, -(i / columns) * rowHeight, 0f);
            GameObject item = GOM.CreateObjectLocal(itemsParent, position, Vector3.one, "ui_store_item_" + buildingData.ID);

            UI_Label(item, "ui_store_item_name_label", new Vector3(0f, -90f, 0f)).text = buildingData.Name;
            UI_Label(item, "ui_store_item_price_label", new Vector3(0f, -130f, 0f)).text = PriceText(buildingData);

            GameObject spriteObject = GOM.CreateObjectLocal(item, Vector3.zero, Vector3.one, "ui_store_item_sprite");
            UI2DSprite sprite = spriteObject.AddComponent<UI2DSprite>();
            if (buildingData.UiType != null)
            {
                sprite.sprite2D = ObjectPoolHandler.get.GetSprite(buildingData.UiType.sprite_name);
            }
            SpriteSize.SetMiddle(sprite, 160);
            sprite.color = CanBuy(buildingData) ? Color.white : Color.gray;

            item.AddComponent<BoxCollider>().size = new Vector3(columnWidth - 20f, rowHeight - 20f, 1f);
            item.AddComponent<UIStoreItem>().buildingID = buildingData.ID;

            itemObjects[buildingData.ID] = item;
        }
    }

    private void UI_Items_Clear()
    {
        foreach (GameObject item in itemObjects.Values)
        {
            Blink_Stop(item);
            if (item != null)
            {
                Destroy(item);
            }
        }
        itemObjects.Clear();
    }

    /// <summary>
    /// A building can be taken from the store from its level on; a stored decoration always.
    /// </summary>
    private bool CanBuy(BuildingData buildingData)
    {
        return buildingData.RequireLevel <= LevelHandler.get.Level || StoredCount(buildingData) > 0;
    }

    private int StoredCount(BuildingData buildingData)
    {
        return buildingData.Type == TypesData.TYPE_DECOR ? BuildingHandler.get.data.DeletedDecorBuildingCountByID(buildingData.ID) : 0;
    }

    /// <summary>
    /// "Free (2 stored)", "Level 3", "50 gold", "5 rubies", "50 gold + 5 rubies" or "Free".
    /// </summary>
    private string PriceText(BuildingData buildingData)
    {
        int stored = StoredCount(buildingData);
        if (stored > 0)
        {
            return "Free (" + stored + " stored)";
        }
        if (buildingData.RequireLevel > LevelHandler.get.Level)
        {
            return "Level " + buildingData.RequireLevel;
        }

        List<string> prices = new List<string>();
        int gold = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(buildingData);
        int ruby = BuildingHandler.get.data.GetBuildingCurrentRubyPrice(buildingData);
        if (gold > 0)
        {
            prices.Add(gold + " gold");
        }
        if (ruby > 0)
        {
            prices.Add(ruby + " rubies");
        }
        return prices.Count > 0 ? string.Join(" + ", prices.ToArray()) : "Free";
    }

    /// <summary>
    /// An item dragged out of the store: the building is made on the cell under the touch and
    /// takes over the drag (the touch's dragged and pressed object), so the rest of the drag moves
    /// it and its drag end places or discards it. The store closes to show the map; the building
    /// opens it again once bought.
    /// </summary>
    public void UI_Item_DragStart(string buildingID)
    {
        BuildingData buildingData = BuildingHandler.get.data.GetBuildingDataByID(buildingID);
        if (buildingData == null)
        {
            return;
        }

        if (!CanBuy(buildingData))
        {
            UIPopupMessage.get.UI_DoVisible("Unlocks at level " + buildingData.RequireLevel + "!");
            return;
        }

        Vector3 worldPosition = CameraHandler.get.mainCamera.ScreenToWorldPoint((Vector3)CameraHandler.get.currentTouch.pos);
        buildingData.BuildingPosition = CellHandler.get.WorldPositionToCellVector(worldPosition);

        BuildingType building = BuildingHandler.get.CreateBuilding(buildingData, true);
        MonoBehaviour buildingBehaviour = building as MonoBehaviour;
        if (buildingBehaviour == null)
        {
            return;
        }

        GameObject buildingObject = buildingBehaviour.gameObject;
        CameraHandler.get.currentTouch.dragged = buildingObject;
        CameraHandler.get.currentTouch.pressed = buildingObject;

        UI_DoHide();

        // The building missed the drag's start, which went to the store item.
        buildingObject.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// A tap on an item tells how to buy it.
    /// </summary>
    public void UI_Item_Click(string buildingID)
    {
        BuildingData buildingData = BuildingHandler.get.data.GetBuildingDataByID(buildingID);
        if (buildingData == null)
        {
            return;
        }

        if (!CanBuy(buildingData))
        {
            UIPopupMessage.get.UI_DoVisible("Unlocks at level " + buildingData.RequireLevel + "!");
        }
        else
        {
            UIPopupMessage.get.UI_DoVisible("Drag the " + buildingData.Name + " onto your farm!");
        }
    }

    /// <summary>
    /// A store item: passes its drag start and tap to the store.
    /// </summary>
    public class UIStoreItem : MonoBehaviour
    {
        public string buildingID;

        public void OnDragStart()
        {
            UIStore.get.UI_Item_DragStart(buildingID);
        }

        public void OnClick()
        {
            UIStore.get.UI_Item_Click(buildingID);
        }
    }

    #endregion

    #region Blink

    /// <summary>
    /// The building's item blinks ("ui_blink" shows on it) while the store is open, and the open
    /// button while it is closed, until removed.
    /// </summary>
    public void UI_AnimationBlinkAdd(string buildingID)
    {
        if (!uiAnimationBlinkIDs.Contains(buildingID))
        {
            uiAnimationBlinkIDs.Add(buildingID);
        }
        UI_AnimationBlink_Update();
    }

    public void UI_AnimationBlinkRemove(string buildingID)
    {
        uiAnimationBlinkIDs.Remove(buildingID);

        GameObject item;
        if (itemObjects.TryGetValue(buildingID, out item))
        {
            Blink_Stop(item);
        }
        UI_AnimationBlink_Update();
    }

    private void UI_AnimationBlink_Update()
    {
        if (visible)
        {
            Blink_Stop(ui_store_button_open);
            for (int i = 0; i < uiAnimationBlinkIDs.Count; i++)
            {
                GameObject item;
                if (itemObjects.TryGetValue(uiAnimationBlinkIDs[i], out item))
                {
                    Blink_Start(item);
                }
            }
        }
        else if (uiAnimationBlinkIDs.Count > 0)
        {
            Blink_Start(ui_store_button_open);
        }
        else
        {
            Blink_Stop(ui_store_button_open);
        }
    }

    private void Blink_Start(GameObject target)
    {
        if (target != null && !blinkTweenIDs.ContainsKey(target))
        {
            blinkTweenIDs[target] = GOM.BlinkStart(target);
        }
    }

    private void Blink_Stop(GameObject target)
    {
        string tweenID;
        if (target != null && blinkTweenIDs.TryGetValue(target, out tweenID))
        {
            blinkTweenIDs.Remove(target);
            GOM.BlinkStop(target, tweenID);
        }
    }

    #endregion

    private UILabel UI_Label(GameObject parent, string childName, Vector3 localPosition)
    {
        GameObject labelObject = GOM.CreateObjectLocal(parent, localPosition, Vector3.one, childName);
        return labelObject.AddComponent<UILabel>();
    }

    private void UI_Button(GameObject button, string methodName)
    {
        UIScreenPrefabs.Button(button, gameObject, methodName, 0, new Vector3(200, 200, 1));
    }
}
