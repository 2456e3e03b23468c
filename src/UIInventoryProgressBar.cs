/*
 * Shows a timer panel pinned above the building chosen on the map, with the remaining time, a
 * fill, a speed-up cost and a helper friend badge. UI_DoVisible_ByType stores the building and its
 * TimeAction. UI_DoUpdate then picks the in-progress or done view on each call and moves the panel
 * after the building. Speeding up takes two taps: the first arms canSpeedUp and starts a pulse,
 * and the second spends. Hiding clears both references and ui_load_once, and frees an animal
 * building whose timer is still running.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class UIInventoryProgressBar : MonoBehaviour, IUIProvider
{
	#region Singleton
	public static UIInventoryProgressBar get { get { return Singleton<UIInventoryProgressBar>.Instance; } }
	#endregion
	
	public GameObject panel;
	public bool inited { get; set; }
	public bool visible { get; set; }
	public bool uiResizableByScreenSize;
	public bool resizable { get { return uiResizableByScreenSize; } set { uiResizableByScreenSize = value; } }
	
	public string name { get { return transform.name; } set { transform.name = value; } }
	
	// Event and Control
	public TimeAction buildingTimeAction;
	/// <summary>
	/// Set together with buildingTimeAction by UI_DoVisible_ByType and cleared with it by
	/// UI_DoHide. Code that checks only the action relies on this field being set too.
	/// </summary>
	public BuildingType buildingType;
	public int speedUpMultiple = 0;
	
	// Controls
	public UI2DSprite uiInventoryTimeProgressSprite;
	public UILabel uiInventoryTimeLabel;
	public UILabel uiInventorySpeedUpCoastLabel;
	public UILabel uiInventoryInformation;
	public GameObject ui_speedup_button;
	/// <summary>
	/// True once the done view has drawn; it is reset on hide and after a speed-up so the next done
	/// state redraws.
	/// </summary>
	public bool ui_load_once;
	/// <summary>
	/// Building data ID whose speed-up button should pulse, set by
	/// UI_AnimationBlinkSpeedUpButton_Add. uiAnimationHTID is the running pulse's tween id and is
	/// empty when no pulse runs.
	/// </summary>
	public string uiAnimationBlinkTargetID;
	public string uiAnimationHTID;
	/// <summary>
	/// Armed by a first tap on the speed-up button. Both show methods reset it, so a freshly shown
	/// panel never spends on a single tap.
	/// </summary>
	public bool canSpeedUp;
	
	public void UI_DoInit()
	{
		if (!inited)
		{
			// Hooks the button to UI_Button_SpeedUp by name; the inited guard makes this happen
			// once.
			UIScreenPrefabs.Button(ui_speedup_button, gameObject, "UI_Button_SpeedUp");
			UIHanlder.get.UI_Add(this);
			inited = true;
		}
	}
	
	public void UI_DoVisible()
	{
		UI_DoInit();
		
		if (!visible)
		{
			UIHanlder.get.UI_Close_BesidesThis(this);
			
			// UI_SetPosition reads buildingType, so this path needs a building already set.
			UI_SetPosition();
			panel.SetActive(true);
			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
		}
		else
		{
			UI_SetPosition();
		}
		
		canSpeedUp = false;
	}
	
	public void UI_DoHide()
	{
		if (visible)
		{
			if(buildingTimeAction != null)
			{
				// Only a still-running timer on an animal building needs this: its movement lock
				// and queue flag are cleared and its state handler runs again.
				if (buildingTimeAction.PercentageComplete < 1 &&
				!buildingTimeAction.SpeedUp &&
				buildingType.buildingRoot.GetComponent<BuildingTypeAnimal>() != null)
				{
					BuildingTypeAnimal buildingControll = buildingType.buildingRoot.GetComponent<BuildingTypeAnimal>();
					buildingControll.movingLock = false;
					buildingControll.buildingMoveOrStandQueue = false;
					buildingControll.Building_State_Handle();
				}
			}
			
			ui_load_once = false;
			
			buildingTimeAction = null;
			buildingType = null;
			
			panel.SetActive(false);
			visible = false;
			
			UI_AnimationBlinkSpeedUpButton_Stop();
			UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
			
			UIHanlder.get.UI_Hided(this);
		}
	}
	
	public void UI_DoUpdate()
	{
		if (visible)
		{
			if (buildingTimeAction != null)
			{
				// A sped-up action counts as done even below 100 percent.
				if (buildingTimeAction.PercentageComplete < 1 && !buildingTimeAction.SpeedUp)
				{
					UI_DoUpdate_InProgress();
				}
				else
				{
					UI_DoUpdate_Done();
				}
			}
			else
			{
				UI_DoUpdate_Done();
			}
			
			UI_SetPosition();
		}
	}
	
	public void UI_DoUpdate_InProgress()
	{
		// The button is switched back on at every update until the done view has run once.
		if (!ui_load_once)
		{
			ui_speedup_button.SetActive(true);
		}
		
		// During the inventory-ready tutorial step, when the tutorial's second target ID is the
		// current inventory item, the cost label shows 0 instead of the computed cost.
		if (TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY && buildingType.inventoryCurrent != null && TutorialHandler.get.currentTutorialData.TargetID[1].Equals(buildingType.inventoryCurrent.ID))
		{
			uiInventoryTimeLabel.text = TimeActionHandler.get.TimeToString(buildingTimeAction.RemainingTime);
			uiInventorySpeedUpCoastLabel.text = "0";
			uiInventoryTimeProgressSprite.fillAmount = buildingTimeAction.PercentageComplete;
			uiInventoryInformation.text = (buildingType.inventoryCurrent != null) ? buildingType.inventoryCurrent.Name : string.Empty;
		}
		else
		{
			uiInventoryTimeLabel.text = TimeActionHandler.get.TimeToString(buildingTimeAction.RemainingTime);
			uiInventorySpeedUpCoastLabel.text = TimeActionHandler.get.SpeedUp_Coast(buildingTimeAction).ToString();
			uiInventoryTimeProgressSprite.fillAmount = buildingTimeAction.PercentageComplete;
			uiInventoryInformation.text = (buildingType.inventoryCurrent != null) ? buildingType.inventoryCurrent.Name : string.Empty;
	}
	}
	
	public void UI_DoUpdate_Done()
	{
		if (!ui_load_once)
		{
			ui_load_once = true;
			
			ui_speedup_button.SetActive(false);
			
			uiInventoryInformation.text = buildingType.data.Name;
			uiInventoryTimeProgressSprite.fillAmount = 1f;
			
			// Only animal buildings get a status text: readytocollect when they have output
			// waiting, hungry otherwise. Other buildings keep the last time label.
			if (buildingType.buildingRoot.GetComponent<BuildingTypeAnimal>() != null)
			{
				BuildingTypeAnimal buildingAnimal = buildingType.buildingRoot.GetComponent<BuildingTypeAnimal>();
				
				if (buildingAnimal.HasAddInventory)
					uiInventoryTimeLabel.text = LanguageHandler.get.data.GetText("readytocollect");
				else
					uiInventoryTimeLabel.text = LanguageHandler.get.data.GetText("hungry");
			}
		}
	}
	
	public void UI_DoResizeByScreenSize()
	{}
	
	public void UI_Button_SpeedUp()
	{
		if (buildingType != null && buildingTimeAction != null)
		{
			if (canSpeedUp)
			{
				BuildingType buildingType = this.buildingType; // a field's speed-up hides the panel, which clears the member
				buildingType.Inventory_SpeedUp(TimeActionHandler.get.SpeedUp_Coast(buildingTimeAction));
				// Clearing ui_load_once lets the done view draw on the next update.
				ui_load_once = false;
				UI_AnimationBlinkSpeedUpButton_Stop();
				AudioHandler.get.AudioPlay("speed_up", gameObject);
				
				UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
				
				if (buildingType != null)
				{
					if(buildingType.buildingRoot != null)
						if(buildingType.buildingRoot.GetComponent<BuildingTypeAnimal>() != null)
							UICMAnimalPaddock.get.UI_DoUpdate();
					GameLogic.get.Update_Building_OnMap_SpeedUp(buildingType.data.ID);
				}
			}
			else
			{
				// The first tap only arms: canSpeedUp turns true and a second pulse starts. The
				// cost is spent on the next tap while the panel stays shown.
				UIPopupMessage.get.UI_DoVisible("Tap again to speed up!");
				canSpeedUp = true;
				UI_AnimationBlinkSpeedUpButton_Double_Tap_Start();
			}
		}
	}
	
	public GameObject helperObject;
	
	public void UI_Helper()
	{
		// The helper badge appears only for tree buildings with exactly six slots; every other
		// building hides it.
		if (buildingType.data.SlotsCount == 6 && buildingType.data.Type == TypesData.TYPE_PRODUCTION_TREE)
		{
			helperObject.SetActive(true);
			
			UILabel helperLabel = GOM.FindInChild<UILabel>(helperObject, GameObjectHandler.get.uiFriendsItemUserNameLabelObjectName);
			helperLabel.text = buildingType.data.FarmName;
			
			// The friend entry is looked up by the building's HelperID, and its UserType decides
			// whether the need-help background shows.
			UIFriendsType type = UIFriends.get.data.helperFriendsItems[buildingType.data.HelperID];
			GameObject uiBackground =  helperObject.transform.FindChild("ui_friends_need_help").gameObject;
			uiBackground.SetActive(type.UserType.needHelp);
			
			// When logged in and the building has a FacebookID, the friend entry's name and avatar
			// texture replace the farm name.
			if (BGFacebook.Instance.isLoggedIn() && !string.IsNullOrEmpty(buildingType.data.FacebookID))
			{
				helperLabel.text = type.uiItemName.text;
				UITexture uiAvatarDefault = GOM.FindInChild<UITexture>(type.uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
				
				UITexture uiHelperAvatar = GOM.FindInChild<UITexture>(helperObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
				uiHelperAvatar.mainTexture = uiAvatarDefault.mainTexture;
			}
				
		}
		else
		{
			helperObject.SetActive(false);
		}
	}
	
	public void GoToHelper()
	{
		// Picks the friend entry whose m_Login equals the building's HelperID, opens it, then
		// hides this panel.
		UIFriends.get.PressedOnItem(UIFriends.get.data.helperFriendsData.Find(delegate(UserType b)
	    {
	        return b.m_Login == buildingType.data.HelperID;
	    }), false);

		UI_DoHide();
	}
	
	public void UI_DoVisible_ByType(TimeAction _buildingTimeAction, BuildingType _buildingType)
	{
		if (!visible)
		{
			UI_DoInit();
			UIHanlder.get.UI_Close_BesidesThis_ByName(new System.Collections.Generic.List<string>(){name, "UICMAnimalPaddock"});
			
			buildingType = _buildingType;
			buildingTimeAction = _buildingTimeAction;
			
			UI_SetPosition();
			panel.SetActive(true);
			visible = true;
			UI_AnimationBlinkSpeedUpButton_Start();
			UI_Helper();
		}
		else
		{
			// A panel that is already up is hidden first, which clears the old building and frees
			// an animal's lock, then shown again. The second call sees visible false, so the
			// recursion is one level deep.
			UI_DoHide();
			UI_DoVisible_ByType(_buildingTimeAction, _buildingType);
		}

		canSpeedUp = false;
	}
	
	public void UI_SetPosition()
	{
		// Converts the building's world position to screen pixels through the main camera, then to
		// a world point in the UI camera's space.
		Vector3 selectedBuildingPos = CameraHandler.get.uiCamera.ScreenToWorldPoint(CameraHandler.get.mainCamera.WorldToScreenPoint(buildingType.buildingObject.transform.position));
		panel.transform.position = new Vector3(selectedBuildingPos.x, selectedBuildingPos.y -0.075f, 0);

		UIPanel uiPanel = UIRoot.list[0].GetComponent<UIPanel>();
		// Keeps the panel inside the first UIRoot panel. Corners 0 and 2 are its lower-left and
		// upper-right, with margins of 0.4 on the left, 1 on the right, 0.1 below and 0.4 above.
		panel.transform.position = new Vector3(Mathf.Clamp(selectedBuildingPos.x, uiPanel.worldCorners[0].x + 0.4f,  uiPanel.worldCorners[2].x - 1), Mathf.Clamp(selectedBuildingPos.y, uiPanel.worldCorners[0].y + 0.1f, uiPanel.worldCorners[2].y - 0.4f), 0);
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Start()
	{
		// Pulses only when a target ID is set, no pulse is already running, the shown building
		// matches the target, and its timer is still running. Any failed check leaves the button
		// still.
		if (string.IsNullOrEmpty(uiAnimationBlinkTargetID))
			return;
		if (!string.IsNullOrEmpty(uiAnimationHTID))
			return;
		if (buildingType == null)
			return;
		if (buildingType.data == null)
			return;
		if (buildingType.data.ID != uiAnimationBlinkTargetID)
			return;
		if (buildingTimeAction == null)
			return;
		if (buildingTimeAction.PercentageComplete >= 1 || buildingTimeAction.SpeedUp)
			return;

		uiAnimationHTID = GOM.RandomString();

		Vector3[] _path = new[]
		{
			new Vector3(1f, 1f, 1f),
			new Vector3(1.15f, 1.15f, 1.15f),
		};
		
        // Scales the button between 1 and 1.15 along a curved path. The loop count of -1 makes it
        // repeat until it is killed by id.
        HOTween.To (ui_speedup_button.transform, 0.5f, new TweenParms()
			.Prop ("localScale", new PlugVector3Path(_path, PathType.Curved))
			.Id(uiAnimationHTID)
			.Loops(-1, LoopType.YoyoInverse));
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Stop()
	{
		GOM.HTIDKill(uiAnimationHTID);
		// Emptying the id lets UI_AnimationBlinkSpeedUpButton_Start run again.
		uiAnimationHTID = string.Empty;
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Add(string targetID)
	{
		uiAnimationBlinkTargetID = targetID;
	}

	public void UI_AnimationBlinkSpeedUpButton_Remove()
	{
		uiAnimationBlinkTargetID = string.Empty;
	}
	
	/// <summary>
	/// Tween id of the double-tap pulse, kept apart from uiAnimationHTID so stopping one pulse
	/// leaves the other running.
	/// </summary>
	string uiAnimationHTIDDT;
	public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Start()
	{
		// Reads buildingTimeAction without a null check, relying on UI_Button_SpeedUp having
		// checked both references before calling.
		if (buildingTimeAction.PercentageComplete >= 1 || buildingTimeAction.SpeedUp)
			return;
		
		uiAnimationHTIDDT = GOM.RandomString();
		
		Vector3[] _path = new[]
		{
			new Vector3(1f, 1f, 1f),
			new Vector3(1.15f, 1.15f, 1.15f),
		};
		
        HOTween.To (ui_speedup_button.transform, 0.5f, new TweenParms()
			.Prop ("localScale", new PlugVector3Path(_path, PathType.Curved))
			.Id(uiAnimationHTIDDT)
			.Loops(-1, LoopType.YoyoInverse));
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop()
	{
		GOM.HTIDKill(uiAnimationHTIDDT);
		uiAnimationHTIDDT = string.Empty;
	}
}
