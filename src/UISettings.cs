/*
 * Drives the settings popup. Opening it closes other registered UIs, draws a tap-to-close dark
 * backdrop behind the panel, shows the sub-window chosen by winState and plays a scale-in tween;
 * hiding reverses this and tells UIHanlder. winState is shared by showing, VisibleHandler and
 * CloseButton, and a hide leaves it unchanged, so reopening returns to the last sub-window. The
 * visible flag guards show and hide so each runs once per cycle, which also keeps a single
 * backdrop. Button handlers toggle music and sound settings and connect or disconnect the Facebook
 * and Google Play services, refreshing their icons through UI_ToogleIcons.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;




#endregion

/*
UI view
*/

public class UISettings : MonoBehaviour, IUIProvider
{
    /// <summary>
    /// farmNameWindow and advancedSettingsWindow have no window of their own here, so
    /// VisibleHandler shows nothing for them and CloseButton just returns to the main window.
    /// </summary>
    public enum SettingsMenuWindow
    {
        mainWindow, languageWindow, aboutWindow, farmNameWindow, advancedSettingsWindow
    }

    public GameObject googlePlusButton	=null;
    public GameObject faceBookButton 	= null;
    //for resize
    public GameObject       panel                           = null;
    public bool             uiResizableByScreenSize         = false;


    public Transform        settingsMainWindow              = null;
    public Transform        settingsMusicButton             = null;
    public Transform        settingsSoundButton             = null;
    public Transform        settingsLanguageButton          = null;
    public Transform        settingsAboutButton             = null;
    public Transform        settingsFacebookButton          = null;
    public Transform        settingsGoogleButton            = null;
    public Transform        settingsForumButton             = null;
    public Transform        settingsFaqButton               = null;
    public Transform        settingsFarmNameButton          = null;
    public Transform        settingsAdvSettingsButton       = null;
    public Transform        settingsLanguageWindow          = null;
    public List<Transform>  settingsLanguageItems           = null;
    public Transform        settingsLanguageWindowItemsParent = null;
    public Transform        settingsAboutWindow             = null;
    public UILabel          settingsHeaderLabel             = null;
    public GameObject       uiSettingsButtonOpen            = null;

    /// <summary>
    /// Label tints for the Google Play and Facebook buttons: the on colour when connected or logged
    /// in, the off colour otherwise.
    /// </summary>
    public Color connectionOnColor  = new Color32(229, 255, 111, 255);
    public Color connectionOffColor = new Color32(255, 133, 98, 255);

    public SettingsMenuWindow winState                      = UISettings.SettingsMenuWindow.mainWindow;


    /*
      properties
      */

    // Properties - вносит добавлени к свойствам из  NGUIBase и MonoBehaviour классов

    //Инициализирован ли UI объект
    public bool inited { get; set; }

    //Видим ли UI объект
    public bool visible { get; set; }

    //Если true, то он будет изменяется в зависимости от разрешения экрана. Для этого в момент инициализации или вызова функции инициализации elementByScreenSize будет сдвинут
    public bool resizable
    {
        // Reads and writes uiResizableByScreenSize directly, so when UI_DoResizeByScreenSize sets
        // that field to false, resizable also turns off.
        get
        {
            return uiResizableByScreenSize;
        }
        set
        {
            uiResizableByScreenSize = value;
        }
    }

    //меняет имя UI объекта
    public string name {
        get
        {
            return transform.name;
        }
        set
        {
            transform.name = value;
        }
    }


    /*
      Functions(caller)
      */
    public void UI_DoInit()
    {
        // Registration with UIHanlder happens once; later calls, including the one from
        // UI_DoResizeByScreenSize, do nothing. The language list is replaced by an empty one on
        // that first call.
        if (!inited)
        {
            UIHanlder.get.UI_Add(this);
            settingsLanguageItems = new List<Transform>();
            inited = true;
        }
    }

    public void UI_DoVisible()
    {
        if (!visible)
        {
			// Icons are refreshed on every show, so a login or connect started from this menu
			// appears the next time it opens.
			UI_ToogleIcons();
            UI_DarkBackground(true);

            VisibleHandler();
            VisibleAnimation();

            visible = true;

            UIHanlder.get.UI_DoVisibled(this);
        }
    }
	
