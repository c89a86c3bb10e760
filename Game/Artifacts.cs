/*
 * Keeps one Artifact per artifact type in a single static instance and turns their effect values
 * into gameplay modifiers through static getters. Awake builds and starts every artifact, then
 * relays each artifact's own change event to the shared onArtifactChanged. Most getters go through
 * ModValue and so fall back to neutral values without an instance, while GetArtifact,
 * GetTotalSpentTimeCubes, Respec and the buy-mode calls read the instance directly and need Awake
 * to have run. ToJson writes the artifacts as a list, and FromJson matches the entries back to
 * artifacts by their saved type.
 */
using UnityEngine;
using UnityEngine.Events;

public class Artifacts : MonoBehaviour
{
	public class ArtifactsEvent : UnityEvent
	{
	}

	// Created once; listeners subscribe in their Awake, whatever the scene order.
	public static ArtifactsEvent onArtifactChanged = new ArtifactsEvent();

	/// <summary>
	/// Raised by every SetBuyMode call, even when the mode is set to the value it already has.
	/// </summary>
	public static ArtifactsEvent onBuyModeChanged = new ArtifactsEvent();

	private Artifact[] artifacts;

	private bool isBuyMode = true;

	/// <summary>
	/// Set in Awake, so the most recently woken Artifacts component is the one all static calls
	/// use.
	/// </summary>
	private static Artifacts instance = null;

	/// <summary>
	/// All artifacts are constructed before any Start runs, because Start looks up other artifacts;
	/// SaveLoad.Awake loads into them right after.
	/// </summary>
	private void Awake()
	{
		instance = this;
		// Sized by the enum's Total member, so slot i holds ArtifactType i; GetArtifact, ModValue
		// and FromJson index by that rule.
		artifacts = new Artifact[(int)Artifact.ArtifactType.Total];
		for (int i = 0; i < artifacts.Length; i++)
		{
			artifacts[i] = new Artifact((Artifact.ArtifactType)i);
		}
		for (int j = 0; j < artifacts.Length; j++)
		{
			artifacts[j].Start();
		}
		for (int k = 0; k < artifacts.Length; k++)
		{
			// After this, any single artifact's change raises the shared static event.
			artifacts[k].onArtifactChanged.AddListener(onArtifactChanged.Invoke);
		}
	}

	public static Artifact GetArtifact(Artifact.ArtifactType artifactType)
	{
		return instance.artifacts[(int)artifactType];
	}

	/// <summary>
	/// Effect value of one type; without a live instance (before Awake, or from an unloaded scene)
	/// the neutral value.
	/// </summary>
	private static double ModValue(Artifact.ArtifactType artifactType, double neutral)
	{
		if (instance == null)
		{
			return neutral;
		}
		return instance.artifacts[(int)artifactType].GetModValue();
	}

	private static double ModValue(Artifact.ArtifactType artifactType)
	{
		return ModValue(artifactType, 0.0);
	}

	/// <summary>
	/// What every owned level cost to buy, the price BuyUpgrade charged for it.
	/// </summary>
	public static ulong GetTotalSpentTimeCubes()
	{
		ulong totalSpent = 0;
		foreach (Artifact artifact in instance.artifacts)
		{
			// A level-3 artifact adds the costs for levels 0, 1 and 2.
			for (uint l = 0u; l < artifact.GetLevel(); l++)
			{
				totalSpent += artifact.GetNewUpgradeCost(l);
			}
		}
		return totalSpent;
	}

	public static void Respec()
	{
		foreach (Artifact artifact in instance.artifacts)
		{
			artifact.Respec();
		}
		// Raised once, after every artifact has been reset, rather than once per artifact.
		onArtifactChanged.Invoke();
		NewGamePlus.Respec();
	}

	public static void SetBuyMode(bool newIsBuyMode)
	{
		instance.isBuyMode = newIsBuyMode;
		onBuyModeChanged.Invoke();
	}

	public static bool IsBuyMode()
	{
		return instance.isBuyMode;
	}

	public static int GetRapidFireBulletsPerSecond()
	{
		// The cast truncates, so a rate of 2.9 gives 2.
		return (int)ModValue(Artifact.ArtifactType.RapidFire);
	}

