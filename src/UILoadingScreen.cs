/*
 * Runs the loading screen: a status line with animated dots, a fill bar that grows in equal parts,
 * and a hint that changes with each part. UI_ProgressBar_Init sets how many parts there are, and
 * each UI_ProgressBar_Add adds one share and asks for a hint. Showing and hiding also tell
 * UITutorialFade the screen's state.
 */
using UnityEngine;
using Holoville.HOTween;

public class UILoadingScreen : MonoBehaviour, IUIProvider
{
	#region Singleton
	public static UILoadingScreen get { get { return Singleton<UILoadingScreen>.Instance; } }
	#endregion
	
	public GameObject panel;
	public bool inited { get; set; }
	public bool visible { get; set; }
	public bool uiResizableByScreenSize;
	public bool resizable { get { return uiResizableByScreenSize; } set { uiResizableByScreenSize = value; } }
	public string name { get { return transform.name; } set { transform.name = value; } }
	
	// Progress Bar Text
	public UILabel loadScreenVersionLabel;
	public UI2DSprite loadScreenBar;
	public UI2DSprite loadScreenBackground;
	
	// Moving Text Elements
	public UILabel loadScreenLabelText;
	public UILabel loadScreenLabelDots;
	
	// Text Elements
	public string loadingBarTextConnection = "Connection";
	public string loadingBarDots = "...";
	public string loadingBarAnimationID;
	
	// For loading Bar
	public float barAmountParts;
	public float barAmountMax;
	
	// Hint
	public UILabel loadScreenHint;
	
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
			
			UI_DoInit();
			UI_DoResizeByScreenSize();
			panel.SetActive(true);
			
			loadScreenVersionLabel.text = string.Empty;
			loadScreenLabelText.text = loadingBarTextConnection;
			loadScreenLabelDots.text = string.Empty;
			
			loadingBarAnimationID = GOM.RandomString();
	        // Tweens the dots label's text toward three dots in yoyo mode. The loop count of -1
	        // keeps it running until UI_DoHide kills it by loadingBarAnimationID.
	        HOTween.To(loadScreenLabelDots, 1f,
	            new TweenParms().Prop("text", "...")
				.Ease(EaseType.Linear)
	            .Loops(-1, LoopType.Yoyo)
				.Id(loadingBarAnimationID)
				);
			
			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
			
			UITutorialFade.get.OnLoadingScreen(true);
		}
	}
	
	public void UI_DoHide()
	{
		if (visible)
		{
			panel.SetActive(false);
			GOM.HTIDKill(loadingBarAnimationID);
			
			visible = false;
			UIHanlder.get.UI_Hided(this);
			
			UITutorialFade.get.OnLoadingScreen(false);
		}
	}

	public void UI_DoUpdate()
	{
	}
		
	public void UI_DoResizeByScreenSize()
	{
		// Does nothing unless the panel is marked resizable.
		if (!uiResizableByScreenSize)
			return;
			
		UI_DoInit();
		
		Vector3 calcScale = panel.transform.localScale;
		int calcWScale = 2048 / Screen.width;
		int calcHScale = 1536 / Screen.height;
		
		uiResizableByScreenSize = true;
	}
	
	public void UI_ProgressBar_Text(string progressBarText)
	{
		loadScreenLabelText.text = progressBarText;
	}
	
	public void UI_ProgressBar_Init(float _barAmountParts)
	{
		// Sets the divisor for UI_ProgressBar_Add, so it must be called before the first add.
		barAmountParts = _barAmountParts;
	}
	
	public void UI_ProgressBar_Add()
	{
		UI_Hint_DoVisible();
		
		// Each add gives barAmountMax divided by the part count. With a max of 1 and 4 parts, each
		// call adds 0.25, and four calls fill the bar.
		float fillAmount = barAmountMax / barAmountParts;
		loadScreenBar.fillAmount += fillAmount;
	}
	
	public void UI_Hint_DoVisible()
	{
		// Passes UI_Hint_SetMessage as the callback that receives the chosen hint key.
		HintHandler.get.data.GetHintAndReturnMethodStart(UI_Hint_SetMessage);
	}
	
	public void UI_Hint_SetMessage(string uiMessage)
	{
		// A hint that arrives after the screen is hidden is dropped.
		if (!visible)
			return;
		
        // The incoming string is a text key, resolved to the current language before display.
        uiMessage = LanguageHandler.get.data.GetText(uiMessage);
		
		loadScreenHint.text = uiMessage;
	}
}
