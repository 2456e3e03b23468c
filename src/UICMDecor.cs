using UnityEngine;

/// <summary>
/// The menu over a placed decor while it is moved: a button that sends the decor back to the store
/// and a mirror button, which the decor shows only where its flipped footprint fits.
/// </summary>
public class UICMDecor : UICMMoveMenu<BuildingTypeDecor>
{
	private GameObject uiInvertButton;

	public static UICMDecor get
	{
		get { return Singleton<UICMDecor>.Instance; }
	}

	protected override void UI_Build()
	{
		uiInvertButton = UI_Button_Create("ui_cm_decor_invert_button", new Vector3(-60f, 150f, 0f), new Vector3(100, 100, 3), "UI_Invert");
		UI_Button_Create("ui_cm_decor_store_button", new Vector3(60f, 150f, 0f), new Vector3(100, 100, 3), "UI_ReturnToStore");
	}

	public override void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_Decor(buildingType);
		}
	}

	public void UI_DoVisible_Decor(BuildingTypeDecor _buildingType)
	{
		UI_DoVisible_Building(_buildingType);
		panel.SetActive(true);
		UI_SetPosition();
	}

	public void UI_DoHide_Animation()
	{
		UI_DoHide();
	}

	public void UI_Invert_DoVisible_Animation()
	{
		UI_DoInit();
		uiInvertButton.SetActive(true);
	}

	public void UI_Invert_DoHide_Animation()
	{
		UI_DoInit();
		uiInvertButton.SetActive(false);
	}

	/// <summary>
	/// Mirrors the decor; the mirror button stays only while the footprint can flip back here.
	/// </summary>
	public void UI_Invert()
	{
		if (buildingType != null)
		{
			buildingType.GI_Do_Invert();
			// Asked with the decor's own cells free, as while it is lifted.
			buildingType.Building_Up();
			uiInvertButton.SetActive(buildingType.canInvert());
			buildingType.Building_Place();
		}
	}

	/// <summary>
	/// Puts the decor back into the store (it can be placed again for free) and closes the menu.
	/// </summary>
	public void UI_ReturnToStore()
	{
		if (buildingType != null)
		{
			buildingType.ReturnToStore();
			buildingType = null;
		}
		UI_DoHide();
	}
}
