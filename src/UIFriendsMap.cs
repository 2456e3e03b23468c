/*
 * Implements the IUIProvider lifecycle for the friends map as flags only. Init and show just set
 * their flags, and hide clears visibility and reports to UIHanlder once per change from shown to
 * hidden.
 */
using UnityEngine;

public class UIFriendsMap : MonoBehaviour , IUIProvider {
	public bool inited {
		get;
		set;
	}	
	
	public bool visible {
		get;
		set;
	}	
	
	public bool resizable {
		get { 
			return uiResizableByScreenSize;
		} 
		set { 
			uiResizableByScreenSize = value;
		} 
	} 
	
	public string name {
		get { 
			return transform.name;
		} 
		set { 
			transform.name = value; 
		} 
	} 

	public     GameObject panel;
	public     bool uiResizableByScreenSize;

	public void UI_DoInit() {
		if (!inited) {
			inited = true;
		}
	}
	
	
	public void UI_DoVisible() {
		if (!visible) {
			visible = true;
		}
	}
	
	
	public void UI_DoHide() {
		if (visible) {
			visible = false;	
			UIHanlder.get.UI_Hided(this);
		}
	}
	
	
	public void UI_DoUpdate() {
		
	}
	
	public void UI_DoResizeByScreenSize() {
		
	}

	public void UI_Create_Items () {}
	public void UI_Create_Item () {}

}
