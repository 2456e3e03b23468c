using UnityEngine;

/// <summary>
/// The mirror button shown over a placed field while it is moved. A tap mirrors the field. The
/// button stays over the field until another screen closes it.
/// </summary>
public class UICMInvertField : UICMMoveMenu<BuildingTypeField>
{
	public static UICMInvertField get
	{
		get { return Singleton<UICMInvertField>.Instance; }
	}

	protected override void UI_Build()
	{
		UI_Button_Create("ui_cm_invert_button", new Vector3(0f, 150f, 0f), new Vector3(100, 100, 3), "UI_Invert");
	}

	public override void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_Invert(buildingType);
		}
	}

	public void UI_DoVisible_Invert(BuildingTypeField _buildingType)
	{
		UI_DoVisible_Building(_buildingType);
		panel.SetActive(true);
		UI_SetPosition();
	}

	public void UI_Invert()
	{
		if (buildingType != null)
		{
			buildingType.GI_Do_Invert();
		}
	}
}
