/*
 * A popup where the player types a farm name, built on NGUI widgets and HOTween. Showing it copies
 * the last known name into the label and input, closes other UIs, scales the panel in and creates
 * a dark, clickable background that calls UI_DoHide. While open, every input change runs mOnGUI,
 * which turns Enter into loss of focus. Sending stores the name, escapes quotes and passes it to
 * BGClientHandler, then hides. Hiding is refused while the farm-name tutorial is current.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class UIFarmName : MonoBehaviour, IUIProvider
{
	/// <summary>
	/// Created on first show and bound to mOnGUI by method name, so renaming mOnGUI breaks the
	/// binding.
	/// </summary>
	public EventDelegate onLabelTextChange;
	
	public GameObject panel;
	
	public bool uiResizableByScreenSize;
	
	public UILabel farmNameField;			
	public UIInput inputLabel;

	public TouchScreenKeyboard keyboard;

	public string keyboardText;
	public bool keyboardVisibleStart;
	public bool keyboardVisible;

	/// <summary>
	/// Last known name. Network_UpdateData and UI_Button_Send set it, and UI_DoVisible copies it
	/// into the widgets.
	/// </summary>
	public string uiFarmName;
	
	public static UIFarmName get
	{
		get 
		{
			return Singleton<UIFarmName>.Instance;
		}
	}
	
	#region IUIProvider_Implementation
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
		get 
		{
			return uiResizableByScreenSize;
		}
		set 
		{ 
			uiResizableByScreenSize = value;
		}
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
	
	public void UI_DoInit()
	{
		if(!inited)
		{
			inited = true;
		}
	}
	
	/// <summary>
	/// The visible guard makes repeated calls no-ops, so only one dark background is created per
	/// showing.
	/// </summary>
	public void UI_DoVisible()
	{
		if (visible == false)
		{
			if (!string.IsNullOrEmpty(uiFarmName))
			{
				farmNameField.text = uiFarmName;
			}
			
			if(onLabelTextChange == null)
			{
				onLabelTextChange = new EventDelegate();
			}

			onLabelTextChange.Set(this, "mOnGUI");
			
			UI_DoVisible_Animation();
			UI_DarkBackground(true);

			keyboardVisible = true;
			
			visible = true;

			inputLabel = farmNameField.gameObject.GetComponent<UIInput>();
			// The value is assigned before the 32-character limit is set.
			inputLabel.isSelected = true;
			inputLabel.value = uiFarmName;
			inputLabel.characterLimit = 32;

			// The onChange list outlives hide and show cycles, so this check stops mOnGUI from
			// being added once per showing.
			if(!inputLabel.onChange.Contains(onLabelTextChange))
			{
				inputLabel.onChange.Add(onLabelTextChange);
			}

			UIHanlder.get.UI_DoVisibled(this);
		}
	}
	
	public void UI_DoHide()
	{
		if (visible)
		{
			// Taps on the dark background land here too, so they cannot close the popup during the
			// farm-name tutorial. UI_Button_Send stops that tutorial first, so its own hide goes
			// through.
			if(TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_FARM_NAME)
			{
				return;
			}

			UI_DoHide_Animation();
			UI_DarkBackground(false);

			keyboardVisible = false;
			
			visible = false;

			if(keyboard != null)
			{
				keyboard.active = false;
			}
			
			UIHanlder.get.UI_Hided(this);
		}
	}
	
	public void UI_DoUpdate()
	{
	}
	
	public void UI_DoResizeByScreenSize()
	{
	}	
	
	public void UI_DoVisible_Animation()
	{
		UIHanlder.get.UI_Close_BesidesThis(this);
		panel.SetActive(true);
		
		// The random ID tags the tween so the completion callback can pass the same ID to
		// GOM.DestroyAnimatedById.
		string _animationID = GOM.RandomString();
		
		Vector3[] _path = 
		{
			new Vector3(1.15f, 1.15f, 1.15f),
			new Vector3(1.00f, 1.00f, 1.00f)
		};
		
		HOTween.To(panel.transform, 0.45f, new TweenParms().Prop("localScale", new PlugVector3Path(_path, PathType.Linear)).Id(_animationID).Ease(EaseType.EaseInOutCubic).OnComplete(GOM.DestroyAnimatedById, _animationID));
	}
	
	public void UI_DoHide_Animation()
	{
		// Hiding is instant, with no tween.
		panel.transform.localScale = Vector3.zero;
		panel.gameObject.SetActive(false);
	}
	#endregion
	
	#region Private
	/// <summary>
	/// The dark panel is created under the popup's parent. The same parent and name let the hide
	/// branch find it again.
	/// </summary>
	void UI_DarkBackground(bool doVisible)
	{
		Transform _rootTransform = panel.transform.parent;
		
		if(doVisible == true)
		{
			GameObject _darkPanel = GOM.CreateObjectLocal(_rootTransform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
			_darkPanel.layer = _rootTransform.gameObject.layer;
			
			UIPanel _panel = _darkPanel.AddComponent<UIPanel>();
			// One below the popup's depth, so it draws behind the popup.
			_panel.depth = panel.GetComponent<UIPanel>().depth - 1;
			
			GameObject _darkBackground = GOM.CreateObjectLocal(_darkPanel, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);
			UI2DSprite _darkSprite = _darkBackground.AddComponent<UI2DSprite>();
			_darkSprite.gameObject.layer = _panel.gameObject.layer;
			_darkSprite.sprite2D = ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
			_darkSprite.color = UIHanlder.get.uiDarkBackgroundColor;
			UIStretch _stretch = _darkBackground.AddComponent<UIStretch>();
			_stretch.style = UIStretch.Style.Both;
			_stretch.borderPadding = new Vector2(-200f, -200f);
			
			BoxCollider _collider = _darkBackground.AddComponent<BoxCollider>();
			// Sized from ResolutionManager so taps outside the popup hit this collider. The
			// UIButtonSend added next turns those taps into a UI_DoHide call on this GameObject.
			_collider.size = new Vector3(ResolutionManager.WidthForBoxCollider, 
			                             ResolutionManager.HeightForBoxCollider,
			                             5f);
			UIButtonSend _uiButtonSend = _darkBackground.AddComponent<UIButtonSend>();
			UIButtonSendParameters _parameters = new UIButtonSendParameters();
			_parameters.Event = UIButtonSendEvents.CALL_METHOD;
			_parameters.TargetGameObject = gameObject;
			_parameters.CallMethod = "UI_DoHide";
			_uiButtonSend.parameters = new UIButtonSendParameters[]{_parameters};
		}
		else
		{
			GameObject _darkPanel = _rootTransform.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;
			
			if(_darkPanel != null)
			{
				Destroy(_darkPanel);
			}
		}
	}
	#endregion
	
	public void UI_Button_Send()
	{
		// Stores the raw text. Only the copy that is sent gets escaped.
		uiFarmName = inputLabel.value;
		
		BGClientHandler.get.SetFarmName(PrepareForSQL(inputLabel.value), Network_FarmName_Set_Complete);

		if(TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_FARM_NAME)
		{
			TutorialHandler.get.Tutorial_Stop();
		}

		UI_DoHide();
	}

	/// <summary>
	/// Doubles every single quote, e.g. Bob's becomes Bob''s. No other escaping is done.
	/// </summary>
	public string PrepareForSQL(string text)
	{
		text = text.Replace("'", "''");

		return text;
	}

	public void Network_FarmName_Set_Complete(object networkResponseData)
	{
	}
	
	public void Network_UpdateData(object networkResponseData)
	{
		BGLoadingData.BGLoadingDataResponse _response = networkResponseData as BGLoadingData.BGLoadingDataResponse;
		
		// Takes the first entry of the response's name list.
		uiFarmName = _response.data.name[0];
	}

	public void mOnGUI()
	{
		// Environment.NewLine is "\n" on mobile platforms, so "Farm\n" becomes "Farm" and the
		// input loses focus.
		if (inputLabel != null && inputLabel.value.Contains(System.Environment.NewLine)) // special check for enter on mobile
		{
			inputLabel.value = inputLabel.value.Replace(System.Environment.NewLine, string.Empty);
			inputLabel.RemoveFocus();
		}
	}
}
