using UnityEngine;

/// <summary>
/// One wanted good of the selected order on the order board (UIOrders sets inventory_data and
/// item_object). Holding it shows the good's name, description and where it is made in the info
/// panel; letting go hides the panel.
/// </summary>
public class UIOrdersSecondItem : MonoBehaviour
{
    public InventoryData inventory_data;

    /// <summary>
    /// The order board's item object (set by UIOrders, not by the scene).
    /// </summary>
    [System.NonSerialized]
    public GameObject item_object;

    public void OnPress(bool pressed)
    {
        if (inventory_data == null)
        {
            return;
        }

        if (pressed)
        {
            string madeIn = string.Empty;
            if (inventory_data.TimeAction != null && inventory_data.Type != TypesData.TYPE_INVENTORY_DESTROYER)
            {
                madeIn = TimeActionHandler.get.GetTimeText(inventory_data.Type, inventory_data.ForType)
                    + TimeActionHandler.get.TimeToString(inventory_data.TimeAction.DurationInSeconds);
            }

            UIInfoPanel.get.DoVisible_ByType(inventory_data.Name, inventory_data.Description, madeIn, item_object != null ? item_object : gameObject);
        }
        else
        {
            UIInfoPanel.get.UI_DoHide();
        }
    }
}