	public void UI_ToogleIcons()
	{
		
		// Each service button has active and unactive sprite children; exactly one of them is
		// enabled from the current state, and the button_label child is tinted to match.
		bool connected = BGPlayServices.Instance.IsConnected();
		bool isLogedInFB = BGFacebook.Instance.isLoggedIn();
		
			
		//Google Plus
		googlePlusButton.transform.FindChild("button_sprite_active").gameObject.SetActive(connected);
		googlePlusButton.transform.FindChild("button_sprite_unactive").gameObject.SetActive(!connected);
		
		UILabel googlePlusButtonLabel =	googlePlusButton.transform.FindChild("button_label").GetComponent<UILabel>();		

		if (connected )
		    googlePlusButtonLabel.color							= connectionOnColor;
		else
			googlePlusButtonLabel.color							= connectionOffColor;			
		
		
		//Face Book
		faceBookButton.transform.FindChild("button_sprite_active").gameObject.SetActive(isLogedInFB);
		faceBookButton.transform.FindChild("button_sprite_unactive").gameObject.SetActive(!isLogedInFB);
		
		UILabel faceBookButtonLabel =	faceBookButton.transform.FindChild("button_label").GetComponent<UILabel>();		

		if (isLogedInFB)
		    faceBookButtonLabel.color =	connectionOnColor;			
		else
    		faceBookButtonLabel.color =	connectionOffColor;			
		
	}

    public void UI_DoHide()
    {
        if (visible)
        {
            UI_DarkBackground(false);

            // Zero scale and an inactive panel keep it hidden until VisibleAnimation reactivates
            // it and tweens the scale.
            panel.transform.localScale = Vector3.zero;
            panel.gameObject.SetActive(false);

            HideHandler();

            visible = false;
            UIHanlder.get.UI_Hided(this);
        }
    }

    public void UI_DoUpdate()
    {
        if (winState == SettingsMenuWindow.mainWindow)
        {
        }
    }


    public void UI_DoResizeByScreenSize()
    {
        if (!uiResizableByScreenSize)
            return;

        // Makes sure the object is registered with UIHanlder before resizing.
        UI_DoInit();

        // The open button is rescaled from its current scale, so resizing is turned off once done
        // (below) and a later call does not compound; z is forced to 1.
        Vector3 uiSettingsButtonOpenScale           = uiSettingsButtonOpen.transform.localScale;
        float newX                                  = ResolutionManager.DPIByValueFloat(uiSettingsButtonOpenScale.x);
        float newY                                  = ResolutionManager.DPIByValueFloat(uiSettingsButtonOpenScale.y);
        uiSettingsButtonOpen.transform.localScale   = new Vector3(newX, newY, 1f);

        uiResizableByScreenSize                     = false;
    }



    /*
      functions(events)
      */
    public void UI_OpenClose()
    {
        if (!visible)
        {
            // Other UIs are closed first so that this popup is the only one open.
            UIHanlder.get.UI_Close_BesidesThis(this);

            UI_DoVisible();
            // The music and sound buttons are shown only while the stored setting is enabled, and
            // they are synced each time the menu opens.
            settingsMusicButton.gameObject.SetActive	(SettingsHandler.get.data.GetMusicEnable);
            settingsSoundButton.gameObject.SetActive	(SettingsHandler.get.data.GetSoundEnable);
        }
        else
        {
            UI_DoHide();
        }
    }


