// The Arena scene: the shared world with the enemy and pickup prefabs, the Click Pistol and the heroes' weapons, the
// rainbow and holiday balls, the scenery, the HUD and its pop-ups (settings, stats, achievements, yes/no, pair device).
using System;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using S = Settings.Setting_Toggle;

namespace Host
{
	/// <summary>
	/// Builds the Arena scene in code: every component gets its fields set here, so a field added
	/// to a component must be wired here as well.
	/// </summary>
	public static class ArenaBuilder
	{
		/// <summary>
		/// A child node carrying a new ParticleSystem.
		/// </summary>
		static ParticleSystem PS(GameObject parent, string name) { return Kit.Node(name, parent).Add<ParticleSystem>(); }

		/// <summary>
		/// The GameObject of a new Kit button, so components can be added to it.
		/// </summary>
		static GameObject B(GameObject parent, string name) { return Kit.Button(parent, name).gameObject; }

		static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

		/// <summary>
		/// Sets the local position and returns the Transform, so a placed node can go straight into
		/// a field.
		/// </summary>
		static Transform At(GameObject go, float x, float y, float z) { go.transform.localPosition = V(x, y, z); return go.transform; }

		// A ball's collider child on layer 11, where the pistol's ray and the projectiles find it by name.
		static Transform Ball(GameObject parent, string name)
		{
			// ClickerPistol.Hit reads the ball component from this node's parent, so that
			// component must go on the node passed as parent.
			GameObject go = Kit.Node(name, parent);
			// Layer 11 is one of the two layers in ClickerPistol's hit mask.
			go.layer = 11;
			go.transform.localScale = V(2, 2, 2);
			go.Add<BoxCollider>();
			return go.transform;
		}

		// An EventTrigger entry as the editor sets it: the event and the method it calls.
		static void Trigger(EventTrigger trigger, EventTriggerType id, UnityAction call)
		{
			EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
			// A persistent listener is stored with the trigger, unlike one added with AddListener
			// at run time.
			UnityEventTools.AddVoidPersistentListener(entry.callback, call);
			trigger.triggers.Add(entry);
		}

		// A pickup prefab: tag, layer 10, the tween that flies it home, its own component.
		static GameObject Pickup<T>(GameObject prefabs, string tag, Action<T> set) where T : Component
		{
			GameObject go = Kit.Node(tag, prefabs);
			// The tag doubles as the node's name.
			go.tag = tag;
			go.layer = 10;
			go.Add<TweenPosition>();
			go.Add(set);
			return go;
		}

		// A panel with its own Canvas, hidden at first: a HUD button shows it, its Close button hides it.
		static GameObject Panel(GameObject root, GameObject hud, string name)
		{
			Canvas c = Kit.Canvas(root, name + "Panel");
			// Disabling the Canvas only stops drawing; the panel's objects stay active and keep
			// running.
			c.enabled = false;
			// Both buttons toggle the same Canvas, captured by the lambdas.
			Kit.Button(hud, name, name).onClick.AddListener(() => c.enabled = true);
			Kit.Button(c.gameObject, "Close", "Close").onClick.AddListener(() => c.enabled = false);
			return c.gameObject;
		}

