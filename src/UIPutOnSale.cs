using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts goods on sale in a free slot of the player's roadside shop (UIRoadsideShop sets
/// selectedRSSItem, the slot, and opens it). The goods in stock are listed as items
/// ("ui_put_on_sale_item_7001": "Wheat (12)"); a tap chooses one. The count and the price are
/// set with the minus and plus buttons, the ad is switched with "ui_put_on_sale_button_advertise",
/// and "ui_put_on_sale_button_sell" lists the goods (UIRoadsideShop.UI_Window_Item_Add takes them
/// from the stock and tells the server).
/// </summary>
public class UIPutOnSale : UIPanelMenu
{
    public static UIPutOnSale get { get { return Singleton<UIPutOnSale>.Instance; } }

    /// <summary>
    /// The shop slot the goods go into.
    /// </summary>
    public int selectedRSSItem;

    /// <summary>
    /// At most this many units go into one slot.
    /// </summary>
    public int countMax = 10;

    /// <summary>
    /// The highest price is this many times the goods' worth (their gold value, Resource).
    /// </summary>
    public int priceFactorMax = 3;

    public InventoryData selectedInventory;
    public int count;
    public int price;
    public bool advertise;

    private List<GameObject> itemObjects = new List<GameObject>();

    protected override void UI_OnInit()
    {
        UI_Button("ui_put_on_sale_button_count_minus", "UI_Count_Change", -1, "-");
        UI_Button("ui_put_on_sale_button_count_plus", "UI_Count_Change", 1, "+");
        UI_Button("ui_put_on_sale_button_price_minus", "UI_Price_Change", -1, "-");
        UI_Button("ui_put_on_sale_button_price_plus", "UI_Price_Change", 1, "+");
        UI_Button("ui_put_on_sale_button_advertise", "UI_Advertise_Change", 0, string.Empty);
        UI_Button("ui_put_on_sale_button_sell", "UI_Button_Sell", 0, "Put on sale");
        UI_Button("ui_put_on_sale_button_close", "UI_DoHide", 0, "Close");
    }

    /// <summary>
    /// Opens over the roadside shop, lists the goods in stock and chooses the first.
    /// </summary>
    public override void UI_DoVisible()
    {
        UI_DoInit();
        UI_Register_Visible(false);
        panel.SetActive(true);

        panel.transform.FindChild("ui_put_on_sale_title_label").GetComponent<UILabel>().text = "Put on sale";
        advertise = false;
        UI_Items_Create();
    }

    private void UI_Items_Create()
    {
        GameObject itemsParent = panel.transform.FindChild("ui_put_on_sale_items").gameObject;
        for (int i = 0; i < itemObjects.Count; i++)
        {
            Destroy(itemObjects[i]);
        }
        itemObjects.Clear();

        selectedInventory = null;

        List<InventoryData> inventories = InventoryHandler.get.data.GetInvertoryItemBesideGather;
        int row = 0;
        for (int i = 0; i < inventories.Count; i++)
        {
            if (inventories[i].Count <= 0)
            {
                continue;
            }

            GameObject item = GOM.CreateObjectLocal(itemsParent, new Vector3(-400 + (row % 5) * 200, 150 - (row / 5) * 200, 0), Vector3.one, "ui_put_on_sale_item_" + inventories[i].ID);
            item.AddComponent<UILabel>().text = inventories[i].Name + " (" + inventories[i].Count + ")";
            if (inventories[i].InventoryType != null && inventories[i].InventoryType.Count > 0)
            {
                GameObject icon = GOM.CreateObjectLocal(item, new Vector3(0, 50, 0), Vector3.one, "ui_put_on_sale_item_sprite");
                UI2DSprite sprite = icon.AddComponent<UI2DSprite>();
                sprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventories[i].InventoryType[0].objectName);
                SpriteSize.SetMiddle(sprite, 120);
            }

            UIScreenPrefabs.Button(item, gameObject, "UI_Item_Select", 0, new Vector3(180, 180, 1)).parameters[0].ValueCallMethodString = inventories[i].ID;

            itemObjects.Add(item);

            if (selectedInventory == null)
            {
                UI_Item_Select(inventories[i].ID);
            }
            row++;
        }

