// What the Arena and TimeWarp scenes share, placed the same way in both: kernel, cameras, the data components in the
// awake order they need (ENGINE_API.md 6.2), the HUD canvas (before Skills, so the Arena's UIButtonBuyMultiple wakes
// first), alerts, the yes/no pop-up, music, one-shot audio, the web services and SaveLoad last.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
	public class World
	{
		public GameObject root, hud;
		public Camera overlay;
		public BlurOptimized blur;
		public Canvas waveHP;
		public Stats stats;
		public Heroes heroes;
		public Skills skills;
		public ActiveAbilities abilities;
		public Arena arena;
		public Achievements achievements;
		public SaveLoad saveLoad;
		public UIAlerts alerts;
		public UIPopUpYesNo yesNo;
		public AudioSource music;

		// A component on its own object under the root, named after its class + "Data" (the HUD's buttons take the plain
		// names: "Stats", "Settings", "Achievements").
		T D<T>(Action<T> set = null) where T : Component
		{
			T c = Kit.Node(typeof(T).Name + "Data", root).Add<T>();
			set?.Invoke(c);
			return c;
		}

		/// <summary>The scene's inactive root with the shared part; the builder adds the rest, then activates the root.</summary>
		public static World Build(string scene)
		{
			World w = new World { root = Kit.Node(scene, active: false) };
			GameObject root = w.root, kernel = Kit.Node("Kernel", root);
			kernel.Add<Kernel>();
			Kit.Node("SceneManagementService", kernel).Add<SceneManagementService>();
			w.blur = Kit.MainCamera(root).Add<BlurOptimized>(b => b.enabled = false);
			w.overlay = Kit.Node("OverlayCamera", root).Add<Camera>();
			Stats stats = w.stats = w.D<Stats>();
			w.D<Settings>();
			GoldBank goldBank = w.D<GoldBank>(c => c.stats = stats);
			Artifacts artifacts = w.D<Artifacts>();
			WeaponAugments augments = w.D<WeaponAugments>();
			WeaponCubeBank cubes = w.D<WeaponCubeBank>(c => c.stats = stats);
			NewGamePlus ngp = w.D<NewGamePlus>(c => c.stats = stats);
			w.heroes = w.D<Heroes>(c => c.stats = stats);
			w.hud = Kit.Canvas(root, "HUD").gameObject;
			w.waveHP = Kit.Canvas(w.hud, "WaveHP");
			w.skills = w.D<Skills>(c => c.spriteFirePower = Kit.Sprite("FirePower"));
			w.abilities = w.D<ActiveAbilities>(c => { c.stats = stats; c.abilitySprites = Enumerable.Range(0, 10).Select(i => Kit.Sprite("Ability" + i)).ToArray(); });
			w.arena = w.D<Arena>(c => c.stats = stats);
			TimelineTime time = w.D<TimelineTime>();
			w.achievements = w.D<Achievements>(c => { c.stats = stats; c.sprite = Kit.Sprite("Achievement"); });

			GameObject alerts = Kit.Canvas(root, "Alerts").gameObject;
			alerts.Add<Animator>();
			w.abilities.uiAlerts = w.alerts = alerts.Add<UIAlerts>(a =>
			{
				a.textHeader = Kit.Label(alerts, "Header");
				a.textShadow = Kit.Label(alerts, "Shadow");
				a.textAlert = Kit.Label(alerts, "Alert");
				a.imageSymbol = Kit.Ui("Symbol", alerts).Add<Image>();
				a.audioAchievement = Kit.Clip("Achievement");
				a.audioMiniBoss = Kit.Clip("MiniBoss");
				a.audioArenaBoss = Kit.Clip("ArenaBoss");
			});
			GameObject yesNo = Kit.Canvas(root, "YesNoPopUp").gameObject;
			w.yesNo = yesNo.Add<UIPopUpYesNo>(p =>
			{
				p.textMessage = Kit.Label(yesNo, "Message");
				p.buttonYes = Kit.Button(yesNo, "Yes", "Yes");
				p.buttonNo = Kit.Button(yesNo, "No", "No");
				p.blurOptimized = w.blur;
				p.canvasWaveHP = w.waveHP;
			});
			GameObject music = Kit.Node("Music", root);
			w.music = music.Add<AudioSource>(a => a.clip = Kit.Clip("Music"));
			music.Add<MusicFadeInOut>();
			Kit.Node("OneShotAudio", root).Add<OneShotAudio>(o => o.sfxGroup = new AudioMixerGroup());

			Kit.Services(root);
			ngp.saveLoad = w.saveLoad = w.D<SaveLoad>(s =>
			{
				s.arena = w.arena; s.heroes = w.heroes; s.goldBank = goldBank; s.skills = w.skills; s.activeAbilities = w.abilities; s.stats = stats;
				s.newGamePlus = ngp; s.timelineTime = time; s.artifacts = artifacts; s.weaponCubeBank = cubes; s.weaponAugments = augments;
			});
			return w;
		}
	}
}
