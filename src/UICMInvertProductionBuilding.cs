using UnityEngine;

/// <summary>
/// The mirror button shown over a placed production building while it is moved. The building
/// shows or hides the button as its footprint allows a flip at the current cell; a tap mirrors the
/// building.
/// </summary>
public class UICMInvertProductionBuilding : UICMMoveMenu<BuildingTypeProductionBuilding>
{
	public static UICMInvertProductionBuilding get
	{
		get { return Singleton<UICMInvertProductionBuilding>.Instance; }
	}

	protected override void UI_Build()
	{
		UI_Button_Create("ui_cm_invert_button", new Vector3(0f, 250f, 0f), new Vector3(100, 100, 3), "UI_Invert");
	}

	public override void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_Invert(buildingType);
			UI_DoVisible_Animation();
		}
	}

	/// <summary>
	/// Takes the building and registers the menu as shown; the button itself appears with
	/// UI_DoVisible_Animation.
	/// </summary>
	public void UI_DoVisible_Invert(BuildingTypeProductionBuilding _buildingType)
	{
		UI_DoVisible_Building(_buildingType);
		UI_SetPosition();
	}

	public void UI_DoVisible_Animation()
	{
		UI_DoInit();
		panel.SetActive(true);
		UI_SetPosition();
	}

	public void UI_DoHide_Animation()
	{
		UI_DoInit();
		panel.SetActive(false);
	}

	/// <summary>
	/// Mirrors the building; the button goes away when the mirrored footprint cannot flip back here.
	/// </summary>
	public void UI_Invert()
	{
		if (buildingType != null)
		{
			buildingType.GI_Do_Invert();

			if (!buildingType.canInvert())
			{
				UI_DoHide_Animation();
			}
		}
	}
}