        if (selectedInventory == null)
        {
            panel.transform.FindChild("ui_put_on_sale_selected_label").GetComponent<UILabel>().text = "Nothing to sell";
            panel.transform.FindChild("ui_put_on_sale_count_label").GetComponent<UILabel>().text = string.Empty;
            panel.transform.FindChild("ui_put_on_sale_price_label").GetComponent<UILabel>().text = string.Empty;
        }
        UI_Labels_Update();
    }

    /// <summary>
    /// Chooses the goods to sell: one unit at its worth.
    /// </summary>
    public void UI_Item_Select(string inventoryID)
    {
        InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(inventoryID);
        if (inventoryData == null || inventoryData.Count <= 0)
        {
            return;
        }

        selectedInventory = inventoryData;
        count = 1;
        price = UnitPrice;
        UI_Labels_Update();
    }

    /// <summary>
    /// One unit more (1) or less (-1), from 1 to the stock (at most countMax); the price follows
    /// the count at the goods' worth.
    /// </summary>
    public void UI_Count_Change(int step)
    {
        if (selectedInventory == null)
        {
            return;
        }

        count = Mathf.Clamp(count + step, 1, Mathf.Min(countMax, selectedInventory.Count));
        price = UnitPrice * count;
        UI_Labels_Update();
    }

    /// <summary>
    /// The price up (1) or down (-1) by the worth of one unit, from 1 gold to priceFactorMax times
    /// the worth of the count.
    /// </summary>
    public void UI_Price_Change(int step)
    {
        if (selectedInventory == null)
        {
            return;
        }

        price = Mathf.Clamp(price + step * UnitPrice, 1, UnitPrice * count * priceFactorMax);
        UI_Labels_Update();
    }

    public void UI_Advertise_Change()
    {
        advertise = !advertise;
        UI_Labels_Update();
    }

    /// <summary>
    /// Lists the chosen goods in the slot and closes the window.
    /// </summary>
    public void UI_Button_Sell()
    {
        if (selectedInventory == null || count <= 0 || !InventoryHandler.get.data.RemoveInventoryCheck(selectedInventory.ID, count))
        {
            return;
        }

        string inventoryID = selectedInventory.ID;
        UI_DoHide();
        UIRoadsideShop.get.UI_Window_Item_Add(selectedRSSItem, inventoryID, count, price, advertise);
    }

    /// <summary>
    /// The gold worth of one unit of the chosen goods (its Resource entry), at least 1.
    /// </summary>
    private int UnitPrice
    {
        get
        {
            int value = 0;
            if (selectedInventory != null && selectedInventory.Resource != null)
            {
                for (int i = 0; i < selectedInventory.Resource.Count; i++)
                {
                    if (selectedInventory.Resource[i].Type == TypesData.TYPE_RESOURCE_GOLD)
                    {
                        value = selectedInventory.Resource[i].Value;
                    }
                }
            }
            return Mathf.Max(1, value);
        }
    }

    private void UI_Labels_Update()
    {
        if (selectedInventory != null)
        {
            panel.transform.FindChild("ui_put_on_sale_selected_label").GetComponent<UILabel>().text = selectedInventory.Name;
            panel.transform.FindChild("ui_put_on_sale_count_label").GetComponent<UILabel>().text = count.ToString();
            panel.transform.FindChild("ui_put_on_sale_price_label").GetComponent<UILabel>().text = price.ToString();
        }
        GameObject advertiseButton = panel.transform.FindChild("ui_put_on_sale_button_advertise").gameObject;
        advertiseButton.transform.FindChild("ui_put_on_sale_button_advertise_label").GetComponent<UILabel>().text = advertise ? "Advertise: on" : "Advertise: off";
    }

    private void UI_Button(string childName, string methodName, int value, string text)
    {
        GameObject button = panel.transform.FindChild(childName).gameObject;
        UIScreenPrefabs.Button(button, gameObject, methodName, value, new Vector3(150, 100, 1));
        if (!string.IsNullOrEmpty(text))
        {
            button.transform.FindChild(childName + "_label").GetComponent<UILabel>().text = text;
        }
    }
}
