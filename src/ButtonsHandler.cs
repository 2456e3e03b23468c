/*
 * Drives a button's press feedback from an array of Param entries: a press runs OnClickTrue, and a
 * release or a drag off the button runs OnClickFalse. Each of these walks the entries in order and
 * acts by the entry's event kind. A kind may tween the source object's scale or position with
 * HOTween, switch a target object on or off, play audio, or send a named message to a target
 * object or to an object found by name. Both passes share each entry's captured rest value in
 * source and its reverse flag, so the release returns to what the press recorded. drag_started
 * links OnDrag to OnPress: once a drag has ended the press, the later release does nothing.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class ButtonsHandler : MonoBehaviour {

	[HideInInspector]
	public Vector3 touch_pos_start;
	[HideInInspector]
	public Vector3 touch_pos_end;
	
	[HideInInspector]
	public bool drag_started;
	[HideInInspector]
	public bool is_pressed;

	/// <summary>
	/// Walked in array order on each press and release; with an empty array a press still plays the
	/// click sound.
	/// </summary>
	public Param[] param = new Param[0];

	//###########################   Listeners   ###########################	
	public void OnPress(bool pressed) {

		// Taken before the branch, so after a release it holds the release position, not the press
		// position.
		touch_pos_start = CameraHandler.get.currentTouch.pos;

		if(pressed == true) {

			OnClickTrue();
		}
		else if(drag_started == false) {

			// A press already ended by a drag off the button is not ended again.
			OnClickFalse();
		}
	}

	public void OnDragStart() {
	}

	//################################   Method    #################################	
//Listeners
	//OnDrag (for Listeners)
	public void OnDrag(Vector2 delta) {

		// A drag off the button, or a second finger, ends the press once; the flag stays set until
		// the next press, so call_method is skipped for this drag and the later release is ignored.
		if(drag_started == false && is_touch_out == true) {

			drag_started = true;
			OnClickFalse();
		}
	}
	
	//OnDragEnd (for Listeners)
	public void OnDragEnd() {
		// Clears only the flag; entries are put back by OnClickFalse, through the release or
		// through a drag off the button.
		is_pressed = false;
	}
	
	//OnClickTrue (for Listeners)
	public void OnClickTrue() {

		if(drag_started == true)
		{
			// Clearing this lets the next release run OnClickFalse again after a drag cancelled
			// the previous press.
			drag_started = false;
		}

		for(int i = 0; i < param.Length; i ++) {

			// The press punches localScale with target and the release punches it with the
			// captured source.
			if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.scale) {

				// A zero source means not yet captured; the current scale is stored once as the
				// rest value.
				if(param[i].source == Vector3.zero) {

					// Zero means not captured, so an object whose real rest value is zero is
					// captured again on every press.
					param[i].source = param[i].source_object.transform.localScale;
				}

				HOTween.Punch(param[i].source_object.transform, param[i].time, new TweenParms().
					Prop("localScale",															param[i].target), 1f, 1f);
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.position) {

				if(param[i].source == Vector3.zero) {

					param[i].source = param[i].source_object.transform.localPosition;
				}

				// Alternate presses go to target, then back to source: the first press (reverse
				// false) moves to target and sets reverse, and the second moves to source. The
				// release does not move it; OnClickReverse resets the toggle.
				if(param[i].reverse == false) {

					HOTween.To(param[i].source_object.transform, param[i].time, new TweenParms().
						Prop("localPosition",													param[i].target));
				}
				else {

					HOTween.To(param[i].source_object.transform, param[i].time, new TweenParms().
						Prop("localPosition",													param[i].source));
				}

				param[i].reverse = !param[i].reverse;
			}
            else if (param[i].buttonsEvent == ButtonsItem.ButtonEvents.audio_press_down) {
                // nameCallMethod is passed as the sound name here, and the entry's value is passed
                // where the release-time audio kind passes 1f.
                AudioHandler.get.AudioPlay(param[i].nameCallMethod, false, param[i].value, param[i].target_object, true, false);
            }
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.bubble) {

				// reverse marks a running yoyo loop, so repeated presses do not start more loops;
				// the release stops it and puts back the rest scale.
				if(param[i].reverse == false) {

					if(param[i].source == Vector3.zero) {

						param[i].source = param[i].source_object.transform.localScale;
					}

					// Loops(-1) repeats with no end; only the HOTween.Kill in the release stops
					// it.
					HOTween.To(param[i].source_object.transform, param[i].time, new TweenParms().
						Prop("localScale",														param[i].target).
						Loops(-1, LoopType.Yoyo));

					param[i].reverse = true;
				}
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.position_drag) {
				
				if(param[i].source == Vector3.zero) {

					param[i].source = param[i].source_object.transform.localPosition;
				}
				
				// Target is an offset from the captured source, so repeated presses do not add up:
				// source (10,5,0) and target (0,-2,0) give (10,3,0). The release snaps back
				// without a tween.
				HOTween.To(param[i].source_object.transform, param[i].time, new TweenParms().
					Prop("localPosition",														param[i].source + param[i].target));
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.scale_ping_pong) {
					
					if(param[i].source == Vector3.zero) {

						param[i].source = param[i].source_object.transform.localScale;
					}
					
					if(param[i].target == Vector3.zero) {
						// A zero target is replaced by this press-down scale, and the entry keeps
						// that value afterwards.
						param[i].target = new Vector3(0.75f, 0.75f, 1f);
					}
				
					HOTween.To(param[i].source_object.transform, param[i].time, new TweenParms().
					Prop("localScale",															param[i].target));
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.active) {

				if(param[i].target_object != null) {

					param[i].target_object.SetActive(true);
				}
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.call_method_down) {

				if(param[i].gameObjectNameCallMethod == null || param[i].nameCallMethod == null) {

					// This is return, not continue: an entry that lacks either name ends the whole
					// pass, so later entries, the click sound and is_pressed = true are all
					// skipped.
					return;
				}

				// A non-empty string argument is used instead of the int valueCallMethod; only one
				// message is sent.
				if(string.IsNullOrEmpty(param[i].valueCallMethodString) == false) {
					
					if(param[i].target_object == null) {
						
						// A set target_object is used before any name lookup; GameObject.Find
						// matches only active objects, so an inactive or missing name sends
						// nothing.
						if(GameObject.Find(param[i].gameObjectNameCallMethod) != null) {
							
							GameObject.Find(param[i].gameObjectNameCallMethod).SendMessage(param[i].nameCallMethod, param[i].valueCallMethodString, SendMessageOptions.DontRequireReceiver);
						}
					}
					else {
						
						param[i].target_object.SendMessage(param[i].nameCallMethod, param[i].valueCallMethodString, SendMessageOptions.DontRequireReceiver);
					}
				}
				else {

					if(param[i].target_object == null) {
					
						if(GameObject.Find(param[i].gameObjectNameCallMethod) != null) {
						
							GameObject.Find(param[i].gameObjectNameCallMethod).SendMessage(param[i].nameCallMethod, param[i].valueCallMethod, SendMessageOptions.DontRequireReceiver);
						}
					}
					else {
					
						param[i].target_object.SendMessage(param[i].nameCallMethod, param[i].valueCallMethod, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		// Played once a press, after all entries have run.
		AudioHandler.get.AudioPlay("ui_menu_item_click", "1", AudioHandler.get.gameObject);
		
		// Reached only when no entry returned early.
		is_pressed = true;
	}
	//OnClickFalse (for Listeners)
	public void OnClickFalse() {

		for(int i = 0; i < param.Length; i ++) {

			if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.scale) {

				// Punches the scale back with the source captured on the press.
				HOTween.Punch(param[i].source_object.transform, param[i].time, new TweenParms().
					Prop("localScale",															param[i].source), 1f, 1f);
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.call_method) {

				// Skipped when the press ends by a drag off the button, so dragging away cancels
				// the call.
				if(drag_started == false) {

					if(param[i].gameObjectNameCallMethod == null || param[i].nameCallMethod == null) {

						// As in the press, this return also skips later entries and leaves
						// is_pressed set.
						return;
					}
					
					if(string.IsNullOrEmpty(param[i].valueCallMethodString) == false) {
						
						if(param[i].target_object == null) {
							
							if(GameObject.Find(param[i].gameObjectNameCallMethod) != null) {
								
								GameObject.Find(param[i].gameObjectNameCallMethod).SendMessage(param[i].nameCallMethod, param[i].valueCallMethodString, SendMessageOptions.DontRequireReceiver);
							}
						}
						else {
							
							param[i].target_object.SendMessage(param[i].nameCallMethod, param[i].valueCallMethodString, SendMessageOptions.DontRequireReceiver);
						}
					}
					else {

						if(param[i].target_object == null) {
					
							if(GameObject.Find(param[i].gameObjectNameCallMethod) != null) {
						
								GameObject.Find(param[i].gameObjectNameCallMethod).SendMessage(param[i].nameCallMethod, param[i].valueCallMethod, SendMessageOptions.DontRequireReceiver);
							}
						}
						else {
					
							param[i].target_object.SendMessage(param[i].nameCallMethod, param[i].valueCallMethod, SendMessageOptions.DontRequireReceiver);
						}
					}

					// After the message, the click sound plays on this button unless the target's
					// name starts with UINewspaper; with no target it always plays.
					if(param[i].target_object == null || param[i].target_object.name.StartsWith("UINewspaper") == false)
						AudioHandler.get.AudioPlay("ui_menu_item_click", this.gameObject);
				}
			}
			else if (param[i].buttonsEvent == ButtonsItem.ButtonEvents.put_on_sale_method) {
				// Unlike call_method, this runs also when the press ends by a drag off the button.
				if (param[i].gameObjectNameCallMethod == null || param[i].nameCallMethod == null) {
					// Returns from the whole pass, like the call_method case.
					return;
				}

				if (string.IsNullOrEmpty(param[i].valueCallMethodString) == false) {
					
					if (param[i].target_object == null) {
						
						if (GameObject.Find(param[i].gameObjectNameCallMethod) != null) {
							
							GameObject.Find(param[i].gameObjectNameCallMethod).SendMessage(param[i].nameCallMethod, param[i].valueCallMethodString, SendMessageOptions.DontRequireReceiver);
						}
					}
					else {
						
						param[i].target_object.SendMessage(param[i].nameCallMethod, param[i].valueCallMethodString, SendMessageOptions.DontRequireReceiver);
					}
				}
				else {

					if (param[i].target_object == null) {
						if (GameObject.Find(param[i].gameObjectNameCallMethod) != null) {
							
							GameObject.Find(param[i].gameObjectNameCallMethod).SendMessage(param[i].nameCallMethod, param[i].valueCallMethod, SendMessageOptions.DontRequireReceiver);
						}
					}
					else {
						
						param[i].target_object.SendMessage(param[i].nameCallMethod, param[i].valueCallMethod, SendMessageOptions.DontRequireReceiver);
					}
				}

				if(param[i].target_object == null || param[i].target_object.name.StartsWith("UINewspaper") == false)
					AudioHandler.get.AudioPlay("ui_menu_item_click", this.gameObject);
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.audio) {
                // Plays on release with a fixed 1f, not the entry's value.
                AudioHandler.get.AudioPlay(param[i].nameCallMethod, false, 1f, param[i].target_object, true, false);
            }
			else if (param[i].buttonsEvent == ButtonsItem.ButtonEvents.bubble) {
				// Kill stops the endless yoyo first, because the loop would otherwise keep
				// overwriting the reset scale. Clearing reverse lets the next press start a new
				// loop.
				HOTween.Kill(param[i].source_object.transform);
				param[i].source_object.transform.localScale = param[i].source;
				param[i].reverse = false;
			}
			else if (param[i].buttonsEvent == ButtonsItem.ButtonEvents.position_drag) {
				
				param[i].source_object.transform.localPosition = param[i].source;
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.boolean) {
				// Marks a kind that does nothing on release.
				continue;
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.scale_ping_pong)  {

				// Returns to the captured scale with an elastic ease, so the release springs back
				// while the press shrinks smoothly.
				HOTween.To(param[i].source_object.transform, param[i].time, new TweenParms().
					Prop("localScale",															param[i].source).
					Ease(EaseType.EaseInOutElastic));
			}
			else if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.active)  {

				if(param[i].target_object != null) {

					param[i].target_object.SetActive(false);
				}
			}
		}
		
		// Skipped when an entry returned early.
		is_pressed = false;
	}
	//OnClickReverse (for Listeners)
	public void OnClickReverse() {

		for(int i = 0; i < param.Length; i ++) {
			
			// Only resets toggles and moves nothing: a position entry left at target stays there,
			// and the next press tweens to target again.
			if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.position) {

				if(param[i].reverse == true) {

					param[i].reverse = false;
				}
			}

			if(param[i].buttonsEvent == ButtonsItem.ButtonEvents.scale)  {
			
				if(param[i].reverse == true) {
					
					param[i].reverse = false;
				}
			}
		}
	}

	//IsTouchOut (for Other)
	public bool is_touch_out {
		
		get {

			// True when the camera hovers some other object or none, or when more than one finger
			// touches; OnDrag uses this to end the press.
			if(CameraHandler.get.hoveredObject != gameObject || Input.touchCount > 1) {

				return true;
			}
			
			return false;
		}
	}
}
/// <summary>
/// Settings for one button reaction. Which fields matter depends on buttonsEvent, and source,
/// target and reverse are also written at run time.
/// </summary>
[Serializable]
public class Param {
	public ButtonsItem.ButtonEvents buttonsEvent;
	public GameObject source_object;
	public GameObject target_object;

	/// <summary>
	/// Run-time state: the position toggle, or a running bubble loop.
	/// </summary>
	public bool reverse;

	/// <summary>
	/// Rest value, captured on the first press while it is zero.
	/// </summary>
	public Vector3 source;
	/// <summary>
	/// End value for scale and position tweens, or an offset for position_drag.
	/// </summary>
	public Vector3 target;
	public string gameObjectNameCallMethod;
	public string nameCallMethod;
	public int valueCallMethod;
	public string valueCallMethodString;
	public Action actionl;
	/// <summary>
	/// Read only by the audio_press_down call.
	/// </summary>
	public float value = 0.75f;
	/// <summary>
	/// Duration in seconds of each tween this entry starts.
	/// </summary>
	public float time = 0.075f;
}
