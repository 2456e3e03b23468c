/*
 * Makes a roadside shop entry behave as a pressable button. A press scales it to size_target, a
 * release scales it back to size_source, and a short tap with no drag reports its number to
 * UIRoadsideShop. OnPress records the start and end touch positions from CameraHandler, OnDrag
 * marks a drag once the touch leaves the item, and Unpressed combines both to decide whether to
 * select. border gives the item's screen rectangle.
 */
#region


using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;

#endregion


/*
UIRoadside view
*/
public class UIRoadsideShopItem : MonoBehaviour
{

    public RoadSideTypeData roadSideTypeData;


    /// <summary>
    /// border reads size as the item's width and height in screen space; size_source and
    /// size_target are the localScale values the 0.25 s tweens move between.
    /// </summary>
    public Vector3 size                     = new Vector3(); //main
    public Vector3 size_source              = new Vector3(); //source animated
    public Vector3 size_target              = new Vector3(); //target animated

    private float distanceThreshold         = 10f;
    [HideInInspector]
    public Vector3 touch_pos_start          = Vector3.zero;
    [HideInInspector]
    public Vector3 touch_pos_end            = Vector3.zero;
    [HideInInspector]
    public bool drag_started                = false;
    [HideInInspector]
    public bool is_pressed                  = false;

    public int number;

    /*
      Properties
     */

    public bool is_touch_out
    {

        get
        {
            if (CameraHandler.get.hoveredObject != gameObject || Input.touchCount > 1)
                return true;

            return false;
        }

    }


    /*
    Events functions
   */

    //universal on press function
    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            touch_pos_start = CameraHandler.get.currentTouch.pos;
            Pressed();
        }
        else
        {
            touch_pos_end = CameraHandler.get.currentTouch.pos;
            Unpressed();

        }
    }

    //universal drag start
    public void OnDragStart()
    { }

    //universal drag function
    public void OnDrag(Vector2 delta)
    {
        // Once the touch hovers elsewhere or a second finger is down, the press counts as a drag
        // for the rest of the gesture: the item shrinks back and Unpressed will not select it.
        if (!drag_started)
            if (is_touch_out == true)
            {
                drag_started = true;
                UI_Button_Unpressed_Animation();
            }
    }

    //universal drag end
    public void OnDragEnd()
    {
        is_pressed = false;
        Unpressed();

    }

    /*
    events
    */
    private void Pressed()
    {
        // drag_started is cleared only here, so each new press starts without the previous
        // gesture's drag.
        if (drag_started)
            drag_started = false;

        UI_Button_Pressed_Animation();
        is_pressed = true;

    }

    private void Unpressed()
    {
        UI_Button_Unpressed_Animation();


        float distance_touch                    = Vector3.Distance(touch_pos_end, touch_pos_start);


        // A tap selects only if the finger moved less than distanceThreshold; for example, a start
        // of (100,200) and an end of (106,208) give a distance of 10, which is not below 10, so
        // nothing is selected.
        if (drag_started == false && distance_touch < distanceThreshold)
        {
            UI_Select();
            is_pressed = false;
        }
    }






    /*
      functions(события)
      */
    private void UI_Select()
    {
        if (!drag_started)
            UIRoadsideShop.get.UI_Item_Select(number);

    }


    #region resizable

    private void UI_Button_Pressed_Animation()
    {
        HOTween.To(this.transform, 0.25f,
                new TweenParms()
                .Prop("localScale", size_target)
            );
    }

    private void UI_Button_Unpressed_Animation()
    {
        HOTween.To(this.transform, 0.25f,
                         new TweenParms()
                .Prop("localScale", size_source)
            );
    }
    #endregion

    public Rect border
    {
        get
        {
            Rect b                      = new Rect();

            Vector3 newPosition         = CameraHandler.get.uiCamera.WorldToScreenPoint(this.transform.position);

            b.x                         = newPosition.x - (this.size.x / 2);
            b.y                         = newPosition.y - (this.size.y / 2);
            b.width                     = this.size.x;
            b.height                    = this.size.y;

            return b;
        }
    }
}
