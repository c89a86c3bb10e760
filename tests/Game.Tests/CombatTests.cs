/*
 * Drives the game through its text commands from a save built for each test, then reads the screen
 * text, the live blocks, the stats and the ability states. The tests cover shooting, wave
 * progress, bosses, skill purchases, abilities, heroes and Time Cubes. Start turns a few numbers
 * into the save JSON, and the small helpers reduce the "objects" and "show" dumps to short strings
 * that can be compared whole. Each test begins with Start, and every later command acts on the
 * game that Start set up.
 */
using System;
using System.Linq;
using Host;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class CombatTests
	{
		// A save at the wave with the Click Pistol's level and upgrades (by default it kills any block up to wave 100 in one
		// shot) and more sections written with ' for ".
		static void Start(int wave = 1, int max = 0, int pistol = 9999999, int upgrades = 5, string more = "")
		{
			// Example: Start(wave: 31) yields
			// {"Arena":{"curArenaIndex":31,"maxArenaIndex":31},"Skills":{"Skills":[{"curLevel":9999999,"curPurchasedUpgrades":5}]}}.
			// Math.Max keeps the max index from falling below the current one. The more text is
			// appended inside the outer object, so it must begin with a comma. Because every '
			// becomes ", no value can contain an apostrophe.
			Play.Start(saveJson: ("{'Arena':{'curArenaIndex':" + wave + ",'maxArenaIndex':" + Math.Max(wave, max) + "},'Skills':{'Skills':[{'curLevel':"
				+ pistol + ",'curPurchasedUpgrades':" + upgrades + "}]}" + more + "}").Replace('\'', '"'));
		}

		static double Stat(string name)
		{
			return Stats.Instance.GetStat(name).value;
		}

		// The screen positions ("x y") of the live blocks.
		static string[] Blocks()
		{
			// Each line that starts with Block keeps what follows its last '(', minus ')', a
			// trailing carriage return and the commas. A line ending "(450, 330)" becomes "450
			// 330", ready to go after "tap ".
			return Play.Do("objects").Split('\n').Where(l => l.StartsWith("Block")).Select(l => l.Substring(l.LastIndexOf('(') + 1).TrimEnd(')', '\r').Replace(",", "")).ToArray();
		}

		// The wave previews as "number state", in the HUD's order.
		static string Waves()
		{
			string[] show = Play.Do("show").Split('\n');
			// Zip pairs the n-th "Wave(Clone)/Number: " line with the n-th "Wave(Clone) [" line,
			// so "Number: 4" and "[Current]" give "4 Current". The two kinds of line must come in
			// the same order, and Zip drops any surplus of either kind.
			return string.Join(",", show.Where(l => l.Contains("Wave(Clone)/Number: ")).Zip(show.Where(l => l.Contains("Wave(Clone) [")),
				(n, s) => n.Substring(n.IndexOf(": ") + 2).Trim() + " " + s.Substring(s.IndexOf('[') + 1).TrimEnd(']', '\r')));
		}

		static string States(int n)
		{
			// Abilities are taken in GetAbilities order. These are the same positions that the
			// save's RechargeTimes and ActiveTimes arrays fill in the save test.
			return string.Join(",", ActiveAbilities.GetAbilities().Take(n).Select(a => a.GetState()));
		}

		static string Ticks(int seconds)
		{
			// Local DateTime ticks for the given offset from now, quoted with ' so that Start
			// turns the quotes into "; Ticks(-10) is ten seconds ago.
			return "'" + DateTime.Now.AddSeconds(seconds).Ticks + "'";
		}

		[Fact]
		public void ShotBlocksDropGoldThatReachesTheBankAndTheHud()
		{
			Start(wave: 31);
			Play.Do("tap 450 330"); // between the blocks
			Assert.Equal(6, Blocks().Length);
			Play.ShootBlocks(6);
			Assert.Equal(6, Blocks().Length); // the next enemy
			// Gives the dropped gold time to reach the bank before the HUD and GoldBank are read.
			Play.Do("wait 4");
			Assert.Equal("44", Play.Shown("HUD/Gold/Value"));
			// The banked gold is checked to six decimal places, while the HUD shows the same sum
			// rounded to 44.
			Assert.Equal(Arena.GetArenaHP(31) / 15, GoldBank.TotalGold(), 6);
			// A wave has ten enemies: one six-block enemy down leaves nine, just as 54 blocks at
			// wave 4 leave one.
			Assert.Equal("9", Play.Shown("Remaining/Value"));
			// Seven clicks are the miss between the blocks plus the six shots, and every shot was
			// a kill.
			Assert.Equal((7, 6), (Stat("Total Clicks"), Stat("Total Kills")));
		}

		[Fact]
		public void KillsAdvanceTheWaveToATimedBossWithAlerts()
		{
			Start(wave: 4);
			// Nine of wave 4's ten six-block enemies.
			Play.ShootBlocks(54);
			Play.Do("wait 0.1");
			Assert.Equal("1", Play.Shown("Remaining/Value"));
			Assert.Equal("2 End,3 Prev,4 Current,5 Next,6 Start", Waves());
			Play.ShootBlocks(6);
			Play.Do("wait 0.1");
			Assert.Equal("3 End,4 Prev,5 Current,6 Next,7 Start", Waves());
			// Wave 5 is a mini boss of 12 blocks, and no remaining count is shown while it lasts.
			Assert.Equal(12, Blocks().Length);
			Assert.Null(Play.Shown("Remaining/Value"));
			Assert.Equal("Mini Boss", Play.Shown("Alerts/Alert"));
			Assert.Contains("Alerts [MiniBoss]", Play.Do("show"));
			Play.Do("wait 10");
			// The boss timer started before the 0.1 wait above, so 10.1 seconds off 30 leaves
			// 19.9; the boss-timeout test shows the full 30.
			Assert.Equal("19.9", Play.Shown("Boss/Time"));
			Play.ShootBlocks(12);
			Play.Do("wait 0.1");
			Assert.Equal("4 End,5 Prev,6 Current,7 Next,8 Start", Waves());
			Assert.Equal("Defeated", Play.Shown("Alerts/Alert"));
			// Beating the boss moves on to wave 6, with its count of ten enemies.
			Assert.Equal("10", Play.Shown("Remaining/Value"));
		}

		[Fact]
		public void ClickPistolLevelsByClickKeyAndHoldThenBuysItsUpgrade()
		{
			// Level 0, no upgrades and 1,000 gold, so every purchase below can be read off the
			// gold.
			Start(pistol: 0, upgrades: 0, more: ",'GoldBank':{'totalGold':'1000'}");
			string[] row = { "Skill(Clone)/Level", "Skill(Clone)/Damage", "Buy/Caption", "Buy/Cost", "HUD/Gold/Value" };
			Func<string> shown = () => string.Join("|", row.Select(Play.Shown));
			Func<string> hint = () => Play.Shown("Hints/NextLevel") + "|" + Play.Shown("Hints/NextDamage");
			Assert.Equal("LVL 0|DMG 1|BUY|5|1,000", shown());
			Assert.Equal("|", hint());
			Play.Do("hover Skill(Clone)/Buy");
			// The expected hints contain a backslash followed by n, not a line break, as every
			// "\\n" string in these tests does.
			Assert.Equal("Next Level:\\n|\\n2", hint());
			Play.Do("click Skill(Clone)/Buy");
			// 1,000 − 5 = 995 buys level 1; the next level costs 6, which leaves 989 after the H
			// key.
			Assert.Equal("LVL 1|DMG 2|LVL UP|6|995", shown());
			Play.Do("key H");
			Assert.Equal("LVL 2|DMG 3|LVL UP|8|989", shown());
			Play.Do("hold Skill(Clone)/Buy 1");
			// Holding the button for a second buys five levels, 3 to 7, for 989 − 931 = 58 gold.
			Assert.Equal("LVL 7|DMG 8|LVL UP|19|931", shown());
			Play.Do("click BuyMultiple");
			Assert.Equal("xU|Until Upgrade", Play.Shown("BuyMultiple/Label") + "|" + Play.Shown("BuyMultiple/Hint"));
			// Until Upgrade buys the three levels up to 10 for 66, and the hover hint shows where
			// that purchase ends.
			Assert.Equal("LVL 7|DMG 8|x3|66|931", shown());
			Assert.Equal("LVL 10\\n|\\n11", hint());
			Play.Do("leave Skill(Clone)/Buy");
			Assert.Equal("|", hint());
			Play.Do("click Skill(Clone)/Buy");
			// 931 − 66 = 865, and at level 10 the button turns into the upgrade offer.
			Assert.Equal("LVL 10|DMG 11|LVL UP|87|865", shown());
			Assert.Contains("Buy [Upgrade]", Play.Do("show"));
			Play.Do("click Skill(Clone)/Buy");
			// The upgrade costs 87 (865 − 87 = 778) and doubles the damage from 11 to 22.
			Assert.Equal("LVL 10|DMG 22|x12|742|778", shown());
			Play.Do("click BuyMultiple", "click BuyMultiple");
			Assert.Equal("Max|x12", Play.Shown("BuyMultiple/Label") + "|" + Play.Shown("Buy/Caption"));
			Play.Do("click BuyMultiple");
			// Max also shows x12 at 778 gold, and one more click ends the cycle at x1 with the
			// single-level price of 29.
			Assert.Equal("x1|LVL UP|29", Play.Shown("BuyMultiple/Label") + "|" + Play.Shown("Buy/Caption") + "|" + Play.Shown("Buy/Cost"));
		}

		[Fact]
		public void AFullyUpgradedPistolGivesWayToTheWeaponCubesPanel()
		{
			// At level 125 with six upgrades no skill row is left to buy, and the panel's text
			// takes its place.
			Start(pistol: 125, upgrades: 6);
			string screen = Play.Do("show");
			Assert.Contains("WeaponCubesPanel/Text: Click Pistol fully upgraded", screen);
			Assert.Contains("Skills/TotalDamage: 18,144", screen);
			Assert.DoesNotContain("Skills/Skill", screen);
		}

		[Fact]
		public void AbilityKeysFireTheirEffects()
		{
			Start(wave: 31, more: ",'ActiveAbilities':{'curPurchasedAbilities':10},'Heroes':{'levels':[1,0,0,0,0]}");
			Play.Do("key 2", "tap 450 282"); // between two blocks: Spread Shots hit both
			// Six blocks became four: the two on the 282 row on either side of x 450 both fell to
			// the one tap.
			Assert.Equal(new[] { "600 282", "400 378", "500 378", "600 378" }, Blocks());
			Play.Do("key 1", "wait 1");
			// A range rather than an exact count of the clicks made during one second of automatic
			// fire.
			Assert.InRange(Stat("Total Clicks"), 10, 12);
			Play.Do("click Stats", "key Space", "key 7", "wait 5");
			string list = Play.Shown("StatsPanel/List");
			Assert.Contains("Critical Strike Chance: <color=#fff>7.50%", list);
			Assert.Contains("Critical Strike Multiplier: <color=#fff>8.00x", list);
			Assert.Contains("Current Dimension Shifts: <color=#fff>1 (1.05x DPS)", list);
			// 10.5 is 5 × 1.05 × 2: the hero test shows one level-1 hero at 5, and the list above
			// shows the 1.05 dimension-shift factor.
			Assert.Equal(10.5, Stat("Max Team DPS"), 6);
			// Cooldown takes an hour off Automatic Fire's recharge, so it is ready again when its 30 seconds end.
			Play.Do("key 0", "wait 25");
			double clicks = Stat("Total Clicks");
			Play.Do("key 1", "wait 1");
			// Nine to eleven new clicks within a second show Automatic Fire firing again right
			// after its previous run.
			Assert.InRange(Stat("Total Clicks") - clicks, 9, 11);
		}

		[Fact]
		public void HeroesDamageFromASaveAndTheIdleButtonAimsThePistol()
		{
			Start(wave: 31);
			// With no hero in the save, there is no IdleMode button at all.
			Assert.Null(Commands.Find("IdleMode"));
			Start(wave: 31, more: ",'Heroes':{'levels':[1,0,0,0,0]}");
			// A tap in the corner hits nothing, so all six blocks stay.
			Play.Do("tap 50 50");
			Assert.Equal(6, Blocks().Length);
			Play.Do("key I", "wait 2", "tap 50 50");
			Assert.Equal(5, Blocks().Length);
			Play.Do("key I", "tap " + Blocks()[0]);
			Assert.Equal((2, 5), (Stat("Total Clicks"), Blocks().Length));
			Play.Do("click IdleMode", "wait 1", "tap " + Blocks()[0]);
			Assert.Equal(4, Blocks().Length);
			Play.Do("wait 60");
			Assert.InRange(Stat("Total Kills"), 3, 10);
			// One level-1 hero gives a Max Team DPS of 5.
			Assert.Equal(5, Stat("Max Team DPS"));
		}

		[Fact]
		public void BossesFromWave100DropTimeCubesForTheNextTimeline()
		{
			// TimeCubeChance at its top level (100%), paid for by the cubes earned before.
			string more = ",'Artifacts':{'Artifacts':[{'artifactType':6,'level':75}]},'Stats':{'Total Time Cubes':'109814'},'NewGamePlus':{}";
			Start(wave: 95, more: more);
			Play.ShootBlocks(12);
			Play.Do("wait 6", "click Timeline");
			// A wave-95 boss earns no cubes, even at a 100% chance.
			Assert.Equal("Time Warp now for 0 Time Cubes", Play.Shown("TimelineSummaryPopUp/Reward"));
			Start(wave: 100, more: more);
			Assert.Equal("0", Play.Shown("HUD/TimeCubes/Count"));
			Play.ShootBlocks(12);
			Play.Do("wait 6", "click Timeline");
			// The wave-100 boss earns two.
			Assert.Equal("Time Warp now for 2 Time Cubes", Play.Shown("TimelineSummaryPopUp/Reward"));
			Assert.Null(Play.Shown("Column1/HighestWave"));
			Play.Do("click TimeWarp", "wait 2");
			Assert.Equal("2|Time Cubes\\n10,982.6x DPS", Play.Shown("TimeWarp/HUD/TimeCubes/Count") + "|" + Play.Shown("TimeWarp/HUD/TimeCubes/Hint"));
			Play.Do("click StartWave/Buy");
			// The first Start Wave level costs one cube.
			Assert.Equal("1", Play.Shown("TimeWarp/HUD/TimeCubes/Count"));
			Play.Do("click StartNewTimeline", "wait 3");
			// That level starts the new timeline at wave 11, in line with level 2 giving "Start
			// Wave: 21" in the artifact test.
			Assert.Equal("9 End,10 Prev,11 Current,12 Next,13 Start", Waves());
			Assert.Equal("1", Play.Shown("HUD/TimeCubes/Count"));
			Assert.Equal("LVL 0", Play.Shown("Skill(Clone)/Level"));
			Assert.Equal(1, Stat("Total Time Warps"));
		}

		[Fact]
		public void ABossOutOfTimeStartsOverWithFullHealthAndTimer()
		{
			Start(wave: 10);
			Assert.Equal("Arena Boss", Play.Shown("Alerts/Alert"));
			Assert.Contains("Alerts [Boss]", Play.Do("show"));
			Play.ShootBlocks(3);
			Play.Do("wait 20");
			Assert.Equal(9, Blocks().Length);
			// The three blocks shot earlier stay down after 20 seconds. After nine more seconds
			// the timer has run out: all 12 blocks are back, and the restarted timer has used at
			// most half a second.
			Play.Do("wait 9");
			Assert.Equal(12, Blocks().Length);
			Assert.InRange(float.Parse(Play.Shown("Boss/Time")), 29.5f, 30f);
			Assert.Equal("8 End,9 Prev,10 Current,11 Next,12 Start", Waves());
		}

		[Fact]
		public void AbilitiesKeepReadyRechargingAndActiveAcrossASave()
		{
			// Automatic Fire recharged, Spread Shots recharging past its full 180 seconds, Team Work active for 20 more.
			Start(more: ",'ActiveAbilities':{'curPurchasedAbilities':3,'RechargeTimes':[" + Ticks(-10) + "," + Ticks(1000) + "," + Ticks(-10) + "],'ActiveTimes':[0,0,20]}");
			Assert.Equal("Ready,Recharging,Active", States(3));
			Play.Do("click ActivateAll");
			// ActivateAll starts only the ready ability; Team Work is already active and Spread
			// Shots is still recharging.
			Assert.Equal("Active,Recharging,Active", States(3));
			Play.Do("pause", "resume");
			Assert.Equal("Active,Recharging,Active", States(3));
			Play.Do("wait 25");
			// Team Work's 20 remaining seconds are over and its recharge time has already passed,
			// so it is ready.
			Assert.Equal("Active,Recharging,Ready", States(3));
			Play.Do("wait 10");
			// After 35 seconds, Automatic Fire's 30 active seconds are over.
			Assert.Equal("Recharging,Recharging,Ready", States(3));
			Play.Do("wait 150");
			// 185 seconds in all, which is past the 180-second cap on Spread Shots' recharge.
			Assert.Equal("Ready,Ready,Ready", States(3));
		}

		[Fact]
		public void LowerWavesRepeatAndPreviewsMoveOnlyWhereAllowed()
		{
			Start(wave: 3, max: 6);
			// Below the highest wave reached, no remaining count is shown.
			Assert.Null(Play.Shown("Remaining/Value"));
			Play.ShootBlocks(60);
			Play.Do("wait 0.1");
			// Sixty blocks make a whole wave of ten enemies, and wave 3 is still current.
			Assert.Equal("1 End,2 Prev,3 Current,4 Next,5 Start", Waves());
			Play.Do("click 2", "wait 0.1");
			// Clicking wave 2 from wave 3 changes nothing, while clicking 4 and then 5 moves on
			// two waves.
			Assert.Equal("1 End,2 Prev,3 Current,4 Next,5 Start", Waves());
			Play.Do("click 4", "wait 0.1");
			Play.Do("click 5", "wait 0.1");
			Assert.Equal("3 End,4 Prev,5 Current,6 Next,7 Start", Waves());
			Play.Do("click 4", "wait 0.1");
			Assert.Contains("4 Current", Waves());
			Play.Do("click 5", "wait 0.1");
			Play.Do("click 6", "wait 0.1");
			Play.Do("click 7", "wait 0.1");
			// Wave 7 is never reached: 6, the highest wave so far, becomes current and 7 stays a
			// preview.
			Assert.Contains("6 Current,7 Next", Waves());
			// At the highest wave, the count of ten enemies is back.
			Assert.Equal("10", Play.Shown("Remaining/Value"));
		}

		[Fact]
		public void EveryShotCountsAndAFewAreCriticalStrikes()
		{
			Start(pistol: 0, upgrades: 0);
			// The corner tap hits no block, yet every tap counts as a click.
			for (int i = 0; i < 100; i++) Play.Do("tap 50 50");
			Assert.Equal(100, Stat("Total Clicks"));
			// Critical strikes are random, so only a wide range is checked.
			Assert.InRange(Stat("Total Critical Strikes"), 1, 15);
		}
	}
}
