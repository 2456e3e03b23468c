using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shown on a level-up (LevelDataManager): "Level 5", the goods the new level unlocks and its gifts.
/// "ui_new_level_button_continue" closes it. While it is up the tutorial holds back its fade and
/// window prompts (TutorialHandler.Tutorial_Start); closing it shows the held prompt.
/// </summary>
public class UINewLevel : UIPanelMenu
{
    public static UINewLevel get { get { return Singleton<UINewLevel>.Instance; } }

    protected override void UI_OnInit()
    {
        GameObject button = panel.transform.FindChild("ui_new_level_button_continue").gameObject;
        UIScreenPrefabs.Button(button, gameObject, "UI_DoHide", 0, new Vector3(300, 100, 1));
        button.transform.FindChild("ui_new_level_button_continue_label").GetComponent<UILabel>().text = "Continue";
    }

    /// <summary>
    /// Shows the current level over the other windows; a second level-up while it is open only
    /// updates the labels.
    /// </summary>
    public override void UI_DoVisible()
    {
        UI_DoInit();

        int level = LevelHandler.get.Level;
        panel.transform.FindChild("ui_new_level_label").GetComponent<UILabel>().text = "Level " + level;

        List<string> unlocked = new List<string>();
        InventoryData[] inventories = InventoryHandler.get.data.GetInventoriesByLevel(level);
        for (int i = 0; i < inventories.Length; i++)
        {
            unlocked.Add(inventories[i].Name);
        }
        panel.transform.FindChild("ui_new_level_unlocked_label").GetComponent<UILabel>().text =
            unlocked.Count > 0 ? "Unlocked: " + string.Join(", ", unlocked.ToArray()) : string.Empty;

        // The level's gifts, each with its sprite and count (LevelDataManager hands them on).
        Transform giftsParent = panel.transform.FindChild("ui_new_level_gifts");
        for (int i = giftsParent.childCount - 1; i >= 0; i--)
        {
            Destroy(giftsParent.GetChild(i).gameObject);
        }
        InventoryData[] gifts = InventoryHandler.get.data.GetLevelsGiftsThisLevel(level);
        for (int i = 0; i < gifts.Length; i++)
        {
            GameObject gift = GOM.CreateObjectLocal(giftsParent.gameObject, new Vector3((i - (gifts.Length - 1) * 0.5f) * 160f, 0f, 0f), Vector3.one, "ui_new_level_gift_" + gifts[i].ID);
            gift.AddComponent<UI2DSprite>().sprite2D = ObjectPoolHandler.get.GetSprite(InventoryHandler.get.data.GetLevelsGiftsSpriteNameById(gifts[i]));
            GOM.CreateObjectLocal(gift, new Vector3(0f, -70f, 0f), Vector3.one, "ui_new_level_gift_count_label").AddComponent<UILabel>().text = gifts[i].Count.ToString();
        }

        if (!visible)
        {
            UI_Register_Visible(false);
            panel.SetActive(true);
            AudioHandler.get.AudioPlay("ui_new_level", gameObject);
        }
    }

    public override void UI_DoHide()
    {
        if (visible)
        {
            base.UI_DoHide();
            UI_Tutorial_Show();
        }
    }

    /// <summary>
    /// A tutorial step that started under this window skipped its fade or window prompt; it is
    /// shown now.
    /// </summary>
    private void UI_Tutorial_Show()
    {
        TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
        if (tutorialData == null)
        {
            return;
        }

        if (tutorialData.UIType == TypesData.TUTORIAL_UI_FADE && UITutorialFade.get.shownTutorialID != tutorialData.ID)
        {
            UITutorialFade.get.UI_DoVisible_By_Addit_Value(tutorialData.UIMessage, tutorialData.UITarget);
        }
        else if (tutorialData.UIType == TypesData.TUTORIAL_UI_WINDOW && UITutorialWindow.get.shownTutorialID != tutorialData.ID)
        {
            UITutorialWindow.get.UI_DoVisible_By_Addit_Value(tutorialData.UIMessage, tutorialData.UITarget, tutorialData.UITargetValue);
        }
    }
}
