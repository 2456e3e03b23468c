using UnityEngine;

/// <summary>
/// One page of the newspaper (UIGiftCards adds it to every page it builds). A tap on a page at
/// the side brings it to the middle, as the arrows and drags do; the newspaper's centring then
/// scales it up and makes it the current page.
/// </summary>
public class UINewspaperPaper : MonoBehaviour
{
    public void OnClick()
    {
        UIGiftCards newspaper = UIGiftCards.get;
        if (newspaper == null || !newspaper.visible || newspaper.centering == null)
        {
            return;
        }

        newspaper.centering.CenterOn(transform);
    }
}
