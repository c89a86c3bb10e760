/*
 * Checks the progress side of the game through the same text commands. It covers Time Cube
 * artifacts and Weapon Cube augments being bought, sold and respecced, the autosave and the Save
 * button, idle gold credited on resume, export and import codes, reset, settings that persist, the
 * stats list and timeline summary, and a save that spent more cubes than it earned. Restart loads
 * the Arena scene again, so only what was stored survives. Stored reads the stored save string,
 * and Away moves that save's SaveTicks back so the game treats the save as older. Many tests
 * compare Stored before and after an action to show whether a save happened.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ProgressTests
	{
		/// <summary>
		/// Totals of 20 Time Cubes and 60 Weapon Cubes, written as strings like the other saves,
		/// with nothing bought yet.
		/// </summary>
		const string Cubes = """{"Stats":{"Total Time Cubes":"20","Total Weapon Cubes":"60"},"NewGamePlus":{},"WeaponCubeBank":{}}""";

		// Quitting and starting the program again: the stored PlayerPrefs stay.
		static void Restart()
		{
			Engine.LoadScene("Arena");
			Engine.Run(1);
		}

		static string Stored()
		{
			// The stored save in its encrypted form, so comparing two results compares whole
			// saves; Encryption.DecryptString gives back the JSON.
			return ProfileManager.LoadGame();
		}

		// The time the program was away: the stored save's time moves back by it.
		static void Away(TimeSpan t)
		{
			// SaveTicks sits in the JSON as a quoted string of digits and becomes now minus t.
			// Away(3 days) puts it three days back, and a negative span puts it in the future. The
			// save is then encrypted and stored again; a save without SaveTicks is stored back
			// unchanged.
			string json = Regex.Replace(Encryption.DecryptString(Stored()), "\"SaveTicks\":\"\\d+\"", "\"SaveTicks\":\"" + (DateTime.Now - t).Ticks + "\"");
			ProfileManager.SaveGame(new Version(0, 0), Encryption.EncryptString(json), false);
		}

		[Fact]
		public void ArtifactsAreBoughtSoldUnlockedAndRespecced()
		{
			// 20 cubes, a reward of 5 waiting for the next timeline, on wave 7 of a best of 9.
			Play.Start("Arena", """{"Arena":{"curArenaIndex":7,"maxArenaIndex":9},"Stats":{"Total Time Cubes":"20"},"NewGamePlus":{"nextTimeCubesReward":"5"}}""");
			Play.Do("click TimeCubes");
			// TimeCubeChance cannot be bought before StartWave has levels; two levels later it
			// shows as affordable.
			Assert.Null(Play.Shown("TimeCubeChance/Buy/Text"));
			Play.Do("click StartWave/Buy", "click StartWave/Buy");
			// The two levels cost 1 and 3, so 20 − 4 = 16, and level 2 starts runs at wave 21.
			Assert.Equal("16", Play.Shown("TimeCubes/Count"));
			Assert.Equal("2 of 200", Play.Shown("StartWave/Level"));
			Assert.Equal("Start Wave: 21", Play.Shown("StartWave/Description"));
			Assert.Contains("TimeCubeChance [UnpurchasedCanAfford]", Play.Do("show"));
			Play.Do("click BuySell");
			// In sell mode the cost shown is the 3 paid for level 2, and it comes back: 16 + 3 =
			// 19.
			Assert.Equal("3", Play.Shown("StartWave/Cost"));
			Play.Do("click StartWave/Buy");
			Assert.Equal("19", Play.Shown("TimeCubes/Count"));
			Assert.Equal("1 of 200", Play.Shown("StartWave/Level"));
			Play.Do("click Respec", "click No");
			Assert.Equal("1 of 200", Play.Shown("StartWave/Level"));
			Play.Do("click Respec", "click Yes", "wait 1");
			// Respec returns the one cube still spent and adds the pending 5, so 19 + 1 + 5 = 25;
			// with no StartWave levels the run is back at wave 1.
			Assert.Equal("25", Play.Shown("TimeCubes/Count"));
			Assert.Equal("1", Play.Shown("Waves/Wave(Clone)/Number"));
			Play.Do("click TimeCubes");
			Assert.Equal("0 of 200", Play.Shown("StartWave/Level"));
		}

		[Fact]
		public void AugmentsAreBoughtSoldAndCountedAndThePopUpsSwitch()
		{
			Play.Start("Arena", Cubes);
			Play.Do("click WeaponCubes", "click ClickLauncherUnlock/Buy");
			// Unlocking costs one cube.
			Assert.Equal("59", Play.Shown("WeaponCubes/Count"));
			Assert.Equal("1 of 1", Play.Shown("ClickLauncherUnlock/Level"));
			for (int i = 0; i < 15; i++) Play.Do("click ClickLauncherAutoFire/Buy");
			Assert.Equal("15 of 200", Play.Shown("ClickLauncherAutoFire/Level"));
			Assert.Equal("1%", Play.Shown("Progress/Text"));
			// Fifteen AutoFire levels cost 59 − 4 = 55 and fill 1% of the progress bar.
			Assert.Equal("4", Play.Shown("WeaponCubes/Count"));
			Play.Do("click BuySell");
			Assert.Equal("Sell", Play.Shown("ClickLauncherAutoFire/Buy/Text"));
			Play.Do("click ClickLauncherAutoFire/Buy");
			Assert.Equal("0%", Play.Shown("Progress/Text"));
			// Selling the last level refunds its price of 5, and the progress drops back to 0%.
			Assert.Equal("9", Play.Shown("WeaponCubes/Count"));
			Play.Do("click SwitchToTimeCubes");
			// The Time Cubes page is shown, without the augment progress text.
			Assert.Null(Play.Shown("Progress/Text"));
			Assert.Equal("0 of 200", Play.Shown("StartWave/Level"));
			Play.Do("click SwitchToWeaponCubes");
			Assert.Null(Play.Shown("Artifacts/StartWave/Level"));
			// Back on the augments, the sold level is still gone.
			Assert.Equal("14 of 200", Play.Shown("ClickLauncherAutoFire/Level"));
		}

		[Fact]
		public void AutosaveAndTheSaveButtonKeepProgressAcrossARestart()
		{
			Play.Start("Arena", Cubes);
			string seed = Stored();
			Play.Do("click TimeCubes", "click StartWave/Buy", "wait 110");
			// 110 seconds after the purchase, nothing has been saved yet.
			Assert.Equal(seed, Stored());
			Play.Do("wait 15");
			// By 125 seconds the autosave has run, so the restart shows 20 − 1 = 19.
			Restart();
			Assert.Equal("19", Play.Shown("TimeCubes/Count"));
			Play.Do("click TimeCubes", "click StartWave/Buy", "click Save", "wait 4");
			string saved = Stored();
			Play.Do("click Save", "click Settings");
			// The second Save changed nothing, and Last saved still counts from the first one, 4
			// seconds ago.
			Assert.Equal(saved, Stored());
			Assert.StartsWith("Last saved\\n4 seconds ago", Play.Shown("LastSaved"));
			Restart();
			// The level bought before Save survives: 19 − 3 = 16.
			Assert.Equal("16", Play.Shown("TimeCubes/Count"));
		}

		[Fact]
		public void PauseSavesAndResumeCreditsTheTimeAwayUpToTwoDays()
		{
			// Two level-1 Pulse Pistol heroes (10 DPS), times 3 for the 20 time cubes.
			Play.Start("Arena", """{"Heroes":{"levels":[2,0,0,0,0]},"GoldBank":{"totalGold":"0"},"Stats":{"Total Time Cubes":"20"},"NewGamePlus":{}}""");
			Play.Do("click TimeCubes", "click StartWave/Buy", "pause");
			Away(TimeSpan.FromDays(3));
			// While paused, the gold stays at 0.
			Assert.Equal("0", Play.Shown("Gold/Value"));
			string screen = Play.Do("resume", "show");
			// Three days away yield 172,800, the number of seconds in two days, and the idle
			// summary panel opens.
			Assert.Contains("Gold/Value: 172,800", screen);
			Assert.Contains("LeftPanels [IdleSummary]", screen);
			Assert.Contains("TimeCubes/Count: 19", screen);
			Play.Do("pause");
			Away(TimeSpan.FromDays(-1));
			Play.Do("resume", "wait 1");
			// A save time one day in the future credits no gold on resume.
			Assert.Equal("172,800", Play.Shown("Gold/Value"));
		}

		[Fact]
		public void AnExportedCodeImportsThroughTheClipboard()
		{
			Play.Start("Arena", Cubes);
			Play.Do("click Settings", "click Export");
			Assert.StartsWith("Create an export code?", Play.Shown("YesNoPopUp/Message"));
			string code = Play.Do("click Yes", "clipboard").Trim();
			Assert.NotEqual("", code);
			Play.Do("click TimeCubes", "click StartWave/Buy", "click Save", "clipboard " + code, "click Settings", "click Import", "click Yes", "wait 1");
			// Importing undid the purchase made after the export, and the stored save is now
			// exactly the exported code.
			Assert.Equal("20", Play.Shown("TimeCubes/Count"));
			Assert.Equal(code, Stored());
		}

		[Fact]
		public void ImportRefusesBadCodes()
		{
			Play.Start("Arena", Cubes);
			Play.Do("click TimeCubes", "click StartWave/Buy");
			string stored = Stored(), good = Encryption.EncryptString("""{"Arena":{"curArenaIndex":1,"maxArenaIndex":1}}""");
			// Three codes that must be refused: plain text; a real code with the character at
			// index 20 changed (A becomes B and anything else becomes A, so it always differs);
			// and a well-formed code that still must not load.
			string[] codes = { "not a code", good.Substring(0, 20) + (good[20] == 'A' ? 'B' : 'A') + good.Substring(21), Encryption.EncryptString("""{"Stats":{"Total Time Cubes":"99"},"NewGamePlus":{}}""") };
			foreach (string code in codes)
			{
				Play.Do("clipboard " + code, "click Settings", "click Import", "click Yes", "wait 1");
				Assert.Equal("19", Play.Shown("TimeCubes/Count"));
				Assert.Equal(stored, Stored());
				// After a refused import the settings popup stays open, so it is closed before the
				// next code is tried.
				Assert.NotNull(Play.Shown("SettingsPopUp/Close/Text"));
				Play.Do("click SettingsPopUp/Close");
			}
		}

		[Fact]
		public void ResetWipesProgressButKeepsTheSoundSettings()
		{
			Play.Start("Arena", """{"GoldBank":{"totalGold":"1000"},"Stats":{"Total Time Cubes":"20"},"NewGamePlus":{}}""");
			PlayerPrefs.SetFloat("MusicVolume", .5f);
			PlayerPrefs.SetString("PairCode", "ABCD");
			Play.Do("click Settings", "click Mute", "click ScreenShake", "click Reset");
			Assert.Contains("this device will be unpaired", Play.Shown("YesNoPopUp/Message"));
			Play.Do("click Yes", "wait 1");
			Assert.Equal("0", Play.Shown("Gold/Value"));
			Assert.Equal("0", Play.Shown("TimeCubes/Count"));
			Assert.DoesNotContain("Artifacts", Encryption.DecryptString(Stored()));
			// Reset keeps the two toggles and the music volume but removes PairCode, as the
			// unpairing message says.
			Assert.Equal(1, PlayerPrefs.GetInt("MUTE", 0));
			Assert.Equal(.5f, PlayerPrefs.GetFloat("MusicVolume", 0));
			Assert.Equal(1, PlayerPrefs.GetInt("ScreenShake", 0));
			Assert.False(PlayerPrefs.HasKey("PairCode"));
			Assert.False(Commands.Find("Music").GetComponent<AudioSource>().isPlaying);
		}

		[Fact]
		public void SettingsToggleCycleMuteAndGoFullscreenAndStay()
		{
			Play.Start("Arena", """{"Stats":{"Total Gold":"1500000"}}""");
			Play.Do("click Settings", "click Stats", "wait 5");
			Assert.Equal("No ads available", Play.Shown("Advertising/NoAds"));
			Assert.Null(Play.Shown("Advertising/PlayAd/Text"));
			// 1,500,000 appears as 1.50M, and after the switch below as 1.50e6.
			Assert.Contains("Total Gold Collected: <color=#fff>1.50M", Play.Shown("StatsPanel/List"));
			Play.Do("click ScientificNotation", "wait 5");
			Assert.Equal("Scientific Numbers", Play.Shown("ScientificNotation/Caption"));
			Assert.Contains("Total Gold Collected: <color=#fff>1.50e6", Play.Shown("StatsPanel/List"));
			Assert.NotNull(Commands.Find("HUD/Cursor"));
			Play.Do("click CustomCrosshair");
			// CustomCrosshair removes the HUD cursor.
			Assert.Null(Commands.Find("HUD/Cursor"));
			Assert.Equal("30 FPS", Play.Shown("LimitFramerate/Caption"));
			Play.Do("click LimitFramerate");
			Assert.Equal("Unlimited FPS", Play.Shown("LimitFramerate/Caption"));
			Assert.Equal(-1, Application.targetFrameRate);
			Play.Do("click LimitFramerate");
			Assert.Equal("60 FPS", Play.Shown("LimitFramerate/Caption"));
			// LimitFramerate cycles through 30, unlimited (targetFrameRate −1) and 60.
			Assert.Equal(60, Application.targetFrameRate);
			AudioSource music = Commands.Find("Music").GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			Play.Do("click Mute");
			Assert.False(music.isPlaying);
			Play.Do("click Fullscreen");
			Assert.Equal("Windowed", Play.Shown("Fullscreen/Hint"));
			Assert.True(Screen.fullScreen);
			Play.Do("click Fullscreen");
			Assert.Equal("Fullscreen", Play.Shown("Fullscreen/Hint"));
			Assert.False(Screen.fullScreen);
			// After the restart, every setting changed above is still in force.
			Restart();
			Play.Do("click Settings");
			Assert.Null(Commands.Find("HUD/Cursor"));
			Assert.False(Commands.Find("CustomCrosshair").GetComponent<Toggle>().isOn);
			Assert.Equal("60 FPS", Play.Shown("LimitFramerate/Caption"));
			Assert.Equal("Scientific Numbers", Play.Shown("ScientificNotation/Caption"));
			Assert.False(Commands.Find("Music").GetComponent<AudioSource>().isPlaying);
		}

		// A real restart: the program runs again on the PlayerPrefs file it left, in the window mode it had.
		[Fact]
		public void TheWindowModeIsThereAgainAtTheNextStart()
		{
			// One file per test process, so separate runs never share PlayerPrefs.
			string prefs = Path.Combine(Path.GetTempPath(), "game-tests-window-" + Environment.ProcessId + ".json");
			// Deleting the file first means the first run has no stored window mode.
			File.Delete(prefs);
			string[] fullscreen = { "wait 1", "click Play", "wait 2", "click Settings", "click Fullscreen", "show" };
			Assert.Contains("Fullscreen/Hint: Windowed", Play.Run(prefs, fullscreen));
			// The second run starts in fullscreen, so the same click now switches back to
			// windowed.
			Assert.Contains("Fullscreen/Hint: Fullscreen", Play.Run(prefs, fullscreen));
			File.Delete(prefs);
		}

		[Fact]
		public void StatsListAndTimelineSummaryShowTheFigures()
		{
			Play.Start();
			Play.Do("tap 500 282", "tap 500 282", "tap 500 282", "click Stats", "wait 5");
			string list = Play.Shown("StatsPanel/List");
			// The three taps count as three pistol shots.
			Assert.Contains("Total Click Pistol Shots: <color=#fff>3</color>", list);
			Assert.Contains("Max Weapon Cube Run", list);
			// With no time warp yet, the per-hour line is absent.
			Assert.DoesNotContain("Timeline Max Waves Per Hour", list);
			Play.Do("click Timeline");
			Assert.Equal("Time Warp now for 0 Time Cubes", Play.Shown("TimelineSummaryPopUp/Reward"));
			Assert.Null(Play.Shown("Column1/HighestWave"));

			Play.Start("Arena", """{"Stats":{"Total Time Warps":"1","Timeline Max Wave":"12","Max Arena":"1340","Best Run 100":"125"},"NewGamePlus":{"nextTimeCubesReward":"7"}}""");
			Play.Do("click Timeline");
			Assert.Equal("Time Warp now for 7 Time Cubes", Play.Shown("TimelineSummaryPopUp/Reward"));
			// Timeline Max Wave 12 above Max Arena 1,340.
			Assert.Equal("12\\n1,340", Play.Shown("Column1/HighestWave"));
			// A Best Run 100 of 125 seconds appears as 2:05, and the runs without a time show
			// dashes.
			Assert.StartsWith("\\n\\n\\n2:05\\n- - : - -", Play.Shown("Column3/FastestRunsBest"));
		}

		[Fact]
		public void APrerequisiteKeepsItsLastLevelWhileADependentIsOwnedAndSalesRefundThePricePaid()
		{
			Play.Start("Arena", Cubes);
			Play.Do("click TimeCubes", "click StartWave/Buy", "click StartWave/Buy", "click StartWave/Buy", "click TimeCubeChance/Buy");
			// StartWave levels 1 to 3 cost 1, 3 and 8, and TimeCubeChance costs 2, so 20 − 14 = 6.
			Assert.Equal("6", Play.Shown("TimeCubes/Count"));
			Play.Do("click BuySell", "click StartWave/Buy", "click StartWave/Buy");
			// Selling levels 3 and 2 returns 8 + 3 = 11; level 1 cannot be sold while
			// TimeCubeChance, which requires it, is owned.
			Assert.Equal("17", Play.Shown("TimeCubes/Count"));
			Assert.Null(Play.Shown("StartWave/Buy/Text"));
			Assert.Contains("Artifacts/StartWave [CanNotAfford]", Play.Do("show"));
			Play.Do("click TimeCubeChance/Buy");
			// Selling TimeCubeChance returns its 2, and StartWave's last level then returns 1.
			Assert.Equal("19", Play.Shown("TimeCubes/Count"));
			Play.Do("click StartWave/Buy");
			Assert.Equal("20", Play.Shown("TimeCubes/Count"));

			Play.Do("click SwitchToWeaponCubes", "click ClickLauncherUnlock/Buy", "click ClickLauncherClicks/Buy", "click ClickLauncherClicks/Buy");
			// The unlock costs 1 and two ClickLauncherClicks levels cost 5 and 50, so 60 − 56 = 4.
			Assert.Equal("4", Play.Shown("WeaponCubes/Count"));
			Play.Do("click BuySell", "click ClickLauncherClicks/Buy");
			Assert.Equal("54", Play.Shown("WeaponCubes/Count"));
			// The unlock cannot be sold while a ClickLauncherClicks level is owned.
			Assert.Null(Play.Shown("ClickLauncherUnlock/Buy/Text"));
			Play.Do("click ClickLauncherClicks/Buy", "click ClickLauncherUnlock/Buy");
			// Selling the last Clicks level and then the unlock restores all 60.
			Assert.Equal("60", Play.Shown("WeaponCubes/Count"));
		}

		[Fact]
		public void ASaveThatSpentMoreCubesThanEarnedLosesItsPriciestLevels()
		{
			Play.Start("Arena", """
				{"Artifacts":{"Artifacts":[{"artifactType":1,"level":1},{"artifactType":5,"level":3},{"artifactType":6,"level":1}]},
				"WeaponAugments":{"WeaponAugments":[{"weaponAugmentType":0,"level":0},{"weaponAugmentType":1,"level":1},{"weaponAugmentType":2,"level":1}]},
				"Stats":{"Total Time Cubes":"10","Total Weapon Cubes":"3"},"NewGamePlus":{"totalTimeCubes":"999"},"WeaponCubeBank":{"totalWeaponCubes":"999"}}
				""");
			// The counts come from the Stats totals minus the levels kept, not from the 999s.
			// StartWave loses its 8-cube third level, leaving 1 + 3, plus 1 for GoldFind and 2 for
			// TimeCubeChance, so 10 − 7 = 3.
			Assert.Equal("3", Play.Shown("TimeCubes/Count"));
			// Of the 3 Weapon Cubes the unlock keeps 1 and the 5-cube Clicks level is dropped,
			// leaving 3 − 1 = 2.
			Assert.Equal("2", Play.Shown("WeaponCubes/Count"));
			Play.Do("click TimeCubes");
			Assert.Equal("2 of 200", Play.Shown("StartWave/Level"));
			Assert.Equal("1 of 100", Play.Shown("GoldFind/Level"));
			Assert.Equal("1 of 75", Play.Shown("TimeCubeChance/Level"));
			Play.Do("click SwitchToWeaponCubes");
			Assert.Equal("1 of 1", Play.Shown("ClickLauncherUnlock/Level"));
			Assert.Equal("0 of 5", Play.Shown("ClickLauncherClicks/Level"));
		}
	}
}
