// The Splash scene: loading bar, Play button, the player's profile, the holiday splash and the web services.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class SplashBuilder
	{
		public static void Build()
		{
			// The root is built inactive and activated last, so Splash, UIProfile and
			// HolidaySplash wake with their fields set. The Play button starts hidden. The avatar
			// RawImage starts disabled, leaving DefaultAvatar to show. The canvas Animator goes to
			// Splash, and the Holiday object's own Animator goes to HolidaySplash.
			GameObject root = Kit.Node("Splash", active: false);
			Kit.MainCamera(root);
			GameObject music = Kit.Node("Music", root);
			music.Add<AudioSource>();
			music.Add<MusicFadeInOut>();
			Kit.Services(root).Add<HolidayManager>();
			GameObject ui = Kit.Canvas(root, "Canvas").gameObject, holiday = Kit.Ui("Holiday", ui), profile = Kit.Ui("Profile", ui);
			Animator animator = ui.Add<Animator>();
			Animator holidayAnimator = holiday.Add<Animator>();
			holiday.Add<HolidaySplash>(h => h.splashAnimator = holidayAnimator);
			profile.Add<Animator>();
			UIProfile uiProfile = profile.Add<UIProfile>(p =>
			{
				p.textProfileName = Kit.Label(profile, "Name");
				p.imageDefaultAvatar = Kit.Ui("DefaultAvatar", profile).Add<Image>();
				p.imageAvatar = Kit.Ui("Avatar", profile).Add<RawImage>(r => r.enabled = false);
			});
			Scrollbar progress = Kit.Ui("Progress", ui).Add<Scrollbar>();
			Button play = Kit.Button(ui, "Play", "Play");
			play.gameObject.SetActive(false);
			ui.Add<Splash>(s => { s.progressBar = progress; s.playButton = play; s.splashAnimator = animator; s.uiProfile = uiProfile; });
			root.SetActive(true);
		}
	}
}
