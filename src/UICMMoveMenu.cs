using UnityEngine;

/// <summary>
/// A menu of buttons shown over a placed building while it is moved; it follows the building on
/// the screen.
/// </summary>
public abstract class UICMMoveMenu<T> : UIPanelMenu where T : MonoBehaviour, BuildingType
{
	[System.NonSerialized] public T buildingType;

	/// <summary>
	/// Takes the building and registers the menu as shown; the caller shows the panel.
	/// </summary>
	protected void UI_DoVisible_Building(T _buildingType)
	{
		UI_DoInit();

		buildingType = _buildingType;

		UI_Register_Visible();
	}

	public override void UI_DoUpdate()
	{
		if (visible)
		{
			UI_SetPosition();
		}
	}

	/// <summary>
	/// Puts the buttons over the building's screen position.
	/// </summary>
	public void UI_SetPosition()
	{
		if (buildingType == null)
		{
			return;
		}

		Vector3 buildingPosition = CameraHandler.get.uiCamera.ScreenToWorldPoint(CameraHandler.get.mainCamera.WorldToScreenPoint(buildingType.buildingRoot.transform.position));
		panel.transform.position = new Vector3(buildingPosition.x, buildingPosition.y, 0f);
	}
}
