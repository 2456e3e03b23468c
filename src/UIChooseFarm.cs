/*
 * Lets the player choose between the farm on this device and a cloud farm tied to a Facebook or
 * Google account. Network_LoadUser_Complete fills both columns from the loaded data and opens the
 * window, or shows a not-found message when no name came back. Keeping the current farm hides the
 * window, signs out of the linked service and reports the conflict. Choosing the cloud farm opens
 * UIConfirmFarm, whose confirmation calls ChooseCloudFarmConfirmed. That method saves cloudLogin
 * and cloudPass to PlayerPrefs, skips the tutorial to the cloud level and loads the Main scene, so
 * those fields and isFacebook must be set before it runs.
 */
using UnityEngine;
using Sequence = Holoville.HOTween.Sequence;
using Hashtable = System.Collections.Hashtable;
using HOTween = Holoville.HOTween.HOTween;

public class UIChooseFarm : MonoBehaviour, IUIProvider
{
	public UILabel currentFarmLevel;
	public UILabel cloudFarmLevel;
	
	public UILabel currentFarmName;
	public UILabel cloudFarmName;
	
	public UILabel currentFarmExp;
	public UILabel cloudFarmExp;

	public GameObject infoButton;
	public GameObject infoPanel;
	public GameObject mainPanel;
	public GameObject backButton;
	
	public GameObject panel;
	public bool uiResizableByScreenSize;

	/// <summary>
	/// Credentials of the cloud account, written to PlayerPrefs under BGLogin and BGPass when the
	/// cloud farm is confirmed.
	/// </summary>
	public string cloudLogin;
	public string cloudPass;
	/// <summary>
	/// Level of the cloud farm, kept from the loaded data for SkipTutorialToLevel.
	/// </summary>
	int cloudLevel;
	
	/// <summary>
	/// Decides which service the messages name and which service is signed out.
	/// </summary>
	public bool isFacebook;
	
	public static UIChooseFarm get
	{
		get { return Singleton<UIChooseFarm>.Instance; }
	}

	public bool inited { get; set; }
	public bool visible { get; set; }
	
	public bool resizable 
	{ 
		get { return uiResizableByScreenSize; } 
		set { uiResizableByScreenSize = value; }
	}
	
	public string name 
	{
		get { return this.transform.name; }
		set { this.transform.name = value; }
	}
	
	// Инициализация
	public void UI_DoInit()
	{		
		if(inited == false)
		{
			inited = true;
		}	
	}
		
	
	public void UI_DoVisible()
	{
		if(visible == false)
		{
			// Order: the panel scales in, the dark layer is added, every other window is closed
			// through UI_Close_BesidesThis, and finally the main page is selected.
			VisibleAnimation();
			UI_DarkBackground(true);
			UIHanlder.get.UI_Close_BesidesThis(this);

			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
			UI_Main();
		}
	}

	
	public void UI_DoHide()
	{		
		if(visible == true)
		{
			panel.transform.localScale = Vector3.zero;
			panel.gameObject.SetActive(false);
			UI_DarkBackground(false);
			visible = false;
			UIHanlder.get.UI_Hided(this);
		}
	}
	
	
	public void UI_DoUpdate()
	{
		// IUIProvider.UI_DoUpdate()
	}


	public void UI_DoResizeByScreenSize()
	{
	}

	public void Network_LoadUser_Complete(object networkResponseData)
	{
		BGLoadingData.BGLoadingDataResponse loadDataResponse = networkResponseData as BGLoadingData.BGLoadingDataResponse;
		
		// The data arrives as lists: name[0] is the farm name, count[2] the level and count[3] the
		// experience. The experience label reads, for example, "120 / 300", with the level's
		// ExperienceLevelTable entry as the goal.
		if(loadDataResponse.data.name.Count>0)
		{
			cloudFarmLevel.text = loadDataResponse.data.count[2].ToString();
			cloudFarmExp.text = loadDataResponse.data.count[3].ToString()+" / "+LevelHandler.get.ExperienceLevelTable[loadDataResponse.data.count[2]];
			cloudFarmName.text =  loadDataResponse.data.name[0];

			cloudLevel = loadDataResponse.data.count[2];

			// The current-farm column comes from LevelHandler and UIFarmName.
			currentFarmExp.text = LevelHandler.get.Experience.ToString()+" / "+LevelHandler.get.ExperienceLevelTable[LevelHandler.get.Level];
			currentFarmLevel.text = LevelHandler.get.Level.ToString();
			currentFarmName.text = UIFarmName.get.uiFarmName;

			
			// The window is shown only after both columns are filled.
			UI_DoVisible();
		}else
		{
			UIPopupMessage.get.UI_DoVisible("Sorry, we couldn't find your farm attached to " + (isFacebook ? "Facebook" : "Google") + " account.");
		}
		
		// Runs on both branches, so loading is marked finished even when no farm was found.
		BGPlayServices.Instance.loadingSavedGames = false;
	}

	public void ChooseCurrentFarm()
	{

		UI_DoHide();
		if(isFacebook)
		{
			BGFacebook.Instance.LogOut();
			UIPopupMessage.get.UI_DoVisible("Facebook profile has been already linked to another farm!!!");
		}else
		{
			BGPlayServices.Instance.Disconnect();
			UIPopupMessage.get.UI_DoVisible("Google profile has been already linked to another farm!!!");
		}
	}

