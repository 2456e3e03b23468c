using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One question window for the cases where an action cannot go on as it is: too little gold for
/// a building (buy the rest with rubies), a full barn or silo (upgrade it), the last units of a
/// crop about to be used (go on anyway) and the roadside shop's advertising wait (skip it for a
/// ruby). The title, message and ruby price are labels on the panel; "ui_not_enough_button_yes"
/// answers yes and "ui_not_enough_button_no" closes the window.
/// </summary>
public class UINotEnough : UIPanelMenu
{
    public static UINotEnough get { get { return Singleton<UINotEnough>.Instance; } }

    /// <summary>
    /// The answer the building waits for after NotEnoughGold: false builds it, true destroys it.
    /// Every way of closing the window answers it once.
    /// </summary>
    private Action<bool> goldAnswer;
    private int goldCount;
    private int rubyPrice;

    /// <summary>
    /// What the yes button does for the other questions.
    /// </summary>
    private Action yesAction;

    protected override void UI_OnInit()
    {
        UI_Button("ui_not_enough_button_yes", "UI_Button_Yes");
        UI_Button("ui_not_enough_button_no", "UI_DoHide");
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

    /// <summary>
    /// Closing without yes refuses: a building waiting for gold is destroyed.
    /// </summary>
    public override void UI_DoHide()
    {
        base.UI_DoHide();
        Answer_Gold(true);
    }

    protected override void UI_OnHide()
    {
        yesAction = null;
    }

    /// <summary>
    /// A building costs goldNeed more gold than the player has. The rest can be bought with
    /// rubies at the in-app store's rate (UIInAppPurchase: 12 + √(2 × level) gold a ruby), so at
    /// level 8 a shortfall of 50 gold costs 4 rubies. buildOrDestroy(false) builds, (true) takes
    /// the building away. No gold missing means the rubies were short: the ruby store opens and
    /// the building is taken away.
    /// </summary>
    public void NotEnoughGold(int goldNeed, Action<bool> buildOrDestroy)
    {
        // An earlier question still open is refused first.
        Answer_Gold(true);

        if (goldNeed <= 0)
        {
            if (buildOrDestroy != null)
            {
                buildOrDestroy(true);
            }
            UIInAppPurchase.get.UI_DoOpenRuby();
            return;
        }

        goldCount = goldNeed;
        rubyPrice = GoldToRuby(goldNeed);

        UI_Show("Not enough gold!",
            "You need " + goldNeed + " more gold. Buy it for " + rubyPrice + " rubies?",
            rubyPrice.ToString(), "Buy", null);

        goldAnswer = buildOrDestroy;
    }

    public void BarnFull()
    {
        UI_Show("Barn is full!", "Upgrade your barn to store more goods.", string.Empty, "Upgrade",
            delegate { UIBarn.get.UI_DoVisible_ByType(TypesData.TYPE_INVENTORY_BARN); });
    }

    public void SiloFull()
    {
        UI_Show("Silo is full!", "Upgrade your silo to store more crops.", string.Empty, "Upgrade",
            delegate { UIBarn.get.UI_DoVisible_ByType(TypesData.TYPE_INVENTORY_SILO); });
    }

    /// <summary>
    /// The action would use the last units of these crops while no field grows them. Yes calls
    /// returnMethod(inventoryData) and the action goes on; no keeps the crops.
    /// </summary>
    public void LastCrop(List<string> inventoriesID, Action<InventoryData> returnMethod, InventoryData inventoryData)
    {
        List<string> names = new List<string>();
        for (int i = 0; i < inventoriesID.Count; i++)
        {
            InventoryData crop = InventoryHandler.get.data.GetInventoryDataByID(inventoriesID[i]);
            names.Add(crop != null ? crop.Name : inventoriesID[i]);
        }

        UI_Show("Last crops!",
            "This uses your last " + string.Join(", ", names.ToArray()) + ". You will have none left to plant. Continue?",
            string.Empty, "Continue",
            delegate
            {
                if (returnMethod != null)
                {
                    returnMethod(inventoryData);
                }
            });
    }

    /// <summary>
    /// The roadside shop's free advertising is still waiting; yes skips the wait for one ruby
    /// (UIRoadsideShop.UI_PurchaseTime checks and takes the ruby and closes this window).
    /// </summary>
    public void UI_PurchaseTime()
    {
        UI_Show("Advertise now?", "Skip the waiting time and advertise for 1 ruby?", "1", "Advertise",
            delegate { UIRoadsideShop.get.UI_PurchaseTime(); });
    }

    /// <summary>
    /// Yes: buys the missing gold and lets the building be built, or runs the question's action.
    /// Without enough rubies for the gold the ruby store opens and the building is taken away.
    /// </summary>
    public void UI_Button_Yes()
    {
        if (goldAnswer != null)
        {
            Action<bool> answer = goldAnswer;
            goldAnswer = null;
            UI_DoHide();

            if (ResourceHandler.get.data.RubyCheckPrice(rubyPrice))
            {
                ResourceHandler.get.data.RemoveRuby(rubyPrice);
                ResourceHandler.get.data.AddGold(goldCount);

                BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10090002, TypesData.TYPE_RESOURCE_GOLD, string.Empty, string.Empty, goldCount, rubyPrice);
                BGClientHandler.get.SendCommand(UIConnectionLost.Network_Command_Complete);

                answer(false);
            }
            else
            {
                answer(true);
                UIInAppPurchase.get.UI_DoOpenRuby();
            }
            return;
        }

        Action action = yesAction;
        yesAction = null;
        UI_DoHide();

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Rubies for an amount of gold, rounded up.
    /// </summary>
    public int GoldToRuby(int gold)
    {
        float goldForRuby = 12f + Mathf.Sqrt(2f * LevelHandler.get.Level);
        return Mathf.Max(1, Mathf.CeilToInt(gold / goldForRuby));
    }

    private void UI_Show(string title, string message, string price, string yesText, Action action)
    {
        // A question already open is closed (and a waiting building refused) before the new one.
        UI_DoHide();

        UI_DoInit();
        yesAction = action;

        UI_Label(panel, "ui_not_enough_title_label").text = title;
        UI_Label(panel, "ui_not_enough_message_label").text = message;

        UILabel priceLabel = UI_Label(panel, "ui_not_enough_price_label");
        priceLabel.text = price;
        priceLabel.gameObject.SetActive(!string.IsNullOrEmpty(price));

        UI_Label(panel.transform.FindChild("ui_not_enough_button_yes").gameObject, "ui_not_enough_button_yes_label").text = yesText;
        UI_Label(panel.transform.FindChild("ui_not_enough_button_no").gameObject, "ui_not_enough_button_no_label").text = "Close";

        UI_DoVisible();
    }

    private void Answer_Gold(bool destroy)
    {
        if (goldAnswer != null)
        {
            Action<bool> answer = goldAnswer;
            goldAnswer = null;
            answer(destroy);
        }
    }

    private UILabel UI_Label(GameObject parent, string childName)
    {
        return parent.transform.FindChild(childName).GetComponent<UILabel>();
    }

    private void UI_Button(string childName, string methodName)
    {
        UIScreenPrefabs.Button(panel.transform.FindChild(childName).gameObject, gameObject, methodName, 0, new Vector3(300, 100, 1));
    }
}
