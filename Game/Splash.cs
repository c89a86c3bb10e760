/*
 * Shows streaming progress of scene 1 on a bar until it is fully loaded and BrandManager reports
 * ready, then swaps the bar for the play button. Pressing play hides the profile, triggers the
 * splash's exit animation and loads the Arena scene one second later.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour
{
	public UnityEngine.UI.Scrollbar progressBar;
	public UnityEngine.UI.Button playButton;
	public Animator splashAnimator;
	public UIProfile uiProfile;

	void Start()
	{
		UnityEngine.CrashLog.CrashReporting.Init("YOUR_CRASHLOG_APP_ID", string.Empty, string.Empty);

		// Five minutes, given in seconds.
		Screen.sleepTimeout = 60 * 5;
		
		playButton.onClick.AddListener(OnClickPlay);

		Application.targetFrameRate = 30;
	}

	void Update()
	{
		float progress = Application.GetStreamProgressForLevel(1);

		progressBar.size = progress;

		if(progress >= 1.0f && BrandManager.IsReady() == true)
		{
			playButton.gameObject.SetActive(true);
			progressBar.gameObject.SetActive(false);
			// Disabling the component stops Update once the play button is shown.
			this.enabled = false;
		}
	}

	void OnClickPlay()
	{
		// The listener is removed so that further presses start no second load.
		playButton.onClick.RemoveListener(OnClickPlay);
		StartCoroutine(LoadLevelDelayed());

		uiProfile.Hide();
	}

	IEnumerator LoadLevelDelayed()
	{
		splashAnimator.SetTrigger("Disappear");

		yield return new WaitForSeconds(1);

		Application.LoadLevel("Arena");
	}
}
