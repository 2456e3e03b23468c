using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens when an action lacks goods (planting, feeding, producing, mining, an order, a
/// neighbour's request). It lists what is missing, one row a good ("Wheat x2"), and the ruby
/// price of all of it; "ui_not_enough_inventory_button_buy" buys the missing goods and runs the
/// action again, "ui_not_enough_inventory_button_close" gives up.
/// </summary>
public class UINotEnoughInventory : UIPanelMenu
{
    public static UINotEnoughInventory get { get { return Singleton<UINotEnoughInventory>.Instance; } }

    /// <summary>
    /// The goods missing (ID and count), filled by UI_DoVisible_ByData.
    /// </summary>
    public List<InventoryTypeData> missingInventories = new List<InventoryTypeData>();
    public int rubyPrice;

    private Action<InventoryData> returnMethod;
    private InventoryData returnInventory;
    private int rowsShown;

    protected override void UI_OnInit()
    {
        UI_Button("ui_not_enough_inventory_button_buy", "UI_Button_Buy");
        UI_Button("ui_not_enough_inventory_button_close", "UI_DoHide");
    }

    /// <summary>
    /// Opens over the other windows.
    /// </summary>
    public override void UI_DoVisible()
    {
        UI_DoInit();
        UI_Register_Visible(false);
        panel.SetActive(true);
    }

    protected override void UI_OnHide()
    {
        returnMethod = null;
        returnInventory = null;
    }

    /// <summary>
    /// requiredInventories are the goods the action needs (ID and Count each; entries that the
    /// stock already covers are skipped). Buying adds the missing units and calls
    /// retryMethod(inventoryData), which runs the action again with the goods now in stock.
    /// Each missing unit costs the good's PurchaseRubyPrice (at least one ruby).
    /// </summary>
    public void UI_DoVisible_ByData(List<InventoryTypeData> requiredInventories, Action<InventoryData> retryMethod, InventoryData inventoryData)
    {
        missingInventories = new List<InventoryTypeData>();
        rubyPrice = 0;

        if (requiredInventories != null)
        {
            for (int i = 0; i < requiredInventories.Count; i++)
            {
                InventoryData stock = InventoryHandler.get.data.GetInventoryDataByID(requiredInventories[i].ID);
                if (stock == null)
                {
                    continue;
                }

                int missing = requiredInventories[i].Count - InventoryHandler.get.data.GetInventoryCount(stock.ID);
                if (missing > 0)
                {
                    InventoryTypeData missingInventory = new InventoryTypeData();
                    missingInventory.ID = stock.ID;
                    missingInventory.Name = stock.Name;
                    missingInventory.Count = missing;
                    missingInventory.PurchaseRubyPrice = Mathf.Max(1, stock.PurchaseRubyPrice);
                    missingInventories.Add(missingInventory);

                    rubyPrice += missing * missingInventory.PurchaseRubyPrice;
                }
            }
        }

        // Nothing missing (the stock came in meanwhile): the action runs at once.
        if (missingInventories.Count == 0)
        {
            if (retryMethod != null)
            {
                retryMethod(inventoryData);
            }
            return;
        }

        UI_DoHide();
        UI_DoInit();

        returnMethod = retryMethod;
        returnInventory = inventoryData;

        panel.transform.FindChild("ui_not_enough_inventory_title_label").GetComponent<UILabel>().text = "Not enough goods!";

        for (int i = 0; i < missingInventories.Count; i++)
        {
            GameObject row = panel.transform.FindChild("ui_not_enough_inventory_item_" + i).gameObject;
            row.SetActive(true);
            row.GetComponent<UILabel>().text = missingInventories[i].Name + " x" + missingInventories[i].Count;

            InventoryData stock = InventoryHandler.get.data.GetInventoryDataByID(missingInventories[i].ID);
            if (stock.InventoryType != null && stock.InventoryType.Count > 0)
            {
                UI2DSprite icon = row.transform.FindChild("ui_not_enough_inventory_item_sprite").GetComponent<UI2DSprite>();
                icon.sprite2D = ObjectPoolHandler.get.GetSprite(stock.InventoryType[0].objectName);
            }
        }
        // Rows left from a longer list before are hidden.
        for (int i = missingInventories.Count; i < rowsShown; i++)
        {
            panel.transform.FindChild("ui_not_enough_inventory_item_" + i).gameObject.SetActive(false);
        }
        rowsShown = Mathf.Max(rowsShown, missingInventories.Count);

        panel.transform.FindChild("ui_not_enough_inventory_price_label").GetComponent<UILabel>().text = rubyPrice.ToString();
        GameObject buyButton = panel.transform.FindChild("ui_not_enough_inventory_button_buy").gameObject;
        buyButton.transform.FindChild("ui_not_enough_inventory_button_buy_label").GetComponent<UILabel>().text = "Buy for " + rubyPrice + " rubies";

        UI_DoVisible();
    }

    /// <summary>
    /// Takes the rubies, adds the missing goods (beyond the store's limit if need be, as the
    /// action uses them up at once) and runs the action again. Too few rubies open the ruby store.
    /// </summary>
    public void UI_Button_Buy()
    {
        if (!visible)
        {
            return;
        }

        if (!ResourceHandler.get.data.RubyCheckPrice(rubyPrice))
        {
            UIInAppPurchase.get.UI_DoOpenRuby();
            return;
        }

        Action<InventoryData> retry = returnMethod;
        InventoryData retryInventory = returnInventory;
        UI_DoHide();

        ResourceHandler.get.data.RemoveRuby(rubyPrice);

        for (int i = 0; i < missingInventories.Count; i++)
        {
            InventoryData stock = InventoryHandler.get.data.GetInventoryDataByID(missingInventories[i].ID);
            InventoryHandler.get.data.AddInventoryWithoutCheck(stock, missingInventories[i].Count);

            BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10090003, stock.ID, string.Empty, string.Empty, missingInventories[i].Count, missingInventories[i].Count * missingInventories[i].PurchaseRubyPrice);
            BGClientHandler.get.SendCommand(UIConnectionLost.Network_Command_Complete);
        }

        if (retry != null)
        {
            retry(retryInventory);
        }
    }

    private void UI_Button(string childName, string methodName)
    {
        UIScreenPrefabs.Button(panel.transform.FindChild(childName).gameObject, gameObject, methodName, 0, new Vector3(300, 100, 1));
    }
}
