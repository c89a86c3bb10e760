/*
 * Keeps five hero levels, one per weapon type by index, and turns them into team damage.
 * GetHeroDPS multiplies a hero's base DPS by achievement, time cube, ability and artifact factors,
 * and GetDPS sums all five. Update records the best team DPS seen. Levels are saved as a JSON
 * array in weapon-type order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The team: one Hero per weapon type. Levels come from the save.
/// </summary>
public class Heroes : MonoBehaviour
{
	public static UnityEvent onHeroesChanged = new UnityEvent();

	public Stats stats;

	static Heroes instance;

	/// <summary>
	/// Index i holds the hero for WeaponType i.
	/// </summary>
	Hero[] heroes = Enumerable.Range(0, 5).Select(i => new Hero((HeroWeapons.WeaponType)i)).ToArray();
	Stats.Stat statMaxTeamDPS;

	void Awake()
	{
		instance = this;
		statMaxTeamDPS = stats.GetStat("Max Team DPS");
	}

	void Start()
	{
		GoldBank.onGoldChanged.AddListener(OnGoldChanged);
	}

	void Update()
	{
		// Checked every frame; the stat only ever rises.
		statMaxTeamDPS.value = System.Math.Max(statMaxTeamDPS.value, GetDPS());
	}

	void OnGoldChanged()
	{
		foreach (Hero h in heroes)
			h.RefreshGoldOverpowered();
	}

	public static double GetDPS()
	{
		double dps = 0;
		for (int i = 0; i < 5; i++)
			dps += GetHeroDPS((HeroWeapons.WeaponType)i);
		return dps;
	}

	// One hero's share of GetDPS.
	internal static double GetHeroDPS(HeroWeapons.WeaponType weaponType)
	{
		double dps = instance == null ? 0 : instance.heroes[(int)weaponType].GetDPS();
		// A zero base skips every multiplier lookup.
		if (dps == 0)
			return 0;
		// Assumes the per-weapon DPS artifact types follow PulsePistolDPS in WeaponType order.
		dps *= GetUnitedFrontMultiplier() * Achievements.GetDPSMultiplier() * NewGamePlus.GetTimeCubeDPSMultiplier() * ActiveAbilities.GetDimensionShiftMultiplier()
			* Artifacts.GetArtifact(Artifact.ArtifactType.TeamDPS).GetModValue() * Artifacts.GetArtifact(Artifact.ArtifactType.PulsePistolDPS + (int)weaponType).GetModValue();
		if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.TeamWork))
			dps *= Artifacts.GetTeamWorkDPSMultiplier();
		return dps;
	}

	public static double GetGoldFindMultiplier()
	{
		return 1;
	}

	public static double GetExtraClickDamage()
	{
		return 0;
	}

	public static double GetCriticalMultiplier()
	{
		return 3;
	}

	public static float GetCriticalChance()
	{
		return 0.05f;
	}

	public static double GetUnitedFrontMultiplier()
	{
		return 1;
	}

	public static void DoTimeWarp()
	{
		foreach (Hero h in instance.heroes)
			h.level = 0;
		onHeroesChanged.Invoke();
	}

	public int GetTotalPurchasedHeroes()
	{
		return heroes.Count(h => h.level > 0);
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject(), levels = new JSONObject(JSONObject.Type.ARRAY);
		json.AddField("levels", levels);
		foreach (Hero h in heroes)
			levels.Add(h.level);
		return json;
	}

	public void FromJson(JSONObject json)
	{
		JSONObject levels = json["levels"];
		// Copies as many levels as both sides have; heroes without a saved entry keep their level.
		for (int i = 0; i < heroes.Length && i < levels.Count; i++)
			heroes[i].level = (int)levels[i].n;
		onHeroesChanged.Invoke();
	}
}
