// The additive menu scenes the Arena and the TimeWarp load: the weapon augments and artifacts pop-ups and the timeline summary.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Each builder makes one scene's tree under a root created with active: false and fills the
	/// game behaviours' fields from the parts it made. It activates the root last, so Unity's Awake
	/// and OnEnable, which run on activation, see every reference already set.
	/// </summary>
	public static class MenuBuilder
	{
		// What the two cube menus share: root, canvas, background, the pop-up with its cards, the buy/sell toggle, the menus.
		class Frame
		{
			/// <summary>
			/// CubeMenu fills every member. Each cube menu then attaches its own pop-up and scene
			/// behaviours to these parts.
			/// </summary>
			public GameObject root, popUp, cards, inGame, timeWarp;
			public Canvas canvas;
			public Image background;
			public Button close;
			public Toggle buySell;
			public Text hint;
		}

		static Frame CubeMenu(string scene, string what)
		{
			// The tree is root/Canvas, holding Background and a nested canvas named <scene>PopUp.
			// That canvas holds the cards container named by what, the BuySell toggle (on at
			// start) with its Hint label, and the MenuInGame and MenuTimeWarp groups. Close goes
			// in MenuInGame and StartNewTimeline in MenuTimeWarp. Commands.Find reaches these by
			// these names.
			Frame f = new Frame { root = Kit.Node(scene, active: false) };
			f.canvas = Kit.Canvas(f.root, "Canvas");
			f.background = Kit.Ui("Background", f.canvas.gameObject).Add<Image>();
			f.popUp = Kit.Canvas(f.canvas.gameObject, scene + "PopUp").gameObject;
			f.cards = Kit.Ui(what, f.popUp);
			GameObject toggle = Kit.Ui("BuySell", f.popUp);
			f.buySell = toggle.Add<Toggle>(t => t.isOn = true);
			f.hint = Kit.Label(toggle, "Hint", "Buy / Sell");
			f.inGame = Kit.Ui("MenuInGame", f.popUp);
			f.close = Kit.Button(f.inGame, "Close", "Close");
			f.timeWarp = Kit.Ui("MenuTimeWarp", f.popUp);
			Kit.Button(f.timeWarp, "StartNewTimeline", "Start New Timeline").gameObject.Add<UIButtonStartNewTimeline>();
			return f;
		}

		// "GoldFindRed" -> "Gold Find Red"
		static string Words(string name) { return Regex.Replace(name.Replace('_', ' '), "(?<=[a-z])(?=[A-Z])", " "); }

		// A card per enum value but Unknown and Total, named by the value: cost, description ({0} = effect), level, effect, hint, Buy button.
		static void Cards<E>(GameObject parent, Action<GameObject, E, Text[], GameObject, Button> add) where E : struct, Enum
		{
			foreach (E e in Enum.GetValues<E>())
			{
				string n = e.ToString();
				// Values are skipped by name, so any member called Unknown or Total is left out,
				// whatever its number.
				if (n == "Unknown" || n == "Total") continue;
				GameObject card = Kit.Ui(n, parent), hint = Kit.Ui("Hint", card, false);
				card.Add<Button>();
				card.Add<Animator>();
				Kit.Label(hint, "Text", Words(n));
				// The order of texts is fixed as Cost, Description, Level, Effect. The add
				// callbacks read them as x[0] to x[3] in that order, so reordering here swaps the
				// fields they fill.
				Text[] texts = { Kit.Label(card, "Cost"), Kit.Label(card, "Description", Words(n) + ": {0}"), Kit.Label(card, "Level"), Kit.Label(card, "Effect") };
				add(card, e, texts, hint, Kit.Button(card, "Buy", "Buy"));
			}
		}

		public static void WeaponAugments()
		{
			Frame f = CubeMenu("WeaponAugments", "Augments");
			// Only this menu puts an Animator on the pop-up and adds the Progress bar.
			// UIAugmentsProgress gets the cards container as augmentsRoot.
			f.popUp.Add<Animator>();
			UIPopUpWeaponAugments popUp = f.popUp.Add<UIPopUpWeaponAugments>(p => p.buttonClose = f.close);
			Cards<WeaponAugment.WeaponAugmentType>(f.cards, (go, t, x, h, b) => go.Add<UIWeaponAugment>(u =>
			{
				u.weaponAugmentType = t; u.textUpgradeCost = x[0]; u.textDescription = x[1]; u.textLevel = x[2]; u.textEffect = x[3]; u.hintGO = h; u.mobileBuyButton = b;
			}));
			GameObject progress = Kit.Ui("Progress", f.popUp);
			progress.Add<Scrollbar>();
			progress.Add<UIAugmentsProgress>(p => { p.progressText = Kit.Label(progress, "Text"); p.augmentsRoot = f.cards; });
			f.buySell.gameObject.Add<UIToggleWeaponAugmentsBuySell>(t => t.textHint = f.hint);
			Kit.Button(f.popUp, "SwitchToTimeCubes", "Time Cubes").gameObject.Add<UIButtonSwitchToTimeCubes>();
			// The scene behaviour gets the canvas, the background, the pop-up and both menu
			// groups, so it is added only after CubeMenu and the pop-up exist.
			f.root.Add<WeaponAugmentsScene>(s =>
			{
				s.mainCanvas = f.canvas; s.imageBackground = f.background; s.uiPopUpWeaponAugments = popUp; s.menuInGameGO = f.inGame; s.menuTimeWarpGO = f.timeWarp;
			});
			f.root.SetActive(true);
		}

		public static void Artifacts()
		{
			Frame f = CubeMenu("Artifacts", "Artifacts");
			// Unlike WeaponAugments, this menu has no pop-up Animator and no Progress bar. Instead
			// it adds Respec and a switch back to the weapon cubes.
			UIPopUpArtifacts popUp = f.popUp.Add<UIPopUpArtifacts>(p => p.buttonClose = f.close);
			Cards<Artifact.ArtifactType>(f.cards, (go, t, x, h, b) => go.Add<UIArtifact>(u =>
			{
				u.artifactType = t; u.textUpgradeCost = x[0]; u.textDescription = x[1]; u.textLevel = x[2]; u.textEffect = x[3]; u.hintGO = h; u.mobileBuyButton = b;
			}));
			f.buySell.gameObject.Add<UIToggleArtifactBuySell>(t => t.textHint = f.hint);
			Kit.Button(f.popUp, "Respec", "Respec").gameObject.Add<UIButtonRespec>();
			Kit.Button(f.popUp, "SwitchToWeaponCubes", "Weapon Cubes").gameObject.Add<UIButtonSwitchToWeaponCubes>();
			f.root.Add<ArtifactsScene>(s =>
			{
				s.mainCanvas = f.canvas; s.imageBackground = f.background; s.uiPopUpArtifacts = popUp; s.menuInGameGO = f.inGame; s.menuTimeWarpGO = f.timeWarp;
			});
			f.root.SetActive(true);
		}

		public static void TimelineSummary()
		{
			GameObject root = Kit.Node("TimelineSummary", active: false);
			Canvas canvas = Kit.Canvas(root, "Canvas");
			// This scene has a canvas but no CubeMenu frame. The pop-up is a nested canvas with
			// two label columns, Column1 and Column3.
			GameObject go = Kit.Canvas(canvas.gameObject, "TimelineSummaryPopUp").gameObject, c1 = Kit.Ui("Column1", go), c3 = Kit.Ui("Column3", go);
			UIPopUpTimelineSummary popUp = go.Add<UIPopUpTimelineSummary>(p =>
			{
				// The reward text is a format pattern: {0} stands for the number of Time Cubes.
				p.textTimelineReward = Kit.Label(go, "Reward", "Time Warp now for {0} Time Cubes");
				p.buttonCancel = Kit.Button(go, "Cancel", "Cancel");
				p.buttonTimeWarp = Kit.Button(go, "TimeWarp", "Time Warp");
				p.column1 = c1;
				p.column3 = c3;
				p.textHighestWave = Kit.Label(c1, "HighestWave");
				p.textWavesPerHour = Kit.Label(c1, "WavesPerHour");
				p.textTimeCubesCollected = Kit.Label(c1, "TimeCubesCollected");
				p.textTimeCubesPerHour = Kit.Label(c1, "TimeCubesPerHour");
				p.textWeaponCubesCollected = Kit.Label(c1, "WeaponCubesCollected");
				p.textWeaponCubesPerHour = Kit.Label(c1, "WeaponCubesPerHour");
				p.textGoldPerSecond = Kit.Label(c1, "GoldPerSecond");
				p.textMostMaximumDamage = Kit.Label(c1, "MostMaximumDamage");
				p.textCurrentTimelineTime = Kit.Label(c1, "CurrentTimelineTime");
				p.textFastestRunsCurrent = Kit.Label(c3, "FastestRunsCurrent");
				p.textFastestRunsBest = Kit.Label(c3, "FastestRunsBest");
			});
			// The scene behaviour is added after the pop-up so it can be handed the finished popUp
			// reference.
			root.Add<TimelineSummaryScene>(s => { s.mainCanvas = canvas; s.uiPopUpTimelineSummary = popUp; });
			root.SetActive(true);
		}
	}
}
