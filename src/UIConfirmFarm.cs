/*
 * Confirmation window for switching to the cloud farm: the player must type CONFIRM before
 * UIChooseFarm.ChooseCloudFarmConfirmed runs. While the window is visible, the TrackInput
 * coroutine runs each frame to strip newlines, dropping focus when it finds one, and to uppercase
 * the input. Hiding removes the dark layer, collapses the panel and stops the coroutine by name.
 */
using UnityEngine;
using System.Collections;

public class UIConfirmFarm : MonoBehaviour, IUIProvider {
	public GameObject panel;
	public UIInput inputLabel;



		  /// <summary>
		  /// Shared instance from Singleton&lt;UIConfirmFarm&gt;, used by UIChooseFarm to open this
		  /// window.
		  /// </summary>
		  public static UIConfirmFarm get
		{
		get { 
				return Singleton<UIConfirmFarm>.Instance; 
			}
		}
		public void UI_DoInit()
		{

		}

		public void UI_DoVisible()
		{
			if(visible==false)
			{
			UI_DarkBackground(true);
			UI_DoVisible_Animation();
				UI_SetPosition();
				visible = true;
			UIHanlder.get.UI_DoVisibled(this);
				// Started by string name so that UI_DoHide can stop it with StopCoroutine using
				// the same name.
				StartCoroutine("TrackInput");
			}
		}
		public IEnumerator TrackInput()
		{
			// The loop checks visible each frame, so it also ends on the first frame after visible
			// turns false.
			while(visible)
			{
				// Pressing Enter in the field inserts a newline; removing it and dropping focus
				// makes Enter end the edit instead of adding a line.
				if(inputLabel!=null && inputLabel.value.Contains(System.Environment.NewLine))
				{
					inputLabel.value = inputLabel.value.Replace(System.Environment.NewLine, string.Empty); 
					inputLabel.RemoveFocus();
				}
				// Uppercased each frame, so typed text is displayed in capitals.
				inputLabel.value = inputLabel.value.ToUpper();
				yield return null;
			}
		}
		public void UI_Button_Send()
		{
			// Compares the uppercased text, so "confirm" in any case passes; any other text does
			// nothing and the window stays open.
			if(inputLabel.value.ToUpper() == "CONFIRM")
			{
				UIChooseFarm.get.ChooseCloudFarmConfirmed();
				// Hides after the confirmed choice, which also loads the Main scene.
				UI_DoHide();
			}
		}
		public void UI_DoHide()
		{
			if(visible==true)
			{
				UI_DarkBackground(false);
				UI_DoHide_Animation();
				
				visible = false;
				UIHanlder.get.UI_Hided(this);
				StopCoroutine("TrackInput");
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

		public bool resizable
		{
			get;
			set;
		}
		/// <summary>
		/// Explicit interface implementation that forwards to the GameObject name through
		/// base.name.
		/// </summary>
		string IUIProvider.name
		{
			get{return base.name;}
		set{base.name = value;}
		
		}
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
			
			// Unlike the other windows, the sprite is sized to ResolutionManager's UI width and
			// height, and the collider below uses the same values.
			uiDarkBackground.width = ResolutionManager.WidthForUI;
			uiDarkBackground.height = ResolutionManager.HeightForUI;
			
			
			parentPanel.sortingOrder = 0;
			uiDarkBackground.autoResizeBoxCollider = true;
			
			// Растягиваем подложку, чтоб на всякий пожарный закрыла весь экран
			UIStretch uiStretch = backObject.AddComponent<UIStretch>();
			uiStretch.style = UIStretch.Style.Both;
			uiStretch.borderPadding = new Vector2(-200, -200);
			
			// Создаем Collider
			BoxCollider secondCollider = backObject.AddComponent<BoxCollider>();
		secondCollider.size = new Vector3(ResolutionManager.WidthForUI, ResolutionManager.HeightForUI, 3);

			// Закрытие по тычку в подложу
			UIButtonSend uiButtonSend = backObject.AddComponent<UIButtonSend>();
			UIButtonSendParameters methodButtonParameter1 = new UIButtonSendParameters();
			methodButtonParameter1.Event = UIButtonSendEvents.CALL_METHOD;
			methodButtonParameter1.TargetGameObject = this.gameObject;
			// A tap on the layer calls UI_DoHide, so tapping outside the panel cancels the
			// confirmation.
			methodButtonParameter1.CallMethod = "UI_DoHide";
			uiButtonSend.parameters = new UIButtonSendParameters[] {methodButtonParameter1};			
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
		public void UI_SetPosition()
		{
		}

	private void UI_DoVisible_Animation()
	{
		string htid = UnityEngine.Random.Range(0,10000).ToString();
		
		panel.SetActive(true);
		
		Vector3[] path = new Vector3[2];
		path[0] = new Vector3(1.15f, 1.15f, 1.15f);
		path[1] = new Vector3(1, 1, 1);
		
		Holoville.HOTween.HOTween.To(panel.transform, 0.45f, 
			new Holoville.HOTween.TweenParms()
			.Prop("localScale", new Holoville.HOTween.Plugins.PlugVector3Path(path, Holoville.HOTween.PathType.Linear))
			.Id(htid)
			.Ease(Holoville.HOTween.EaseType.EaseInOutCubic)
			.OnComplete(GOM.DestroyAnimatedById, htid));
	}

	/// <summary>
	/// Hiding is instant: no tween, just zero scale and an inactive panel.
	/// </summary>
	private void UI_DoHide_Animation()
	{
			panel.transform.localScale = Vector3.zero;
			panel.gameObject.SetActive(false);
	}
	public void Close_Game()
	{
		Application.Quit();
	}
}
