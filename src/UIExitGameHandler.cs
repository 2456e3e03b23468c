/*
 * Runs the exit-confirmation dialog and handles Escape for all UIs. With a UI open, Escape hides
 * it, or reloads the main map for UIUserMap. It does nothing over the loading screen, farm
 * chooser, tutorial or connection-lost screen. With none open, it shows this dialog. Showing the
 * dialog builds a dark backdrop panel under the UI root one depth below it, and clicking the
 * backdrop calls UI_DoHide. Hiding looks the backdrop up by name and destroys it. The confirm
 * button is wired on first init to Close_Game.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class UIExitGameHandler : MonoBehaviour, IUIProvider
{
    public GameObject panel;

    public static UIExitGameHandler get
    {
        get
        {
            return Singleton<UIExitGameHandler>.Instance;
        }
    }

    /// <summary>
    /// Wiring happens once. On the first call visible is still false, so the panel starts inactive
    /// until the show animation activates it.
    /// </summary>
    public void UI_DoInit()
    {
        if (!inited)
        {
            // The dialog's confirm button (in its panel, hidden until shown) quits the game.
            UIButtonSendParameters confirm = new UIButtonSendParameters();
            confirm.Event = UIButtonSendEvents.CALL_METHOD;
            confirm.TargetGameObject = gameObject;
            confirm.CallMethod = "Close_Game";
            confirm.ValueCallMethodString = string.Empty;
            panel.transform.FindChild("ui_exit_game_button_confirm").GetOrAddComponent<UIButtonSend>().parameters = new UIButtonSendParameters[] { confirm };
            panel.SetActive(visible);
            inited = true;
        }
    }

    public void UI_DoVisible()
    {
        if (!visible)
        {
            UI_DoInit();
            // The backdrop is built before the panel is shown; its depth is taken from the panel's
            // UIPanel.
            UI_DarkBackground(true);
            UI_DoVisible_Animation();
            UI_SetPosition();
            visible = true;
            UIHanlder.get.UI_DoVisibled(this);
        }
    }

    public void UI_DoHide()
    {
        if (visible)
        {
            UI_DarkBackground(false);
            UI_DoHide_Animation();
            visible = false;
            UIHanlder.get.UI_Hided(this);
        }
    }

    public void UI_DoUpdate()
    {
    }

    public bool inited
    {
        get;
        set;
    }

    public bool visible
    {
        get;
        set;
    }

    /// <summary>
    /// An auto-property with no backing field, unlike the other UIs' resizable.
    /// </summary>
    public bool resizable
    {
        get;
        set;
    }

    private void UI_DarkBackground(bool doVisible)
    {
        Transform uiRoot = panel.transform.parent;

        if (doVisible)
        {
            GameObject darkBackgroundPanel = GOM.CreateObjectLocal(uiRoot.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
            darkBackgroundPanel.layer = uiRoot.gameObject.layer;
            UIPanel darkBackgroundUIPanel = darkBackgroundPanel.AddComponent<UIPanel>();
            darkBackgroundUIPanel.depth = panel.GetComponent<UIPanel>().depth - 1;

            GameObject darkBackgroundSprite = GOM.CreateObjectLocal(darkBackgroundPanel, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);

            UI2DSprite darkBackgroundUISprite = darkBackgroundSprite.AddComponent<UI2DSprite>();
            darkBackgroundUISprite.gameObject.layer = darkBackgroundUIPanel.gameObject.layer;

            // Without an object pool, the backdrop panel and sprite object remain but get no
            // sprite, collider or click handler. The object is still found and destroyed on hide.
            if (ObjectPoolHandler.get == null)
            {
                return;
            }

            darkBackgroundUISprite.sprite2D = ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
            darkBackgroundUISprite.color = UIHanlder.get.uiDarkBackgroundColor;

            darkBackgroundUISprite.width = ResolutionManager.WidthForUI;
            darkBackgroundUISprite.height = ResolutionManager.HeightForUI;

            darkBackgroundUIPanel.sortingOrder = 0;

            UIStretch darkBackgroundStretch = darkBackgroundSprite.AddComponent<UIStretch>();
            darkBackgroundStretch.style = UIStretch.Style.Both;
            darkBackgroundStretch.borderPadding = new Vector2(-200, -200);

            BoxCollider darkBackgroundBoxCollider = darkBackgroundSprite.AddComponent<BoxCollider>();
            // Six times the UI size in each axis, so clicks anywhere around the dialog reach the
            // backdrop.
            darkBackgroundBoxCollider.size = new Vector3(ResolutionManager.WidthForUI * 6, ResolutionManager.HeightForUI * 6, 6);

            UIButtonSend darkBackgroundButtonSend = darkBackgroundSprite.AddComponent<UIButtonSend>();

            UIButtonSendParameters darkBackgroundButtonSendParameters = new UIButtonSendParameters();
            darkBackgroundButtonSendParameters.Event = UIButtonSendEvents.CALL_METHOD;
            darkBackgroundButtonSendParameters.TargetGameObject = gameObject;
            darkBackgroundButtonSendParameters.CallMethod = "UI_DoHide";

            darkBackgroundButtonSend.parameters = new UIButtonSendParameters[1];
            darkBackgroundButtonSend.parameters[0] = darkBackgroundButtonSendParameters;
        }
        else
        {
            // Found by the same name given to the backdrop when it was created.
            GameObject darkBackground = uiRoot.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;
            if (darkBackground != null)
            {
                Destroy(darkBackground);
            }
        }
    }

    public void UI_SetPosition()
    {
    }

    /// <summary>
    /// The scale follows a curved path from 1.15 down to 1 over 0.45 seconds. The random id ties
    /// the tween to its completion callback.
    /// </summary>
    private void UI_DoVisible_Animation()
    {
        string id = Random.Range(0, 10000).ToString();
        panel.SetActive(true);
        Vector3[] path = new Vector3[2];
        path[0] = new Vector3(1.15f, 1.15f, 1.15f);
        path[1] = new Vector3(1f, 1f, 1f);

        HOTween.To(panel.transform, .45f, new TweenParms()
        .Prop("localScale", new PlugVector3Path(path, PathType.Curved))
        .Id(id)
        .Ease(EaseType.EaseInOutCubic)
        .OnComplete(GOM.DestroyAnimatedById, id));
    }

    /// <summary>
    /// Hiding is immediate, with no tween: scale goes to zero and the panel is deactivated.
    /// </summary>
    private void UI_DoHide_Animation()
    {
        panel.transform.localScale = Vector3.zero;
        panel.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (UIHanlder.get.current_visible != null)
            {
                // Names are compared through IUIProvider.name, which here maps to the GameObject
                // name.
                if (UIHanlder.get.current_visible.name.Equals("UILoadingScreen") ||
                    UIHanlder.get.current_visible.name.Equals("UIChooseFarm") ||
                    UIHanlder.get.current_visible.name.Equals("UITutorialWindow") ||
                    UIConnectionLost.get.visible
                    )
                {
                    return;
                }

                // On the user map, Escape loads the player's own map instead of hiding the map UI.
                if (UIHanlder.get.current_visible.name.Equals("UIUserMap"))
                {
                    UserHandler.get.Network_LoadMainUserMap();
                }
                else
                {
                    UIHanlder.get.current_visible.UI_DoHide();
                }
                
            }
            else
            {
                // Escape with nothing open opens the exit dialog.
                UI_DoVisible();
            }
        }
    }

    public void Close_Game()
    {
        // Notifications are activated before Application.Quit; the orders reminder (once the board is open) joins them.
        if (UIOrders.get.inited) UIOrders.get.NotificationOrders();
        BGNotificationPooler.get.ActivateNotifications();
        Application.Quit();
    }

    /// <summary>
    /// Explicit interface implementation that forwards to the object's own name.
    /// </summary>
    string IUIProvider.name
    {
        get
        {
            return base.name;
        }
        set
        {
            base.name = value;
        }
    }
}
