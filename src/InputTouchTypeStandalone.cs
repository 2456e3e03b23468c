/*
 * Turns the left mouse button and pointer position into touch-style press, drag, click and
 * double-click messages for the UI, and feeds each frame's pointer movement to the main camera.
 * Process reads the mouse and hands it to ProcessTouch, which updates the press and move flags,
 * computes the frame delta, then calls ProcessTouchSend to pick which messages to send.
 * ProcessTouchSend adds up the movement since the press to choose between drag and click, and
 * clears the touch on release. Send copies the current position, delta and hovered object into the
 * toolkit's shared touch before each message.
 */
using UnityEngine;
using Framework;

public class InputTouchTypeStandalone : IInputTouchProvider
{
    /// <summary>
    /// Compared squared against the movement since the press; with the default 4, a drag starts
    /// once that movement passes 4 pixels (squared 16).
    /// </summary>
    public float drag_threshold = 4;
    /// <summary>
    /// Movement past this many pixels sets drag_is_canceled, so the release sends no click; with
    /// the default 10, the squared length must pass 100.
    /// </summary>
    public float click_threshold = 10;
    
    /// <summary>
    /// One record reused for every press; release clears its pressed and dragged objects, but
    /// click_time carries over between presses for double-click timing.
    /// </summary>
    private InputTouchData current_touch_data = new InputTouchData();

    public bool is_dragged;
    public bool pressed;
    /// <summary>
    /// True from the first pressed frame until release, so the start-of-press setup runs once per
    /// press.
    /// </summary>
    public bool move_start;
    public bool pos_changed;
    /// <summary>
    /// Reset at each press start and never cleared while the press lasts once set.
    /// </summary>
    public bool drag_is_canceled;

    public Vector2 move_touch_position;
    public Vector2 move_touch_position_last;
    public Vector2 move_touch_delta;
    public Vector2 move_delta;

    public InputTouchData touch_data { get { return current_touch_data; } }

    public void Process()
    {
        // Only the held-button state drives the touch; release is inferred when the button is up.
        ProcessTouch(Input.GetMouseButton(0), Input.mousePosition);
    }

    public void ProcessTouch(bool _pressed, Vector3 _input_touch_position)
    {
        current_touch_data.position_current = _input_touch_position;
        // The object under the mouse, looked for while a press lasts and on its release.
        if (_pressed || pressed)
            current_touch_data.object_current = UICamera.Raycast(_input_touch_position);

        if (_pressed)
        {
            pressed = true;
            // On the first pressed frame the delta is zero, and the object under the pointer
            // becomes the pressed, dragged and last object before OnPress true is sent.
            if (!move_start)
            {
                move_start = true;
                move_touch_position = _input_touch_position;
                move_touch_delta = Vector2.zero;

                current_touch_data.object_pressed = current_touch_data.object_dragged = current_touch_data.object_last = current_touch_data.object_current;
                current_touch_data.total_delta = Vector2.zero;
                current_touch_data.press_started = true;
                drag_is_canceled = false;
                Send(current_touch_data.object_pressed, "OnPress", true);
            }
            else
            {
                move_touch_position_last = _input_touch_position;
                // Delta is current position minus previous, so moving the mouse right by 5 pixels
                // gives x = 5; the camera moves the other way.
                move_touch_delta = move_touch_position_last - move_touch_position;
                move_touch_position = _input_touch_position;
            }
        }
        else
        {
            // Resetting move_start makes the next press run the start-of-press setup again.
            pressed = false;
            move_start = false;
            move_touch_delta = Vector2.zero;
        }
        current_touch_data.delta = move_touch_delta;

        // Called every frame, pressed or not; after release the delta is zero.
        CameraViewHandler.get.MainCamera_MoveTouchDelta(move_touch_delta);

        // Any frame with motion above about 0.03 pixels (squared length 0.001) counts as a change.
        pos_changed = move_touch_delta.sqrMagnitude > 0.001f;

        // While the button stays up, the release branch runs every frame, but its messages go out
        // only on the first such frame because object_pressed is cleared there.
        ProcessTouchSend(pressed, !pressed);
    }

