/*
 * Forwards drag start, move and end on the barn panel to UIBarn, and exposes the transform's world
 * and local positions as read-write properties.
 */
using UnityEngine;

public class UIBarnPanel : MonoBehaviour {
  public Vector3 size;
  public bool locked;

  public void UI_DoInit(){

  }

  public void OnDragStart(){
    UIBarn.get.UI_Move_Start();
  }

  public void OnDrag(Vector2 delta){
    UIBarn.get.UI_Move(delta);
  }

  public void OnDragEnd(){
    UIBarn.get.UI_Move_End();
  }
  public Vector3 GetWorldPosition{
    get{ return transform.position;}
    set{ transform.position = value;}
  }
  public Vector3 GetLocalPosition{
    get{ return transform.localPosition; }
    set{ transform.localPosition = value; }
  }
}
