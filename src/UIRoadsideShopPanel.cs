#region

using UnityEngine;

#endregion

/*
PanelInfo view*/

public class UIRoadsideShopPanel : MonoBehaviour
{

    /*
      Data
      */

    public Vector3 size                             = new Vector3(); //main


    //if locked, when click not found roadside move
    public bool locked                              = false;

    /*
      functions(caller)
      */
    public void UI_DoInit()
    {}



    /*
      MonoBehaviour
      */

    public void OnDragStart()
    {
        // Dragging the panel is passed to the shop as start, move, end; the shop must see
        // UI_Move_Start before the first UI_Move.
        UIRoadsideShop.get.UI_Move_Start();
    }

    public void OnDrag(Vector2 delta)
    {

        // The 2D drag delta is widened to Vector3 with z = 0, so moves stay in the screen plane.
        UIRoadsideShop.get.UI_Move(delta);
    }

    public void OnDragEnd()
    {
        UIRoadsideShop.get.UI_Move_End();
    }

    /*
       Properties - - вносит добавлени к свойствам из  NGUIBase и MonoBehaviour классов
      */

    // World position of panel
    public Vector3  GetWorldPosition
    {
        // The name says Get but the property also has a setter that moves the transform.
        get
        {
            return transform.position;
        }

        set
        {
            transform.position                      = value;
        }
    }

    // Local position of panel
    public Vector3  GetLocalPosition
    {
        get
        {
            return transform.localPosition;
        }

        set
        {
            transform.localPosition                 = value;
        }
    }



}
