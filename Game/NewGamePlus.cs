/*
 * Holds the time cube economy: totalTimeCubes is the spendable balance and nextTimeCubesReward the
 * pending amount banked at the next time warp. Rewards feed the pending total and the per-timeline
 * stats. DoTimeWarp moves the pending amount into the balance and the lifetime stat, resets the
 * other systems, saves and loads the TimeWarp scene; Respec does much the same but returns to
 * Arena. On load, the balance is rebuilt from the lifetime stat minus what artifacts have spent
 * rather than read from the save.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewGamePlus : MonoBehaviour {
	public SaveLoad saveLoad;
	public Stats stats;
	
	Stats.Stat statTotalTimeCubes;
	Stats.Stat statTimelineTimeCubes;
	Stats.Stat statTimelineMaxTimeCubes;
	Stats.Stat statTimelineMaxTimeCubesPerHour;
	Stats.Stat statTimelineCurrentTimeCubesPerHour;
	Stats.Stat statMaxTimeCubesPerHour;
	
	static NewGamePlus instance;

	public class NewGamePlusEvent : UnityEvent {}
	/// <summary>
	/// Static so listeners can subscribe without a reference; Awake replaces it, so any listener
	/// added before Awake is lost.
	/// </summary>
	public static NewGamePlusEvent onTimeCubesChanged =
		null;
	
	ObscuredULong totalTimeCubes = 0;
	ObscuredULong nextTimeCubesReward = 0;
	
	public NewGamePlusEvent onTimeCubesRewardChanged =
		new NewGamePlusEvent();
	
	RollingCount rollingCount = new RollingCount();

	void Awake () {
		instance = this;
		onTimeCubesChanged = new NewGamePlusEvent();
		
		statTotalTimeCubes = stats.GetStat("Total Time Cubes");
		statTimelineTimeCubes = stats.GetStat("Timeline Time Cubes");
		statTimelineMaxTimeCubes = stats.GetStat("Timeline Max Time Cubes");
		statTimelineMaxTimeCubesPerHour = stats.GetStat("Timeline Max Time Cubes Per Hour");
		statTimelineCurrentTimeCubesPerHour = stats.GetStat("Timeline Current Time Cubes Per Hour");
		statMaxTimeCubesPerHour = stats.GetStat("Max Time Cubes Per Hour");
	}
	
	public static ulong GetTimeCubesReward() {
		return instance.nextTimeCubesReward;
	}
	
	public static ulong GetTotalTimeCubes() {
		return instance.totalTimeCubes;
	}
	
	public static double GetTimeCubeDPSMultiplier() {
		if (instance == null) {
			return 1;
		}
		// Each lifetime time cube adds 10% damage, so 25 cubes give a multiplier of 3.5; with no
		// instance the multiplier stays 1.
		return 1 + (instance.statTotalTimeCubes.value * 0.1);
	}
	
	public static void AddTimeCubesReward(ulong timeCubeCount) {
		instance.nextTimeCubesReward += timeCubeCount;
		instance.statTimelineTimeCubes.value = instance.nextTimeCubesReward;
		// Tracks the highest pending amount reached in this timeline.
		if (instance.statTimelineMaxTimeCubes.value < instance.statTimelineTimeCubes.value) {
			instance.statTimelineMaxTimeCubes.value = instance.statTimelineTimeCubes.value;
		}
		instance.onTimeCubesRewardChanged.Invoke();
	}
	
	public static void StatTrackTimeCubes(int newTimeCubes) {
		if (newTimeCubes <= 0) {
			return;
		}
		instance.rollingCount.AddValue(newTimeCubes);
		// The per-hour rate comes from the rolling count, and the timeline and all-time peaks each
		// keep the larger of their old value and the current rate.
		instance.statTimelineCurrentTimeCubesPerHour.value = instance.rollingCount.GetCurrentValuePerHour();
		instance.statTimelineMaxTimeCubesPerHour.value = Math.Max(instance.statTimelineMaxTimeCubesPerHour.value, instance.statTimelineCurrentTimeCubesPerHour.value);
		instance.statMaxTimeCubesPerHour.value = Math.Max(instance.statMaxTimeCubesPerHour.value, instance.statTimelineCurrentTimeCubesPerHour.value);
	}
	
	public static void RemoveTimeCubes(ulong timeCubeCount) {
		// Clamps at zero instead of letting the unsigned balance wrap around.
		if (timeCubeCount >= instance.totalTimeCubes) {
			instance.totalTimeCubes = 0;
		} else {
			instance.totalTimeCubes -= timeCubeCount;
		}
		onTimeCubesChanged.Invoke();
	}
	
	public static void RefundTimeCubes(ulong timeCubeCount) {
		instance.totalTimeCubes += timeCubeCount;
		onTimeCubesChanged.Invoke();
	}
	
	public static void DoTimeWarp() {
		instance._DoTimeWarp();
	}
	
	void _DoTimeWarp() {
		totalTimeCubes += nextTimeCubesReward;
		// Pending cubes go into both the spendable balance and the lifetime stat that drives the
		// damage multiplier.
		statTotalTimeCubes.value += (ulong)nextTimeCubesReward;
		stats.GetStat("Total Time Warps").value++;
		
		nextTimeCubesReward = 0;
		statTimelineTimeCubes.value = 0;
		statTimelineCurrentTimeCubesPerHour.value = 0;
		statTimelineMaxTimeCubesPerHour.value = 0;
		
		Heroes.DoTimeWarp();
		Arena.DoTimeWarp();
		Skills.DoTimeWarp();
		ActiveAbilities.DoTimeWarp();
		GoldBank.DoTimeWarp();
		WeaponCubeBank.DoTimeWarp();
		TimelineTime.DoTimeWarp();
		
		// Saving after all the resets stores the new timeline's state before the scene changes.
		saveLoad.Save();
		Application.LoadLevel("TimeWarp");
	}
	
	public static void StartNewTimeline() {
		Arena.DoTimeWarp();
		GoldBank.DoTimeWarp();
	}
	
	public static bool CanAfford(ulong timeCubeCost) {
		return instance.totalTimeCubes >= timeCubeCost;
	}
	
	public static void Respec() {
		instance.DoRespec();
	}
	
	void DoRespec() {
		statTotalTimeCubes.value += (ulong)nextTimeCubesReward;
		// The balance is set to the whole lifetime total here, and FromJson is what subtracts
		// artifact spending; unlike a time warp, the timeline stats are not reset.
		totalTimeCubes = (ulong)statTotalTimeCubes.value;
		stats.GetStat("Total Redos").value++;
		
		nextTimeCubesReward = 0;
		
		Heroes.DoTimeWarp();
		Arena.DoTimeWarp();
		Skills.DoTimeWarp();
		ActiveAbilities.DoTimeWarp();
		GoldBank.DoTimeWarp();
		WeaponCubeBank.DoTimeWarp();
		TimelineTime.DoTimeWarp();
		
		saveLoad.Save();
		Application.LoadLevel("Arena");
	}
	
	public JSONObject ToJson() {
		JSONObject statsJson = new JSONObject();
		// Both values are written as strings, but FromJson reads only nextTimeCubesReward back.
		statsJson.AddField("totalTimeCubes", totalTimeCubes.ToString());
		statsJson.AddField("nextTimeCubesReward", nextTimeCubesReward.ToString());
		return statsJson;
	}
	
	public void FromJson(JSONObject json) {
		// Reads the lifetime stat and the current artifact levels, so the result depends on both
		// being loaded first.
		totalTimeCubes = (ulong)statTotalTimeCubes.value;
		bool tooManyArtifacts = totalTimeCubes < Artifacts.GetTotalSpentTimeCubes();
		// While artifacts cost more than the lifetime total, removes one level from the artifact
		// whose last level cost the most. For example, lifetime 100 and spent 120 with a 30-cube
		// top level leaves 90 spent and a balance of 10.
		while (tooManyArtifacts) {
			Artifact priciestArtifact = null;
			ulong priciestArtifactPrice = 0;
			for (Artifact.ArtifactType artifactType = Artifact.ArtifactType.GoldFind; (int)artifactType < (int)Artifact.ArtifactType.Total; artifactType++) {
				Artifact artifact = Artifacts.GetArtifact(artifactType);
				if (artifact.GetLevel() == 0) {
					continue;
				}
				ulong artifactLastLevelPrice = artifact.GetNewUpgradeCost(artifact.GetLevel() - 1);
				if (priciestArtifact == null) {
					priciestArtifact = artifact;
					priciestArtifactPrice = artifactLastLevelPrice;
				} else {
					if (artifactLastLevelPrice > priciestArtifactPrice) {
						priciestArtifact = artifact;
						priciestArtifactPrice = artifactLastLevelPrice;
					}
				}
			}
			// No artifact has any level left, so nothing more can be removed.
			if (priciestArtifact == null) {
				break;
			}
			priciestArtifact.RemoveUpgrade();
			tooManyArtifacts = totalTimeCubes < Artifacts.GetTotalSpentTimeCubes();
		}
		tooManyArtifacts = totalTimeCubes < Artifacts.GetTotalSpentTimeCubes();
		// If spending still exceeds the total, the balance becomes zero instead of wrapping
		// around.
		if (tooManyArtifacts) {
			totalTimeCubes = 0;
		} else {
			totalTimeCubes = totalTimeCubes - Artifacts.GetTotalSpentTimeCubes();
		}
		
		ulong nextTimeCubesRewardParsed;
		// A missing or unparsable value leaves the pending reward unchanged.
		if (json.HasField("nextTimeCubesReward") && ulong.TryParse(json["nextTimeCubesReward"].str, out nextTimeCubesRewardParsed)) {
			nextTimeCubesReward = nextTimeCubesRewardParsed;
		}
	}
}
