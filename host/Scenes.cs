// The scene registry: one builder per scene name, as the build settings list the scenes.
using StandIn;

namespace Host
{
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene("Splash", SplashBuilder.Build);
			Engine.RegisterScene("Arena", ArenaBuilder.Build);
			Engine.RegisterScene("TimeWarp", TimeWarpBuilder.Build);
			Engine.RegisterScene("WeaponAugments", MenuBuilder.WeaponAugments);
			Engine.RegisterScene("Artifacts", MenuBuilder.Artifacts);
			Engine.RegisterScene("TimelineSummary", MenuBuilder.TimelineSummary);
		}
	}
}
