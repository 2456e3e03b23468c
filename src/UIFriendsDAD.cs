using UnityEngine;

/// <summary>
/// A farmer's item in the friends menu (UIFriendsDataManager adds it with the item's collider and
/// sets userType). A tap visits that farmer's farm; a drag over the items does not.
/// </summary>
public class UIFriendsDAD : MonoBehaviour
{
    public UserType userType;

    public bool drag_started;

    public void UI_DoInit()
    {
        drag_started = false;
    }

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            drag_started = false;
        }
    }

    public void OnDragStart()
    {
        drag_started = true;
    }

    public void OnClick()
    {
        if (!drag_started)
        {
            UIFriends.get.PressedOnItem(userType, false);
        }
    }
}
