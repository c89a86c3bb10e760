// Stand-in for the outside services: Unity Ads, CrashLog, Social with the Google Play Games platform,
// and the standard assets' blur effect. Nothing leaves the machine.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions { public Action<ShowResult> resultCallback; }

	// There is never an ad to show.
	public static class Advertisement
	{
		public static bool IsReady() { return false; }
		public static bool IsReady(string zone) { return false; }
		public static void Show(string zone, ShowOptions options) { options?.resultCallback?.Invoke(ShowResult.Failed); }
	}
}

namespace UnityEngine.CrashLog
{
	public static class CrashReporting { public static void Init(string appId, string userId, string userName) { } }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform { ILocalUser localUser { get; } }

	// Signs in locally at once.
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; set; }
		public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
	}

}

namespace UnityEngine
{
	public static class Social
	{
		// The one platform of this build is the Google Play Games stand-in.
		public static ISocialPlatform Active { get; set; } = GooglePlayGames.PlayGamesPlatform.Instance;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ShowLeaderboardUI() { Console.WriteLine("leaderboard ui"); }
		public static void ShowAchievementsUI() { Console.WriteLine("achievements ui"); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public ILocalUser localUser { get { return user; } }
		public void SignOut() { user.authenticated = false; }
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : UnityEngine.MonoBehaviour { }
}
