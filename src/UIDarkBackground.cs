/*
 * Fades a dark overlay sprite in and out with HOTween, enabling its box collider only while shown,
 * and reports both changes to UIHanlder. UI_DoVisible_ByDepth sets the overlay panel's depth
 * before showing it, and UI_DoHide puts the depth back to 12.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIDarkBackground : MonoBehaviour, IUIProvider
{
    public GameObject panel;

    public bool uiResizableByScreenSize;

    public static UIDarkBackground get
    {
        get
        {
            return Singleton<UIDarkBackground>.Instance;
        }
    }

    public UIPanel depthPanel;

    public int depthDarkUI;

    public UI2DSprite darkBackground;

    public float speed = .35f;

    public BoxCollider boxCollider;

    /// <summary>
    /// Given on a 0–255 scale and divided by 255 for the Color alpha, so 85 gives about 0.33.
    /// </summary>
    public float alphaDark = 85f;

    public Vector2 offset = new Vector2(10, 10);

    public bool inited { get; set; }

    public bool visible { get; set; }

    public bool resizable
    {
        get
        {
            return uiResizableByScreenSize;
        }
        set
        {
            uiResizableByScreenSize = value;
        }
    }

    public string name
    {
        get
        {
            return transform.name;
        }
        set
        {
            transform.name = value;
        }
    }

    public void UI_DoInit()
    {
        if (!inited)
        {
            inited = true;
        }
    }

    public void UI_DoVisible()
    {
        if (!visible)
        {
            VisibleAnimation();
            visible = true;
            UIHanlder.get.UI_DoVisibled(this);
        }
    }

    public void UI_DoHide()
    {
        if (visible)
        {
            // The reset means a later UI_DoVisible, which sets no depth, shows the overlay at
            // depth 12.
            depthPanel.depth = 12;
            HideAnimation();
            visible = false;
            UIHanlder.get.UI_Hided(this);
        }
    }

    public void UI_DoUpdate()
    {
    }

    public void UI_DoResizeByScreenSize()
    {
    }

    public void UI_DoVisible_ByDepth(int panelDepth)
    {
        if (!visible)
        {
            depthPanel.depth = panelDepth;
            VisibleAnimation();
            visible = true;
            UIHanlder.get.UI_DoVisibled(this);
        }
    }

    /// <summary>
    /// The collider is on while the overlay is visible. The random id is given both to the tween
    /// and to its OnComplete callback, so GOM.DestroyAnimatedById receives this tween's id.
    /// </summary>
    public void VisibleAnimation()
    {
        boxCollider.enabled = true;
        string id = Random.Range(0, 10000).ToString();

        Color color = new Color(1.0f, 1.0f, 1.0f, alphaDark / 255);

        HOTween.To(darkBackground, speed, new TweenParms().Prop("color", color).Id(id)
        .OnComplete(GOM.DestroyAnimatedById, id));
    }


    public void HideAnimation()
    {
        boxCollider.enabled = false;
        string id = Random.Range(0, 10000).ToString();

        // Fades to fully transparent black, starting from the white tint with alpha applied on
        // show.
        Color color = new Color(0.0f, 0.0f, 0.0f, 0);

        HOTween.To(darkBackground, speed, new TweenParms().Prop("color", color).Id(id).OnComplete(GOM.DestroyAnimatedById, id));
    }

}
