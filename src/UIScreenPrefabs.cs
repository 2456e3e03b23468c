using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the scene and the prefabs of the order board, the roadside shop and the newspaper hold
/// and their code takes as given: the windows' parts under their panel and the buttons' messages
/// (a UIButtonSend, or a ButtonsHandler whose entry 1 the code points at a slot). Each screen
/// calls it once, when it is first set up.
/// </summary>
public static class UIScreenPrefabs
{
	public static void Orders(UIOrders orders)
	{
		Under(orders.panel, orders.ui_send_button, orders.speedUpButton, orders.waitLabel, orders.orderPanelTable, orders.orderPanelSecondTable,
			orders.orderPanelOrderBackground.gameObject, orders.orderXpCoastSelectedItem.gameObject, orders.orderGoldCoastSelectedItem.gameObject,
			orders.orderRemovedTimeLabel.gameObject, orders.endPointOrderName.gameObject, orders.goldenOrderTimeLabel.gameObject,
			orders.orderDailyCoastSelectedItemLabel.gameObject, orders.orderDailyCoastSelectedItemSprite.gameObject,
			orders.orderCoastOnTableParent, orders.orderRemoveTimeOnTableParent);

		Button(orders.ui_send_button, orders.gameObject, "Send", 0);
		Button(orders.panel.transform.FindChild("Trash").gameObject, orders.gameObject, "RemoveItem", 0);
		Buttons(orders.speedUpButton, orders.gameObject, "UI_Button_SpeedUp");
		Buttons(orders.orderItemPrefab, null, null);
		Buttons(orders.orderItemGoldenPrefab, null, null);
		Buttons(orders.orderRemovedItemPrefab, null, null);
	}

	public static void RoadsideShop(UIRoadsideShop shop)
	{
		Under(shop.panel, shop.itemsParent, shop.uiButtonClose, shop.headerLabel.gameObject, shop.leftFriendObject, shop.rightFriendObject,
			shop.edit_sale_parent);
		Under(shop.edit_sale_parent, shop.edit_sale_header_label.gameObject, shop.edit_sale_item_sprite.gameObject, shop.edit_sale_item_count.gameObject,
			shop.edit_sale_items_price.gameObject, shop.edit_sale_advertise.gameObject, shop.edit_sale_time.gameObject,
			shop.edit_sale_check_sprite.gameObject, shop.edit_sale_speed_up_ruby_price_label.gameObject,
			shop.edit_sale_button_put_on_sale_label.gameObject, shop.edit_sale_delete_ruby_price_label.gameObject,
			shop.edit_sale_button_ad, shop.edit_sale_button_put_on_sale, shop.edit_sale_button_delete, shop.edit_sale_ruby_cost_go);
		shop.edit_sale_parent.SetActive(false);

		// A slot card shows only the part of its state (the code turns it on).
		foreach (string card in new string[] { "rss_item", "rss_item_smartphone" })
		{
			Transform item = ObjectPoolHandler.get.GetPrefab(card).transform;
			foreach (string part in new string[] { "item_add_slot", "item_sold_user", "item_lock", "item_sale", "item_sold", "item_unlock_at",
				"body_container_left_gray", "body_container_right_gray", "item_label_sale", "item_sale/item_sale_advertise" })
			{
				item.FindChild(part).gameObject.SetActive(false);
			}
		}

		Button(shop.uiButtonClose, shop.gameObject, "UI_DoHide", 0);
		Button(shop.leftFriendObject, shop.gameObject, "UI_GoToFriendWithIndex", 0);
		Button(shop.rightFriendObject, shop.gameObject, "UI_GoToFriendWithIndex", 0);
		Button(shop.edit_sale_button_ad, shop.gameObject, "UI_EditSale_Advertise_SpeedUp", 0);
		Button(shop.edit_sale_button_put_on_sale, shop.gameObject, "UI_EditSale_PutOnSale", 0);
		Buttons(shop.edit_sale_button_delete, shop.gameObject, "UI_EditSale_Delete");
	}

	/// <summary>
	/// The newspaper's pages lie in its scroll view; its open button stays on the display. The
	/// scene keeps its lists (empty until the first load).
	/// </summary>
	public static void Newspaper(UIGiftCards newspaper)
	{
		Under(newspaper.panel, newspaper.scrollView.gameObject, newspaper.uiButtonLeft, newspaper.uiButtonRight, newspaper.uiButtonClose);
		newspaper.paperItemsParent.transform.SetParent(newspaper.scrollView.transform, false);
		newspaper.panel.SetActive(false);
		newspaper.newspaperData = new List<NewspaperTypeData>();
		newspaper.newspaperItems = new List<RoadSideTypeData>();

		Button(newspaper.uiButtonLeft, newspaper.gameObject, "ChangePageLeft", 0);
		Button(newspaper.uiButtonRight, newspaper.gameObject, "ChangePageRight", 0);
		Button(newspaper.uiButtonClose, newspaper.gameObject, "UI_DoHide", 0);

		GameObject open = GOM.CreateObjectLocal(newspaper.gameObject, new Vector3(-560, -280, 0), Vector3.one, "ui_newspaper_button_open");
		open.AddComponent<UILabel>().text = "Newspaper";
		Button(open, newspaper.gameObject, "UI_DoVisible", 0);
	}

	private static void Under(GameObject panel, params GameObject[] parts)
	{
		foreach (GameObject part in parts)
		{
			part.transform.SetParent(panel.transform, false);
		}
	}

	/// <summary>
	/// A button that sends the method (with the int value) to the target when it is released.
	/// </summary>
	public static void Button(GameObject button, GameObject target, string method, int value)
	{
		UIButtonSendParameters parameters = new UIButtonSendParameters();
		parameters.Event = UIButtonSendEvents.CALL_METHOD;
		parameters.TargetGameObject = target;
		parameters.CallMethod = method;
		parameters.ValueCallMethodInt = value;
		parameters.ValueCallMethodString = string.Empty;
		button.transform.GetOrAddComponent<UIButtonSend>().parameters = new UIButtonSendParameters[] { parameters };
	}

	/// <summary>
	/// A ButtonsHandler that punches the button's scale on a press and calls the method on the
	/// release (entry 1, which the code may point at another target, method or value).
	/// </summary>
	private static void Buttons(GameObject button, GameObject target, string method)
	{
		Param scale = new Param();
		scale.buttonsEvent = ButtonsItem.ButtonEvents.scale;
		scale.source_object = button;
		scale.target = new Vector3(0.9f, 0.9f, 1f);

		Param call = new Param();
		call.buttonsEvent = ButtonsItem.ButtonEvents.call_method;
		call.gameObjectNameCallMethod = string.Empty;
		call.target_object = target;
		call.nameCallMethod = method;

		button.transform.GetOrAddComponent<ButtonsHandler>().param = new Param[] { scale, call };
	}
}
