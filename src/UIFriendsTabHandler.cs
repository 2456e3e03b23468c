/*
 * Shows an info panel with this tab's name and description once a press has been dragged for 0.1
 * seconds, and hides it on release. The time is checked only in OnDrag, so a press held still
 * never opens the panel.
 */
using UnityEngine;

public class UIFriendsTabHandler : MonoBehaviour {
	
	public bool isShown = false;
	public string name;
	public string description ;
	public float PressedTime = 0;

	public void OnPress (bool pressed) {
		if (!pressed) {
			UnPressed();
		}
	}

	public void OnDrag(Vector2 delta) {
		// The drag start is recorded only while PressedTime is 0; UnPressed resets it.
		if (!isShown && PressedTime == 0) {
			PressedTime = RealTime.time;
		}
        if ( PressedTime + 0.1f <= RealTime.time && !isShown  ) {
			UIInfoPanel.get.DoVisible_ByType(name , description, string.Empty , gameObject);
			isShown = true;
		}
	}

	public void UnPressed() {
		if (isShown) {
			UIInfoPanel.get.UI_DoHide();
			isShown = false ;
		}
		PressedTime = 0 ;
	}

}
