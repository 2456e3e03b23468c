/*
 * Shows a barn or silo capacity gauge that fades in when goods are stored, counts up to the new
 * amount, and fades out after a delay. DoVisible_ByType is the entry point. On a hidden bar it
 * fades in and draws the gauge two below the current size. After half the display time it plays a
 * sound and sets the real size, and after the full time it hides unless more goods arrived
 * meanwhile. ProgressBar_Update_Coroutine steps the shown numbers and needle toward targets that
 * UI_Inventory_Type_Handler stores in fields.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class UIInventoryBar : MonoBehaviour, IUIProvider
{
	#region Singleton
	public static UIInventoryBar get { get { return Singleton<UIInventoryBar>.Instance; } }
	#endregion
	
	public string inventoryType;
	
	public GameObject panel;
	public bool inited { get; set; }
	public bool visible { get; set; }
	public bool uiResizableByScreenSize;
	public bool resizable { get { return uiResizableByScreenSize; } set { uiResizableByScreenSize = value; } }
	
	public string name { get { return transform.name; } set { transform.name = value; } }
	
	public UIPanel ui_panel;
	public UI2DSprite ui_barn_sprite;
	public UI2DSprite ui_silo_sprite;
	public string animation_id;
	
	/// <summary>
	/// Seconds the bar stays up after a store; the gauge reaches its real value at half of it.
	/// DoVisible_ByType sets it to 1.5, so the sound and the final count come at 0.75 s.
	/// </summary>
	public float inventory_icon_visible_time;
	/// <summary>
	/// Set when more goods arrive while the bar is already up; the hide timer then runs one more
	/// period instead of hiding.
	/// </summary>
	public bool inventory_new_add_visible;
	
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
			UI_DoVisible_Animation();
			UI_SetPosition();
			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
		}
	}
	
	public void UI_DoHide()
	{
		if (visible)
		{
			UI_DoHide_Animation();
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
	
	/// <summary>
	/// A call while the bar is visible skips the fade and the minus-two start, and only schedules
	/// the final count again. Several calls within one period still extend the display only once,
	/// because the flag is a single bool.
	/// </summary>
	public void DoVisible_ByType(string inventory_type)
	{
		inventory_icon_visible_time = 1.5f;
		inventoryType = inventory_type;
		
		if (!visible)
		{
			UI_DoVisible();
			UI_Inventory_Type_Handler(inventory_type);
			
			StartCoroutine(UI_ProgressBar_Update());
			StartCoroutine(UI_Hide_Coroutine_Timer());
		}
		else
		{
			StartCoroutine(UI_ProgressBar_Update());
			inventory_new_add_visible = true;
		}
	}
	
	public void UI_SetPosition()
	{}
	
	// UI_Animation
	
	private void UI_DoVisible_Animation()
	{
		// The previous fade's id is handed to GOM.KillAnimationsByID before a new id is drawn, so
		// every fade runs under its own id.
		GOM.KillAnimationsByID(animation_id);
		animation_id = GOM.RandomString();
		
		// The panel is on while it fades in.
		panel.gameObject.SetActive(true);
		HOTween.To(ui_panel, 0.5f, new TweenParms()
		    .Prop("alpha", 1)
		    .Id(animation_id)
		    .Ease(EaseType.EaseInOutCubic)
		    .OnComplete(UI_DoVisible_Animation_Complete, animation_id));
	}
	
	/// <summary>
	/// Receives animation_id as its first parameter from OnComplete and kills each tween still
	/// registered under that id.
	/// </summary>
	void UI_DoVisible_Animation_Complete(TweenEvent e)
	{
		if (e.parms != null)
		{
		    string tween_id = e.parms[0].ToString();
			if (!string.IsNullOrEmpty(tween_id))
			{
				foreach (Tweener tw in HOTween.GetTweensById(tween_id, false))
				{
					tw.Kill();
				}
			}
		}
	}
	
	private void UI_DoHide_Animation()
	{
		GOM.KillAnimationsByID(animation_id);
		animation_id = GOM.RandomString();
		
		// Fades over 1.75 s, far longer than the 0.5 s fade-in. Visible is already false during
		// the fade, so a store arriving now goes through the full fade-in path again.
		HOTween.To(ui_panel, 1.75f, new TweenParms()
		    .Prop("alpha", 0)
		    .Id(animation_id)
		    .Ease(EaseType.EaseInOutCubic)
		    .OnComplete(UI_DoHide_Animation_Complete, animation_id));
	}
	
	void UI_DoHide_Animation_Complete(TweenEvent e)
	{
		if (e.parms != null)
		{
		    string tween_id = e.parms[0].ToString();
			if (!string.IsNullOrEmpty(tween_id))
			{
				foreach (Tweener tw in HOTween.GetTweensById(tween_id, false))
				{
					tw.Kill();
				}
			}
		}
		
		// The panel is switched off only after the fade has run out.
		panel.gameObject.SetActive(false);
	}
	
	// Helpers
	public int ui_progress_bar_size;
	public int ui_progress_bar_max_size;
	public int ui_progress_bar_view_size;
	public int ui_progress_bar_view_max_size;
	
	/// <summary>
	/// With finishState false the gauge is drawn two below the store's size; with true it shows the
	/// size itself, so the gauge visibly counts up by 2 between the two calls. Each call starts a
	/// new stepping coroutine.
	/// </summary>
	public void UI_Inventory_Type_Handler(string inventory_type, bool finishState = false)
	{
		bool uiSpriteBarnState = false;
		
		// Every store other than the silo is the barn's (the barn holds all non-silo goods).
		if (inventory_type != TypesData.TYPE_INVENTORY_SILO)
		{
			uiSpriteBarnState = true;
			
			if (!finishState)
			{
				ui_progress_bar_size = (InventoryHandler.get.BarnSize - 2);
			}
			else
			{
				ui_progress_bar_size = InventoryHandler.get.BarnSize;
			}
			
			ui_progress_bar_max_size = InventoryHandler.get.BarnMaxSize;
		}
		else if (inventory_type == TypesData.TYPE_INVENTORY_SILO)
		{
			if (!finishState)
			{
				ui_progress_bar_size = (InventoryHandler.get.SiloSize - 2);
			}
			else
			{
				ui_progress_bar_size = InventoryHandler.get.SiloSize;
			}
			
			ui_progress_bar_max_size = InventoryHandler.get.SiloMaxSize;
		}
		
		ui_barn_sprite.gameObject.SetActive(uiSpriteBarnState);
		ui_silo_sprite.gameObject.SetActive(!uiSpriteBarnState);
		
		StartCoroutine(ProgressBar_Update_Coroutine());
	}
	
	IEnumerator UI_ProgressBar_Update()
	{
		// Waits half the display time before setting the final size; with 1.5 s that is 0.75 s.
		yield return new WaitForSeconds(inventory_icon_visible_time/2);

		// Random.Range with int bounds excludes the upper one, so the clip variant is 1, 2 or 3.
		int randomAudio = Random.Range(1, 4);
		AudioHandler.get.AudioPlay("crops_into_silo", randomAudio.ToString(), gameObject);
		UI_Inventory_Type_Handler(inventoryType, true);
	}

	IEnumerator UI_Hide_Coroutine_Timer()
	{
		yield return new WaitForSeconds(inventory_icon_visible_time);
		
		if (!inventory_new_add_visible)
		{
			UI_DoHide();
		}
		else
		{
			// Starts a fresh full-length timer and clears the flag, so one more store gives one
			// more period.
			StartCoroutine(UI_Hide_Coroutine_Timer());
			inventory_new_add_visible = false;
		}
	}
	
	IEnumerator ProgressBar_Update_Coroutine()
	{
		while (true)
		{
			// Steps the shown values toward the targets by 1000, 100, 10 or 1 per frame, depending
			// on the gap. A gap of 2345 goes to 1345, then by hundreds to 145, then by tens to 15
			// and by ones to 0. Both size and max are stepped in the same frame.
			if (ui_progress_bar_view_size != ui_progress_bar_size || ui_progress_bar_view_max_size != ui_progress_bar_max_size)
			{
				int difference = ui_progress_bar_view_size - ui_progress_bar_size;
				if (difference > 2000) ui_progress_bar_view_size -= 1000;
				else if (difference > 200) ui_progress_bar_view_size -= 100;
				else if (difference > 20) ui_progress_bar_view_size -= 10;
				else if (difference > 0) ui_progress_bar_view_size -= 1;
				else if (difference < -2000) ui_progress_bar_view_size += 1000;
				else if (difference < -200) ui_progress_bar_view_size += 100;
				else if (difference < -20) ui_progress_bar_view_size += 10;
				else if (difference < 0) ui_progress_bar_view_size += 1;
				
				int difference_max = ui_progress_bar_view_max_size - ui_progress_bar_max_size;
				if (difference_max > 2000) ui_progress_bar_view_max_size -= 1000;
				else if (difference_max > 200) ui_progress_bar_view_max_size -= 100;
				else if (difference_max > 20) ui_progress_bar_view_max_size -= 10;
				else if (difference_max > 0) ui_progress_bar_view_max_size -= 1;
				else if (difference_max < -2000) ui_progress_bar_view_max_size += 1000;
				else if (difference_max < -200) ui_progress_bar_view_max_size += 100;
				else if (difference_max < -20) ui_progress_bar_view_max_size += 10;
				else if (difference_max < 0) ui_progress_bar_view_max_size += 1;
				
				ui_progress_bar_count_label.text = ui_progress_bar_view_size.ToString() + " / " + ui_progress_bar_view_max_size;
				
				// Maps the fill to a needle angle. per is -0.3 times the percentage, so the z
				// rotation runs from 15 degrees when empty, through 0 at 50 of 100, to -15 when
				// full.
				float per = -(0.3f*(ui_progress_bar_view_size/((float)ui_progress_bar_view_max_size/100)));
				
				ui_progress_bar_arrow_parent.transform.localRotation = Quaternion.Euler(0, 0, 15 + per);
				
				// Yielding a non-null value resumes the loop on the next frame, giving one step
				// per frame.
				yield return true;
			}
			else
			{
				// Ends once both shown values equal their targets.
				yield break;
			}
		}
	}
	
	public UILabel ui_progress_bar_count_label;
	public GameObject ui_progress_bar_arrow_parent;
	
}
