/*
 * Runs the neighbor-offer window. When it opens, it puts a dark, click-catching layer under the
 * panel and scales the panel in. It then fills labels and sprites from CharacterNeighborHandler's
 * current neighbor and the player's inventory, plays a voice clip, and spawns the character model
 * with its idle animation. The Yes, No and Wait buttons hand the answer to the current neighbor's
 * DoYes, DoNo or DoWait and then hide the window. Yes first checks the inventory and may pass
 * through a not-enough or last-crop dialog, which calls back into Handler_DoYes. During a
 * get-character tutorial step the opening steps are skipped; instead the Yes button pulses while
 * No and Wait are greyed out and unclickable.
 */
using UnityEngine;
using System.Collections.Generic;
using Sequence = Holoville.HOTween.Sequence;
using Hashtable = System.Collections.Hashtable;
using HOTween = Holoville.HOTween.HOTween;

// Класс отвечает за контроль UI елемента Чужие
public class UICharacterNeighbor: MonoBehaviour, IUIProvider
{
	// Главная панель
	public GameObject panel;
	/// <summary>
	/// Exposed through the resizable property; UI_DoResizeByScreenSize in this class does nothing
	/// with it.
	/// </summary>
	public bool uiResizableByScreenSize;

	/// <summary>
	/// Required count, gold price and the player's held count of the offered item, all written by
	/// UI_CreateItems.
	/// </summary>
	public UILabel uiLabelItemsCount;
	public UILabel uiLabelItemsCoast;
	public UILabel uiLabelItemsHas;
	
	public UI2DSprite uiSpriteGold;
	/// <summary>
	/// The centre and bottom sprites show the same item image, sized by SpriteSize.SetMiddle with
	/// 150 and 90.
	/// </summary>
	public UI2DSprite uiSpriteItemCenter;
	public UI2DSprite uiSpriteItemBottom;
	
	/// <summary>
	/// Parent under which the character model is spawned; characterObject holds the current
	/// instance so the next spawn can destroy it first.
	/// </summary>
	public GameObject characterParent;
	public GameObject characterObject;
	
	/// <summary>
	/// Tween id of the Yes-button pulse. A non-empty value means the pulse is running, and
	/// UI_DoHide then returns without hiding. UI_AnimationBlinkSendButton_Stop resets it to empty.
	/// </summary>
	private string uiAnimationHTID;
	/// <summary>
	/// Chooses the voice clip variant: Next(1, 4) yields 1, 2 or 3.
	/// </summary>
	private System.Random rand = new System.Random();
	
	public UICharacterNeighbor()
	{
	}

	/// <summary>
	/// Shared instance from Singleton&lt;UICharacterNeighbor&gt;, through which other code reaches
	/// this window.
	/// </summary>
	public static UICharacterNeighbor get
	{
		get { return Singleton<UICharacterNeighbor>.Instance; }
	}

	public bool inited { get; set; }
	public bool visible { get; set; }
	
	public bool resizable 
	{ 
		get { return uiResizableByScreenSize; } 
		set { uiResizableByScreenSize = value; }
	}
	
