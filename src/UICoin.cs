/*
 * Gold and ruby counter window. Showing and hiding only flip visible and notify UIHanlder. Its one
 * real task is a one-time rescale of the four add and icon buttons by screen DPI.
 */
using UnityEngine;
using Sequence = Holoville.HOTween.Sequence;
using Hashtable = System.Collections.Hashtable;
using HOTween = Holoville.HOTween.HOTween;

// Класс отвечает за контроль UI елемента Монетки
public class UICoin: MonoBehaviour, IUIProvider
{
	public GameObject panel;
	public bool uiResizableByScreenSize;

	/// <summary>
	/// Counter labels and the four buttons that are resized below; nothing in this class writes the
	/// label text.
	/// </summary>
	public UILabel GoldLabel;
	public UILabel RubyLabel;
	public GameObject uiGoldAddButtonOpen;
	public GameObject uiRubyAddButtonOpen;
	public GameObject uiGoldIconButtonOpen;
	public GameObject uiRubyIconButtonOpen;
	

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
	
	
	// Включаем этот UI
	public void UI_DoVisible()
	{
		if(visible == false)
		{
			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
		}
	}

	
	// Выключаем этот UI
	public void UI_DoHide()
	{		
		if(visible == true)
		{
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
		// Skips when resizing is off, which includes every call after the first successful resize,
		// because that resize clears the flag.
		if(uiResizableByScreenSize == false)
		{
			return;
		}
		
		// Marks the window inited if it was not already.
		UI_DoInit();
		Vector3 oldScale;
		oldScale = uiGoldAddButtonOpen.transform.localScale;
		// Each scale is recomputed from its current value, so resizing is turned off once done
		// (below): a later call does not scale again on top of the last.
		float futureScaleX = ResolutionManager.DPIByValueFloat(oldScale.x);
		float futureScaleY = ResolutionManager.DPIByValueFloat(oldScale.y);
		// z is set to 1 rather than scaled. For example, if DPIByValueFloat turned 1 into 1.5, the
		// button becomes (1.5, 1.5, 1).
		uiGoldAddButtonOpen.transform.localScale = new Vector3(futureScaleX, futureScaleY, 1);
		
		
		oldScale = uiRubyAddButtonOpen.transform.localScale;
		futureScaleX = ResolutionManager.DPIByValueFloat(oldScale.x);
		futureScaleY =ResolutionManager.DPIByValueFloat(oldScale.y);
		uiRubyAddButtonOpen.transform.localScale = new Vector3(futureScaleX, futureScaleY, 1);
		
		oldScale = uiGoldIconButtonOpen.transform.localScale;
		futureScaleX = ResolutionManager.DPIByValueFloat(oldScale.x);
		futureScaleY = ResolutionManager.DPIByValueFloat(oldScale.y);
		uiGoldIconButtonOpen.transform.localScale = new Vector3(futureScaleX, futureScaleY, 1);

		
		oldScale = uiRubyIconButtonOpen.transform.localScale;
		futureScaleX = ResolutionManager.DPIByValueFloat(oldScale.x);
		futureScaleY =ResolutionManager.DPIByValueFloat(oldScale.y);
		uiRubyIconButtonOpen.transform.localScale = new Vector3(futureScaleX, futureScaleY, 1);
		
		// Clearing the field also changes the resizable property, which reads it.
		uiResizableByScreenSize = false;
	}
}
