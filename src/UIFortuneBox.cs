using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;


using ProtoBuf;

// FortuneBox class is just container
public partial class FortuneBox
{
	// Object container looks like:
	//
	// fortune_box
	// 		item_sprite
	//		fortune_box_front
	//		fortune_box_front_grey
	//
	public GameObject boxObject;

	public bool isDone;
	public int position;
	public int count;

	// State from server
	public string state;

	// UID - equals id_sub from server, just name changed
	public string UID;
	// typeID - equals id_type from server, just name changed
	public string typeID;
}

public class UIFortuneBox : MonoBehaviour, IUIProvider {
	// Main panel with it's parents
	public GameObject panel;

	public GameObject[] starsObjects = new GameObject[3];
	public UILabel[] starsLabels = new UILabel[3];

	public GameObject ui_send_button;
	public UILabel rewardLabel;

	public List<FortuneBox> fortuneBoxes;

	public Sprite star;


	private string id_obj;
	private int iteration;
	private bool resetAll;
	private IEnumerator closeCoroutine;

	// FortuneBox item - template
	public GameObject fortuneBoxItem;

	// Ancor which includes 
	// 3x3 = 9 Box objects
	public GameObject fortuneBoxParent;

	// Array of Instanced boxes
	public GameObject[] fortuneBoxObjects;

	// Animated cube
	public GameObject fortuneCube;
	private Animation cubesAnimation;

	// Special variables to control logic
	// which player can selected
	// which index box he's selected
	// whether is cost of one use, or all
	// whether is button blinking or not
	private bool selected;
	private int selectedIndex;
	private int rubyCost;
	private bool canBuy;
	private bool canSpeedUp;
	private bool shown;

	private string open_animation_id;
	private string uiAnimationHTID;

	private bool cubeEnabled = false;

	public static UIFortuneBox get
	{
		get
		{			
			return Singleton<UIFortuneBox>.Instance;
		}
	}

	public void UI_DoInit()
	{
		if(!inited)
		{
			UIScreenPrefabs.FortuneBox(this);

			// One time iniatializations here
			fortuneBoxes = new List<FortuneBox>();
			fortuneBoxObjects = new GameObject[9];

			// Initialize 9 objects
			for(int i = 0; i < 9; ++i) {
				// Instance template boxItem
				fortuneBoxObjects[i] = Instantiate(fortuneBoxItem);
				fortuneBoxObjects[i].name = "fortune_box_" + i;

				// Set parent
				fortuneBoxObjects[i].transform.SetParent(fortuneBoxParent.transform);

				// Set scale like parents' scale
				fortuneBoxObjects[i].transform.localScale = fortuneBoxParent.transform.localScale;

				// Set position
				fortuneBoxObjects[i].transform.localPosition = CalculateItemInTablePosition(new Vector3(350.0f, -365.0f, 0.0f), i);

				// Link action
				fortuneBoxObjects[i].GetComponent<ButtonsHandler>().param[1].target_object = gameObject;
				fortuneBoxObjects[i].GetComponent<ButtonsHandler>().param[1].nameCallMethod = "SelectItem";
				fortuneBoxObjects[i].GetComponent<ButtonsHandler>().param[1].valueCallMethod = i;

				// Add container, but don't define anything
				fortuneBoxes.Add(new FortuneBox());

				// Define box object
				fortuneBoxes[i].boxObject = fortuneBoxObjects[i];

				// Toggle show the cube panel
				fortuneBoxObjects[i].transform.FindChild("fortune_box_front").gameObject.SetActive(true);
			}

			// Set initial costed number
			ui_send_button.transform.FindChild ("ruby_cost_label").GetComponent<UILabel>().text = string.Format("{0}", 1);

			// Set initial costed number
			for (int i = 0; i < starsLabels.Length; ++i )
			{
				const float baseMultiplier = 12.0f;
				const float levelFactor = 2.0f;
				float level = LevelHandler.get.Level;
							
				// Star reward per slot grows linearly with slot index and with the square root of
				// player level. At level 8 with i = 1: (10 + 5) * (12 + sqrt(16)) = 15 * 16 = 240.
				// The cast truncates toward zero, and the labels are filled only once, at first
				// init, so a later level change does not refresh them.
				int sum = (int) ((10 + i * 5) * (baseMultiplier + Mathf.Sqrt(levelFactor * level)));
				starsLabels[i].text = sum.ToString ();
			}

			// One time iniatialization done
			inited = true;
		}		
	}

