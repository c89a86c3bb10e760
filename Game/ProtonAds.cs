using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Offers an ad for the rainbow ball's bonus. Returns false when no ad is ready; otherwise asks
/// first and calls exactly one of the callbacks: onComplete for a finished ad, onSkipped for a
/// refusal, a skipped or a failed ad. "AdPlayed" marks an ad in progress.
/// </summary>
public static class ProtonAds
{
	public static bool OfferTimeCubeAd(Action onComplete, Action onSkipped, int timeCubes, int weaponCubes)
	{
		if (!UnityAdsHelper.IsReady())
			return false;

		string reward = timeCubes > 0 ? timeCubes + " Time Cubes" : weaponCubes > 0 ? weaponCubes + " Weapon Cubes" : "double gold";
		UIPopUpYesNo.ShowPopUp("Watch an ad for " + reward + "?", yes => {
			if (!yes)
			{
				onSkipped();
				return;
			}
			PlayerPrefs.SetInt("AdPlayed", 1);
			UnityAdsHelper.ShowAd(result => {
				if (result == ShowResult.Finished)
					onComplete();
				else
					onSkipped();
			}, null, true);
		});
		return true;
	}
}
