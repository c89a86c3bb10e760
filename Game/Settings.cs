/*
 * Stores user settings as integers in PlayerPrefs, looked up by an enum index into parallel key
 * and default arrays. Each change is broadcast through static UnityEvents.
 */
using UnityEngine;
using UnityEngine.Events;

public class Settings : MonoBehaviour {
	public class SettingsToggleEvent : UnityEvent<Setting_Toggle, bool> {} //only 1 toggle argument (t/f) is ever sent with a UI callback
	public class SettingsMultiToggleEvent : UnityEvent<Setting_Toggle, int> {}
	/// <summary>
	/// Null until a Settings component's Awake runs. The setters invoke these events, so that Awake
	/// must happen first.
	/// </summary>
	public static SettingsToggleEvent onToggleChanged = null;
	public static SettingsMultiToggleEvent onMultiToggleChanged = null;

	private static readonly string ACTIVATE_ALL_KEY = "ActivateAll";
	private static bool isActivateAllEnabled = false;
	private static readonly string RAINBOW_BALL_ADS_KEY = "RainbowBallAds";
	private static bool rainbowBallAdsEnabled = true;
	/// <summary>
	/// Both arrays are indexed by the Setting_Toggle ordinal, so their entries must stay in enum
	/// order, with one key and one default each.
	/// </summary>
	private static string[] SETTING_KEYS = new string[] {RAINBOW_BALL_ADS_KEY, "NumberDisplayType", "CustomCrosshair", "PostProcessing", "ReduceParticles", "ScreenShake", "LeftHandedWeapon", "NumberNotation", "LimitFramerate", "NightMode"};
	private static int[] SETTING_DEFAULTS = new int[] {1, 0, 1, 0, 0, 1, 1, 0, 1, 0};

	public enum Setting_Toggle {
		RainbowAdsEnabled,
		ScientificNotation,
		CustomCrosshair,
		PostProcessing,
		ReduceParticles,
		ScreenShake,
		LeftHandedWeapon,
		NumberNotation,
		LimitFramerate,
		NightMode
	}

	private void Awake () {
		onToggleChanged = new SettingsToggleEvent();
		onMultiToggleChanged = new SettingsMultiToggleEvent();
	}

	public static bool GetToggleValue (Setting_Toggle setting) {
		// True only when the stored value is exactly 1; a multi-value setting holding 2 reads as
		// false.
		return PlayerPrefs.GetInt(SETTING_KEYS[(int) setting], SETTING_DEFAULTS[(int) setting]) == 1;
	}
	public static void SetToggleValue (Setting_Toggle setting, bool isEnabled) {
		PlayerPrefs.SetInt(SETTING_KEYS[(int) setting], isEnabled ? 1:0);
		onToggleChanged.Invoke(setting, isEnabled);
	}
	public static int GetToggleMultiValue (Setting_Toggle setting) {
		return PlayerPrefs.GetInt(SETTING_KEYS[(int)setting], SETTING_DEFAULTS[(int)setting]);
	}
	/// <summary>
	/// Integer overload for multi-state settings; it fires onMultiToggleChanged instead of
	/// onToggleChanged.
	/// </summary>
	public static void SetToggleValue (Setting_Toggle setting, int value) {
		PlayerPrefs.SetInt(SETTING_KEYS[(int) setting], value);
		onMultiToggleChanged.Invoke(setting, value);
	}
}