	public static float GetRapidFireDelay()
	{
		// Inverts the rate: 4 bullets per second gives a 0.25 s delay, and with no instance the
		// neutral 1.0 gives 1 s.
		return (float)(1.0 / ModValue(Artifact.ArtifactType.RapidFire, 1.0));
	}

	public static int GetAbilityDurationAddSeconds()
	{
		return (int)(ModValue(Artifact.ArtifactType.AbilityDuration_1) + ModValue(Artifact.ArtifactType.AbilityDuration_2));
	}

	public static float GetAbilityRechargeMod()
	{
		// The two cooldown percentages are added together: 10 and 15 give (100 - 25) / 100 = 0.75.
		return (float)((100.0 - ModValue(Artifact.ArtifactType.AbilityCooldown_1) - ModValue(Artifact.ArtifactType.AbilityCooldown_2)) / 100.0);
	}

	public static double GetTeamWorkDPSMultiplier()
	{
		return ModValue(Artifact.ArtifactType.TeamWork, 1.0);
	}

	public static float GetAdditionalAugmentedAim()
	{
		return (float)ModValue(Artifact.ArtifactType.AugmentedAim, 1.0);
	}

	public static double GetAdditionalOverchargedMultiplier()
	{
		return ModValue(Artifact.ArtifactType.Overcharge);
	}

	public static double GetGoldRushMultiplier()
	{
		return ModValue(Artifact.ArtifactType.GoldRush, 1.0);
	}

	public static double GetDimensionShiftMultiplier()
	{
		// Turns a percentage into a multiplier: 20 gives 1.2, and without an instance 0 gives 1.0.
		return 1.0 + ModValue(Artifact.ArtifactType.DimensionShift) / 100.0;
	}

	public static double GetExplosiveShotsMultiplier()
	{
		return ModValue(Artifact.ArtifactType.ExplosiveShot, 1.0);
	}

	public static double GetAdditionalCriticalMultiplier()
	{
		return ModValue(Artifact.ArtifactType.CriticalStrikeMultiplier);
	}

	public static float GetAdditionalCriticalChance()
	{
		// Turns a percentage into a fraction: 5 gives 0.05.
		return (float)(ModValue(Artifact.ArtifactType.CriticalStrikeChance) / 100.0);
	}

	public static double GetClickDamageMultiplier()
	{
		return ModValue(Artifact.ArtifactType.ClickDamage, 1.0);
	}

	public static double GetGoldFindMultiplier()
	{
		// A GoldFind of 50 gives (100 + 50) / 100 = 1.5.
		return (100.0 + ModValue(Artifact.ArtifactType.GoldFind)) / 100.0;
	}

	public static double GetStartingGold()
	{
		return ModValue(Artifact.ArtifactType.StartingGold);
	}

	public static double GetRainbowBallGoldMinutes()
	{
		return ModValue(Artifact.ArtifactType.RainbowBallGoldMinutes);
	}

	/// <summary>
	/// Ten minutes, shortened by the RainbowBallChance percentage (50% at its maximum level).
	/// </summary>
	public static float GetTimeUntilNextRainbowBall()
	{
		// For example, a chance of 30 gives 600 * 70 / 100 = 420 s.
		return (float)(600.0 * (100.0 - ModValue(Artifact.ArtifactType.RainbowBallChance)) / 100.0);
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		JSONObject artifactList = new JSONObject(JSONObject.Type.ARRAY);
		json.AddField("Artifacts", artifactList);
		for (int i = 0; i < artifacts.Length; i++)
		{
			artifactList.Add(artifacts[i].ToJson());
		}
		return json;
	}

	public void FromJson(JSONObject json)
	{
		if (json.HasField("Artifacts"))
		{
			JSONObject artifactList = json["Artifacts"];
			// Each entry goes to the artifact of its own saved type; unknown types are ignored.
			for (int i = 0; i < artifactList.Count; i++)
			{
				// The type is stored as a JSON number, and the cast truncates it to an int index.
				int type = (int)artifactList[i]["artifactType"].n;
				if (type >= 0 && type < artifacts.Length)
				{
					artifacts[type].FromJson(artifactList[i]);
				}
			}
		}
	}
}
