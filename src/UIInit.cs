/*
 * Sets up the UI registry once: it creates UIHanlder's three provider lists, initialises the store
 * screen, and shows then hides the orders screen. Do_Clear only resets the flag, so a later
 * Do_Load repeats the setup with fresh, empty lists.
 */
using UnityEngine;

public class UIInit : MonoBehaviour {

	bool inited = false;

	//###########################   methods   ###########################
	//Do Load (for Load)
	public void Do_Load() {

		if(inited == false) {

			UIHanlder.get._providers = new System.Collections.Generic.List<IUIProvider>();
			UIHanlder.get.held_providers = new System.Collections.Generic.List<IUIProvider>();
			UIHanlder.get.visibled_ui_providers = new System.Collections.Generic.List<IUIProvider>();

			UIStore.get.UI_DoInit();

            UIOrders.get.UI_DoVisible();
            UIOrders.get.UI_DoHide();

			inited = true;
		}
	}
	
	//Do Save (for Save)
	public void Do_Save() {
		
	}
	
	//Do Clear (for Clear)
	public void Do_Clear() {

		if(inited == true) {

			inited = false;
		}
	}
}
