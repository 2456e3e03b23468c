using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The farm's fixed buildings, told apart by ID: the achievement shells (5001), the barn (5002),
/// the silo (5003), the order board (5004) and the roadside shop (5005). A tap opens the screen
/// that belongs to the building. The shells glow while an achievement waits to be claimed, and the
/// roadside shop while a sold item waits to be collected. The order board carries the cards of the
/// orders on it.
/// </summary>
public class BuildingTypeSpecialBuilding : BuildingTypeBase
{
	public const string ID_SHELLS = "5001";
	public const string ID_BARN = "5002";
	public const string ID_SILO = "5003";
	public const string ID_ORDERS = "5004";
	public const string ID_ROADSIDE_SHOP = "5005";

	public bool highlighted;

	public void OnClick()
	{
		switch (data.ID)
		{
			case ID_SHELLS:
				// The achievements need the play services; without them the link is offered.
				if (BGPlayServices.Instance.IsConnected())
					UIAchievements.get.UI_DoVisible();
				else
					UIGoogleConnect.get.UI_DoVisible();
				break;
			case ID_BARN:
				UIBarn.get.UI_DoVisible_ByType(TypesData.TYPE_INVENTORY_BARN);
				break;
			case ID_SILO:
				UIBarn.get.UI_DoVisible_ByType(TypesData.TYPE_INVENTORY_SILO);
				break;
			case ID_ORDERS:
				UIOrders.get.UI_DoVisible();
				break;
			case ID_ROADSIDE_SHOP:
				UIRoadsideShop.get.UI_DoVisible();
				break;
		}
	}

	/// <summary>
	/// The shells glow while any unlocked achievement is not yet claimed.
	/// </summary>
	public void HighlightShells()
	{
		GI_Highlight(BGPlayServices.Instance.newAchievements.Count > 0);
	}

	/// <summary>
	/// The roadside shop's sold sign: it glows while an item of the player's shop is sold and its
	/// gold not yet collected. Called when an item sells and when one is collected.
	/// </summary>
	public void Inventory_Production_Complete(object returnObject)
	{
		List<RoadSideTypeData> itemsData = UIRoadsideShop.get.itemsData;
		GI_Highlight(itemsData != null && itemsData.Any(b => b != null && b.State == TypesData.TYPE_RSSHOP_SOLD));
	}

	private void GI_Highlight(bool highlight)
	{
		if (highlight == highlighted)
		{
			return;
		}

		highlighted = highlight;

		if (highlight)
		{
			buildingObjectViewTool.SetColor_Blink_Start();
		}
		else
		{
			buildingObjectViewTool.SetColor_Blink_Stop();
		}
	}

	/// <summary>
	/// buildingObject is the root itself, so that this component can be found from it; the model
	/// carries the ViewTool (and the order board's cards).
	/// </summary>
	public override void GI_Object_Load(GameObjectType objectType)
	{
		base.GI_Object_Load(objectType);

		if (data.ID == ID_ORDERS)
		{
			GI_Order_Cards_Create(buildingObject);
		}

		buildingObject = gameObject;
	}

	/// <summary>
	/// The order board's cards "order_1", "order_2" ... in rows of three, one for each order the
	/// board can hold, each with its golden mark ("gold") and its done mark ("check_sprite").
	/// UIOrders finds them by name and shows one card for each order.
	/// </summary>
	private void GI_Order_Cards_Create(GameObject buildingModelObject)
	{
		int cardsCount = UIOrders.get.ordersTableMaxCount;

		for (int i = 0; i < cardsCount; i++)
		{
			Vector3 cardPosition = new Vector3((i % 3 - 1) * 0.3f, 0.9f - (i / 3) * 0.3f, 0f);
			GameObject card = GOM.CreateObjectLocal(buildingModelObject, cardPosition, Vector3.one, "order_" + (i + 1));
			card.AddComponent<SpriteRenderer>();

			GOM.CreateObjectLocal(card, Vector3.zero, Vector3.one, "gold").SetActive(false);
			GOM.CreateObjectLocal(card, Vector3.zero, Vector3.one, "check_sprite").SetActive(false);
		}
	}
}
