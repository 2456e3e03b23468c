/*
 * Plays configurable press feedback on a button and sends a message on release. Each parameters
 * entry either tweens a target's localScale, to TargetVector on press and back to SourceVector
 * with an elastic ease on release, or sends CallMethod to its target when the button is released.
 * If a drag leaves the button or a second finger touches, OnDrag runs the release path early with
 * drag_started set, so the scale resets but no message is sent. The next press clears
 * drag_started.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class UIButtonSend:MonoBehaviour{
  public UIButtonSendParameters[] parameters;
  [HideInInspector]
  public Vector3 touch_pos_start, touch_pos_end;
  [HideInInspector]
  public bool drag_started;
  [HideInInspector]
  public bool is_pressed;
  public BoxCollider box_collider;
  public void OnPress(bool pressed) {
    // The start position is recorded on both press and release, so is_dragged_x and is_dragged_y
    // measure from the latest press event.
    touch_pos_start  = CameraHandler.get.currentTouch.pos;
    if (pressed) {
      UIButtonSendPressed();
    }    
    else {
      UIButtonSendUnpressed();
    }
    // The collider is cached on the first press; until then bound returns an empty rect.
    if(box_collider==null) box_collider = transform.GetComponent<BoxCollider>();
  }

  public void OnDragStart(){}

  public void OnDrag(Vector2 delta){
    if(!drag_started&&is_touch_out){
      drag_started = true;
      UIButtonSendUnpressed();
    }
  }

  public void OnDragEnd(){
    // The scale is reset again only if the button still counts as pressed, that is, no release
    // path has run.
    if(is_pressed){
      for(int i=0; i<parameters.Length; i++){
      UIButtonSendParameters parameter = parameters[i];
        if(parameter.Event == UIButtonSendEvents.SCALE_PINGPONG){
          SendUnpressed_Scale_PingPong(parameter);
        }
      }
    }
  }

  public void UIButtonSendPressed() {
    if(drag_started){
      drag_started = false;
    }
    for(int i=0; i<parameters.Length; i++){
      UIButtonSendParameters parameter = parameters[i];
      if(parameter.Event == UIButtonSendEvents.SCALE_PINGPONG){
        SendPressed_Scale_PingPong(parameter);
      } else if(parameter.Event == UIButtonSendEvents.CALL_METHOD){
        SendPressed_CallMethod(parameter);
		// The click sound plays on press, once for each CALL_METHOD entry.
		AudioHandler.get.AudioPlay("ui_menu_item_click","2",AudioHandler.get.gameObject);
      }
    }
    is_pressed = true;
  }

  public void UIButtonSendUnpressed() {
    for(int i=0; i<parameters.Length; i++){
      UIButtonSendParameters parameter = parameters[i];
      if(parameter.Event == UIButtonSendEvents.SCALE_PINGPONG){
        SendUnpressed_Scale_PingPong(parameter);
      } else if(parameter.Event == UIButtonSendEvents.CALL_METHOD && !drag_started){
        SendUnpressed_CallMethod(parameter);
      }
    }
    is_pressed = false;
  }

  public void SendPressed_Scale_PingPong(UIButtonSendParameters parameter){
    HOTween.To(parameter.TargetGameObject.transform,parameter.Time,new TweenParms().Prop("localScale",parameter.TargetVector));
  }
  
  public void SendUnpressed_Scale_PingPong(UIButtonSendParameters parameter){
    HOTween.To(parameter.TargetGameObject.transform,parameter.Time,new TweenParms().Prop("localScale",parameter.SourceVector).Ease(EaseType.EaseInOutElastic));
  }

  public void SendPressed_CallMethod(UIButtonSendParameters parameter){}

  public void SendUnpressed_CallMethod(UIButtonSendParameters parameter){
      // A non-empty string argument takes priority; otherwise ValueCallMethodInt is sent, even if
      // it is 0.
      if(!string.IsNullOrEmpty(parameter.ValueCallMethodString)){
        parameter.TargetGameObject.SendMessage(parameter.CallMethod,parameter.ValueCallMethodString,SendMessageOptions.DontRequireReceiver);
      } else {
        parameter.TargetGameObject.SendMessage(parameter.CallMethod,parameter.ValueCallMethodInt,SendMessageOptions.DontRequireReceiver);
      }
  }

  public bool is_touch_out{get{
    // The touch counts as out when another object is hovered or more than one finger is down.
    if(CameraHandler.get.hoveredObject!=gameObject||(Input.touchCount>1)){
      return true;
    }
    return false;
  }}

  public bool is_dragged_x{get{
    bool returns = false;
    // Reading this property also overwrites touch_pos_end with the current touch.
    touch_pos_end   = CameraHandler.get.currentTouch.pos;
    if(touch_pos_end.x>touch_pos_start.x+5||
       touch_pos_end.x<touch_pos_start.x-5){
      returns = true;
    }
    return returns;    
  }}
  
  public bool is_dragged_y{get{
    bool returns = false;
    
    touch_pos_end   = CameraHandler.get.currentTouch.pos;
    if(touch_pos_end.y>touch_pos_start.y+5||
       touch_pos_end.y<touch_pos_start.y-5){
      returns = true;
    }
    return returns;    
  }}

  public Rect bound{get{
    if(box_collider==null){return new Rect(0.0f,0.0f,0.0f,0.0f);}
    // Builds a rect from the transform's center and the unscaled collider size, with y at the top
    // edge: position (2,1) and size (1,0.5) give Rect(1.5,1.25,1,0.5).
    return new Rect(transform.position.x-box_collider.size.x/2.0f,
                    transform.position.y+box_collider.size.y/2.0f,
                    box_collider.size.x,box_collider.size.y);
    }}
}
[System.Serializable]
public class UIButtonSendParameters {
  public UIButtonSendEvents Event;
  public GameObject TargetGameObject;
  public Vector3    SourceVector;
  public Vector3    TargetVector;
  public float      Value = 0.75f;
  public float      Time  = 0.075f;
  public string     CallMethod;
  public int    	ValueCallMethodInt;
  public string 	ValueCallMethodString;
}
