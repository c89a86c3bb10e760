/*
 * Settings panel section that offers a rewarded video ad when one is ready. Show picks which
 * controls are visible, and the button hides the popup and plays the ad. Only a finished view
 * spawns gold at goldSpawnPositionT.
 */
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine;
using System;

public class SettingsAdvertising : MonoBehaviour { 
	public Text watchAdText;
	public Text noAdsAvailableText;
	public Button playAdButton;
	public UIAlerts uiAlerts;

	public GameObject goldPrefab;
	public Transform goldSpawnPositionT;

	public UIPopUpSettings uiPopUpSettings;

	private void Awake () {
		playAdButton.onClick.AddListener(OnClickPlayAdButton);
	}

	public void Show () {
		// Checked each time the panel is shown, so availability is not refreshed while it stays
		// open.
		bool adReady = UnityAdsHelper.IsReady();
		watchAdText.gameObject.SetActive(adReady);
		noAdsAvailableText.gameObject.SetActive(!adReady);
		playAdButton.gameObject.SetActive(adReady);
	}

	private void OnClickPlayAdButton () {
		uiPopUpSettings.Hide();
		UnityAdsHelper.ShowAd(UnityAdsShowResultCallback, null, true);
	}

	private void UnityAdsShowResultCallback (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			OnAdComplete();
			break;
		case ShowResult.Skipped:
			//do nothing
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	private void OnAdComplete () {
		SpawnGold(GetAdGold());
	}
	
	private double GetAdGold() {
		// 300 seconds of peak gold income: at 20 gold per second this is 6,000, paid as ten pieces
		// of 600, each rounded up.
		double totalGold = GoldBank.GetMaxGoldPerSec() * 300;
		return totalGold;
	}
	
	private void SpawnGold(double totalGold) {
		double goldPiece = totalGold/10;
		for (var i = 0; i < 10; ++i) {
			GameObject goldGO = Instantiate(goldPrefab, goldSpawnPositionT.position, goldSpawnPositionT.rotation) as GameObject;
			goldGO.transform.rotation = Quaternion.LookRotation(UnityEngine.Random.onUnitSphere);
			goldGO.GetComponent<Gold>().goldValue = System.Math.Ceiling(goldPiece);
			goldGO.GetComponent<Gold>().goldSource = Gold.GoldSource.RainbowBall;
		}
		
		uiAlerts.ShowMessage("Ad Bonus", ClickerUtils.FormatValue(totalGold) + " Gold");
	}
}
