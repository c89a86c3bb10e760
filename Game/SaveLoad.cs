/*
 * Saves the whole game as one encrypted JSON document, with each section produced by a component's
 * ToJson and restored by its FromJson. Awake loads on startup, pausing the app saves, and resuming
 * loads again. Load also turns the time since the last save into offline rewards: capped idle
 * seconds become estimated damage, gold and kill counts, which are kept in statics. Import, Save
 * and ResetAllProgress write through ProfileManager, tagged with a Version built from time warps
 * and the current wave.
 */
using System;
using UnityEngine;

public class SaveLoad : MonoBehaviour {
	/// <summary>
	/// Ticks of the save file's creation time. Awake seeds it with the current time, and Load
	/// replaces it with the stored value.
	/// </summary>
	public static long uniqueId = 0;
	public Arena arena;
	public Heroes heroes;
	public GoldBank goldBank;
	public Skills skills;
	public ActiveAbilities activeAbilities;
	public Stats stats;
	public NewGamePlus newGamePlus;
	public TimelineTime timelineTime;
	public Artifacts artifacts;
	public WeaponCubeBank weaponCubeBank;
	public WeaponAugments weaponAugments;
	private DateTime saveFileCreationDate;

	public Animator leftPanelsAnimator;

	private static SaveLoad instance;
	private static double idleGoldEarned;
	private static double offlineSeconds;

	public static SaveLoad GetInstance() {
		return instance;
	}

	public static double GetIdleGoldEarned() {
		return idleGoldEarned;
	}

	public static double GetOfflineSeconds() {
		return offlineSeconds;
	}

	private void Awake () {
		instance = this;
		// Used for a fresh save; Load replaces it when the stored file has a creation date.
		saveFileCreationDate = System.DateTime.Now;
		uniqueId = saveFileCreationDate.Ticks;
		Load();
	}

	private void OnApplicationPause (bool pauseStatus) {
		if (!pauseStatus) { //resumed
			Load();
		} else {
			Save();
		}
	}

	public string GetSaveFileStr() {
		return ProfileManager.LoadGame();
	}

	private bool IsValidSaveStr(string saveFileStr) {
		bool isValid = false;
		
		try {
			// Any decrypt or parse failure is logged and treated as invalid, and a save with no
			// Arena section is rejected as well.
			saveFileStr = Decrypt(saveFileStr);
			JSONObject jsonObj = new JSONObject(saveFileStr);
			if (jsonObj.HasField("Arena")) {
				isValid = true;
			}
		} catch (Exception e) {
			Debug.Log(e.ToString());
			isValid = false;
		}

		return isValid;
	}

	public bool Import (string saveFileStr) {
		if (IsValidSaveStr(saveFileStr)) {
			// Stored with the cloud-save flag set before the Arena scene is loaded.
			ProfileManager.SaveGame(GetVersion(), saveFileStr, true);
			Application.LoadLevel("Arena");
			return true;
		} else {
			return false;
		}
	}

	private Version GetVersion () {
		int timeWarps = (int) stats.GetStat("Total Time Warps").value;
		int curArenaIndex = Arena.GetCurArenaIndex();
		return new Version(timeWarps, curArenaIndex);
	}

