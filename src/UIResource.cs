using System;
using UnityEngine;

/// <summary>
/// Gold and ruby rewards: the coin flies from where it was earned to its counter in the coin
/// display, and is added to ResourceHandler when it arrives (the twin of UILevel.UI_Resource_Add,
/// which does the same for experience).
/// </summary>
public class UIResource : MonoBehaviour
{
    public static UIResource get { get { return Singleton<UIResource>.Instance; } }

    public string goldSpriteName = "preview_icon_coin_gold";
    public string rubySpriteName = "preview_icon_coin_ruby";

    /// <summary>
    /// Flies count gold or rubies (TypesData.TYPE_RESOURCE_GOLD or TYPE_RESOURCE_RUBY) from
    /// startPosition, a point on the map, or in the UI when fromUI is set, and credits them on
    /// arrival.
    /// </summary>
    public void UI_Resource_Add(string resourceType, int count, Vector3 startPosition, bool fromUI = false)
    {
        UICoin uiCoin = Singleton<UICoin>.Instance;

        Action<int> method;
        string spriteName;
        Vector3 targetPosition;

        if (resourceType == TypesData.TYPE_RESOURCE_RUBY)
        {
            method = ResourceHandler.get.data.AddRuby;
            spriteName = rubySpriteName;
            targetPosition = uiCoin.uiRubyIconButtonOpen.transform.position;
        }
        else
        {
            method = ResourceHandler.get.data.AddGold;
            spriteName = goldSpriteName;
            targetPosition = uiCoin.uiGoldIconButtonOpen.transform.position;
        }

        UIAnimation.get.MoveResourceItem(spriteName, startPosition, targetPosition, method, count, fromUI);
    }

    /// <summary>
    /// The same for a reward earned inside a window (position in the UI).
    /// </summary>
    public void UI_Resource_Add_FromUI(string resourceType, int count, Vector3 startPosition)
    {
        UI_Resource_Add(resourceType, count, startPosition, true);
    }
}
