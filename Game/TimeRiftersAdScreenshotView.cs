/*
 * Slides a screenshot in from 256 local units to the right and out to 256 to the left, using its
 * TweenPosition. Awake parks it at the right-hand start position.
 */
using UnityEngine;

public class TimeRiftersAdScreenshotView : MonoBehaviour
{

	TweenPosition tweenPosition;

	void Awake()
	{
		tweenPosition = GetComponent<TweenPosition>();
	
		transform.localPosition = new Vector3(256, 0, 0);
	}

	public void Show()
	{
		tweenPosition.start = new Vector3(256, 0, 0);
		tweenPosition.end = Vector3.zero;
		tweenPosition.Play();
	}

	public void Hide()
	{
		tweenPosition.start = Vector3.zero;
		tweenPosition.end = new Vector3(-256, 0, 0);
		tweenPosition.Play();
	}

}
