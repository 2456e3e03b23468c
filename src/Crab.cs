using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// The crab that now and then walks out of the water onto the beach. A tap gives experience (through
/// MapLifeHandler, which also asks the server when it comes back); the crab then walks back into the
/// water and hides. An untapped crab waits on the beach.
/// </summary>
public class Crab : MonoBehaviour
{
	[System.NonSerialized] public Animator anim;
	[System.NonSerialized] public ViewTool crabViewTool;

	public bool clickable = false;

	/// <summary>
	/// Where the crab starts in the water, relative to its place on the beach.
	/// </summary>
	public Vector3 waterOffset = new Vector3(-2f, 0f, -2f);

	/// <summary>
	/// Walking speed in world units per second.
	/// </summary>
	public float speed = 1f;

	private Vector3 beachPosition;
	private bool beachPositionSet = false;
	private string crabTweenID = string.Empty;

	private int walk = Animator.StringToHash("walk");
	private int idle = Animator.StringToHash("idle");
	private int click = Animator.StringToHash("click");

	/// <summary>
	/// Starts in the water and walks to the beach; the beach is where the crab stood when it first
	/// came. A crab without a collider gets one, so that it can be tapped.
	/// </summary>
	public void ArriveFromWater()
	{
		if (!beachPositionSet)
		{
			beachPosition = transform.localPosition;
			beachPositionSet = true;

			if (GetComponent<BoxCollider>() == null)
			{
				gameObject.AddComponent<BoxCollider>();
			}
		}

		StopTween();
		clickable = true;
		// A crab that left faded out; it comes back fully visible.
		crabViewTool.SetColor(Color.white);
		transform.localPosition = beachPosition + waterOffset;
		anim.SetTrigger(walk);

		MoveTo(beachPosition, OnArrived);
	}

	private void OnArrived()
	{
		anim.SetTrigger(idle);
	}

	/// <summary>
	/// The flag makes repeat taps do nothing until the next arrival.
	/// </summary>
	public void OnClick()
	{
		if (clickable)
		{
			clickable = false;
			anim.SetTrigger(click);
			MapLifeHandler.get.OnClickCrab();
			GoToWater();
		}
	}

	private void GoToWater()
	{
		StopTween();
		anim.SetTrigger(walk);
		float time = MoveTo(beachPosition + waterOffset, OnLeft);
		crabViewTool.SetColorDisappear(time, null);
	}

	private void OnLeft()
	{
		crabTweenID = string.Empty;
		gameObject.SetActive(false);
	}

	private float MoveTo(Vector3 targetPosition, TweenDelegate.TweenCallback onComplete)
	{
		float time = Vector3.Distance(transform.localPosition, targetPosition) / speed;
		crabTweenID = GOM.RandomString();
		HOTween.To(transform, time, new TweenParms().Prop("localPosition", targetPosition).Ease(EaseType.Linear).Id(crabTweenID).OnComplete(onComplete));
		return time;
	}

	/// <summary>
	/// Stops the walk where it is (the crab is hidden while visiting a friend's farm).
	/// </summary>
	public void StopTween()
	{
		if (!string.IsNullOrEmpty(crabTweenID))
		{
			GOM.HTIDKill(crabTweenID);
			crabTweenID = string.Empty;
		}
	}
}