    //animation
    private void VisibleAnimation()
    {
        // A random id from 0 to 9999 tags this tween; OnComplete passes the same string to
        // DestroyAnimatedById, which kills every tween carrying it.
        string tweenId                              = UnityEngine.Random.Range(0, 10000).ToString();

        panel.SetActive(true);
        // The scale overshoots to 1.15 and settles at 0.9 on x and y with z at 1, over 0.45 s with
        // cubic ease in and out.
        Vector3[] path = new[] { new Vector3(1.15f, 1.15f, 1.15f),
                                 new Vector3(0.9f,  0.9f,  1f) };

        HOTween.To(panel.transform, 0.45f, new TweenParms()
                .Prop("localScale", new PlugVector3Path(path, PathType.Linear))
                .Id(tweenId)
            .Ease(EaseType.EaseInOutCubic)
                .OnComplete(DestroyAnimatedById, tweenId));
    }
	private void UI_DarkBackground(bool doVisible)
    {
        // The backdrop is made a sibling of the panel under the same parent, so that hiding can
        // find it there by name.
        Transform bgParent 										= panel.transform.parent;
        if (doVisible)
        {

            //create newPanel

            GameObject darkBackGroundPanel 						= GOM.CreateObjectLocal(bgParent.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
            // The backdrop panel takes the parent's layer so that it and its sprite render with
            // the rest of this UI.
            darkBackGroundPanel.layer 							= bgParent.gameObject.layer;
            UIPanel darkBackGroundPanelPanel 					= darkBackGroundPanel.AddComponent<UIPanel>();
            // One depth below the settings panel, so NGUI draws the backdrop behind it.
            darkBackGroundPanelPanel.depth 						= panel.GetComponent<UIPanel>().depth - 1;

			//create sprite
            GameObject darkBackGroundSpriteObject 						= GOM.CreateObjectLocal(darkBackGroundPanel, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);
            UI2DSprite darkBackGroundSprite 							= darkBackGroundSpriteObject.AddComponent<UI2DSprite>();
			darkBackGroundSprite.gameObject.layer 						= darkBackGroundPanelPanel.gameObject.layer;
            darkBackGroundSprite.sprite2D 								= ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
            darkBackGroundSprite.color 									= UIHanlder.get.uiDarkBackgroundColor;
            UIStretch darkBackGroundSpriteStretch 						= darkBackGroundSpriteObject.AddComponent<UIStretch>();
            darkBackGroundSpriteStretch.style 							= UIStretch.Style.Both;
            darkBackGroundSpriteStretch.borderPadding 					= new Vector2(-200f, -200f);
            //fix -200 pix
            BoxCollider darkBackGroundSpriteCollider 					= darkBackGroundSpriteObject.AddComponent<BoxCollider>();
            // The collider, 3 deep, catches taps over the backdrop; UIButtonSend then calls
            // UI_DoHide on this object, so tapping outside the panel closes the menu.
            darkBackGroundSpriteCollider.size 							= new Vector3(ResolutionManager.WidthForBoxCollider, ResolutionManager.HeightForBoxCollider, 3f);
            UIButtonSend darkBackGroundSpriteColliderSend 				= darkBackGroundSpriteObject.AddComponent<UIButtonSend>();
            UIButtonSendParameters darkBackGroundSpriteColliderSendData = new UIButtonSendParameters();
            darkBackGroundSpriteColliderSendData.Event 					= UIButtonSendEvents.CALL_METHOD;
            darkBackGroundSpriteColliderSendData.TargetGameObject 		= gameObject;
            darkBackGroundSpriteColliderSendData.CallMethod 			= "UI_DoHide";
            darkBackGroundSpriteColliderSend.parameters 				= new UIButtonSendParameters[] { darkBackGroundSpriteColliderSendData };

        }
        else
        {
            // Only the first child with the backdrop name is destroyed; the visible guard in
            // UI_DoVisible keeps more than one from being created.
            Transform darkBackGroundPanelTransform 		= bgParent.transform.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName);
            if (darkBackGroundPanelTransform != null)
                Destroy(darkBackGroundPanelTransform.gameObject);
		}
    }


    /*
      functions(work)
      */
    private void VisibleHandler()
    {
        // Shows the sub-window matching winState; each Visible method sets winState again and
        // activates its own window.
        if (winState == SettingsMenuWindow.mainWindow)
        {
            VisibleMainWindow();
        }
        else if (winState == SettingsMenuWindow.languageWindow)
        {
            VisibleLanguageWindow();
        }
        else if (winState == SettingsMenuWindow.aboutWindow)
        {
            AboutWindow();
        }
        else if (winState == SettingsMenuWindow.farmNameWindow)
        {
        }
        else if (winState == SettingsMenuWindow.advancedSettingsWindow)
        {}
    }

    private void VisibleMainWindow()
    {
        winState = SettingsMenuWindow.mainWindow;

        settingsMainWindow.gameObject.SetActive(true);

    }

    private void VisibleLanguageWindow()
    {
        winState = SettingsMenuWindow.languageWindow;

        settingsLanguageWindow.gameObject.SetActive(true);

    }

    private void AboutWindow()
    {
        winState = SettingsMenuWindow.aboutWindow;

        settingsAboutWindow.gameObject.SetActive(true);

    }



    private void HideHandler()
    {
        HideAllWindow();
    }

    /// <summary>
    /// e.parms holds the tween id given to OnComplete; every tween with that id is looked up and
    /// killed.
    /// </summary>
    private void DestroyAnimatedById(TweenEvent e)
    {
        if (e.parms != null)
        {
            string tweenId                  = e.parms[0].ToString();
            if (tweenId != null)
            {
                foreach (var tween in HOTween.GetTweensById(tweenId, false))
                {
                    Tweener t               = (Tweener)tween;
                    t.Kill();
                }
            }
        }

    }


