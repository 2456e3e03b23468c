using UnityEngine;

namespace Framework
{
	/// <summary>
	/// The state of the one touch (or mouse button) that the standalone input follows: the objects
	/// it pressed, drags and is over, how far it moved, and when it last clicked.
	/// </summary>
	public struct InputTouchData
	{
		public Vector2 position_current;
		public Vector2 delta;
		public Vector2 total_delta;

		public GameObject object_pressed;
		public GameObject object_dragged;
		public GameObject object_current;
		public GameObject object_last;

		public bool press_started;
		public bool drag_started;
		public float click_time;
	}
}