    public void ProcessTouchSend(bool _pressed, bool _unpressed)
    {
        float drag_threshold_sqr = drag_threshold * drag_threshold;

        // Drag input
        if (_pressed)
        {
            // Deltas of (3,0) then (2,0) give (5,0), squared 25: past the drag threshold of 16 but
            // not the click threshold of 100.
            current_touch_data.total_delta += current_touch_data.delta;
            float mag = current_touch_data.total_delta.sqrMagnitude;
            bool justStarted = false;

            // A move past the click threshold cancels the click on release.
            if (mag > click_threshold * click_threshold)
                drag_is_canceled = true;
                
            // Moving off the pressed object starts the drag at once; otherwise it starts past the
            // threshold.
            if (!current_touch_data.drag_started && current_touch_data.object_last != current_touch_data.object_current)
            {
                // This branch leaves justStarted false, so the same frame also sends OnDragOut to
                // object_last, which still holds the pressed object.
                current_touch_data.drag_started = true;
                // The first drag delta is the whole movement since the press, so motion before the
                // threshold is not lost.
                current_touch_data.delta = current_touch_data.total_delta;
                Send(current_touch_data.object_dragged, "OnDragStart", null);
            }
            else if (!current_touch_data.drag_started && mag > drag_threshold_sqr)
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
                    // Goes to the object the pointer just left, with the dragged object as the
                    // value.
                    Send(current_touch_data.object_last, "OnDragOut", current_touch_data.object_dragged);
                }

                Send(current_touch_data.object_dragged, "OnDrag", current_touch_data.position_current);
                // Updating object_last means each crossing onto a new object gives a single
                // OnDragOut.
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
                    // After a drag, the object last under the pointer gets OnDragOut before the
                    // dragged object gets OnDragEnd.
                    Send(current_touch_data.object_last, "OnDragOut", current_touch_data.object_dragged);
                    Send(current_touch_data.object_dragged, "OnDragEnd", null);
                }

                // Notify the widget of a release
                Send(current_touch_data.object_pressed, "OnPress", false);
                // A click needs the pointer back over the dragged object or little total movement,
                // and then the pressed object under the pointer with no cancel.
                if (current_touch_data.object_dragged == current_touch_data.object_current ||
                    current_touch_data.total_delta.sqrMagnitude < drag_threshold_sqr)
                {
                    if (current_touch_data.object_pressed == current_touch_data.object_current && !drag_is_canceled)
                    {
                        float time = RealTime.time;

                        Send(current_touch_data.object_pressed, "OnClick", null);

                        // Clicks at 10.0 and 10.2 seconds give 10.35 > 10.2, so the second also
                        // sends OnDoubleClick; click_time updates on every click, so quick clicks
                        // keep counting as doubles.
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
            // With these null, later released frames send nothing until a new press.
            current_touch_data.object_pressed = null;
            current_touch_data.object_dragged = null;
        }
    }

    public void Send(GameObject _object, string _method_name, object _value)
    {
        // Presses over empty space send no messages, though the camera still receives the delta.
        if (_object == null)
            return;

        // The toolkit's touch follows the mouse while the message runs, as the receivers read it.
        CameraHandler.get.currentTouch.pos = current_touch_data.position_current;
        CameraHandler.get.currentTouch.delta = current_touch_data.delta;
        UICamera.hoveredObject = current_touch_data.object_current;

        // A null value sends without an argument, so parameterless receivers match; a null payload
        // can't be passed.
        if (_value == null)
            _object.SendMessage(_method_name, SendMessageOptions.DontRequireReceiver);
        else
            _object.SendMessage(_method_name, _value, SendMessageOptions.DontRequireReceiver);
    }
}