	public void ChooseCloudFarm()
	{
		UIConfirmFarm.get.UI_DoVisible();
	}

	public void ChooseCloudFarmConfirmed()
	{

		// Before switching, signs out of the other service. Play services are disconnected when
		// Facebook was used; when Google was used, GooglePlayManager is asked to load achievements
		// and Facebook is logged out.
		if(isFacebook && BGPlayServices.Instance.IsConnected())
		{
			BGPlayServices.Instance.Disconnect();
		}else if(!isFacebook && BGFacebook.Instance.isLoggedIn())
		{
			SA_Singleton<GooglePlayManager>.Instance.LoadAchievements();
			BGFacebook.Instance.LogOut();
		}

		
		PlayerPrefs.SetString ("BGLogin", cloudLogin);
		PlayerPrefs.SetString ("BGPass", cloudPass);
		// Save writes the credentials out before the scene load below.
		PlayerPrefs.Save ();

		TutorialHandler.get.SkipTutorialToLevel(cloudLevel);
		Application.LoadLevel("Main");
	}
	
	
	#region Функции общего пользования
	//-------- Анимация появления
	private void VisibleAnimation()
	{
		panel.SetActive(true);
		
		// The path ends at 0.9 on x and y but 1 on z, so the panel settles slightly below full
		// size.
		string htid = UnityEngine.Random.Range(0, 10000).ToString();
		Vector3[] path = new Vector3[2];
		path[0] = new Vector3(1.15f,1.15f,1.15f);
		path[1] = new Vector3(0.9f,0.9f,1);
		
		HOTween.To(panel.transform, 0.45f, 
			new Holoville.HOTween.TweenParms()
			.Prop("localScale", new Holoville.HOTween.Plugins.PlugVector3Path(path, Holoville.HOTween.PathType.Linear))
			.Id(htid)
			.Ease(Holoville.HOTween.EaseType.EaseInOutCubic)
			.OnComplete(DestroyAnimatedById, htid));
		
	}
	
	private void HideAnimation()
	{
		// Collapses the panel to zero scale over 0.25 seconds, with the same id-based cleanup on
		// completion.
		string htid = UnityEngine.Random.Range(0, 10000).ToString();
		HOTween.To(panel.transform, 0.25f, 
			new Holoville.HOTween.TweenParms()
			.Prop("localScale", new Vector3(0, 0, 0))
			.Id(htid)
			.OnComplete(DestroyAnimatedById, htid));
	}
	
	//-------- Темный фон, растягивающийся для перехвата кликов. Так, чтоб не передавались клики на другие интерактив которые за ним
	private void UI_DarkBackground(bool doVisible)
	{
		Transform uiTransform = panel.transform.parent;
		
		if(doVisible == true)
		{
			GameObject parentObject = GOM.CreateObjectLocal(uiTransform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
			parentObject.layer = uiTransform.gameObject.layer;					
			UIPanel parentPanel = parentObject.AddComponent<UIPanel>();
			
			// ПОдкладывам на один уровень ниже текущего окна
			parentPanel.depth = panel.GetComponent<UIPanel>().depth -1;
			
			GameObject backObject = GOM.CreateObjectLocal(parentObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);
			UI2DSprite uiDarkBackground = backObject.AddComponent<UI2DSprite>();
			uiDarkBackground.gameObject.layer = parentPanel.gameObject.layer;
			uiDarkBackground.sprite2D = ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
			uiDarkBackground.color = UIHanlder.get.uiDarkBackgroundColor;

			// Растягиваем подложку, чтоб на всякий пожарный закрыла весь экран
			UIStretch uiStretch = backObject.AddComponent<UIStretch>();
			uiStretch.style = UIStretch.Style.Both;
			uiStretch.borderPadding = new Vector2(-200, -200);
			
			// Создаем Collider
			BoxCollider secondCollider = backObject.AddComponent<BoxCollider>();
			secondCollider.size = new Vector3(ResolutionManager.WidthForBoxCollider, ResolutionManager.HeightForBoxCollider, 3);
		} else
		{			
			// Ищем объект с соответсвующим именем
			GameObject parentObject = uiTransform.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;
			if(parentObject != null)
			{
				// Удаляем
				GameObject.Destroy(parentObject);
			}
		}
	}
	
	
	//-------- Удаляем все анимации по ID
	private void DestroyAnimatedById(Holoville.HOTween.TweenEvent e)
	{
		// Reads the tween id from the first OnComplete parameter and kills every tween with that
		// id.
		if(e.parms != null)
		{
			string tempID = e.parms[0].ToString();
			if(tempID != null)
			{
				foreach(Holoville.HOTween.Tweener tweener in HOTween.GetTweensById(tempID, false))
				{
					tweener.Kill();
				}
			}
		}
	}
	#endregion


	/// <summary>
	/// UI_Info and UI_Main switch pages: the back button appears only with the info page, and the
	/// info button only with the main page.
	/// </summary>
	public void UI_Info()
	{
		backButton.SetActive(true);
		infoPanel.SetActive(true);
		mainPanel.SetActive(false);
		infoButton.SetActive(false);
	}
	public void UI_Main()
	{
		backButton.SetActive(false);
		infoPanel.SetActive(false);
		mainPanel.SetActive(true);
		infoButton.SetActive(true);
	}
}
