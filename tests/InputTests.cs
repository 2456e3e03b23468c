using UnityEngine;
using Xunit;

// J18: the mouse on the map (pan, click) and the buttons' actions.
public class InputTests : GameTest
{
	// The order board (ButtonsHandler cards) comes at level 4.
	protected override void BeforeStart() { GameServerStandIn.GameServer.Config.newFarm.level = 4; }

	[Fact]
	public void ADragPansTheCameraByItsDeltaAndStopsOnRelease()
	{
		CameraAtRest();
		Transform cameraTransform = CameraHandler.get.mainCamera.transform;
		float start = cameraTransform.position.x;
		float worldPerPixel = CameraHandler.get.mainCamera.orthographicSize / (Screen.height / 2f);

		Input.SetMouse(new Vector2(100f, 100f), true);
		Frames(0.1f);
		Input.SetMouse(new Vector2(200f, 100f), true);
		EngineLoop.Step();
		// Let go on the next frame, right after the move.
		Input.SetMouse(new Vector2(200f, 100f), false);
		Frames(0.2f);

		Assert.Equal(start - 100f * worldPerPixel, cameraTransform.position.x, 3);
	}

	[Fact]
	public void AClickWithoutADragReachesTheObject()
	{
		CameraAtRest();
		Vector2 field = UICamera.ScreenPoint(Find("Field_1"));

		Input.SetMouse(field, true);
		Frames(0.1f);
		Input.SetMouse(field, false);
		Frames(0.1f);

		Assert.True(UICMField.get.visible);
		NoErrors();
	}

	[Fact]
	public void AStillPressAfterAPanLiftsNothingAndClicks()
	{
		CameraAtRest();
		// The pan's movement does not count toward the next press.
		Input.SetMouse(new Vector2(100f, 100f), true);
		Frames(0.1f);
		Input.SetMouse(new Vector2(200f, 100f), true);
		Frames(0.1f);
		Input.SetMouse(new Vector2(200f, 100f), false);
		Frames(0.1f);

		// Held still past the half second after which a dragged field lifts (and offers its mirror).
		Vector2 field = UICamera.ScreenPoint(Find("Field_1"));
		Input.SetMouse(field, true);
		Frames(0.6f);
		Assert.False(UICMInvertField.get.visible);
		Input.SetMouse(field, false);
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
