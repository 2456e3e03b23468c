/*
 * Declares the event kinds that ButtonsHandler switches on in the nested ButtonsItem.ButtonEvents
 * enum, together with an empty ButtonEvents component and a Params settings class.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class ButtonEvents : MonoBehaviour {
}
[Serializable]
public class Params {
	public ButtonsItem.ButtonEvents buttonsEvent;
	public GameObject source_object;
	public GameObject target_object;

	public bool reverse;

	public Vector3 source;
	public Vector3 target;
	public float value = 0.75f;
	public float time = 0.075f;
	public string nameCallMethod;
	public int valueCallMethod;
	public string valueCallMethodString;
}
public class ButtonsItem : MonoBehaviour {

	/// <summary>
	/// Unity stores enum fields as their integer value, so inserting or reordering members changes
	/// the kind that saved entries hold.
	/// </summary>
	public enum ButtonEvents {

		scale,
		position,
		open,
		call_method,

		audio,
		audio_press_down,

		bubble,
		position_drag,

		boolean,
		scale_ping_pong,
		active,

		call_method_down,
		put_on_sale_method,
	}
}
