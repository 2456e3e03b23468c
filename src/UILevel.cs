/*
 * Shows the player's level and an experience bar, counting the shown experience up or down to
 * LevelHandler's value over several frames. UI_DoUpdate_Value starts the count. UI_Resource_Add
 * flies an XP icon to the bar through UIAnimation, handing it the AddExperience method and the
 * count to apply.
 */
using System;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class UILevel : MonoBehaviour, IUIProvider
{
	#region Singleton
	public static UILevel get { get { return Singleton<UILevel>.Instance; } }
	#endregion
	
	public GameObject panel;
	public bool inited { get; set; }
	public bool visible { get; set; }
	public bool uiResizableByScreenSize;
	public bool resizable { get { return uiResizableByScreenSize; } set { uiResizableByScreenSize = value; } }
	public string name { get { return transform.name; } set { transform.name = value; } }
	
	public UILabel uiLevelLabel;
	public UILabel uiExpirienceLabel;
	public UI2DSprite uiExpirienceSprite;
	public UI2DSprite uiExpirienceBarSprite;
	public int viewLevel;
	public int viewXp;
	public Sprite uiXpSprite;
	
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
			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
		}
	}
	
	public void UI_DoHide()
	{
		if (visible)
		{
			visible = false;
			UIHanlder.get.UI_Hided(this);
		}
	}
	
	public void UI_DoUpdate()
	{
	}
	
	public void UI_DoResizeByScreenSize()
	{
	}
	
	public void UI_DoUpdate_Value()
	{
		StartCoroutine(UI_DoUpdate_Value_Coroutine());
	}
	
	IEnumerator UI_DoUpdate_Value_Coroutine()
	{
		// viewLevel is read once per count. The bar fill divides by that level's table entry,
		// while the label shows the current level's entry.
		viewLevel = LevelHandler.get.Level;
		uiLevelLabel.text = viewLevel.ToString();
		
		// Counts the shown experience toward the real value in the same 1000/100/10/1 steps as the
		// inventory gauge, one step per frame; 1000, 100 or 10 while the gap is over twice it. A gap
		// of 250 takes one hundreds step, thirteen tens steps, then twenty ones.
		while (viewXp != LevelHandler.get.Experience)
		{
			int difference = viewXp - LevelHandler.get.Experience;
			if (difference > 2000) viewXp -= 1000;
			else if (difference > 200) viewXp -= 100;
			else if (difference > 20) viewXp -= 10;
			else if (difference > 0) viewXp -= 1;
			else if (difference < -2000) viewXp += 1000;
			else if (difference < -200) viewXp += 100;
			else if (difference < -20) viewXp += 10;
			else if (difference < 0) viewXp += 1;
			
			uiExpirienceLabel.text = viewXp.ToString() + " / " + LevelHandler.get.ExperienceLevelTable[LevelHandler.get.Level];
			uiExpirienceBarSprite.fillAmount = (float)viewXp / (float)LevelHandler.get.ExperienceLevelTable[viewLevel];
			
			yield return true;
		}
		// Also sets the text when viewXp already matched and the loop never ran.
		uiExpirienceLabel.text = viewXp.ToString() + " / " + LevelHandler.get.ExperienceLevelTable[LevelHandler.get.Level];
	}
	
	// Helper
	public void UI_Resource_Add(string resourceType, int count, Vector3 startPosition, bool fromUI = false)
	{
		Sprite sprite = uiXpSprite;
		Vector3 targetPosition = GameObjectHandler.get.uiXpSpriteObject.transform.position;
		// Passed as the callback, so the experience is added through UIAnimation with the given
		// count rather than here.
		Action<int> method = LevelHandler.get.data.AddExperience;
		string itemName = sprite.name;
		
		UIAnimation.get.MoveResourceItem(itemName, startPosition, targetPosition, method, count, fromUI);
	}
}