	public void UI_DoVisible()
	{
		if(!visible)
		{
			// Do Visible
			UI_DarkBackground(true);

			// DoVisible animation - scaling
			// + shaking boxes
			UI_DoVisible_Animation();

			// Set position for proper UI (device size)
			UI_SetPosition();		

			visible = true;

			// It's for saving any UIs' showing path
			UIHanlder.get.UI_DoVisibled(this);
		}
	}

	public void UI_DoHide()
	{
		if(visible)
		{
			// Do invisibe
			UI_DarkBackground(false);

			// With animation for focusing
			UI_DoHide_Animation();

			visible = false;

			// It's for saving any UIs' showing path
			UIHanlder.get.UI_Hided(this);

			// On close, disable speed up again
			canSpeedUp = false;
		}
	}

	public void UI_DoUpdate()
	{			
	}

	public void Network_GetData()
	{			
		// Request data
		BGClientHandler.get.GetFortuneBox (Network_Data);
	}

	public void Network_Data(object networkResponseDataObject)
	{
		// Get response data
		BGFortuneBox.BGFortuneBoxResponse response = networkResponseDataObject as BGFortuneBox.BGFortuneBoxResponse;

		// Do init
		UI_DoInit();
				
		// If response containter data
		id_obj = response.id_obj;
		iteration = response.iteration;

		// Disable all stars
		for(int i = 0; i < starsObjects.Length; ++i) {
			starsObjects[i].SetActive(false);
		}
		
		// Parse every single data
		for(int i = 0; i < response.item.Count; ++i) {
			// UID - equals id_sub from server, just name changed
			fortuneBoxes[i].UID = response.item[i].id_sub;

			// typeID - equals id_type from server, just name changed
			fortuneBoxes[i].typeID = response.item[i].id_type;
			fortuneBoxes[i].count = response.item[i].count;

			// Set particular state
			fortuneBoxes[i].state = response.item[i].state;
			// A box is shown opened only when the server marks it built; every other state leaves
			// the front cover on.
			fortuneBoxes[i].isDone = (response.item[i].state == TypesData.STATE_BUILT);

			// On star - just show image
			if(response.item[i].id_type.Equals("star")) {
				fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D = star;
				fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D, false);
				SpriteSize.SetMiddle(fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>(), 200);

				// Show all picked stars
				for(int k = 0; k < (response.item[i].count - 1); ++k) {
					starsObjects[k].SetActive(true);
				}
			} else if (response.item[i].id_type.StartsWith("7")) {
				// if item is inventory (booster)
				// define image directly
				InventoryData item_data_inventory = InventoryHandler.get.data.GetInventoryDataByID(fortuneBoxes[i].typeID);

				// Define sprite
				fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D =
					ObjectPoolHandler.get.GetSprite(item_data_inventory.InventoryType[0].objectName);

				fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D, false);
				SpriteSize.SetMiddle(fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>(), 200);
			} else {
				// If item is building/decor (decorations)
				// show image from building icon file
				BuildingData item_data_buildings = BuildingHandler.get.data.GetBuildingDataByID(fortuneBoxes[i].typeID);

				// Define sprite
				fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D = 
					ObjectPoolHandler.get.GetSprite(item_data_buildings.UiType.sprite_name);

				fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D, false);
				SpriteSize.SetMiddle(fortuneBoxes[i].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>(), 200);
			}


			// DoToggle box depending of particular state
			fortuneBoxes[i].boxObject.transform.FindChild("fortune_box_front").gameObject.SetActive(!fortuneBoxes[i].isDone);
		}		
				
		// Set initial number
		rewardLabel.text = string.Format("{0}", 0);

		// Set initial costed number
		rubyCost = iteration;
		ui_send_button.transform.FindChild ("ruby_cost_label").GetComponent<UILabel>().text = string.Format("{0}", rubyCost);

		// Need connection to animation cube
		cubesAnimation = fortuneCube.GetComponent<Animation>();
		fortuneCube.GetComponent<ViewTool>().SetDepth(19500);

		// Start animation, after assigning data to box list
		if (response.state == TypesData.STATE_READY ||
		    (response.state == TypesData.STATE_BUILT && response.timeEnd > 0))
		{
			// Default initialization
			// Just do it once - on reseting state 
			if(resetAll) {
				StartCoroutine(UIDoIn_Boxes());
			}

			// Do open anmation (with delay)
			StartCoroutine(AnimationOpen());

			// If master todo finished
			if(response.state == TypesData.STATE_BUILT) {
				// Only one close timer may run at a time. The previous one is stopped before the
				// new one replaces it, otherwise an older, shorter wait could close the cube
				// early.
				if(closeCoroutine != null) {
					StopCoroutine(closeCoroutine);
				}

				// timeEnd is the server's absolute close time in milliseconds; the wait is what is left
				// of it after the reply's timeCurrent.
				closeCoroutine = WaitToClose((response.timeEnd - response.timeCurrent) / 1000.0f);
				StartCoroutine(closeCoroutine);

				ui_send_button.transform.FindChild("sprite_background_grey").gameObject.SetActive(false);
				ui_send_button.GetComponent<BoxCollider>().enabled = true;

				UI_AnimationBlinkSendButton_Start ();

				// Set global flags
				canBuy = true;
				shown = true;
				resetAll = true;

				// Set defaults
				rubyCost = iteration;
				ui_send_button.transform.FindChild ("ruby_cost_label").GetComponent<UILabel>().text = string.Format("{0}", rubyCost);
	
				// Toggle lock
				for(int i = 0; i < fortuneBoxes.Count; ++i) {
					// In the built state, unopened boxes are greyed out and locked until a try is
					// bought.
					if(!fortuneBoxes[i].isDone) {
						fortuneBoxes[i].boxObject.transform.FindChild("fortune_box_front_grey").gameObject.SetActive(true);
						// Disable collider
						DisableCollider(i);
					}
				}
			}

		}
	}

	IEnumerator WaitToClose(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		StartCoroutine(AnimationClose());
	}
	
	#region IUIProvider implementation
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
	#endregion

	// Defined own functions
	private void UI_DarkBackground(bool doVisible)
	{
		// Visible component for panel
		Transform parentPanel = panel.transform.parent;

		if(doVisible)
		{
			// Make local gameobject for background
			GameObject uiDarkBackgroundPanel = 
				GOM.CreateObjectLocal(parentPanel.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
			uiDarkBackgroundPanel.layer = parentPanel.gameObject.layer;

			UIPanel uiDarkBackgroundPanelUIPanel = 
				uiDarkBackgroundPanel.AddComponent<UIPanel>();
			// The dark panel sits one depth below the main panel so it covers everything else but
			// not this screen.
			uiDarkBackgroundPanelUIPanel.depth = panel.GetComponent<UIPanel>().depth - 1;

			// Make local one child for background object
			GameObject uiDarkBackground = 
				GOM.CreateObjectLocal(uiDarkBackgroundPanel, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);	
			UI2DSprite uiDarkBackground2DSprite = uiDarkBackground.AddComponent<UI2DSprite>();
			uiDarkBackground2DSprite.gameObject.layer = uiDarkBackgroundPanelUIPanel.gameObject.layer;
			uiDarkBackground2DSprite.sprite2D = 
				ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);

			// Coloring with transparency
			uiDarkBackground2DSprite.color =  UIHanlder.get.uiDarkBackgroundColor;

			// Setup size
			uiDarkBackground2DSprite.width  = ResolutionManager.WidthForUI;
			uiDarkBackground2DSprite.height = ResolutionManager.HeightForUI;
			
			// Over others UIs
			uiDarkBackgroundPanelUIPanel.sortingOrder = 0;

			// For proper collider sizing
			uiDarkBackground2DSprite.autoResizeBoxCollider = true;

			// Attach resize 
			UIStretch uiDarkBackgroundUIStretch = uiDarkBackground.AddComponent<UIStretch>();
			uiDarkBackgroundUIStretch.style = UIStretch.Style.Both;

			// Attach collider - cool for scaling
			BoxCollider uiDarkBackgroundBoxCollider = uiDarkBackground.AddComponent<BoxCollider>();
			uiDarkBackgroundBoxCollider.size = 
			new Vector3(ResolutionManager.WidthForUI, ResolutionManager.HeightForUI, 3.0f);
			
			// Attach send button logic
			UIButtonSend uiDarkBackgroundButtonFromUI = uiDarkBackground.AddComponent<UIButtonSend>();
			UIButtonSendParameters uiDarkBackgroundButtonFromUIParameter = new UIButtonSendParameters();
			uiDarkBackgroundButtonFromUIParameter.Event = UIButtonSendEvents.CALL_METHOD;

			// If by somehow background was clicked
			// just close ! :3
			uiDarkBackgroundButtonFromUIParameter.TargetGameObject = gameObject;
			// A tap anywhere on the dark background hides the screen.
			uiDarkBackgroundButtonFromUIParameter.CallMethod = "UI_DoHide";
			uiDarkBackgroundButtonFromUI.parameters = new UIButtonSendParameters[1]{uiDarkBackgroundButtonFromUIParameter};
		}
		else
		{
			// Try to search for our lovely UI
			GameObject uiDarkBackgroundPanel;

			// Try to find
			uiDarkBackgroundPanel = 
				parentPanel.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;

			// By finding entire panel - remove whole lovely panel :3
			if(uiDarkBackgroundPanel != null)
			{
				// Buh-bye
				Destroy(uiDarkBackgroundPanel);
			}
		}
	}

	// Function calculates right position for instanced objects
	// tracks only current position of axes
	//
	// Basically i is a value defines current position
	// should anslates to proper form
	// in usual term:
	//
	// x x x
	// x x x
	// x x x
	// 
	// But in our case vertical from downside to upside
	// so proper should be calculated as we see belowe
	//
	// 2 5 8
	// 1 4 7
	// 0 3 6	
	private Vector3 CalculateItemInTablePosition(Vector3 position, int i)
	{
		// Maps index i to a column-major grid: column i % 3, row i / 3, scaled by the step vector.
		// With step (350, -365): i = 5 gives (700, -365), i = 7 gives (350, -730). Integer
		// division keeps the row whole, so i must stay within 0..8 for a 3x3 grid.
		position = new Vector3(position.x * (i % 3), position.y * (i / 3), 0.0f);
		return position;
	}

	// Make sure change resolution between UI
	public void UI_SetPosition()
	{
	}

	// Animation works
	private void UI_DoVisible_Animation()
	{
		// HOTween id
		string id = UnityEngine.Random.Range(0, 10000).ToString();

		// Make open
		panel.SetActive(true);
		
		Vector3[] sizes = new Vector3[2]{new Vector3(1.15f, 1.15f, 1.15f), new Vector3(0.8f, 0.8f, 0.8f)};
		HOTween.To (
			panel.transform, 
			0.45f, 
			new TweenParms().
			Prop("localScale", new PlugVector3Path(sizes)).
			Id(id).
			Ease(EaseType.EaseInOutCubic).
			OnComplete(GOM.DestroyAnimatedById, id).
			OnComplete(UI_DoShow_Boxes)
			);
	}

	private void UI_DoHide_Animation()
	{
		// Just close em all
		panel.transform.localScale 		= Vector3.zero;
		panel.gameObject.SetActive 		(false);
	}
	
	
	// Action on specific position
	// In case of pressing
	public void SelectItem(int i) {
		// If not any of elements was selected
		// Globaly selected
		if(!selected) {

		// Disable collider
		fortuneBoxes [i].boxObject.GetComponent<BoxCollider>().enabled = false;

		// Shake box
		UI_DoShake_Box(i);

		// Mark as disabled
		fortuneBoxes[i].isDone = true;		

		// Mark as globally selected
		selected = true;
			
			// Record the index
			selectedIndex = i;

			// Toggle lock
			for(int j = 0; j < fortuneBoxes.Count; ++j) {
				if(!fortuneBoxes[j].isDone) {
					fortuneBoxes[j].boxObject.transform.FindChild("fortune_box_front_grey").gameObject.SetActive(true);
					DisableCollider(j);
				}
			}

			if(closeCoroutine != null) {
				StopCoroutine(closeCoroutine);
			}

			// Picking a box restarts the close timer with a fixed 300 seconds, replacing any
			// server-driven countdown still running.
			closeCoroutine = WaitToClose(300.0f);
			StartCoroutine(closeCoroutine);

            // Response with open data
            BGClientHandler.get.GetOpenedFortuneBox(id_obj, Network_OpenData);
        }
	}

	public void Network_OpenData(object networkResponseDataObject)
	{
		// Get response data
		BGFortuneBox.BGFortuneBoxResponse response = networkResponseDataObject as BGFortuneBox.BGFortuneBoxResponse;

		// Stop current animation shuffle
		foreach (var v in HOTween.GetTweensById(open_animation_id))
		{
			var w = (Tweener)v;
			w.Kill();
		}

		// Stop current animation shake
		foreach (Tweener tweener in HOTween.GetTweenersByTarget(fortuneBoxes[selectedIndex].boxObject.transform.FindChild("fortune_box_front").transform, false))
		{
			tweener.Kill();
		}

		// Just toggle of front cube for particual box
		fortuneBoxes[selectedIndex].boxObject.transform.FindChild("fortune_box_front").gameObject.SetActive(false);

		// If gold from open box
		if(response.item[0].id_type.Equals("gold")) {
			// Change to star sprite
			fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D = star;
			fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D, false);
			SpriteSize.SetMiddle(fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>(), 200);

			// Add reward
			UIResource.get.UI_Resource_Add_FromUI(
				TypesData.TYPE_RESOURCE_GOLD, 
				response.item[0].count, 
				fortuneBoxes[selectedIndex].boxObject.transform.position
				);

			// Show amount
			rewardLabel.text = string.Format("{0}", response.item[0].count);

			// Find all box with particular decor count of stars we're in
			FortuneBox box = fortuneBoxes[fortuneBoxes.FindIndex(f => f.UID == response.item[0].id_sub)];

			// That's mean that item represents decoration box
			// need femove resources and show 'tada' animation
			int count = box.count++;

			// Animate stars
			UIStarIn(count - 1);

			// Done
			fortuneBoxes[selectedIndex].isDone = (fortuneBoxes.Find(f => f.UID == response.item[0].id_sub).count > 3);

			// If all finished - we just release cube, but with data blocking
			if(fortuneBoxes.FindAll(b=>b.isDone).Count == 8 && !fortuneBoxes[selectedIndex].isDone) {
				
				// Start to reopen cube
				BGClientHandler.get.GetOpenedFortuneBox(id_obj, Network_OpenData);
			} else if (!fortuneBoxes[selectedIndex].isDone) {
				// Do not make locked
				// Switch back cube
				fortuneBoxes[selectedIndex].boxObject.transform.FindChild("fortune_box_front").gameObject.SetActive(true);
				// The front is re-enabled at zero alpha so WaitAfterStar can fade it back in
				// before the reshuffle.
				fortuneBoxes[selectedIndex].boxObject.transform.FindChild("fortune_box_front").GetComponent<UI2DSprite>().alpha = 0;

				// Set global flags
				canBuy = true;			

				// Animate with delay
				StartCoroutine(WaitAfterStar());
			}

		} else if (response.item[0].id_type.StartsWith("7")) {
			// if item is inventory (booster)
			// define image directly
			InventoryData item_data_inventory = InventoryHandler.get.data.GetInventoryDataByID(response.item[0].id_type);

			// Define sprite
			fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D =
				ObjectPoolHandler.get.GetSprite(item_data_inventory.InventoryType[0].objectName);

			fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D, false);
			SpriteSize.SetMiddle(fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>(), 200);

			// Manually add booster to user
			InventoryHandler.get.data.AddInventoryWithoutCheck(item_data_inventory, 1);

			// Show button if
			UIInventoryBar.get.DoVisible_ByType(item_data_inventory.Type);

			UIAnimation.get.MoveInventoryItemFromMysteryBox(item_data_inventory.InventoryType[0].objectName, 
				fortuneBoxes[selectedIndex].boxObject.transform.position, 
				UIAnimation.get.mInventoryIconParent.transform.position, 
				UIAnimation.get.mInventoryIconSiloScale, 1, true);
		} else {
			// If item is building/decor (decorations)
			// show image from building icon file
			BuildingData item_data_buildings = BuildingHandler.get.data.GetBuildingDataByID(response.item[0].id_type);

			// Define sprite
			fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D = 
				ObjectPoolHandler.get.GetSprite(item_data_buildings.UiType.sprite_name);

			fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().material = GOM.MaterialBySpriteName(fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>().sprite2D, false); 
			SpriteSize.SetMiddle(fortuneBoxes[selectedIndex].boxObject.transform.FindChild("item_sprite").GetComponent<UI2DSprite>(), 200);

			// Free movement
			UIAnimation.get.MoveDecorItem(
				item_data_buildings.UiType.sprite_name, 
				fortuneBoxes[selectedIndex].boxObject.transform.position,
				UIStore.get.ui_store_button_open.transform.position,
				null,
				1, 
				true
				);

			// Update ID
			item_data_buildings.UID = response.item[0].id_sub;

			// Store with multyple uid
			BuildingHandler.get.data.DeletedDecorBuilding_Add(item_data_buildings);

		}


		// Finish blinking if only it's diamond
		// Or store has been opened
		if(
			!response.item[0].id_type.Equals("gold") ||
				(response.item[0].id_type.Equals("gold") && fortuneBoxes[selectedIndex].isDone)) {

			ui_send_button.transform.FindChild("sprite_background_grey").gameObject.SetActive(false);
			ui_send_button.GetComponent<BoxCollider>().enabled = true;

			// Set global flag
			canBuy = true;

			// Set defaults
			rubyCost = ++iteration;
			ui_send_button.transform.FindChild ("ruby_cost_label").GetComponent<UILabel>().text = string.Format("{0}", rubyCost);

			// With all nine boxes done, buying is locked and the boxes fly out; the last one to
			// land triggers a fresh server load.
			if(fortuneBoxes.FindAll(b=>b.isDone).Count == 9) {
				ui_send_button.transform.FindChild("sprite_background_grey").gameObject.SetActive(true);
				ui_send_button.GetComponent<BoxCollider>().enabled = false;
				StartCoroutine(UIDoOut_Boxes());
			} else {
				// Otherwise is blinking only for the first start
				UI_AnimationBlinkSendButton_Start();
			}
		}

	}

	// Function for wait from 
	// righ before open animation
	// to switch geometry
	private IEnumerator WaitAfterStar()
	{
		// Star animationg
		string animation = Guid.NewGuid().ToString();
		HOTween.To(
			fortuneBoxObjects[selectedIndex].transform.FindChild("item_sprite").GetComponent<UI2DSprite>(),
			0.2f,
			new TweenParms().
			Prop("color", new Color (0.9f, 0.9f, 0.9f)).
			Id(animation).
			Ease(EaseType.EaseInOutCubic).
			Loops(2, LoopType.Yoyo).
			OnComplete(GOM.DestroyAnimatedById, animation)
			);

		yield return new WaitForSeconds(0.1f);


		// Wait to open
		string wait_animation = Guid.NewGuid().ToString();
		HOTween.To(
			fortuneBoxObjects[selectedIndex].transform.FindChild("fortune_box_front").GetComponent<UI2DSprite>(),
			1.5f,
			new TweenParms().
			Prop("alpha", 1.0f).
			Id(wait_animation).
			Ease(EaseType.EaseInOutCubic).
			OnComplete(GOM.DestroyAnimatedById, wait_animation).
			OnComplete(WaitComplete)
			);
	}

	private void WaitComplete()
	{
		// Stop current animation blink
		foreach (var v in HOTween.GetTweensById(open_animation_id))
		{
			var w = (Tweener)v;
			w.Kill();
		}

		// Set defaults
		rubyCost = 0;
		canSpeedUp = true;
		BuyTry();

		// Do shuffle
		UIDoShuffle_Boxes();
	}

	// Function triggers on buy try
	public void BuyTry()
	{
		Debug.Log(canBuy);

		// Quick shortcut for outsider
		if(!canBuy) {
			return;
		}

		// DoAnimation if possible
		if(!canSpeedUp) {
			UIPopupMessage.get.UI_DoVisible("Tap again to buy new try!");
			canSpeedUp = true;
			return;
		}

		// Check whether any money rule
		if(ResourceHandler.get.data.RubyCheckPrice(rubyCost)) {

			if(closeCoroutine != null) {
				StopCoroutine(closeCoroutine);
			}

			// A successful purchase also restarts the 300 second close timer, so the screen stays
			// open while the new try is played.
			closeCoroutine = WaitToClose(300.0f);
			StartCoroutine(closeCoroutine);

			// Stop blinking animation
			UI_AnimationBlinkSendButton_Stop();

			// Unlock box if it's not opened yet
			for(int i = 0; i < fortuneBoxes.Count; ++i) {
				if(!fortuneBoxes[i].isDone) {
					fortuneBoxes[i].boxObject.transform.FindChild("fortune_box_front_grey").gameObject.SetActive(false);
					fortuneBoxes[i].boxObject.GetComponent<BoxCollider>().enabled = true;
				}
			}

			// Can make selection again
			selected = false;

			// Remove ruby
			ResourceHandler.get.data.RemoveRuby(rubyCost);
		
			ui_send_button.transform.FindChild("sprite_background_grey").gameObject.SetActive(true);
			ui_send_button.GetComponent<BoxCollider>().enabled = false;
		
			// Lock because of waitining
			canBuy = false;	
		
			// Do reference shuffle
			// but don't update any data
			if(resetAll) {
				shown = false;
				UI_DoShow_Boxes();

				// Prevent for re-updateing data
				resetAll = false;
			} 
		} else {
			// Show ruby
			UIInAppPurchase.get.UI_DoOpenRuby();
		}

		// Track for speed up
		canSpeedUp = false;
	}

	// Boxes animations. Simple and effective fashion. :-)
	// Ok. After all... the bigger show. =3
	private void UI_DoShow_Boxes()
	{
		// Shuffle only once
		if(!shown) {
			// Toggle first state
			for(int i = 0; i < 9; ++i) {
				// Disable collider
				fortuneBoxObjects[i].GetComponent<Collider>().enabled = false;

				// Animation for each element
				string animation = Guid.NewGuid().ToString();
				HOTween.To (
					fortuneBoxObjects[i].transform.FindChild("fortune_box_front").GetComponent<UI2DSprite>(), 
					2.0f, 
					new TweenParms().
						Prop("alpha", 0).
						Id(animation).
						Ease(EaseType.EaseInOutCubic).
						Loops(2, LoopType.Yoyo).
						OnComplete(GOM.DestroyAnimatedById, animation).
						OnComplete(UIDoShuffle_Boxes)
					);
			}

			// Mark as shown
			shown = true;
		}
	}

	// Wait for success state
	private void UIDoShuffle_Boxes() {
		// Shuffle all opened boxes :3
		for(int i = 0; i < 9; ++i) {
			// Only unopened boxes move; each one travels to the centre slot and yo-yos back, with
			// duration staggered by index (box 8 takes 1.4 s).
			if(!fortuneBoxes[i].isDone) {
				// Animation for each element
				string animation = Guid.NewGuid().ToString();

				// On animation, disable collider
				fortuneBoxObjects[i].GetComponent<BoxCollider>().enabled = false;

				// Shanging positions alltogether
				HOTween.To (
					fortuneBoxObjects[i].transform, 
					(i * 0.05f) + 1.0f, 
					new TweenParms().
						Prop("localPosition", fortuneBoxObjects[4].transform.localPosition). // center
						Id(animation).
						Ease(EaseType.EaseInOutExpo).
						Loops(2, LoopType.Yoyo).
						OnComplete(GOM.DestroyAnimatedById, animation).
						OnComplete(EnableCollider, i)
					);
			}
		}
	}

	// Show star with appears effect
	private void UIStarIn(int i)
	{
		string animation = Guid.NewGuid().ToString();

		// Show star
		starsObjects[i].SetActive(true);

		// Start fully transparent
		starsObjects[i].GetComponent<UI2DSprite>().alpha = 0;

		// Scaling
		starsObjects[i].transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);


		// Just animation appearing
		HOTween.To(
			starsObjects[i].GetComponent<UI2DSprite>(),
			2.0f,
			new TweenParms().
				Prop("alpha", 1.0f).
				Id(animation).
				Ease(EaseType.EaseInOutExpo).
				OnComplete(GOM.DestroyAnimatedById, animation)
			);

		HOTween.To(
			starsObjects[i].transform,
			2.0f,
			new TweenParms().
				Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).
				Id(animation).
				Ease(EaseType.EaseInOutExpo).
				OnComplete(GOM.DestroyAnimatedById, animation)
			);
	}

	// Function shows all boxes in interative (sequence) fashion
	// call call check state - is all boxes' animations are finished
	private IEnumerator UIDoOut_Boxes()
	{
		for(int i = 0; i < 9; ++i) {
			// Animation for each element
			string animation_id = Guid.NewGuid().ToString();

			// Current box
			HOTween.To (
				fortuneBoxObjects[i].transform,
				2.0f,
				new TweenParms().
				Prop("localPosition", new Vector3(fortuneBoxObjects[i].transform.localPosition.x, 1800.0f, 0)).
				Id(animation_id).
				Ease(EaseType.EaseInBack).
				OnComplete(GOM.DestroyAnimatedById, animation_id).
				OnComplete(CheckOutBoxes, i)
				);

			// Launches are staggered by 0.1 s, so box 8 is launched last and is expected to finish
			// last; its callback starts the reload.
			yield return new WaitForSeconds(0.1f);	
		}
	}

	// Action after boxes are flying out of screen
	private IEnumerator UIDoIn_Boxes()
	{
		// Boxes fly back in reverse order, so box 0 is the last to land, and CheckInBoxes uses it
		// to re-allow the shuffle.
		for(int i = 8; i >= 0; --i) {
			// Animation for each element
			string animation_id = Guid.NewGuid().ToString();

			// Current box
			HOTween.To (
				fortuneBoxObjects[i].transform,
				2.0f,
			new TweenParms() .
				Prop("localPosition", CalculateItemInTablePosition(new Vector3(350.0f, -365.0f, 0.0f), i)).
				Id(animation_id).
				Ease(EaseType.EaseOutBack).
				OnComplete(GOM.DestroyAnimatedById, animation_id).
				OnComplete(CheckInBoxes, i)
				);

			yield return new WaitForSeconds(0.1f);
		}
	}

	// Action after shaking boxes :-)
	private void EnableCollider(TweenEvent e)
	{
		if(e.parms != null) {
			// The box index travels as the first element of the tween's callback parameter array.
			int i = (int) e.parms[0];

			// Enable collider back :-)
			fortuneBoxObjects[i].GetComponent<Collider>().enabled = true;
		}
	}

	private void CheckOutBoxes(TweenEvent e)
	{
		if(e.parms != null) {
			int i = (int) e.parms[0];

			// Only 8 element should to do the job
			if(i == 8) {
				// Reload data and restart
				// (with flying boxes)
				resetAll = true;
				Network_GetData();
			}
		}
	}
	private void CheckInBoxes(TweenEvent e)
	{
		if(e.parms != null) {
			int i = (int) e.parms[0];

			// If last element has been shown
			// We assume that all elements has been shown
			if(i == 0) {
				// Accept shuffle
				// this time we're allow to re-init again
				shown = false;
			}
		}
	}

	// Special function
	private void DisableCollider(int i) {
		fortuneBoxes[i].boxObject.GetComponent<BoxCollider>().enabled = false;
	}

	// Shake item to notify user what kind of item has been selected :-)
	private void UI_DoShake_Box(int i)
	{
		// Sets a fixed id that is later used to kill tweens by id, but the shake tween gets no Id;
		// Network_OpenData also stops it by target.
		open_animation_id = "shake_animation_id";
        
		HOTween.Shake (
				fortuneBoxObjects[i].transform.FindChild("fortune_box_front").transform, 
				1.0f, 
				new TweenParms().
					Prop("localPosition", new Vector3(10, 0, 0)). 
					Loops(-1),
				0.1f,
				0.12f
			);
	}

	// @warning Should only run from network call,
	// do not call manually!
	private IEnumerator AnimationClose()
	{
        cubeEnabled = false;
        fortuneCube.GetComponent<PolygonCollider2D>().enabled = false;
		// The collider is turned off before the close clip plays so the cube cannot be tapped
		// while it closes; the object is hidden only after the full clip length.
		cubesAnimation.Play("go_special_animation_forune_cube_close");
		yield return new WaitForSeconds(cubesAnimation.GetClip("go_special_animation_forune_cube_close").length);
		fortuneCube.SetActive(false);
    }

	private void AnimationIdle()
	{
		cubesAnimation.Play("go_special_animation_forune_cube_idle");
	}


	// @warning Should only run from network call,
	// do not call manually!
	private IEnumerator AnimationOpen()
	{
        // cubeEnabled records the intended cube state so CheckFortuneCube can restore it when the
        // screen is reopened.
        cubeEnabled = true;
		fortuneCube.SetActive(true);
		fortuneCube.GetComponent<PolygonCollider2D>().enabled = true;
		cubesAnimation.Play("go_special_animation_forune_cube_open");
		yield return new WaitForSeconds(cubesAnimation.GetClip("go_special_animation_forune_cube_open").length);
		AnimationIdle();
    }

    // Toggle animation blink
    public void UI_AnimationBlinkSendButton_Start()
	{
		ui_send_button.transform.FindChild("sprite_background_grey").gameObject.SetActive (false);
		ui_send_button.GetComponent<BoxCollider>().enabled = true;

		// A fresh id each time, so Stop kills only the blink started here; Stop does nothing once
		// the id has been cleared.
		uiAnimationHTID = GOM.RandomString();
		Vector3[] sizes = new Vector3[2]{new Vector3(1.0f, 1.0f, 1.0f), new Vector3(1.15f, 1.15f, 1.15f)};
		HOTween.To (ui_send_button.transform, 0.5f, 
		            new TweenParms().
		            Prop("localScale", new PlugVector3Path(sizes)).
		            Id(uiAnimationHTID).
		            Loops(-1, LoopType.Yoyo));
	}
	
	// Toggle animation blink
	public void UI_AnimationBlinkSendButton_Stop()
	{
		if(!string.IsNullOrEmpty(uiAnimationHTID))
		{
			ui_send_button.transform.FindChild("sprite_background_grey").gameObject.SetActive (true);
			ui_send_button.GetComponent<BoxCollider>().enabled = false;

			GOM.HTIDKill(uiAnimationHTID);
			uiAnimationHTID = string.Empty;

			ui_send_button.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);			
		}
	}

	// Restore fortune cube state on reopen
	public void CheckFortuneCube()
	{
		fortuneCube.SetActive(cubeEnabled);

		if (cubeEnabled)
		{
			AnimationIdle();	
		}
	}
}



public partial class BGFortuneBox
{
#region ProtoType BuyResources Response

    /// <summary>
    /// Field numbers are the wire contract with the server; changing them breaks decoding.
    /// </summary>
    [ProtoContract()]
    public class BGFortuneBoxResponse
    {
        // Keep network request callback code to method
        public static void BGFortuneBoxRequestHandling(object networkResponseDataObject)
        {
            BGFortuneBoxResponse response = networkResponseDataObject as BGFortuneBoxResponse;
        }

        [ProtoMember(1)]
        public string id_obj;

        [ProtoMember(2)]
        public int iteration;

        [ProtoMember(3)]
        public List<BGFortune> item;

        [ProtoMember(4)]
        public string state;

        // Additional timing
        [ProtoMember(5)]
        public long timeCurrent;
        [ProtoMember(6)]
        public long timeStart;
        [ProtoMember(7)]
        public long timeEnd;
    }

#endregion
}
