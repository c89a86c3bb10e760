using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One per scene: holds the web service (webService, or the one on its own GameObject) and relays
/// its events on static ones. The local save lives in PlayerPrefs and works without an instance.
/// Its Awake must run before SaveLoad's, which sends the vital stats on load.
/// </summary>
public class ProfileManager : MonoBehaviour
{
	public static UnityEvent onProfileLoaded = new UnityEvent();
	public static UnityEvent onAvatarLoaded = new UnityEvent();
	public static UnityEvent onCloudSaveComplete = new UnityEvent();
	public static UnityEvent onCloudSaveFailed = new UnityEvent();

	public BaseWebService webService;

	const string SAVE_KEY = "SaveGame";
	static readonly string[] vitalStats = { "Max Arena", "Total Time Warps", "Total Time Cubes", "Max Team DPS" };
	static ProfileManager instance;
	static string appliedCloudSave;

	void Awake()
	{
		instance = this;
		if (webService == null)
			webService = GetComponent<BaseWebService>();
		Achievements.onAchievementUnlocked.AddListener(OnAchievementUnlocked);
	}

	/// <summary>
	/// The service's Awake creates its cloud events, so they are wired here, then it logs in.
	/// </summary>
	void Start()
	{
		webService.onProfileLoaded.AddListener(onProfileLoaded.Invoke);
		webService.onAvatarLoaded.AddListener(onAvatarLoaded.Invoke);
		webService.onSaveToCloudComplete.AddListener(onCloudSaveComplete.Invoke);
		webService.onSaveToCloudFailed.AddListener(onCloudSaveFailed.Invoke);
		webService.onLoadFromCloud.AddListener(OnLoadFromCloud);
		webService.Initialize();
	}

	void OnDestroy()
	{
		Achievements.onAchievementUnlocked.RemoveListener(OnAchievementUnlocked);
	}

	void OnAchievementUnlocked(Achievements.Achievement achievement)
	{
		if (webService.IsConnected())
			webService.UnlockAchievement(achievement);
	}

	/// <summary>
	/// A cloud copy newer than the local save, or any when there is none, replaces it; a running
	/// game reloads the arena from it. The same copy is never applied twice, so a reload cannot loop.
	/// </summary>
	void OnLoadFromCloud(Version version, string saveStr)
	{
		Version local;
		if ((LoadGame() != string.Empty && Version.TryParse(PlayerPrefs.GetString("SaveVersion", string.Empty), out local) && version <= local) || saveStr == appliedCloudSave)
			return;
		appliedCloudSave = saveStr;
		StoreLocal(version, saveStr);
		if (SaveLoad.GetInstance() != null)
			Application.LoadLevel("Arena");
	}

	static bool IsConnected()
	{
		return instance != null && instance.webService.IsConnected();
	}

	static void StoreLocal(Version version, string saveStr)
	{
		PlayerPrefs.SetString(SAVE_KEY, saveStr);
		PlayerPrefs.SetString("SaveVersion", version.ToString());
		PlayerPrefs.Save();
	}

	public static string LoadGame()
	{
		return PlayerPrefs.GetString(SAVE_KEY, string.Empty);
	}

	public static void SaveGame(Version version, string saveStr, bool forceCloudSave)
	{
		StoreLocal(version, saveStr);
		if (IsConnected())
			instance.webService.SaveToCloud(version, saveStr, forceCloudSave);
	}

	public static void SendVitalStats()
	{
		if (!IsConnected())
			return;
		Stats stats = SaveLoad.GetInstance().stats;
		foreach (string key in vitalStats)
			instance.webService.SubmitStat(key, (long)Math.Min(stats.GetStat(key).value, long.MaxValue));
	}

	public static void RetryLogin()
	{
		if (instance != null)
			instance.webService.Initialize();
	}

	public static string GetProfileName()
	{
		return instance != null ? instance.webService.GetProfileName() : string.Empty;
	}

	public static Texture2D GetAvatar()
	{
		return instance != null ? instance.webService.GetAvatar() : null;
	}
}
