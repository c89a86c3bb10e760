/*
 * Starting from the splash, Play loads the arena with zero gold and cubes and the first skill, and
 * its Time Cubes menu shows Gold Find at level 0 of 100.
 */
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void PlayLoadsTheArenaWithItsMenus()
		{
			Play.Start("Splash");
			Assert.Equal("Play", Play.Shown("Play/Text"));
			Play.Do("click Play", "wait 2");
			string screen = Play.Do("show");
			Assert.Contains("Arena/HUD/Gold/Value: 0", screen);
			Assert.Contains("Skill(Clone)/Name: Click Pistol", screen);
			Assert.Contains("Arena/HUD/TimeCubes/Count: 0", screen);
			Play.Do("click TimeCubes");
			Assert.Contains("GoldFind/Level: 0 of 100", Play.Do("show"));
		}
	}
}