    /*
      Work with window
      */
    void HideAllWindow()
    {
        // Deactivates all three sub-windows, so after a hide none is active until VisibleHandler
        // enables the one in winState.
        this.settingsMainWindow.gameObject.SetActive(false);
        this.settingsLanguageWindow.gameObject.SetActive(false);
        this.settingsAboutWindow.gameObject.SetActive(false);
    }

    private void MusicButton()
    {
        // Flips the stored music setting, shows the button only while music is enabled, then lets
        // AudioHandler switch playback.
        SettingsHandler.get.data.GetMusicEnable                 = !SettingsHandler.get.data.GetMusicEnable;
        settingsMusicButton.gameObject.SetActive                (SettingsHandler.get.data.GetMusicEnable);

        AudioHandler.get.MusicToggle();
    }

    private void SoundButton()
    {
        SettingsHandler.get.data.GetSoundEnable                 = !SettingsHandler.get.data.GetSoundEnable;
        settingsSoundButton.gameObject.SetActive                (SettingsHandler.get.data.GetSoundEnable);

        // Sound is applied by muting loopSource whenever the stored sound setting is off.
        AudioHandler.get.loopSource.mute                        = !SettingsHandler.get.data.GetSoundEnable;
    }

    private void LanguageButton()
    {
        UIPopupMessage.get.UI_DoVisible("It's in developemnet");
    }

    private void AboutButton()
    {
        UIPopupMessage.get.UI_DoVisible("It's in developemnet");
    }

    private void FacebookButton()
    {
		// When logged in, this clears Facebook friends, logs out, sets the off look, then re-reads
		// the state through UI_ToogleIcons; otherwise it starts a login. In both cases the menu
		// closes.
		if(BGFacebook.Instance.isLoggedIn())
		{
		    UIFriends.get.data.ClearFacebookFriends();
			BGFacebook.Instance.LogOut();
			faceBookButton.transform.FindChild("button_sprite_active").gameObject.SetActive(false);
			faceBookButton.transform.FindChild("button_sprite_unactive").gameObject.SetActive(true);
			UILabel faceBookButtonLabel =	faceBookButton.transform.FindChild("button_label").GetComponent<UILabel>();		
		    faceBookButtonLabel.color =	connectionOffColor;			
			UI_ToogleIcons();
			UI_DoHide();

		}
		else
		{
			BGFacebook.Instance.Login();
            UI_DoHide();
		}
			
    }

    private void GooglePlusButton()
    {
        // Connects if disconnected, otherwise disconnects and refreshes the icons; the menu closes
        // in both cases, so a new connection shows on the next open.
        if (!BGPlayServices.Instance.IsConnected())
        {
            BGPlayServices.Instance.Connect();
            UI_DoHide();
        }
        else
        {
            BGPlayServices.Instance.Disconnect();
			UI_ToogleIcons();
            UI_DoHide();
        }
    }

    private void ForumButton()
    {
        UIPopupMessage.get.UI_DoVisible("It's in developemnet");
    }

    private void FaqButton()
    {
        UIPopupMessage.get.UI_DoVisible("It's in developemnet");
    }

    private void FarmNameButton()
    {
        UIFarmName.get.UI_DoVisible();
    }

    private void AdvSettingsButton()
    {
        UIPopupMessage.get.UI_DoVisible("It's in developemnet");
    }

    private void CloseButton()
    {
        // Close returns from a sub-window to the main window and hides the menu only from the main
        // window; the language and about windows are deactivated first because VisibleMainWindow
        // only activates the main one.
        if (winState == SettingsMenuWindow.mainWindow)
        {
            UI_DoHide();
        }
        else if (winState == SettingsMenuWindow.languageWindow)
        {
            settingsLanguageWindow.gameObject.SetActive(false);
            WindowLanguage(false);
            VisibleMainWindow();
        }
        else if (winState == SettingsMenuWindow.aboutWindow)
        {
            settingsAboutWindow.gameObject.SetActive(false);
            VisibleMainWindow();
        }
        else if (winState == SettingsMenuWindow.farmNameWindow)
        {
            VisibleMainWindow();
        }
        else if (winState == SettingsMenuWindow.advancedSettingsWindow)
        {
            VisibleMainWindow();
        }
    }

    private void WindowLanguage(bool visible)
    {
        if (visible)
        {}
        else
        {}
    }

    private void LanguageSelect(string selectedLanguage)
    {}


    private void UI_DoUpdateData()
    {
    }
}