		public static void Build()
		{
			// World.Build supplies the shared objects that the wiring below reads through w.
			World w = World.Build("Arena");
			GameObject root = w.root, hud = w.hud, prefabs = Kit.Node("Prefabs", root, false);
			// ArenaScene gets the shared overlay camera and blur.
			root.Add<ArenaScene>(s => { s.overlayCamera = w.overlay; s.blurOptimized = w.blur; });

			// Prefabs. The block stays inactive itself: Arena sets it up on the inactive clone, then activates it.
			AudioClip pickup = Kit.Clip("Pickup");
			// All three pickups share one clip, set through the field each of them calls
			// audioGoldPickup.
			GameObject gold = Pickup<Gold>(prefabs, "Gold", g => g.audioGoldPickup = pickup),
				timeCube = Pickup<TimeCube>(prefabs, "TimeCube", g => g.audioGoldPickup = pickup),
				weaponCube = Pickup<WeaponCube>(prefabs, "WeaponCube", g => g.audioGoldPickup = pickup),
				block = Kit.Node("Block", prefabs, false), tracer = Kit.Node("Tracer", prefabs);
			// Layer 9 is the other layer in ClickerPistol's hit mask, so pistol rays reach the
			// blocks.
			block.layer = 9;
			block.transform.localScale = V(1.5f, 1.5f, 1.5f);
			block.Add<MeshFilter>();
			block.Add<MeshRenderer>();
			block.Add<BoxCollider>();
			// Every block gets a green health indicator.
			block.Add<GeometryHealth>(g => g.healthIndicatorColor = new Color(0, 1, 0));
			block.Add<BoxEnemy>();
			Arena arena = w.arena;
			// Arena.Spawn returns early without a block prefab, so this assignment is what gives
			// the scene enemies.
			arena.blockPrefab = block; arena.goldPrefab = gold; arena.timeCubePrefab = timeCube; arena.weaponCubePrefab = weaponCube;
			tracer.Add<LineRenderer>();
			// Normal and critical color pairs; ClickerPistol switches to the critical pair through
			// SetCriticalTracer.
			tracer.Add<Tracer>(t => { t.tracerColors = new[] { Color.white, new Color(1, 1, .5f) }; t.criticalColors = new[] { Color.red, new Color(1, .5f, 0) }; });
			// One projectile template per WeaponType name, in the enum's value order, each with
			// velocity 40 and maxLifetime 2.
			GameObject[] projectiles = Enum.GetNames<HeroWeapons.WeaponType>().Select(n =>
			{
				GameObject p = Kit.Node(n, prefabs);
				p.Add<Projectile>(j => { j.velocity = 40; j.maxLifetime = 2; });
				p.Add<ProjectileDamager>();
				// Only the template named RocketLauncher gets tail particles.
				if (n == "RocketLauncher") p.Add<RocketTailParticles>();
				return p;
			}).ToArray();

			// The world: services, effects, weapons, balls, scenery.
			Kit.Node("FramerateLimit", root).Add<FramerateLimit>();
			Kit.Node("HolidayManager", root).Add<HolidayManager>();
			GameObject vps = Kit.Node("VirtualPS", root);
			vps.Add<VirtualPS>(v =>
			{
				// Five Sparks systems, Sparks0 to Sparks4, in one array.
				v.sparks = Enumerable.Range(0, 5).Select(i => PS(vps, "Sparks" + i)).ToArray();
				v.smallExplosion = PS(vps, "SmallExplosion"); v.rocketTail = PS(vps, "RocketTail"); v.artifactBuy = PS(vps, "ArtifactBuy");
				v.artifactSell = PS(vps, "ArtifactSell"); v.dimensionShift = PS(vps, "DimensionShift");
			});
			GameObject pistolGO = Kit.Node("ClickPistol", root), gun = Kit.Node("Gun", pistolGO);
			// The pistol sits at (1, -1, 1.5) from the root.
			At(pistolGO, 1, -1, 1.5f);
			ClickerPistol pistol = pistolGO.Add<ClickerPistol>(p =>
			{
				// The Animator sits on Gun, the pivot the pistol moves.
				p.heroes = w.heroes; p.gunPivot = gun.transform; p.animator = gun.Add<Animator>(); p.appearAudioClip = Kit.Clip("Appear");
				// The Muzzle, half a unit ahead of Gun, is where ClickerPistol starts every
				// tracer.
				p.tracerPrefab = tracer; p.muzzle = At(Kit.Node("Muzzle", gun), 0, 0, .5f);
			});
			pistolGO.Add<GoldCollector>();
			GameObject heroWeapons = Kit.Node("HeroWeapons", root);
			// HeroWeapons sits below and ahead of the root and gets the projectile templates.
			At(heroWeapons, 0, -3, 2).gameObject.Add<HeroWeapons>(h => h.projectilePrefabs = projectiles);

			GameObject rainbow = Kit.Node("Rainbow", root);
			// Both balls sit high and 14 units deep: the rainbow ball at x = -8, the holiday ball
			// at x = 8.
			At(rainbow, -8, 4.5f, 14);
			rainbow.Add<Animator>();
			Transform rainbowBall = Ball(rainbow, "RainbowBall");
			Kit.Node("Model", rainbowBall.gameObject).Add<RotateOnAxis>(r => r.roationAxis = V(0, 1, 0));
			Kit.Node("Audio", rainbow).Add<AudioSource>(a => a.clip = Kit.Clip("RainbowBall"));
			rainbow.Add<RainbowBall>(r =>
			{
				// The rainbow ball can drop all three pickups and gets its collider node as ballT.
				r.goldPrefab = gold; r.timeCubePrefab = timeCube; r.weaponCubePrefab = weaponCube; r.ballT = rainbowBall;
				r.ps = PS(rainbow, "Particles"); r.uiAlerts = w.alerts; r.stats = w.stats;
			});
			GameObject holiday = Kit.Node("Holiday", root);
			At(holiday, 8, 4.5f, 14);
			Animator holidayAnimator = holiday.Add<Animator>();
			Transform holidayBall = Ball(holiday, "HolidayBall");
			// Indexed by HolidayType: Halloween, Christmas; a model per RewardType.
			HolidayBall[] balls = new[] { "Halloween", "Christmas" }.Select(n =>
			{
				GameObject b = Kit.Node(n, holiday);
				return b.Add<HolidayBall>(h =>
				{
					// One model node per RewardType name under each ball, plus an audio clip named
					// after the holiday.
					h.modelGOs = Enum.GetNames<HolidayBallManager.RewardType>().Select(m => Kit.Node(m, b)).ToArray();
					h.trailPS = PS(b, "Trail"); h.clickedPS = PS(b, "Clicked"); h.audioSource = b.Add<AudioSource>(a => a.clip = Kit.Clip(n));
				});
			}).ToArray();
			// The manager gets the pickups, the shared collider node, the holiday Animator and
			// both balls in HolidayType order.
			holiday.Add<HolidayBallManager>(m =>
			{
				m.goldPrefab = gold; m.timeCubePrefab = timeCube; m.weaponCubePrefab = weaponCube; m.snowPS = Kit.Node("Snow", holiday);
				m.ballT = holidayBall; m.uiAlerts = w.alerts; m.ballAnimator = holidayAnimator; m.holidayBalls = balls;
			});

			GameObject scenery = Kit.Node("ArenaBackground", root);
			scenery.Add<Animator>();
			ArenaBackground background = scenery.Add<ArenaBackground>(b =>
			{
				// Three backgrounds: index 0 gives trigger Arena1, the name "The Grid" and the
				// Grid thumbnail. Each cubemap starts empty.
				b.arenaInfos = new[] { "Grid", "Dunes", "Glacier" }.Select((n, i) => new ArenaBackground.ArenaInfo { triggerName = "Arena" + (i + 1), name = "The " + n, cubemap = new Cubemap(), thumbnail = Kit.Sprite(n) }).ToArray();
				b.pistolMaterial = Kit.Material("Pistol"); b.rocketMaterial = Kit.Material("Rocket");
				b.launcherRenderer = Kit.Node("Launcher", scenery).Add<MeshRenderer>();
				b.cannonRenderer = Kit.Node("Cannon", scenery).Add<MeshRenderer>();
				b.textArenaName = Kit.Label(hud, "ArenaName");
				// The black overlay starts hidden.
				b.blackOverlay = Kit.Ui("BlackOverlay", hud).Add<Image>(i => i.enabled = false);
				// Shakes move the whole HUD transform.
				b.shakeTransform = hud.transform;
			});

			// HUD: wave, previews, left panels (buy mode, the skill row, activate all), gold, cubes, menu buttons, cursor.
			hud.Add<PlayerColorRoot>();
			// The wave display gets its Remaining and Boss sub-nodes, their labels and the
			// infinity image.
			GameObject wave = w.waveHP.gameObject, remaining = Kit.Ui("Remaining", wave), boss = Kit.Ui("Boss", wave);
			wave.Add<ArenaDisplay>(d =>
			{
				d.remainingGO = remaining; d.bossGO = boss; d.textRemainingValue = Kit.Label(remaining, "Value");
				d.imageInfinity = Kit.Ui("Infinity", remaining).Add<Image>(); d.TextBossValue = Kit.Label(boss, "Time");
			});
			// The preview is an inactive template that UIArenaPreviewList clones, with access to
			// the backgrounds.
			GameObject previews = Kit.Ui("Waves", hud), preview = Kit.Ui("Wave", previews, false);
			Image border = preview.Add<Image>();
			preview.Add<Animator>();
			preview.Add<UIArenaPreview>(p =>
			{
				p.textArenaNumber = Kit.Label(preview, "Number"); p.imageThumbnail = Kit.Ui("Thumbnail", preview).Add<Image>(); p.button = preview.Add<Button>();
				// Border colors: white when enabled, gold for the current wave, grey when
				// disabled.
				p.imageBorder = border; p.borderEnabledColor = Color.white; p.borderCurrentColor = new Color(1, .8f, 0); p.borderDisabledColor = new Color(.4f, .4f, .4f);
			});
			previews.Add<UIArenaPreviewList>(l => { l.arenaPreviewTemplate = preview; l.arenaBackground = background; });

			GameObject left = Kit.Ui("LeftPanels", hud), buyMultiple = B(left, "BuyMultiple");
			// SaveLoad holds the left panels' Animator.
			w.saveLoad.leftPanelsAnimator = left.Add<Animator>();
			buyMultiple.Add<UIButtonBuyMultiple>(b => { b.textLabel = Kit.Label(buyMultiple, "Label"); b.textHint = Kit.Label(buyMultiple, "Hint"); b.heroes = w.heroes; });
			// UISkillList wakes before its template row, so it clones and hides the row before the row's own Start.
			GameObject list = Kit.Ui("Skills", left), row = Kit.Ui("Skill", list), buy = B(row, "Buy"), icons = Kit.Ui("Upgrades", row), icon = Kit.Ui("Icon", icons),
				hints = Kit.Ui("Hints", row, false), cubesPanel = Kit.Ui("WeaponCubesPanel", left, false);
			Kit.Label(cubesPanel, "Text", "Click Pistol fully upgraded: spend Weapon Cubes on augments");
			icon.Add<Image>();
			Kit.Label(icon, "Level");
			row.Add<AudioSource>();
			buy.Add<UIButtonHold>();
			UISkill skill = row.Add<UISkill>(s =>
			{
				s.textName = Kit.Label(row, "Name"); s.textDPS = Kit.Label(row, "Damage"); s.textLevel = Kit.Label(row, "Level");
				s.buyButton = buy.GetComponent<Button>(); s.textBuyCaption = Kit.Label(buy, "Caption"); s.textBuyValue = Kit.Label(buy, "Cost");
				// The upgrade icon list clones the Icon node.
				s.buttonStateAnimator = buy.Add<Animator>(); s.upgradeIconList = icons.Add<UIUpgradeIconList>(u => u.iconTemplate = icon);
				s.hintsGO = hints; s.textHintNextLevel = Kit.Label(hints, "NextLevel"); s.textHintNextDPS = Kit.Label(hints, "NextDamage");
				s.audioBuyLevel = Kit.Clip("BuyLevel"); s.audioBuyUpgrade = Kit.Clip("BuyUpgrade"); s.weaponCubesPanel = cubesPanel;
			});
			// The buy button's pointer enter and exit show and hide the row's hints.
			EventTrigger hover = buy.Add<EventTrigger>();
			Trigger(hover, EventTriggerType.PointerEnter, skill.OnHoverStart);
			Trigger(hover, EventTriggerType.PointerExit, skill.OnHoverStop);
			// The list clones the row for each skill and shows total damage in its own label.
			list.Add<UISkillList>(l => { l.skillTemplate = row; l.playerUpgrades = w.skills; l.textTotalPlayerDPS = Kit.Label(list, "TotalDamage"); });
			GameObject all = B(left, "ActivateAll");
			all.Add<UIButtonActivateAll>(a => { a.textCaption = Kit.Label(all, "Text"); a.activeAbilities = w.abilities; });

			GameObject widget = Kit.Ui("Gold", hud);
			widget.Add<WidgetGold>(g =>
			{
				// Collected pickups head for fixed points 10 units ahead at y = 5: gold at x = -6,
				// time cubes at -4, weapon cubes at -2.
				g.textGold = Kit.Label(widget, "Value"); g.goldPoint = At(Kit.Node("GoldPoint", root), -6, 5, 10);
				g.timeCubePoint = At(Kit.Node("TimeCubePoint", root), -4, 5, 10); g.weaponCubePoint = At(Kit.Node("WeaponCubePoint", root), -2, 5, 10);
			});
			Text average = Kit.Label(widget, "PerSecond");
			// The per-second label carries its own UIGoldAverage.
			average.gameObject.Add<UIGoldAverage>(a => a.textGoldAverage = average);
			GameObject timeCubes = B(hud, "TimeCubes"), weaponCubes = B(hud, "WeaponCubes");
			// The time cube button's own Button is handed over as buttonArtifacts.
			timeCubes.Add<UITimeCubes>(u => { u.textTimeCubeCount = Kit.Label(timeCubes, "Count"); u.textHint = Kit.Label(timeCubes, "Hint"); u.buttonArtifacts = timeCubes.GetComponent<Button>(); });
			// The spawn-wave label keeps a {0} placeholder in its text.
			weaponCubes.Add<UIButtonWeaponCubes>(u => { u.textWeaponCubesAvailable = Kit.Label(weaponCubes, "Count"); u.textWeaponCubesSpawnWave = Kit.Label(weaponCubes, "SpawnWave", "Weapon Cubes from wave {0}"); });
			// Timeline calls the static pop-up opener directly.
			Kit.Button(hud, "Timeline", "Timeline").onClick.AddListener(UIPopUpTimelineSummary.ShowPopUp);
			GameObject idle = B(hud, "IdleMode"), cursor = Kit.Ui("Cursor", hud);
			idle.Add<UIButtonIdleMode>(u =>
			{
				u.heroes = w.heroes; u.clickWeapon = pistol; u.buttonOffColor = new Color(1, .3f, .3f); u.buttonOnColor = new Color(.3f, 1, .3f); u.toggleKeyCode = KeyCode.I;
				u.symbolCrosshairGO = Kit.Ui("Crosshair", idle); u.symbolDisabledGO = Kit.Ui("Disabled", idle, false);
			});
			cursor.Add<Image>();
			cursor.Add<GraphicIgnoreRaycast>();
			cursor.Add<PlayerColor>();
			// The overlay cursor is tied to the pistol and scales through its own TweenScale.
			cursor.Add<UICursor>(c => { c.clickerWeapon = pistol; c.isOverlayCursor = true; c.tweenScale = cursor.Add<TweenScale>(); });
			Kit.Label(hud, "SiteLocked", "Get the full version").gameObject.Add<ShowHideSiteLocked>();

			// Pop-ups: stats and achievements panels, settings (with the save text the HUD's Save button writes), pair device.
			GameObject stats = Panel(root, hud, "Stats"), achievements = Panel(root, hud, "Achievements"), entry = Kit.Ui("Achievement", achievements, false);
			stats.Add<UIStats>(u => { u.stats = w.stats; u.textStatsList = Kit.Label(stats, "List"); });
			entry.Add<Animator>();
			entry.Add<UIAchievement>(a =>
			{
				a.symbol = Kit.Ui("Symbol", entry).Add<Image>(); a.textName = Kit.Label(entry, "Name"); a.textDescription = Kit.Label(entry, "Description");
				a.hintGO = Kit.Ui("Hint", entry, false); a.textProgress = Kit.Label(a.hintGO, "Progress");
			});
			achievements.Add<UIAchievementsList>(l =>
			{
				// A scrollbar serves as the overall progress bar, next to a percent label.
				l.achievements = w.achievements; l.achievementTemplate = entry; l.progressScrollbar = Kit.Ui("Progress", achievements).Add<Scrollbar>(); l.textProgress = Kit.Label(achievements, "Percent");
			});

			// Settings and pair device get bare canvases, without Panel's HUD button.
			GameObject set = Kit.Canvas(root, "SettingsPopUp").gameObject, pair = Kit.Canvas(root, "PairDevicePopUp").gameObject;
			UIPopUpSettings settings = set.Add<UIPopUpSettings>(p => { p.buttonClose = Kit.Button(set, "Close", "Close"); p.blurOptimized = w.blur; });
			// The HUD's Settings button opens the pop-up through Show.
			Kit.Button(hud, "Settings", "Settings").onClick.AddListener(settings.Show);
			// Each Setting_Toggle value gets a row named and captioned after it.
			foreach (S s in Enum.GetValues<S>())
			{
				GameObject r = Kit.Ui(s.ToString(), set);
				Text caption = Kit.Label(r, "Caption", s.ToString()), hint = Kit.Label(r, "Hint");
				// Only ScientificNotation and LimitFramerate get multi-value rows; all others get
				// a plain Toggle.
				if (s == S.ScientificNotation || s == S.LimitFramerate)
				{
					r.Add<Button>();
					bool sci = s == S.ScientificNotation;
					r.Add<UISettingsMultiToggle>(m =>
					{
						// values, captions and hints line up by index: LimitFramerate value 1
						// shows "30 FPS" with the hint "Saves power".
						m.setting = s; m.textCaption = caption; m.textHint = hint; m.values = sci ? new[] { 0, 1 } : new[] { 0, 1, 2 };
						m.captions = sci ? new[] { "Short Numbers", "Scientific Numbers" } : new[] { "60 FPS", "30 FPS", "Unlimited FPS" };
						m.hints = sci ? new[] { "1.5M", "1.5e6" } : new[] { "30 FPS in the background", "Saves power", "As fast as the device runs" };
					});
				}
				else
				{
					r.Add<Toggle>();
					r.Add<UISettingsToggle>(t => { t.setting = s; t.textCaption = caption; t.textHint = hint; });
				}
			}
			GameObject mute = B(set, "Mute"), full = B(set, "Fullscreen");
			mute.Add<UIButtonMute>(m =>
			{
				// Mute swaps its two sprites on the button's own Image and gets the shared music
				// source.
				m.spriteMuteOn = Kit.Sprite("MuteOn"); m.spriteMuteOff = Kit.Sprite("MuteOff"); m.audioMixer = new AudioMixer(); m.musicAudioSource = w.music; m.imageSymbol = mute.GetComponent<Image>();
			});
			full.Add<UIButtonFullscreen>(f => { f.spriteFullscreen = Kit.Sprite("Fullscreen"); f.spriteWindowed = Kit.Sprite("Windowed"); f.imageSymbol = full.GetComponent<Image>(); f.textHint = Kit.Label(full, "Hint", "Fullscreen"); });
			// Export, Import and Reset share the save/load object, the yes/no pop-up and the
			// settings pop-up.
			B(set, "Export").Add<UIButtonExport>(b => { b.saveLoad = w.saveLoad; b.popUpYesNo = w.yesNo; b.uiPopUpSettings = settings; });
			B(set, "Import").Add<UIButtonImport>(b => { b.saveLoad = w.saveLoad; b.popUpYesNo = w.yesNo; b.uiPopUpSettings = settings; });
			B(set, "Reset").Add<UIButtonResetAllProgress>(b => { b.saveLoad = w.saveLoad; b.popUpYesNo = w.yesNo; b.uiPopUpSettings = settings; });
			// Link buttons get the yes/no pop-up, save/load, a URL and a description.
			B(set, "Website").Add<UIButtonOpenURL>(u => { u.popUpYesNo = w.yesNo; u.saveLoad = w.saveLoad; u.url = "http://www.belberia.com/"; u.description = "the BelbeRia website"; });
			B(set, "SteamPage").Add<UIButtonOpenSteamStorePage>(u =>
			{
				u.popUpYesNo = w.yesNo; u.saveLoad = w.saveLoad; u.uiPopUpSettings = settings; u.url = "https://store.steampowered.com/"; u.description = "the Steam store page";
			});
			GameObject privacy = B(set, "PrivacyPolicy");
			// The privacy button carries two components on one object.
			privacy.Add<UIButtonPrivacyPolicy>(u => u.uiPopUpSettings = settings);
			privacy.Add<UIButtonOpenURL>(u => { u.popUpYesNo = w.yesNo; u.saveLoad = w.saveLoad; u.url = "http://www.belberia.com/privacy"; u.description = "the privacy policy"; });
			UIPopUpPairDevice pairPopUp = pair.Add<UIPopUpPairDevice>(p =>
			{
				// The pair device pop-up has its own Yes and No buttons and the shared blur.
				p.textMessage = Kit.Label(pair, "Message"); p.buttonYes = Kit.Button(pair, "Yes", "Yes"); p.buttonNo = Kit.Button(pair, "No", "No"); p.blurOptimized = w.blur;
			});
			GameObject pairDevice = B(set, "PairDevice"), googlePlay = B(set, "GooglePlay"), ads = Kit.Ui("Advertising", set);
			// The device summary label sits on the settings canvas, not on the button.
			pairDevice.Add<UIButtonPairDevice>(u => { u.textDeviceSummary = Kit.Label(set, "DeviceSummary"); u.textButtonLabel = Kit.Label(pairDevice, "Text"); u.popUpPairDevice = pairPopUp; u.uiPopUpSettings = settings; });
			googlePlay.Add<UIButtonGooglePlay>(g =>
			{
				g.iconOn = Kit.Sprite("GooglePlayOn"); g.iconOff = Kit.Sprite("GooglePlayOff"); g.image = googlePlay.GetComponent<Image>();
				// The Leaderboards and Achievements buttons are created on the settings canvas and
				// handed to UIButtonGooglePlay.
				g.buttonLeaderboards = Kit.Button(set, "Leaderboards", "Leaderboards"); g.buttonAchievements = Kit.Button(set, "AchievementsUI", "Achievements");
			});
			// Settings keeps a direct reference to the advertising row.
			settings.settingsAdvertising = ads.Add<SettingsAdvertising>(s =>
			{
				s.watchAdText = Kit.Label(ads, "WatchAd", "Watch an ad for gold"); s.noAdsAvailableText = Kit.Label(ads, "NoAds", "No ads available"); s.playAdButton = Kit.Button(ads, "PlayAd", "Play Ad");
				// Ad gold spawns at the rainbow ball's collider node; the row also gets the shared
				// alerts.
				s.uiAlerts = w.alerts; s.goldPrefab = gold; s.goldSpawnPositionT = rainbowBall; s.uiPopUpSettings = settings;
			});
			GameObject save = B(hud, "Save");
			// The Save button has cloud and floppy icons; its last-saved label sits on the
			// settings canvas.
			save.Add<UIButtonSave>(u => { u.saveLoad = w.saveLoad; u.textLastSaved = Kit.Label(set, "LastSaved"); u.iconCloudGO = Kit.Ui("Cloud", save); u.iconFloppyGO = Kit.Ui("Floppy", save); });
			// Done last, so components under an inactive root wake only here, with every reference
			// above already wired.
			root.SetActive(true);
		}
	}
}