	public void Load () {
		string saveFileStr = ProfileManager.LoadGame();
		// An empty string means there is no save, so the in-memory state is left as it is.
		if (saveFileStr == string.Empty) {
			return;
		}
				
		try {
			saveFileStr = Decrypt(saveFileStr);
		} catch (Exception e) {
			Debug.Log(e.ToString());
			return;
		}
		
		// Only decryption is guarded. Each section below is applied only if present, so missing
		// sections keep their current values.
		JSONObject saveFile = new JSONObject(saveFileStr);
		
		if (saveFile.HasField("saveFileCreationDate")) {
			saveFileCreationDate = new DateTime(long.Parse(saveFile["saveFileCreationDate"].str));
			uniqueId = saveFileCreationDate.Ticks;
		}
		
		if (saveFile.HasField("Artifacts")) {
			artifacts.FromJson(saveFile["Artifacts"]);
		}
		
		if (saveFile.HasField("Arena")) {
			arena.FromJson(saveFile["Arena"]);
		}
		
		if (saveFile.HasField("Heroes")) {
			heroes.FromJson(saveFile["Heroes"]);
		}

		if (saveFile.HasField("GoldBank")) {
			goldBank.FromJson(saveFile["GoldBank"]);
		}
		
		if (saveFile.HasField("Skills")) {
			skills.FromJson(saveFile["Skills"]);
		}
		
		if (saveFile.HasField("ActiveAbilities")) {
			activeAbilities.FromJson(saveFile["ActiveAbilities"]);
		}
		
		if (saveFile.HasField("Stats")) {
			stats.FromJson(saveFile["Stats"]);
		}
		
		if (saveFile.HasField("NewGamePlus")) {
			newGamePlus.FromJson(saveFile["NewGamePlus"]);
		}

		if (saveFile.HasField("TimelineTime")) {
			timelineTime.FromJson(saveFile["TimelineTime"]);
		} else {
			// TimelineTime always gets FromJson, with an empty object when the save has no such
			// section.
			timelineTime.FromJson(new JSONObject());
		}
		
		if (saveFile.HasField("WeaponAugments")) {
			weaponAugments.FromJson(saveFile["WeaponAugments"]);
		}
		
		if (saveFile.HasField("WeaponCubeBank")) {
			weaponCubeBank.FromJson(saveFile["WeaponCubeBank"]);
		}

		if (saveFile.HasField("SaveTicks")) {
			long oldTicks = long.Parse(saveFile["SaveTicks"].str);
			TimeSpan offlineTime = new TimeSpan(DateTime.Now.Ticks - oldTicks);
			double offlineSeconds = offlineTime.TotalSeconds;
			// Offline time is capped at two days (172,800 s). A clock set back gives a negative
			// value, which skips the rewards below.
			if (offlineTime.TotalDays > 2) {
				offlineSeconds = 172800;
			}
			SaveLoad.offlineSeconds = offlineSeconds;

			if (offlineSeconds > 0) {
				// Example: a DPS of 100 over the 172,800 s cap gives 100 * 172,800 * 0.5 =
				// 8,640,000 damage.
				double totalDamageInflicted = Heroes.GetDPS() * offlineSeconds * 0.5f; //ignore crits + active skills
				idleGoldEarned = goldBank.GetOfflineGoldPerSec() * offlineSeconds; //get average gold rate while idle during old gold find sessions
				if (idleGoldEarned == 0) { //didn't run as many gold find plays recently OR is brand new
					// One gold per 15 damage, scaled by hero and artifact gold find.
					idleGoldEarned = totalDamageInflicted / 15; //gold is active damage
					idleGoldEarned *= Heroes.GetGoldFindMultiplier();
					idleGoldEarned *= Artifacts.GetGoldFindMultiplier();
				}

				double arenaHP = Arena.GetArenaHP(Arena.GetCurArenaIndex());
				if (totalDamageInflicted > 0 && arenaHP > 0) {
					long totalWavesKilled = (long) (totalDamageInflicted / arenaHP);
					// At most one wave per 4 offline seconds. For example, 8,640,000 damage
					// against 50,000 HP is 172 waves, under the 43,200 cap, so red kills rise by
					// 1,720 and white kills by 1,032.
					totalWavesKilled = Math.Min(totalWavesKilled, (long) (offlineSeconds * 0.25)); //limit kills based on how long you've been offline
					if (arenaHP < 1000) { //most are red
						stats.GetStat("Total Red Kills").value += totalWavesKilled * 2;
						stats.GetStat("Total White Kills").value += totalWavesKilled * 1;
					} else if (arenaHP < 10000) {
						stats.GetStat("Total Red Kills").value += totalWavesKilled * 6;
						stats.GetStat("Total White Kills").value += totalWavesKilled * 3;
					} else if (arenaHP < 100000) {
						stats.GetStat("Total Red Kills").value += totalWavesKilled * 10;
						stats.GetStat("Total White Kills").value += totalWavesKilled * 6;
					} else { //mostly white
						stats.GetStat("Total Red Kills").value += totalWavesKilled * 22;
						stats.GetStat("Total White Kills").value += totalWavesKilled * 18;
						stats.GetStat("Total Gold Kills").value += totalWavesKilled * 4;
					}
					// Total Kills is recomputed from the four colour counts rather than
					// incremented.
					stats.GetStat("Total Kills").value = stats.GetStat("Total Red Kills").value + stats.GetStat("Total White Kills").value + stats.GetStat("Total Gold Kills").value + stats.GetStat("Total Rainbow Kills").value;
				}

				// Without the panel animator the estimate is still stored, but no gold is added.
				if (leftPanelsAnimator != null && idleGoldEarned > 0) {
					GoldBank.AddGold(idleGoldEarned, Gold.GoldSource.OfflineEarnings);
					leftPanelsAnimator.SetTrigger("IdleSummary");
				}
			}
		}

		// Records in PlayerPrefs the version of the state just loaded.
		PlayerPrefs.SetString("SaveVersion", GetVersion().ToString());

		ProfileManager.SendVitalStats();
	}
	
	public void Save () {
		Save(false);
	}
	
	public void Save (bool forceCloudSave) {
		JSONObject saveFile = new JSONObject();
		
		saveFile.AddField("saveFileCreationDate", saveFileCreationDate.Ticks.ToString());
		saveFile.AddField("Artifacts", artifacts.ToJson());
		saveFile.AddField("Arena", arena.ToJson());
		saveFile.AddField("Heroes", heroes.ToJson());
		saveFile.AddField("GoldBank", goldBank.ToJson());
		saveFile.AddField("Skills", skills.ToJson());
		saveFile.AddField("ActiveAbilities", activeAbilities.ToJson());
		saveFile.AddField("Stats", stats.ToJson());
		saveFile.AddField("NewGamePlus", newGamePlus.ToJson());
		saveFile.AddField("TimelineTime", timelineTime.ToJson());
		saveFile.AddField("WeaponCubeBank", weaponCubeBank.ToJson());
		saveFile.AddField("WeaponAugments", weaponAugments.ToJson());
		saveFile.AddField("SaveTicks", DateTime.Now.Ticks.ToString()); //do this last - important!!
		
		string saveFileStr = saveFile.ToString();
		saveFileStr = Encrypt(saveFileStr);
		ProfileManager.SaveGame(GetVersion(), saveFileStr, forceCloudSave);
	}

	public void ResetAllProgress () {
		// Writes a save holding only the creation date and a fresh SaveTicks, tagged version 0,0.
		// Later loads find no component sections, and offline time counts from the reset.
		JSONObject saveFile = new JSONObject();
		
		saveFile.AddField("saveFileCreationDate", saveFileCreationDate.Ticks.ToString());
		saveFile.AddField("SaveTicks", DateTime.Now.Ticks.ToString());

		string saveFileStr = saveFile.ToString();
		saveFileStr = Encrypt(saveFileStr);
		ProfileManager.SaveGame(new Version(0,0), saveFileStr, true);
	}

	private string Encrypt (string str) {
		return Encryption.EncryptString(str);
	}

	private string Decrypt (string str) {
		return Encryption.DecryptString(str);
	}
}
