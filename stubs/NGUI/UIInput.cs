// UI toolkit replacement: the text input field and the method-by-name delegates it calls when its text changes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = "";

	// Shows the text; the UILabel on this object when not set.
	public UILabel label;
	// Longest text kept; 0 means no limit.
	public int characterLimit;
	public bool isSelected;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			UILabel shown = label != null ? label : UICamera.Existing<UILabel>(gameObject);
			if (shown != null) shown.text = v;
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	public void RemoveFocus()
	{
		isSelected = false;
	}
}

public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethod;

	// Calls target's parameterless method of that name when executed.
	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethod = methodName;
	}

	public void Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethod)) return;
		MethodInfo m = mTarget.GetType().GetMethod(mMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m != null) m.Invoke(mTarget, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}
