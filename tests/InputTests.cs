using UnityEngine;
using Xunit;

// J18: the mouse on the map (pan, click) and the buttons' actions.
public class InputTests : GameTest
{
	// The order board (ButtonsHandler cards) comes at level 4.
	protected override void BeforeStart() { GameServerStandIn.GameServer.Config.newFarm.level = 4; }

	static void Mouse(Vector2 position, bool held) { Input.SetMouse(position, held); }

	[Fact]
	public void ADragPansTheCameraByItsDeltaAndStopsOnRelease()
	{
		Assert.True(Until(() => !CameraHandler.get.moveToObject), "the camera kept moving");
		Transform cameraTransform = CameraHandler.get.mainCamera.transform;
		float start = cameraTransform.position.x;
		float worldPerPixel = CameraHandler.get.mainCamera.orthographicSize / (Screen.height / 2f);

		Mouse(new Vector2(100f, 100f), true);
		Frames(0.1f);
		Mouse(new Vector2(200f, 100f), true);
		EngineLoop.Step();
		// Let go on the next frame, right after the move.
		Mouse(new Vector2(200f, 100f), false);
		Frames(0.2f);

		Assert.Equal(start - 100f * worldPerPixel, cameraTransform.position.x, 3);
	}

	[Fact]
	public void AClickWithoutADragReachesTheObject()
	{
		Assert.True(Until(() => !CameraHandler.get.moveToObject), "the camera kept moving");
		Vector2 field = UICamera.ScreenPoint(Find("Field_1"));

		Mouse(field, true);
		Frames(0.1f);
		Mouse(field, false);
		Frames(0.1f);

		Assert.True(UICMField.get.visible);
		NoErrors();
	}

	[Fact]
	public void AnOrderCardCallsItsMethodUnlessDraggedOff()
	{
		Click("Order Board");
		Assert.True(Until(() => UIOrders.get.visible && UIOrders.get.ordersObjects[2] != null));

		Click(UIOrders.get.ordersObjects[1]);
		Assert.Equal(1, UIOrders.get.selectedItem);

		Drag(UIOrders.get.ordersObjects[2], Find("UI Root/UIStore/ui_store_button_open"));
		Assert.Equal(1, UIOrders.get.selectedItem);
		NoErrors();
	}
}
