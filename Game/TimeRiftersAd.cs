/*
 * Slideshow of screenshot views in shuffled order. Show plays the appear tween and, after half a
 * second, shows one screenshot every ten seconds until Hide stops it. The order is shuffled once
 * in Awake, seeded with the frame count, and the index persists between shows. Hide advances the
 * index, so the next show starts on the following screenshot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeRiftersAd : MonoBehaviour
{
	public TimeRiftersAdScreenshotView[] screenshots;

	int screenshotIndex = 0;

	List<int> randomScreenshots = new List<int>();

	public TweenPosition appearTween;

	void Awake()
	{
		for(int i = 0; i < screenshots.Length; i++)
		{
			randomScreenshots.Add(i);
		}

		randomScreenshots.Shuffle(new System.Random(Time.frameCount));
	}

	void Start()
	{
		appearTween.gameObject.SetActive(false);
		HideAllScreenshots();
	}

	public void Show()
	{
		appearTween.gameObject.SetActive(true);
		appearTween.Play();
		StartCoroutine(StartSlideshow());
	}

	IEnumerator StartSlideshow()
	{
		yield return new WaitForSeconds(0.5f);

		while(true)
		{
			int randomScreenshot = randomScreenshots[screenshotIndex];
			
			screenshots[randomScreenshot].gameObject.SetActive(true);
			screenshots[randomScreenshot].Show();

			yield return new WaitForSeconds(10f);

			screenshots[randomScreenshot].Hide();

			NextScreenshot();
		}
	}

	public void Hide()
	{
		// Stops the slideshow loop, which otherwise never ends.
		StopAllCoroutines();

		appearTween.gameObject.SetActive(false);
		HideAllScreenshots();
		NextScreenshot();
	}

	void NextScreenshot()
	{
		// Wraps to the start; for example, with 3 screenshots index 2 becomes 0.
		screenshotIndex = (screenshotIndex + 1) % screenshots.Length;
	}

	void HideAllScreenshots()
	{
		foreach(TimeRiftersAdScreenshotView screenshotView in screenshots)
		{
			screenshotView.gameObject.SetActive(false);
		}
	}
}
