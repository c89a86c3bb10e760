using System;
using UnityEngine.Advertisements;

/// <summary>
/// Shows an ad through the ad service and reports its result exactly once (Failed when no ad is
/// ready). pauseGame changes nothing: nothing runs while the ad service shows an ad.
/// </summary>
public static class UnityAdsHelper
{
	public static bool IsReady()
	{
		return Advertisement.IsReady();
	}

	public static void ShowAd(Action<ShowResult> callback, string zone, bool pauseGame)
	{
		if (!(zone == null ? Advertisement.IsReady() : Advertisement.IsReady(zone)))
		{
			callback(ShowResult.Failed);
			return;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = callback;
		Advertisement.Show(zone, options);
	}
}
