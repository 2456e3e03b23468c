using UnityEngine;

/// <summary>
/// The call that a button of a screen's prefab makes: a tap on the button sends the named method
/// to the target (UIButtonSend with CALL_METHOD), for the buttons that only the prefab wired.
/// </summary>
public static class UIButtonCall
{
	public static void Add(GameObject button, GameObject target, string callMethod)
	{
		UIButtonSendParameters parameter = new UIButtonSendParameters();
		parameter.Event = UIButtonSendEvents.CALL_METHOD;
		parameter.TargetGameObject = target;
		parameter.CallMethod = callMethod;
		button.transform.GetOrAddComponent<UIButtonSend>().parameters = new UIButtonSendParameters[] { parameter };
	}
}
