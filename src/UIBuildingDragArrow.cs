/*
 * Shows a radial fill indicator at the touch point while a building is held. The first
 * UI_DoVisible_DragArrow call activates the panel 0.3 world units above the touch. Later calls set
 * the fill to the seconds since pressedTime times 1.9, so it reaches full after about 0.53 s.
 * UI_DoHide deactivates the panel and resets the fill to zero.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

public class UIBuildingDragArrow : MonoBehaviour, IUIProvider {
  public GameObject panel;
  public bool uiResizableByScreenSize;
  public UI2DSprite uiBuildingDragArrowForeground;

  public bool inited{get;set;}
  public bool visible{get;set;}
  public bool resizable{get{return uiResizableByScreenSize;}set{uiResizableByScreenSize = value;}}
  public string name{get{return transform.name;}set{transform.name = value;}}
  public static UIBuildingDragArrow get {
    get {
      return Singleton<UIBuildingDragArrow>.Instance;
    }
  }
  public void UI_DoInit() {
    if (!inited) {
      inited = true;
    }
  }
  
  public void UI_DoVisible() {}
  public void UI_DoHide() {
    if (visible) {
      panel.SetActive(false);
      uiBuildingDragArrowForeground.fillAmount = 0.0f;
      visible = false;
    }
  }
  public void UI_DoUpdate() {}
  public void UI_DoResizeByScreenSize(){}

  public void UI_DoVisible_DragArrow(float pressedTime){
    if (!visible) {
      panel.SetActive(true);
      panel.transform.position = CameraHandler.get.uiCamera.ScreenToWorldPoint(CameraHandler.get.currentTouch.pos)+new Vector3(0.0f,0.3f,0.0f);
      visible = true;
    }
    else {
      float time_progress = RealTime.time-pressedTime;
      // The absolute value keeps the fill from going negative if pressedTime lies after the
      // current RealTime.
      time_progress = Mathf.Abs(time_progress);
      uiBuildingDragArrowForeground.fillAmount = time_progress*1.9f;
    }
  }
}
