/*
 * Shows remaining time and speed-up cost for the building being worked on, and lets the player
 * finish it early with two taps on the speed-up button. UI_DoVisible_ByType stores the building
 * and its time action, then UI_DoVisible registers with UIHanlder, closes the other panels and
 * positions the bar. UI_DoUpdate refreshes the labels and hides the bar once the action completes
 * or is sped up. A first tap arms canSpeedUp and starts a looping pulse; a second tap calls
 * Building_SpeedUp with the current cost.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class UIBuildingProgressBar: MonoBehaviour, IUIProvider {
  public UILabel buildingLabel;
  public GameObject panel;
  public bool uiResizableByScreenSize;
  public TimeAction buildingTimeAction;
  public BuildingType buildingType;
  public int speedUpMultiple;
  public UI2DSprite uiInventoryTimeProgressSprite;
  public UILabel    uiInventoryTimeLabel;
  public UILabel    uiInventorySpeedUpCoastLabel;
  public GameObject speedUpButton;
  public bool canSpeedUp;
  /// <summary>
  /// Id of the looping pulse tween; it is set to empty after the pulse is stopped.
  /// </summary>
  private string uiAnimationHTIDDT;

  public static UIBuildingProgressBar get {
    get {
      return Singleton<UIBuildingProgressBar>.Instance;
    }
  }

  public bool inited{get;set;}
  public bool visible{get;set;}
  public bool resizable{get{return uiResizableByScreenSize;}set{uiResizableByScreenSize = value;}}
  public string name{get{return transform.name;}set{transform.name = value;}}
  public void UI_DoInit() {
    if (!inited) {
      UIScreenPrefabs.Button(speedUpButton, gameObject, "SpeedUp_Building");
      UIHanlder.get.UI_Add(this);
      inited = true;
    }
  }

  public void UI_DoVisible() {
    UI_DoInit();
    if (!visible) {
      UIHanlder.get.UI_Close_BesidesThis(this);
      UI_SetPosition();
      panel.SetActive(true);
      visible = true;
      buildingLabel.text = buildingType.data.Name;
      UIHanlder.get.UI_DoVisibled(this);
    }
    else {
      buildingLabel.text = buildingType.data.Name;
      UI_SetPosition();
    }
    // Showing the bar again, even as a refresh for another building, disarms the double tap, so
    // the next tap only prompts.
    canSpeedUp = false;
  }

  public void UI_DoHide() {
    if (visible) {
      // With both references cleared, UI_DoUpdate and SpeedUp_Building do nothing until
      // UI_DoVisible_ByType supplies new ones.
      buildingTimeAction = null;
      buildingType       = null;
      panel.SetActive(false);
      visible = false;
      UIHanlder.get.UI_Hided(this);
      UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
    }
  }

  public void UI_DoUpdate() {
    if (visible&&buildingTimeAction!=null) {
      if(buildingTimeAction.PercentageComplete<1.0f&&
      !buildingTimeAction.SpeedUp){
        // For these two building UIDs below level 6, the cost label shows "0" instead of the
        // computed cost.
        if(buildingType.data.UID.Equals("Feed Grinder_0")||
        buildingType.data.UID.Equals("Bakery_0")){
          if(LevelHandler.get.Level<6){
            uiInventoryTimeLabel.text = TimeActionHandler.get.TimeToString(buildingTimeAction.RemainingTime);
            uiInventoryTimeProgressSprite.fillAmount = buildingTimeAction.PercentageComplete;
            uiInventorySpeedUpCoastLabel.text = "0";
          } else {
            uiInventoryTimeLabel.text = TimeActionHandler.get.TimeToString(buildingTimeAction.RemainingTime);
            uiInventorySpeedUpCoastLabel.text = TimeActionHandler.get.SpeedUp_Coast(buildingTimeAction).ToString();
            uiInventoryTimeProgressSprite.fillAmount = buildingTimeAction.PercentageComplete;
          }
          
        }else {
          uiInventoryTimeLabel.text = TimeActionHandler.get.TimeToString(buildingTimeAction.RemainingTime);
          uiInventorySpeedUpCoastLabel.text = TimeActionHandler.get.SpeedUp_Coast(buildingTimeAction).ToString();
          uiInventoryTimeProgressSprite.fillAmount = buildingTimeAction.PercentageComplete;
        }

      }else {
        // The bar closes as soon as the action reaches 100% or has been sped up.
        UI_DoHide();
      }
    }
  } 

  public void UI_DoResizeByScreenSize() {
    
  }

  public void SpeedUp_Building(){
    if(canSpeedUp){
      if(buildingType!=null&&buildingTimeAction!=null){
        // The amount charged is computed again at tap time, so it matches the cost at that moment.
        buildingType.Building_SpeedUp(TimeActionHandler.get.SpeedUp_Coast(buildingTimeAction));
        UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
      }
    } else {
      // The first tap only arms canSpeedUp and shows a prompt; nothing is charged.
      UIPopupMessage.get.UI_DoVisible("Tap again to speed up!");
      canSpeedUp = true;
      UI_AnimationBlinkSpeedUpButton_Double_Tap_Start();
    }
  }

  public void UI_SetPosition(){
    // Converts the building's world position to screen space with the main camera, then to world
    // space with the UI camera, so the bar sits over the building.
    Vector3 vector_buildingProgressBar = CameraHandler.get.uiCamera.ScreenToWorldPoint(
      CameraHandler.get.mainCamera.WorldToScreenPoint(buildingType.buildingObject.transform.position));
    panel.transform.position = new Vector3(vector_buildingProgressBar.x,vector_buildingProgressBar.y-0.075f,0.0f);

    UIRoot root = UIRoot.list[0];
    UIPanel panel_bound = root.GetComponent<UIPanel>();
    // Clamps into the root panel's corners, bottom-left [0] to top-right [2], with margins of 0.4
    // left, 1.0 right, 0.1 bottom and 0.4 top: x = -3 with a left corner at -2.5 becomes -2.1.
    panel.transform.position = new Vector3(
      Mathf.Clamp(vector_buildingProgressBar.x,panel_bound.worldCorners[0].x+0.4f,panel_bound.worldCorners[2].x-1.0f),
      Mathf.Clamp(vector_buildingProgressBar.y,panel_bound.worldCorners[0].y+0.1f,panel_bound.worldCorners[2].y-0.4f),
    0.0f);
  }
  
  public void UI_DoVisible_ByType(TimeAction _buildingTimeAction,BuildingType _buildingType){
    buildingType = _buildingType;
    buildingTimeAction = _buildingTimeAction;
    UI_DoVisible();
  }
  
  public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Start(){
    // No pulse is started when the action is already finished or sped up.
    if(buildingTimeAction.PercentageComplete>=1.0f||
    buildingTimeAction.SpeedUp){return;}
    // Random id lets the stop method kill just this looping tween; a pulse already running goes first.
    UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
    uiAnimationHTIDDT= GOM.RandomString();
    Vector3[] _points = {
      new Vector3(1f, 1f, 1f),
      new Vector3(1.15f,1.15f,1.15f)
      };
    // Scales between 1 and 1.15 on a curved path for 0.5 s per leg; Loops(-1) repeats it until it
    // is killed by its id.
    HOTween.To(speedUpButton.transform,0.5f,
      new TweenParms().Prop("localScale",new PlugVector3Path(_points, PathType.Curved)).Id(uiAnimationHTIDDT).Loops(-1,LoopType.YoyoInverse));
  }

  public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop(){
    GOM.HTIDKill(uiAnimationHTIDDT);
    uiAnimationHTIDDT=string.Empty;
  }
}
