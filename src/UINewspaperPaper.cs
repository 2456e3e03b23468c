using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of the newspaper (UIGiftCards adds it to every page it builds). It shows the page's
/// goods on sale ("paper_item_on_sale_N", N counting through the whole newspaper), each with its
/// count, price and seller; a tap on one takes the player to the seller's farm and shop. A tap on
/// a page at the side brings it to the middle, as the arrows and drags do; the newspaper's
/// centring then scales it up and makes it the current page.
/// </summary>
public class UINewspaperPaper : MonoBehaviour
{
    private List<RoadSideTypeData> items;

    public void OnClick()
    {
        UIGiftCards newspaper = UIGiftCards.get;
        if (newspaper == null || !newspaper.visible || newspaper.centering == null)
        {
            return;
        }

        newspaper.centering.CenterOn(transform);
    }

    /// <summary>
    /// The goods in rows of three (two on a phone) under the page's items parent.
    /// </summary>
    public void UI_Items_Create(List<RoadSideTypeData> onSale, GameObject parent, GameObject prefab)
    {
        items = onSale;
        int columns = SmartphoneDetector.get.IsSmartphone ? 2 : 3;

        for (int i = 0; i < items.Count; i++)
        {
            RoadSideTypeData item = items[i];
            GameObject itemObject = GOM.InstantiateObjectLocal(prefab, parent, new Vector3(-500 + 500 * (i % columns), 400 - 400 * (i / columns), 0), Vector3.one,
                "paper_item_on_sale_" + (UIGiftCards.get.newspaperItems.IndexOf(item) + 1));

            UI2DSprite sprite = itemObject.transform.FindChild("paper_item_on_sale_sprite").GetComponent<UI2DSprite>();
            sprite.sprite2D = ObjectPoolHandler.get.GetSprite(InventoryHandler.get.data.GetInventoryDataByID(item.ID).InventoryType[0].objectName);
            SpriteSize.SetMiddle(sprite, 175);
            itemObject.transform.FindChild("paper_item_on_sale_count").GetComponent<UILabel>().text = item.Count + "x";
            itemObject.transform.FindChild("paper_item_on_sale_price").GetComponent<UILabel>().text = item.Price.ToString();
            itemObject.transform.FindChild("paper_item_on_sale_seller").GetComponent<UILabel>().text = item.UserName;

            UIScreenPrefabs.Button(itemObject, gameObject, "UI_Item_Select", i);
        }
    }

    /// <summary>
    /// The seller's farm is visited from the newspaper, so the seller's shop opens there.
    /// </summary>
    public void UI_Item_Select(int i)
    {
        RoadSideTypeData item = items[i];
        UserType seller = new UserType(item.UserID, string.Empty, false, TypesData.FRIEND_TYPE_FRIEND, "ui_friends_menu_friend_slot_default_avatar", 0);
        seller.name = item.UserName;

        UIGiftCards.get.UI_DoHide();
        UIFriends.get.PressedOnItem(seller, true);
    }
}
