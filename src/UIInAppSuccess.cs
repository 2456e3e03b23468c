/*
 * Shows the result window after an in-app purchase, with the product's icon, a success or failure
 * message and the amount of rubies or gold it gives. UI_DoVisible_Success and UI_DoVisible_Fail
 * store the product ID and outcome. UI_DoInit then reads the product details from the Android
 * purchase manager's inventory and the count from UIInAppPurchase. UI_DoVisible hides the purchase
 * window and shows this one over a tappable dark backdrop. productId and isFailed must be set
 * before UI_DoInit runs, since it reads both.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using System;
using UnityEngine;

public class UIInAppSuccess : MonoBehaviour, IUIProvider
{
    public static UIInAppSuccess get
    {
        get
        {
            return Singleton<UIInAppSuccess>.Instance;
        }
    }

    public bool inited
    {
        get
        ;
        set
        ;
    }
    public bool visible
    {
        get
        ;
        set
        ;
    }
    public bool resizable
    {
        get
        ;
        set
        ;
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

    public GameObject panel;
    /// <summary>
    /// Details of the product being shown, refreshed on every UI_DoInit call from the inventory
    /// entry for productId.
    /// </summary>
    public GoogleProductTemplate product;
    /// <summary>
    /// True when the SKU contains "ruby"; this selects the ruby icon, otherwise the gold icon.
    /// </summary>
    public bool isRuby;
    public UI2DSprite productSprite;
    public UILabel productCount;
    public UILabel messageLabel;
    /// <summary>
    /// Set only by the two UI_DoVisible_* entry points; picks failMessage or successMessage.
    /// </summary>
    private bool isFailed;

    public string successMessage = "Congratulations, you successfully purchased:";
    public string failMessage = "Sorry, some problems happened purchasing:";
    public string productId = string.Empty;
    
    #region UI methods

    /// <summary>
    /// Only the prefab setup and UIHanlder registration are guarded by inited; the product, icon,
    /// message and count below are refreshed on every call.
    /// </summary>
    public void UI_DoInit()
    {
        if(inited == false)
        {
            UIScreenPrefabs.InAppSuccess(this);
            UIHanlder.get.UI_Add(this);
            inited = true;
        }

        // Looks up productId, so the caller must set it first, as the success and fail entry
        // points do.
        product = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(productId);
        isRuby = product.SKU.Contains("ruby");

        Sprite productIcon = isRuby ? ObjectPoolHandler.get.GetSprite("preview_icon_coin_ruby") : ObjectPoolHandler.get.GetSprite("ui_coin_icon_gold");
        productSprite.sprite2D = productIcon;
        productSprite.material = GOM.MaterialBySpriteName(productIcon, false, false);
        SpriteSize.SetMiddle(productSprite, 150);

        if (isFailed)
        {
            messageLabel.text = failMessage;
        }
        else
        {
            messageLabel.text = successMessage;
        }

        // The count comes from the purchase window's table, which gives 0 for an ID it doesn't
        // list.
        int resourceCount = UIInAppPurchase.get.RetrieveResourceCountBySKU(product.SKU);
        productCount.text = resourceCount.ToString();
    }

    public void UI_DoVisible()
    {
        // Hides the purchase window first; if it is open, this removes its dark backdrop before
        // this window adds its own under the same name.
        if (visible == false)
        {

            // IAP WAREHOUSE
            UIInAppPurchase.get.UI_DoHide();
            // ANIMATION
            VisibleAnimation();
            UIHanlder.get.UI_DoVisibled(this);
            // UI
            UI_DarkBackground(true);
            // DATA
            visible = true;
        }
    }

    private void VisibleAnimation()
    {
        panel.SetActive(true);

        // ANIMATION
        string Id = UnityEngine.Random.Range(0, 10000).ToString();

        // Over 0.45 s with EaseOutBack, the scale passes 1.15 and settles at full size 1.
        Vector3[] scale = new Vector3[2]
        {
            new Vector3(1.15f, 1.15f, 1.15f),
            new Vector3(1f, 1f, 1f)
        };

        HOTween.To(panel.transform, 0.45f, new TweenParms()
            .Prop("localScale", new PlugVector3Path(scale, PathType.Linear))
            .Id(Id)
            .Ease(EaseType.EaseOutBack)
            .OnComplete(DestroyAnimatedById, Id));
    }

    /// <summary>
    /// Same cleanup as the purchase window: kills every tween registered under the ID passed to
    /// OnComplete.
    /// </summary>
    private void DestroyAnimatedById(TweenEvent e) 
    {
        if (e.parms != null)
        {
            string eventStringId = e.parms[0].ToString();
            if (eventStringId != null)
            {
                foreach (Tweener tween in HOTween.GetTweensById(eventStringId, false)) 
                {
                    tween.Kill();
                }
            }

        }
    }

    /// <summary>
    /// Called by UIInAppPurchase.PurchaseCompleted; running UI_DoInit each time refreshes the
    /// contents even if the window was set up before.
    /// </summary>
    public void UI_DoVisible_Success(string productId)
    {
        this.productId = productId;
        isFailed = false;
        
        UI_DoInit();
        UI_DoVisible();
    }

    /// <summary>
    /// Same path, with the failure message.
    /// </summary>
    public void UI_DoVisible_Fail(string productId)
    {
        this.productId = productId;
        isFailed = true;

        UI_DoInit();
        UI_DoVisible();
    }

    /// <summary>
    /// The panel is deactivated first and its scale zeroed afterwards, leaving it collapsed for the
    /// next show; the backdrop is removed last.
    /// </summary>
    public void UI_DoHide()
    {
        if(visible == true)
        {
           // ANIMATION
            panel.SetActive(false);

            // DATA

            visible = false;
            UIHanlder.get.UI_Hided(this);

            panel.transform.localScale = Vector3.zero;
            
            // UI

            UI_DarkBackground(false);
        }       
        else
        {

        }
    }

    public void UI_DoUpdate()
    {
    }

    #endregion

    #region UI methods

    private void UI_DarkBackground(bool doVisible)
    {
        Transform uiRootParent = panel.transform.parent;

        if(doVisible == true)
        {
            GameObject uiPanelDarkBackground = GOM.CreateObjectLocal(uiRootParent.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
            uiPanelDarkBackground.layer = uiRootParent.gameObject.layer;

            UIPanel panelComponent = uiPanelDarkBackground.AddComponent<UIPanel>();
            panelComponent.depth = panel.GetComponent<UIPanel>().depth - 1;

            GameObject uiDarkBackground = GOM.CreateObjectLocal(uiPanelDarkBackground, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);
            UI2DSprite uiDarkBackgroundSprite = uiDarkBackground.AddComponent<UI2DSprite>();
            uiDarkBackgroundSprite.gameObject.layer = panelComponent.gameObject.layer;
            uiDarkBackgroundSprite.sprite2D = ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
            uiDarkBackgroundSprite.color = UIHanlder.get.uiDarkBackgroundColor;
            uiDarkBackgroundSprite.width = ResolutionManager.WidthForUI;
            uiDarkBackgroundSprite.height = ResolutionManager.HeightForUI;
            panelComponent.sortingOrder = 0;

            UIStretch uiStretch = uiDarkBackground.AddComponent<UIStretch>();
            uiStretch.style = UIStretch.Style.Both;
            uiStretch.borderPadding = new Vector2(-200f, -200f);

            BoxCollider boxCollider = uiDarkBackground.AddComponent<BoxCollider>();
            // A collider six times the UI size, with depth 6, catches taps across the screen; each
            // tap calls UI_DoHide by name.
            boxCollider.size = new Vector3(ResolutionManager.WidthForUI * 6, ResolutionManager.HeightForUI * 6, 6);

            UIButtonSend uiButtonSend = uiDarkBackground.AddComponent<UIButtonSend>();
            UIButtonSendParameters buttonParameters = new UIButtonSendParameters();
            buttonParameters.Event = UIButtonSendEvents.CALL_METHOD;
            buttonParameters.TargetGameObject = gameObject;
            buttonParameters.CallMethod = "UI_DoHide";
            uiButtonSend.parameters = new UIButtonSendParameters[1];
            uiButtonSend.parameters[0] = buttonParameters;
        }
        else
        {
            // Looks up the backdrop by its shared name under the window's parent and destroys that
            // one object.
            GameObject uiDarkBackground = uiRootParent.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;
            if(uiDarkBackground != null)
                Destroy(uiDarkBackground);
        }
    }
    #endregion
}
