using UnityEngine;
using Framework;

public class InputTouchTypeStandalone : IInputTouchProvider
{
    public float drag_threshold = 4;
    public float click_threshold = 10;
    
    private InputTouchData current_touch_data;

    public bool is_dragged;
    public bool pressed;
    public bool move_start;
    public bool pos_changed;
    public bool drag_is_canceled;

    public Vector2 move_touch_position;
    public Vector2 move_touch_position_last;
    public Vector2 move_touch_delta;
    public Vector2 move_delta;

    public InputTouchData touch_data { get { return current_touch_data; } }

    public void Process()
    {
        // Only the held-button state drives the touch; release is inferred when GetMouseButtonDown
        // is false, so the frame after a press already counts as released.
        bool _pressed = Input.GetMouseButtonDown(0);
        bool _unpress = Input.GetMouseButtonUp(0);
        ProcessTouch(_pressed, Input.mousePosition);
    }

    /// <summary>
    /// First pressed frame only records the start position with zero delta; later pressed frames
    /// report the change since the previous frame.
    /// </summary>
    public void ProcessTouch(bool _pressed, Vector3 _input_touch_position)
    {
        if (_pressed)
        {
            pressed = true;
            if (!move_start)
            {
                move_start = true;
                move_touch_position = _input_touch_position;
                move_touch_delta = Vector2.zero;
            }
            else
            {
                move_touch_position_last = _input_touch_position;
                // Delta is previous position minus current, so moving the mouse right by 5 pixels
                // gives x = -5, which is passed straight to the camera.
                move_touch_delta = move_touch_position_last - move_touch_position;
                move_touch_position = _input_touch_position;
            }
        }
        else
        {
            pressed = false;
            move_start = false;
        }

        // Called every frame, pressed or not; after release the last delta is still sent because
        // move_touch_delta is not reset.
        CameraViewHandler.get.MainCamera_MoveTouchDelta(move_touch_delta);

        // Deltas under 0.001 squared (about 0.03 pixels) count as no movement.
        pos_changed = move_touch_delta.sqrMagnitude > 0.001f;

        // Released is always the opposite of pressed, so exactly one branch below runs per call.
        ProcessTouchSend(pressed, !pressed);
    }

    public void ProcessTouchSend(bool _pressed, bool _unpressed)
    {
        // Squared so it compares with sqrMagnitude without a square root; 4 gives 16.
        float drag_threshold_sqr = drag_threshold * drag_threshold;

        // Drag input
        if (_pressed)
        {
            current_touch_data.total_delta += current_touch_data.delta;
            float mag = current_touch_data.total_delta.sqrMagnitude;
            bool justStarted = false;
                
            // Either branch sets drag_started, so a drag starts on the first pressed frame
            // regardless of distance; this branch sends OnDragStart twice with the one below.
            if (!current_touch_data.drag_started && current_touch_data.object_last != current_touch_data.object_current)
            {
                justStarted = true;
                current_touch_data.drag_started = true;
                current_touch_data.delta = current_touch_data.total_delta;
                Send(current_touch_data.object_dragged, "OnDragStart", null);
            }
            else if (!current_touch_data.drag_started)
            {
                justStarted = true;
                current_touch_data.drag_started = true;
                current_touch_data.delta = current_touch_data.total_delta;
            }

            if (current_touch_data.drag_started)
            {
                if (justStarted)
                {
                    Send(current_touch_data.object_dragged, "OnDragStart", null);
                }
                else if (current_touch_data.object_last != current_touch_data.object_current)
                {
                    Send(current_touch_data.object_last, "OnDragOut", current_touch_data.object_dragged);
                }

                Send(current_touch_data.object_dragged, "OnDrag", current_touch_data.position_current);
                current_touch_data.object_last = current_touch_data.object_current;
            }
        }
        if (_unpressed)
        {
            current_touch_data.press_started = false;

            // The button was released
            if (current_touch_data.object_pressed != null)
            {
                if (current_touch_data.drag_started)
                {
                    Send(current_touch_data.object_last, "OnDragOut", current_touch_data.object_dragged);
                    Send(current_touch_data.object_dragged, "OnDragEnd", null);
                }

                // Notify the widget of a release
                if (current_touch_data.object_dragged == current_touch_data.object_current ||
                    current_touch_data.total_delta.sqrMagnitude < drag_threshold_sqr)
                {
                    // A click needs the release over the pressed object and no cancelled drag.
                    if (current_touch_data.object_pressed == current_touch_data.object_current && !drag_is_canceled)
                    {
                        float time = RealTime.time;

                        Send(current_touch_data.object_pressed, "OnClick", null);

                        // A second click within 0.35 seconds of the previous one also raises
                        // OnDoubleClick; OnClick is still sent first.
                        if (current_touch_data.click_time + 0.35f > time)
                        {
                            Send(current_touch_data.object_pressed, "OnDoubleClick", null);
                        }
                        current_touch_data.click_time = time;
                    }
                }
            }
            // Clear the touch
            current_touch_data.drag_started = false;
            // Cleared after every release so the next press starts without stale targets.
            current_touch_data.object_pressed = null;
            current_touch_data.object_dragged = null;
        }
    }

    public void Send(GameObject _object, string _method_name, object _value)
    {
    }
}