	/// <summary>
	/// Reads and writes the name of the transform, which is the GameObject's name.
	/// </summary>
	public string name 
	{
		get { return this.transform.name; }
		set { this.transform.name = value; }
	}

	
	// Инициализация
	public void UI_DoInit()
	{		
		// Registers with UIHanlder only once; the inited flag keeps later calls from adding the
		// window again.
		if(inited == false)
		{
			UIHanlder.get.UI_Add(this);
			inited = true;
		}	
	}
	
		
	public void UI_DoVisible()
	{
		// Makes sure the window has been added to UIHanlder before UI_DoVisibled is reported for
		// it.
		UI_DoInit();
		if(visible == false)
		{		
			// Opens normally when no tutorial step is active, or when the active step is neither
			// of the two get-character events.
			if((TutorialHandler.get.currentTutorialData != null
				&& TutorialHandler.get.currentTutorialData.EventGame != TypesData.TUTORIAL_EVENT_GET_CHARACTER
				&& TutorialHandler.get.currentTutorialData.EventGame != TypesData.TUTORIAL_EVENT_GET_CHARACTER_WITH_PARAMETER)
				|| TutorialHandler.get.currentTutorialData == null)
			{				
				UI_DarkBackground(true);
				VisibleAnimation();
				UI_CreateItems();
				// visible is set only after the layer, the tween and the content are in place;
				// UIHanlder is told last.
				visible = true;
				UIHanlder.get.UI_DoVisibled(this);
			} else
				if(CharacterNeighborHandler.get.currentCharacterNeighbor.data.Type == TypesData.CHARACTER_NEIGHBOR_TUTORIAL
				 || CharacterNeighborHandler.get.currentCharacterNeighbor.data.Type == TypesData.CHARACTER_NEIGHBOR_DEFAULT)
			{				
				// During a get-character tutorial step with a tutorial or default neighbor,
				// nothing is opened or marked visible here. The Yes button starts pulsing and the
				// tutorial step is stopped.
				UI_AnimationBlinkSendButton_Start();
				// Перемена статуса туториала
				TutorialHandler.get.Tutorial_Stop();
			}	
		}
	}

	
	public void UI_DoHide()
	{		
		if(visible == true)
		{
			// Проверка, фильтрация
			if(string.IsNullOrEmpty(uiAnimationHTID) == false)
				return;
					
			// The dark layer is removed, the panel is collapsed to zero scale and deactivated, and
			// only then is UIHanlder told.
			UI_DarkBackground(false);
			panel.transform.localScale = Vector3.zero;
			panel.gameObject.SetActive(false);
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




	//-------- Анимация появления
	private void VisibleAnimation()
	{
		panel.SetActive(true);
		
		// A random id from 0 to 9999 tags this tween and is also handed to the completion callback
		// as its parameter.
		string htid = UnityEngine.Random.Range(0,10000).ToString();
		// Two-point linear path: the panel starts at 1.15 scale and eases down to 1 over 0.45
		// seconds.
		Vector3[] path = new Vector3[2];
		path[0] = new Vector3(1.15f,1.15f,1.15f);
		path[1] = new Vector3(1,1,1);
		
		HOTween.To(panel.transform, 0.45f, 
			new Holoville.HOTween.TweenParms()
			.Prop("localScale", new Holoville.HOTween.Plugins.PlugVector3Path(path, Holoville.HOTween.PathType.Linear))
			.Id(htid)
			.Ease(Holoville.HOTween.EaseType.EaseInOutCubic)
			.OnComplete(GOM.DestroyAnimatedById, htid));
	}
	
	
	//-------- Темный фон, растягивающийся для перехвата кликов. Так, чтоб не передавались клики на другие интерактив которые за ним
	private void UI_DarkBackground(bool doVisible)
	{
		// The dark layer is created as a sibling of the panel, under the panel's parent.
		Transform uiTransform = panel.transform.parent;
		
		if(doVisible == true)
		{
			// The child is named uiDarkBackgroundPanelName, the same name the hide branch later
			// looks up.
			GameObject parentObject = GOM.CreateObjectLocal(uiTransform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
			parentObject.layer = uiTransform.gameObject.layer;					
			// Example: a window panel at depth 10 gets a layer panel at depth 9, drawn directly
			// beneath it.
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
			// The collider is sized from ResolutionManager's box-collider dimensions with depth 3,
			// so touches land on the layer and not on objects behind it.
			secondCollider.size = new Vector3(ResolutionManager.WidthForBoxCollider, ResolutionManager.HeightForBoxCollider, 3);
			
			// Закрытие по тычку в подложу
			UIButtonSend uiButtonSend = backObject.AddComponent<UIButtonSend>();
			// A tap on the layer calls UI_DoHide on this object by name. The pulse check in
			// UI_DoHide still applies, so during the tutorial pulse a tap does not close the
			// window.
			UIButtonSendParameters methodButtonParameter1 = new UIButtonSendParameters();
			methodButtonParameter1.Event = UIButtonSendEvents.CALL_METHOD;
			methodButtonParameter1.TargetGameObject = this.gameObject;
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
	
	
	//-------- Отрисовываем предметы, номера и цены
	public void UI_CreateItems()
	{
		// Nothing is drawn unless there is a current neighbor.
		if(CharacterNeighborHandler.get.currentCharacterNeighbor != null)
		{
			// The voice set is chosen by the neighbor's Name: "Lady" and "Granddaughter" get the
			// female set, every other name gets the male set. voiceID picks clip 1 to 3 within the
			// set.
			string voiceID = rand.Next(1, 4).ToString();
			// Проигрываем звуки
			if(CharacterNeighborHandler.get.currentCharacterNeighbor.data.Name == "Lady" || CharacterNeighborHandler.get.currentCharacterNeighbor.data.Name == "Granddaughter")
			{
				AudioHandler.get.AudioPlay("voice_female", voiceID, this.gameObject);	
			} else
			{
				AudioHandler.get.AudioPlay("voice_male", voiceID, this.gameObject);	
			}


			// Сам предмет
			InventoryData inventory = InventoryHandler.get.data.GetInventoryDataByID(CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryID);
						
			// The inventory entry fetched above supplies only the held count; the required count
			// and price come from the neighbor's data.
			uiLabelItemsCount.text = CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryCount.ToString();
			uiLabelItemsCoast.text = CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryPriceGold.ToString();
			uiLabelItemsHas.text = inventory.Count.ToString();
			// The held count shows white when it covers the request and reddish otherwise. For
			// example, holding 3 against a request of 5 turns it red.
			if(inventory.Count >= CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryCount)
			{
				uiLabelItemsHas.color = Color.white;
			} else
			{
				uiLabelItemsHas.color = new Color(0.85f, 0.25f, 0.25f);
			}

			// Only the first InventoryType entry of the item supplies the image.
			uiSpriteItemCenter.sprite2D = ObjectPoolHandler.get.GetSprite(inventory.InventoryType[0].objectName);
			uiSpriteItemCenter.material = GOM.MaterialBySpriteName(uiSpriteItemCenter.sprite2D, false);
			
			uiSpriteItemBottom.sprite2D = ObjectPoolHandler.get.GetSprite(inventory.InventoryType[0].objectName);
			uiSpriteItemBottom.material = GOM.MaterialBySpriteName(uiSpriteItemBottom.sprite2D, false);

			SpriteSize.SetMiddle(uiSpriteItemCenter, 150);
			SpriteSize.SetMiddle(uiSpriteItemBottom, 90);
			
			// Создаем персонажа
			UI_CreateCharacter();
		}
	}
	
	
	//-------- Создаем персонажа
	public void UI_CreateCharacter()
	{
		// Уничтожали когда меняли пресонажей, больше он может клонироваться
		if(characterObject != null)
		{
			// The previous model is destroyed before the new one is created, so only one character
			// sits under characterParent.
			GameObject.Destroy(characterObject);
		}
		
		// Создаем, клонируем из пула гриба
		characterObject = GOM.InstantiatePoolObjectLocal(characterParent, Vector3.zero, Vector3.one, CharacterNeighborHandler.get.currentCharacterNeighbor.data.CharacterObjectType.objectName);
		
		// Инициализоровать и запустить анимацию
		GI_Animation_Init();
		// Init runs first, so the new object is added to AnimationHandler before Play is called on
		// it.
		GI_Animation_Base_Idle();
	}

		
	#region Функции кнопок
	
	// Ответ ДА
	public void UI_DoYes()
	{
		if(CharacterNeighborHandler.get.currentCharacterNeighbor != null)
		{
			// Остановливаем анимацию перелива
			UI_AnimationBlinkSendButton_Stop();
			
			// The requested item id and amount come from the neighbor's data.
			string inventoryID = CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryID;
			int inventoryCount = CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryCount;
			
			// If RemoveInventoryCheck passes, CheckLastCrop may still ask for confirmation before
			// the deal. If it fails, the missing-items window opens instead.
			if(InventoryHandler.get.data.RemoveInventoryCheck(inventoryID, inventoryCount))
			{
				CheckLastCrop();
			} else
			{
				// Создаем костыль
				InventoryData inventory = InventoryHandler.get.data.GetInventoryDataByID(inventoryID);
				inventory.Count = inventoryCount;
				
				// A single required entry with the item id and requested count.
				// UINotEnoughInventory receives it with Handler_DoYes as the callback that
				// completes the deal.
				List<InventoryTypeData> requiredInventories = new List<InventoryTypeData>();
				InventoryTypeData requiredInventory = new InventoryTypeData();
				requiredInventory.Count = inventoryCount;
				requiredInventory.ID = inventoryID;
				
				// Добавляем
				requiredInventories.Add(requiredInventory);	
				
				// Показываем окно с збором недостающего
				UINotEnoughInventory.get.UI_DoVisible_ByData(requiredInventories, Handler_DoYes, inventory);
			}
		}
		
		// Reached on both paths. When a neighbor exists, the pulse has already been stopped above,
		// so the pulse check in UI_DoHide does not block this hide.
		UI_DoHide();
	}

	// Проверка на наличия одного растения для удаления
	public void CheckLastCrop()
	{
		// Holds at most one id: the neighbor's item, added when IsLastCrop returns true for that
		// item and requested count.
		List<string> lastCropList = new List<string>();
		bool createMessage = false;
		
		
		if(InventoryHandler.get.data.IsLastCrop(CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryID, CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryCount))
		{
			lastCropList.Add(CharacterNeighborHandler.get.currentCharacterNeighbor.data.InventoryID);
			createMessage = true;
		}
		
		// Если есть посадки на грибах
		if(createMessage == true)
		{
			// The last-crop dialog receives Handler_DoYes as its callback. Without the dialog, the
			// deal runs at once with a new, empty InventoryData.
			UINotEnough.get.LastCrop(lastCropList, Handler_DoYes, null);
		} else
		{
			Handler_DoYes(new InventoryData());	
		}			
	}
	
	
	// Выполняем сделку
	public void Handler_DoYes(InventoryData inventoryItem)
	{
		// The signature matches the callback type the dialogs take; the deal itself is carried out
		// by the current neighbor's DoYes.
		CharacterNeighborHandler.get.currentCharacterNeighbor.DoYes();
	}
	
	
	// Ответ НЕТ
	public void UI_DoNo()
	{
		// Игнорим
		if(CharacterNeighborHandler.get.currentCharacterNeighbor.data.Type == TypesData.CHARACTER_NEIGHBOR_TUTORIAL)
			return;
		
		// Tutorial neighbors cannot be refused: the guard above returns before either the neighbor
		// or the window is touched.
		if(CharacterNeighborHandler.get.currentCharacterNeighbor != null)
		{
			CharacterNeighborHandler.get.currentCharacterNeighbor.DoNo();
		}		

		UI_DoHide();
	}


	// Ответ ЖДИТЕ
	public void UI_DoWait()
	{
		// Игнорим
		if(CharacterNeighborHandler.get.currentCharacterNeighbor.data.Type == TypesData.CHARACTER_NEIGHBOR_TUTORIAL)
			return;

		// As with No, a tutorial neighbor cannot be told to wait; for any other neighbor the
		// answer is passed on and the window hides.
		if(CharacterNeighborHandler.get.currentCharacterNeighbor != null)
		{
			CharacterNeighborHandler.get.currentCharacterNeighbor.DoWait();
		}		
	

		UI_DoHide();
	}
	
	#endregion
	
	#region Анимации моделей
	
	// Создание обьекта
	// Инициализация
	public void GI_Animation_Init()
	{
		// Adds the freshly spawned model to AnimationHandler, so this must run after
		// characterObject has been replaced.
		AnimationHandler.get.Add(characterObject);
	}
 	
	 
	// Анимация Base. Состояние покоя
	public void GI_Animation_Base_Idle()
	{
		AnimationHandler.get.Play(characterObject, CharacterNeighborHandler.get.currentCharacterNeighbor.data.CharacterObjectType.base_idle, 0);
	}	
	
	#endregion
	
	#region UI_Анимации объектов
	
	// Анимация подмигивания для кнопочки принять предложения
	public void UI_AnimationBlinkSendButton_Start()
	{
		// Storing the id lets UI_DoHide detect the running pulse and lets
		// UI_AnimationBlinkSendButton_Stop know there is one to stop.
		uiAnimationHTID = GOM.RandomString();	
		// Scales Yes between 1 and 1.15 over 0.5 seconds; Loops(-1) with YoyoInverse repeats back
		// and forth with no end.
		Vector3[] path = new Vector3[2];
		path[0] = new Vector3(1f,1f,1f);
		path[1] = new Vector3(1.15f,1.15f,1.15f);
		
		// The buttons are found by path: the panel's child "Button", then "Yes", "No" or "Wait".
		// Start and Stop both depend on these names.
		HOTween.To(GOM.FindChild(GOM.FindChild(panel, "Button"), "Yes").transform, 0.5f, 
			new Holoville.HOTween.TweenParms()
			.Prop("localScale", new Holoville.HOTween.Plugins.PlugVector3Path(path, Holoville.HOTween.PathType.Linear))
			.Loops(-1, Holoville.HOTween.LoopType.YoyoInverse)
			.Id(uiAnimationHTID));
			
		// Отбеливаем кнопочки
		GameObject noButton = GOM.FindChild(GOM.FindChild(panel, "Button"), "No").gameObject;
		// No and Wait get the material returned for true; Stop restores them by passing false.
		noButton.GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(noButton.GetComponent<UI2DSprite>().sprite2D, true);
		GameObject waitButton = GOM.FindChild(GOM.FindChild(panel, "Button"), "Wait").gameObject;
		waitButton.GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(waitButton.GetComponent<UI2DSprite>().sprite2D, true);
		
		// Отключим кликабильность
		noButton.GetComponent<BoxCollider>().enabled = false;
		// With these colliders off, only Yes can be pressed while the pulse runs.
		waitButton.GetComponent<BoxCollider>().enabled = false;
	}
	
	
	// Анимация подмигивания для кнопочки принять предложения
	public void UI_AnimationBlinkSendButton_Stop()
	{
		// Does nothing when no pulse id is set, so it can be called whether or not a pulse is
		// running.
		if(string.IsNullOrEmpty(uiAnimationHTID) == false)
		{
			// Удаляем анимацию
			foreach(Holoville.HOTween.Tweener t in HOTween.GetTweenersByTarget(GOM.FindChild(GOM.FindChild(panel, "Button"), "Yes").transform, false))
			{
				// Tweens are killed by the Yes button's transform, not by the stored id, so every
				// tween on that transform stops.
				t.Kill();
			}
			
			// Обнуляем
			uiAnimationHTID = string.Empty;
			// Scale is reset to 1 because the killed tween may have stopped partway, for example
			// at 1.08.
			GOM.FindChild(GOM.FindChild(panel, "Button"), "Yes").transform.localScale = new Vector3(1,1,1);
			
			// Возвращаем цвета кнопочек
			GameObject noButton = GOM.FindChild(GOM.FindChild(panel, "Button"), "No").gameObject;
			noButton.GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(noButton.GetComponent<UI2DSprite>().sprite2D, false);
			GameObject waitButton = GOM.FindChild(GOM.FindChild(panel, "Button"), "Wait").gameObject;
			waitButton.GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(waitButton.GetComponent<UI2DSprite>().sprite2D, false);
			
			// Включим кликабильность
			noButton.GetComponent<BoxCollider>().enabled = true;
			// Re-enabling both colliders lets No and Wait be pressed again.
			waitButton.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	#endregion
}
