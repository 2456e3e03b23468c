/*
 * Shows a dialog offering to connect to the Play services through BGPlayServices, over a darkened
 * backdrop. UI_DoInit registers the dialog once with UIHanlder. UI_DoVisible adds the backdrop,
 * scales the panel in and reports it shown; UI_DoHide removes the backdrop, collapses and disables
 * the panel, and reports it hidden. The close and not-now buttons only hide the dialog, while the
 * connect button starts the connection and then hides it. Tapping the backdrop also calls
 * UI_DoHide through UIButtonSend.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class UIGoogleConnect : MonoBehaviour, IUIProvider
{
    public static UIGoogleConnect get { get { return Singleton<UIGoogleConnect>.Instance; } }

    public GameObject panel;

    public void UI_DoInit()
    {
        if (!inited)
        {
            UIHanlder.get.UI_Add(this);

            inited = true;
        }
    }

    public void UI_DoVisible()
    {
        // The visible guard makes repeated calls do nothing until the dialog is hidden.
        if (!visible)
        {
            UI_DarkBackground(true);
            VisibleAnimation();
            visible = true;

            UIHanlder.get.UI_DoVisibled(this);
        }
    }

    public void UI_DoHide()
    {
        if (visible)
        {
            UI_DarkBackground(false);

            // Scale is set to zero before deactivating, so the panel stays collapsed until the
            // next VisibleAnimation.
            panel.transform.localScale = Vector3.zero;
            panel.gameObject.SetActive(false);

            visible = false;

            UIHanlder.get.UI_Hided(this);
        }
    }

    public void UI_DoUpdate()
    {
    }

    public bool inited { get; set; }
    public bool visible { get; set; }
    public bool resizable { get; set; }

    /// <summary>
    /// Explicit interface member mapped onto the Unity object name.
    /// </summary>
    string IUIProvider.name { get { return base.name; } set { base.name = value; } }

    void UI_DarkBackground(bool doVisible)
    {
        Transform parentTransform = panel.transform.parent;

        if (doVisible)
        {
            GameObject uiDarkBackgroundPanel = GOM.CreateObjectLocal(parentTransform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
            uiDarkBackgroundPanel.layer = parentTransform.gameObject.layer;
            UIPanel uiDarkBackgroundPanelUIPanel = uiDarkBackgroundPanel.AddComponent<UIPanel>();
            uiDarkBackgroundPanelUIPanel.depth = panel.GetComponent<UIPanel>().depth - 1;

            GameObject uiDarkBackground = GOM.CreateObjectLocal(uiDarkBackgroundPanel, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);
            UI2DSprite uiDarkBackgroundUI2DSprite = uiDarkBackground.AddComponent<UI2DSprite>();
            uiDarkBackgroundUI2DSprite.gameObject.layer = uiDarkBackgroundPanelUIPanel.gameObject.layer;
            uiDarkBackgroundUI2DSprite.sprite2D = ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
            uiDarkBackgroundUI2DSprite.color = UIHanlder.get.uiDarkBackgroundColor;
            UIStretch uiDarkBackgroundUIStretch = uiDarkBackground.AddComponent<UIStretch>();
            uiDarkBackgroundUIStretch.style = UIStretch.Style.Both;
            uiDarkBackgroundUIStretch.borderPadding = new Vector2(-200, -200);
            BoxCollider uiBoxCollider = uiDarkBackground.AddComponent<BoxCollider>();
            // Here the collider is 1.5 times the ResolutionManager collider size.
            uiBoxCollider.size = new Vector3(ResolutionManager.WidthForBoxCollider * 1.5f, ResolutionManager.HeightForBoxCollider * 1.5f, 3);

            // A backdrop click calls the method named by CallMethod on this GameObject, so the
            // string must match UI_DoHide.
            UIButtonSend buttonSend = uiDarkBackground.AddComponent<UIButtonSend>();
            var parameter = new UIButtonSendParameters();

            parameter.Event = UIButtonSendEvents.CALL_METHOD;
            parameter.TargetGameObject = gameObject;
            parameter.CallMethod = "UI_DoHide";

            buttonSend.parameters = new UIButtonSendParameters[] { parameter };
        }
        else
        {
            // Looks the backdrop up by the name it was created with.
            GameObject uiDarkBackground = parentTransform.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;

            if (uiDarkBackground != null)
            {
                Destroy(uiDarkBackground);
            }
        }
    }

    void VisibleAnimation()
    {
        string tweenID = Random.Range(0, 10000).ToString();

        panel.SetActive(true);

        // Scale follows a curved path from 1.15 to 0.9 over 0.45 seconds.
        Vector3[] path = new Vector3[] { new Vector3(1.15f, 1.15f, 1.15f), new Vector3(0.9f, 0.9f, 1f) };
        Holoville.HOTween.HOTween.To(panel.transform, 0.45f, new TweenParms().Prop("localScale", new PlugVector3Path(path, PathType.Curved)).Id(tweenID).Ease(EaseType.EaseInOutCubic).OnComplete(DestroyAnimatedById, tweenID));
    }

    void DestroyAnimatedById(TweenEvent tweenEvent)
    {
        // parms[0] is the id passed to OnComplete; each tween carrying that id is killed.
        if (tweenEvent.parms != null)
        {
            string tweenId = tweenEvent.parms[0].ToString();

            if (tweenId != null)
            {
                foreach (Tweener tween in HOTween.GetTweensById(tweenId, false))
                    tween.Kill();
            }
        }
    }

    public void CloseButton()
    {
        UI_DoHide();
    }

    public void NotNowButton()
    {
        UI_DoHide();
    }

    public void ConnectButton()
    {
        // Connect is called before the dialog hides.
        BGPlayServices.Instance.Connect();
        UI_DoHide();
    }
}
