/*
 * End-to-end tests for the game's online and outside-facing services. Each test drives a scene
 * through Play's text commands and checks what it shows, prints or keeps in PlayerPrefs. Helpers
 * capture console output, serve a fake clock over loopback HTTP and set that clock. The static now
 * is written by the test thread and read by the server thread on every request. The time server
 * and Play.Server are held in using blocks, so they only answer inside those blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BelbeRia;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServicesTests
	{
		/// <summary>
		/// Save with zero gold and 100 per second of timeline income; because the total starts at
		/// 0, the 30,000 checked later comes entirely from a ball.
		/// </summary>
		const string Income = """{"GoldBank":{"totalGold":"0","timelineGoldPerSec":"100"}}""";
		/// <summary>
		/// Unix seconds that the time server answers; it is set only through Today.
		/// </summary>
		static long now;

		// What the commands print, on the host's writer and on Console.Out.
		static string Out(params string[] commands)
		{
			// Console.Out is swapped for a StringWriter and restored in finally, so a failing
			// command cannot leave later tests writing into this buffer; the result is Play.Do's
			// own text followed by whatever reached the console.
			TextWriter was = Console.Out;
			StringWriter w = new StringWriter();
			Console.SetOut(w);
			try { return Play.Do(commands) + w; }
			finally { Console.SetOut(was); }
		}

		// The time server: GET /now answers `now`, anything else 404.
		static IDisposable TimeServer()
		{
			HttpListener l = new HttpListener();
			// Listens on the same loopback port Play uses, so the game's requests reach this
			// listener.
			l.Prefixes.Add("http://127.0.0.1:" + Play.Port + "/");
			l.Start();
			Task.Run(() =>
			{
				// Loops forever on a background task and reads now as each request arrives, so
				// calling Today between starts changes the next answer; each response is closed
				// explicitly so the client sees the end of the body.
				while (true)
				{
					HttpListenerContext c = l.GetContext();
					if (c.Request.Url.AbsolutePath == "/now") c.Response.OutputStream.Write(Encoding.ASCII.GetBytes(now.ToString()));
					else c.Response.StatusCode = 404;
					c.Response.Close();
				}
			});
			// The listener itself is returned, so disposing it at the end of a using block stops
			// the server.
			return l;
		}

		static void Today(int month, int day, int second = 0)
		{
			// A DateTime of unspecified kind is taken as local time, so this is local midnight
			// plus second; second = -1 gives the last second of the previous day.
			now = new DateTimeOffset(new DateTime(2024, month, day).AddSeconds(second)).ToUnixTimeSeconds();
		}

		[Fact]
		public void AchievementUnlocksFromStatsWithAlertListAndReward()
		{
			// 999 clicks leaves the first achievement one click short, so its hint reads 999 /
			// 1,000 and nothing is unlocked yet.
			Play.Start("Arena", """{"Stats":{"Total Clicks":"999"}}""");
			Play.Do("click Achievements", "click Achievement(Clone)");
			Assert.Equal("999 / 1,000", Play.Shown("Achievement(Clone)/Hint/Progress"));
			Assert.Equal("0%", Play.Shown("AchievementsPanel/Percent"));
			// Clicking the same achievement again closes its hint.
			Play.Do("click Achievement(Clone)");
			Assert.Null(Play.Shown("Hint/Progress"));
			Play.Do("click Close");
			// The 1000th click unlocks it during play, which raises the alert and lifts the panel
			// to 8%.
			Play.Tap("Block(Clone)");
			Assert.Equal("Achieved Trigger Happy", Play.Shown("Alerts/Header"));
			Assert.Equal("+10 Bullet Damage", Play.Shown("Alerts/Alert"));
			Play.Do("click Achievements");
			Assert.Equal("8%", Play.Shown("AchievementsPanel/Percent"));
			Assert.Contains("AchievementsPanel/Achievement(Clone) [Unlocked]", Play.Do("show"));
			Play.Do("click Close", "click Stats", "wait 5");
			// The unlocked reward then appears in the stats list under its achievements source.
			Assert.Contains("Achievements Bullet Damage: <color=#fff>+10</color>", Play.Shown("StatsPanel/List"));
		}

		[Fact]
		public void AchievementMetInTheSaveRaisesNoAlert()
		{
			// Here the save already holds 1000 clicks, so the achievement still counts toward the
			// 8%, yet the tap raises no alert and the header stays empty.
			Play.Start("Arena", """{"Stats":{"Total Clicks":"1000"}}""");
			Play.Tap("Block(Clone)");
			Assert.Equal("", Play.Shown("Alerts/Header"));
			Play.Do("click Achievements");
			Assert.Equal("8%", Play.Shown("AchievementsPanel/Percent"));
		}

		[Fact]
		public void RainbowBallAppearsAndPaysGold()
		{
			Play.Start("Arena", Income);
			// Waiting 620 seconds is enough for the rainbow ball to become active.
			Play.Do("wait 620");
			Assert.Contains("Arena/Rainbow [Active]", Play.Do("show"));
			Play.Tap("RainbowBall");
			// After the tap and a short wait, 30,000 is paid and the ball is disabled again.
			Play.Do("wait 5");
			Assert.Equal("30,000 Gold", Play.Shown("Alerts/Alert"));
			Assert.Equal("30,000", Play.Shown("HUD/Gold/Value"));
			Assert.Contains("Arena/Rainbow [Disabled]", Play.Do("show"));
		}

		[Fact]
		public void RainbowRewardWithoutAnAd()
		{
			// Saves arena indexes of 101 alongside the income; after the ball pays, the Timeline
			// summary offers 0 Time Cubes.
			Play.Start("Arena", """{"Arena":{"curArenaIndex":101,"maxArenaIndex":101},"GoldBank":{"totalGold":"0","timelineGoldPerSec":"100"}}""");
			Play.Do("wait 620");
			Play.Tap("RainbowBall");
			Play.Do("wait 8", "click Timeline");
			Assert.Equal("30,000", Play.Shown("HUD/Gold/Value"));
			Assert.Equal("Time Warp now for 0 Time Cubes", Play.Shown("TimelineSummaryPopUp/Reward"));
			// The ad the ball offered had started when the game closed: the next start pays it.
			PlayerPrefs.SetInt("AdPlayed", 1);
			Engine.LoadScene("Arena");
			Play.Do("wait 1");
			Assert.Equal("30,000 Gold", Play.Shown("Alerts/Alert"));
			Play.Do("wait 8", "click Timeline");
			// Only after the ad payout does the summary offer 1 Time Cube, and AdPlayed is gone
			// afterwards.
			Assert.Equal("Time Warp now for 1 Time Cubes", Play.Shown("TimelineSummaryPopUp/Reward"));
			Assert.Equal("Maximum Damage", Play.Shown("Alerts/Alert"));
			Assert.False(PlayerPrefs.HasKey("AdPlayed"));
		}

		[Fact]
		public void TimeServerDecidesTheHoliday()
		{
			using (TimeServer())
			{
				// Each Start reruns the splash with the clock moved: one second before the day
				// shows no holiday, the day itself shows the first holiday, and a later day
				// switches to the other.
				Today(10, 15, -1);
				Play.Start("Splash");
				Assert.DoesNotContain("Holiday [", Play.Do("show"));
				Today(10, 15);
				Play.Start("Splash");
				Assert.Contains("Splash/Canvas/Holiday [Halloween]", Play.Do("show"));
				Today(12, 1);
				Play.Start("Splash");
				Assert.Contains("Splash/Canvas/Holiday [Christmas]", Play.Do("show"));
			}
		}

		[Fact]
		public void HolidayBallAppearsAndPays()
		{
			using (TimeServer())
			{
				// The holiday ball is absent at start and active after 545 seconds; tapping it
				// shows the holiday header and pays 30,000 from a zero balance.
				Today(10, 31);
				Play.Start("Arena", Income);
				Assert.DoesNotContain("Arena/Holiday [", Play.Do("show"));
				Play.Do("wait 545");
				Assert.Contains("Arena/Holiday [Active]", Play.Do("show"));
				Play.Tap("HolidayBall");
				Play.Do("wait 5");
				Assert.Equal("Happy Holidays!", Play.Shown("Alerts/Header"));
				Assert.Equal("30,000", Play.Shown("HUD/Gold/Value"));
			}
		}

		[Fact]
		public void OpenUrlButtonsAskThenSaveAndOpen()
		{
			Play.Start();
			Play.Do("click Settings", "click Website");
			// Each link asks first; answering No prints nothing and writes no save.
			Assert.StartsWith("Want to visit the BelbeRia website?", Play.Shown("YesNoPopUp/Message"));
			Assert.Equal("", Out("click No"));
			Assert.False(PlayerPrefs.HasKey("SaveGame"));
			// Yes both saves the game and prints the open url line.
			Assert.Equal("open url: http://www.belberia.com/\n", Out("click Website", "click Yes"));
			Assert.True(PlayerPrefs.HasKey("SaveGame"));
			Play.Do("click SteamPage");
			// While the question is open the settings close label is not found, and it returns
			// once Yes is clicked.
			Assert.Null(Play.Shown("SettingsPopUp/Close/Text"));
			Assert.StartsWith("Want to visit the Steam store page?", Play.Shown("YesNoPopUp/Message"));
			Assert.Equal("open url: https://store.steampowered.com/\n", Out("click Yes"));
			Assert.Equal("Close", Play.Shown("SettingsPopUp/Close/Text"));
			Play.Do("click PrivacyPolicy");
			Assert.Null(Play.Shown("SettingsPopUp/Close/Text"));
			Assert.Equal("open url: http://www.belberia.com/privacy\n", Out("click Yes"));
		}

		[Fact]
		public void GooglePlaySignInAndOut()
		{
			Play.Start();
			Play.Do("click Settings");
			// Before sign-in the leaderboard button is inactive.
			Assert.Contains("no active object", Play.Do("click Leaderboards"));
			Play.Do("click GooglePlay");
			// -1 is the default, so the check tells a stored 1 or 0 apart from a missing key.
			Assert.Equal(1, PlayerPrefs.GetInt("GPWS_PreviouslyAuthenticated", -1));
			Assert.Equal("leaderboard ui\nachievements ui\n", Out("click Leaderboards", "click AchievementsUI"));
			Play.Do("click GooglePlay");
			Assert.Equal(0, PlayerPrefs.GetInt("GPWS_PreviouslyAuthenticated", -1));
			Assert.Contains("no active object", Play.Do("click AchievementsUI"));
		}

		[Fact]
		public void PairedDeviceSavesToTheCloudAndSubmitsStats()
		{
			using (Play.Server())
			{
				Play.Start("Splash", """{"GoldBank":{"totalGold":"1234"},"Stats":{"Max Arena":"3"}}""");
				Play.Do("click Play", "wait 2", "click Settings", "click PairDevice");
				// The pair message is read before Yes, yet it must already contain the code later
				// stored under PairCode.
				string message = Play.Shown("PairDevicePopUp/Message");
				Play.Do("click Yes", "wait 1", "click Close", "click Save", "wait 1", "click Settings", "wait 1");
				Assert.Contains("Your pair code:\\n<color=#ff7b00>" + PlayerPrefs.GetString("PairCode", "none") + "</color>", message);
				Assert.EndsWith("</color> Connected", Play.Shown("SettingsPopUp/LastSaved"));
				// An empty submission answers the stats the server holds for this user.
				HttpRequestMessage q = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + Play.Port + "/tg_submitstats");
				q.Content = new StringContent("{\"user_id\":" + TG_Services.UserId + ",\"game_id\":1,\"stats_add\":{},\"stats_max\":{}}");
				// Max Arena 3 came only from the save, so finding it on the server shows the stats
				// were submitted after pairing.
				Assert.Contains("\"Max Arena\":3", new StreamReader(new HttpClient().Send(q).Content.ReadAsStream()).ReadToEnd());
				// With the local save deleted, restarting from Splash must restore the profile and
				// the 1,234 gold from the cloud.
				PlayerPrefs.DeleteKey("SaveGame");
				Engine.LoadScene("Splash");
				Play.Do("wait 1");
				Assert.Equal("Player " + TG_Services.UserId, Play.Shown("Profile/Name"));
				Play.Do("click Play", "wait 2");
				Assert.Equal("1,234", Play.Shown("HUD/Gold/Value"));
			}
		}

		[Fact]
		public void PairPopUpWithoutTheServer()
		{
			// Without any server, pairing reports the cloud as unreachable and stores no PairCode.
			Play.Start("Splash");
			Play.Do("click Play", "wait 2", "click Settings");
			Assert.Equal("Pair Device", Play.Shown("PairDevice/Text"));
			Assert.EndsWith("</color> Not Connected", Play.Shown("SettingsPopUp/LastSaved"));
			Play.Do("click PairDevice", "click Yes");
			Assert.Equal("Cloud Not Reachable\\n\\nTry again later.", Play.Shown("PairDevicePopUp/Message"));
			Play.Do("click No");
			Assert.Null(Play.Shown("PairDevicePopUp/Message"));
			Assert.Equal("Close", Play.Shown("SettingsPopUp/Close/Text"));
			Assert.False(PlayerPrefs.HasKey("PairCode"));
		}

		[Fact]
		public void FailedCloudSaveShowsNotConnected()
		{
			using (Play.Server())
			{
				Play.Start("Splash");
				Play.Do("click Play", "wait 2", "click Settings", "click PairDevice", "click Yes", "wait 1", "click Close", "click Save", "wait 1", "click Settings");
				Assert.EndsWith("</color> Connected", Play.Shown("SettingsPopUp/LastSaved"));
			}
			// The server is disposed by now, so the next save fails and the label flips back to
			// Not Connected.
			Play.Do("click Close", "wait 30", "click Save", "wait 1", "click Settings");
			Assert.EndsWith("</color> Not Connected", Play.Shown("SettingsPopUp/LastSaved"));
		}
	}
}
