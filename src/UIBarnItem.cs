/*
 * Handles press and drag input on one barn inventory entry. A press records the touch position,
 * scales the entry up to size_target with HOTween and fills the info panel with the item's name,
 * its description and, for every type but the destroyer, a time text. A release compares the
 * release position with the press position: a tap selects, hides the panel and scales back, while
 * a drag only hides and scales back. Drag events go to UIBarn for scrolling, and the first
 * movement past the threshold hides the panel once per drag.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class UIBarnItem : MonoBehaviour {
  public InventoryData inventory_data;
  public GameObject item_object;
  public Vector3 size;
  public Vector3 size_source,size_target;
  public Vector3 touch_pos_start, touch_pos_end;
  public bool drag_started;
  /// <summary>
  /// Static, so it is shared by every item and holds whichever entry was pressed last.
  /// </summary>
  public static GameObject animatedObject;

  public void OnPress(bool pressed) {
    if (pressed) {
      touch_pos_start = CameraHandler.get.currentTouch.pos;
      Pressed();
    }
    else {
      touch_pos_end   = CameraHandler.get.currentTouch.pos;
      // touch_pos_end has just been set, so this measures the whole press-to-release movement.
      if(is_dragged){
        Dragged ();
      } else {
        Unpressed();
      }
    }
  }

  private void Pressed(){
    UI_Button_Pressed_Animation ();
    string the_name = inventory_data.Name;
    string the_description = inventory_data.Description;
    string the_time = string.Empty;
    if(inventory_data.Type!=TypesData.TYPE_INVENTORY_DESTROYER){
      the_time = TimeActionHandler.get.GetTimeText(inventory_data.Type,inventory_data.ForType)+TimeActionHandler.get.TimeToString(inventory_data.TimeAction.DurationInSeconds);
    }
    // Anchors the panel to item_object when it is set, otherwise to this entry's own object.
    UIInfoPanel.get.DoVisible_ByType(the_name,the_description,the_time,item_object!=null?item_object:gameObject);
  }

  private void Unpressed(){
    UI_Select ();
    UIInfoPanel.get.UI_DoHide ();
    UI_Button_Unpressed_Animation ();
  }

  private void Dragged(){
    UIInfoPanel.get.UI_DoHide ();
    UI_Button_Unpressed_Animation ();
  }

  private void UI_Select(){}

  private void UI_Button_Pressed_Animation(){
    animatedObject = gameObject;
    HOTween.To(transform,0.25f,new TweenParms().Prop("localScale",size_target));
  }

  private void UI_Button_Unpressed_Animation(){
    HOTween.To(transform,0.25f,new TweenParms().Prop("localScale",size_source));
  }

  public bool is_dragged{get{
    bool returns = false;
    // Each axis has a 5-unit dead zone: start (100,100) and end (104,106) counts as a drag because
    // 106 > 105, while end (104,104) stays a tap.
    if(touch_pos_end.x>touch_pos_start.x+5||
       touch_pos_end.x<touch_pos_start.x-5||
       touch_pos_end.y>touch_pos_start.y+5||
       touch_pos_end.y<touch_pos_start.y-5){
      returns = true;
    }
    return returns;    
  }}

  public void OnDragStart(){
    // Cleared here so that OnDrag hides the panel only on the first move that crosses the
    // threshold.
    drag_started = false;
    UIBarn.get.UI_Move_Start();
  }

  public void OnDrag(Vector2 delta){
    if (!drag_started) {
      touch_pos_end   = CameraHandler.get.currentTouch.pos;
      if(is_dragged){
        drag_started = true;
        Dragged ();
      }
    }
    UIBarn.get.UI_Move(delta);
  }

  public void OnDragEnd(){
    UIBarn.get.UI_Move_End();
  }
}
