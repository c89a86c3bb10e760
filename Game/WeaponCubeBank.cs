/*
 * Scene singleton holding the player's spendable weapon cube balance and its earning stats, used
 * through static methods by pickups and augments. Earning raises the balance and the lifetime and
 * timeline totals, while spending and refunds touch only the balance. Loading rebuilds the balance
 * as the lifetime total minus what owned augment levels cost. The stats and augment levels must
 * therefore be loaded before FromJson runs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;

public class WeaponCubeBank : MonoBehaviour
{
	public Stats stats;

	public static UnityEvent onWeaponCubesChanged = null;

	private static WeaponCubeBank instance;

	private Stats.Stat statTotalWeaponCubes;

	private Stats.Stat statTimelineWeaponCubes;

	private Stats.Stat statTimelineMaxWeaponCubes;

	private Stats.Stat statTimelineMaxWeaponCubesPerHour;

	private Stats.Stat statTimelineCurrentWeaponCubesPerHour;

	private Stats.Stat statMaxWeaponCubesPerHour;

	private ObscuredULong totalWeaponCubes = 0uL;

	private RollingCount rollingCount = new RollingCount();

	private void Awake()
	{
		instance = this;
		onWeaponCubesChanged = new UnityEvent();
		statTotalWeaponCubes = stats.GetStat("Total Weapon Cubes");
		statTimelineWeaponCubes = stats.GetStat("Timeline Weapon Cubes");
		statTimelineMaxWeaponCubes = stats.GetStat("Timeline Max Weapon Cubes");
		statTimelineMaxWeaponCubesPerHour = stats.GetStat("Timeline Max Weapon Cubes Per Hour");
		statTimelineCurrentWeaponCubesPerHour = stats.GetStat("Timeline Current Weapon Cubes Per Hour");
		statMaxWeaponCubesPerHour = stats.GetStat("Max Weapon Cubes Per Hour");
	}

	public static bool CanAfford(ulong weaponCubeCost)
	{
		return instance.totalWeaponCubes >= weaponCubeCost;
	}

	public static ulong GetTotalWeaponCubes()
	{
		return instance.totalWeaponCubes;
	}

	public static void AddWeaponCubes(ulong weaponCubeCount)
	{
		instance.totalWeaponCubes += weaponCubeCount;
		instance.statTotalWeaponCubes.value += weaponCubeCount;
		instance.statTimelineWeaponCubes.value += weaponCubeCount;
		// The timeline maximum keeps the peak value of the timeline total.
		if (instance.statTimelineMaxWeaponCubes.value < instance.statTimelineWeaponCubes.value)
		{
			instance.statTimelineMaxWeaponCubes.value = instance.statTimelineWeaponCubes.value;
		}
		onWeaponCubesChanged.Invoke();
	}

	/// <summary>
	/// Only positive amounts count. Each one updates the rolling per-hour rate and raises the
	/// timeline and all-time peak rates when the new rate exceeds them.
	/// </summary>
	public static void StatTrackWeaponCubes(int newWeaponCubes)
	{
		if (newWeaponCubes > 0)
		{
			instance.rollingCount.AddValue(newWeaponCubes);
			instance.statTimelineCurrentWeaponCubesPerHour.value = instance.rollingCount.GetCurrentValuePerHour();
			instance.statTimelineMaxWeaponCubesPerHour.value = System.Math.Max(instance.statTimelineMaxWeaponCubesPerHour.value, instance.statTimelineCurrentWeaponCubesPerHour.value);
			instance.statMaxWeaponCubesPerHour.value = System.Math.Max(instance.statMaxWeaponCubesPerHour.value, instance.statTimelineCurrentWeaponCubesPerHour.value);
		}
	}

	/// <summary>
	/// Clamps at zero: with 10 cubes, removing 15 leaves 0.
	/// </summary>
	public static void RemoveWeaponCubes(ulong weaponCubeCount)
	{
		if (weaponCubeCount >= instance.totalWeaponCubes)
		{
			instance.totalWeaponCubes = 0uL;
		}
		else
		{
			instance.totalWeaponCubes -= weaponCubeCount;
		}
		onWeaponCubesChanged.Invoke();
	}

	/// <summary>
	/// Leaves the stats alone, so a sold level is not counted as new earnings. FromJson relies on
	/// this when it rebuilds the balance from the lifetime total.
	/// </summary>
	public static void RefundWeaponCubes(ulong weaponCubeCount)
	{
		instance.totalWeaponCubes += weaponCubeCount;
		onWeaponCubesChanged.Invoke();
	}

	/// <summary>
	/// Resets only the timeline stats; the balance, lifetime total and all-time peak rate stay as
	/// they are.
	/// </summary>
	public static void DoTimeWarp()
	{
		instance.statTimelineWeaponCubes.value = 0.0;
		instance.statTimelineCurrentWeaponCubesPerHour.value = 0.0;
		instance.statTimelineMaxWeaponCubesPerHour.value = 0.0;
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		json.AddField("totalWeaponCubes", totalWeaponCubes.ToString());
		return json;
	}

	public void FromJson(JSONObject json)
	{
		totalWeaponCubes = (ulong)statTotalWeaponCubes.value;
		// While owned levels cost more than lifetime earnings, each pass removes the single level
		// whose purchase price was highest, scanning from ClickLauncherUnlock upward. On equal
		// prices the earlier type wins. For example, with 100 earned and 150 spent, top levels are
		// removed until the spent total is 100 or less.
		while ((ulong)totalWeaponCubes < WeaponAugments.GetTotalSpentWeaponCubes())
		{
			WeaponAugment costliest = null;
			ulong highestCost = 0;
			for (WeaponAugment.WeaponAugmentType weaponAugmentType = WeaponAugment.WeaponAugmentType.ClickLauncherUnlock; weaponAugmentType < WeaponAugment.WeaponAugmentType.Total; weaponAugmentType++)
			{
				WeaponAugment weaponAugment = WeaponAugments.GetWeaponAugment(weaponAugmentType);
				if (weaponAugment.GetLevel() == 0)
				{
					continue;
				}
				ulong upgradeCost = weaponAugment.GetUpgradeCost(weaponAugment.GetLevel() - 1);
				if (costliest == null)
				{
					costliest = weaponAugment;
					highestCost = upgradeCost;
				}
				else if (upgradeCost > highestCost)
				{
					costliest = weaponAugment;
					highestCost = upgradeCost;
				}
			}
			// No augment is above level 0, so nothing more can be removed.
			if (costliest == null)
			{
				break;
			}
			costliest.RemoveUpgrade();
		}
		// The balance is what remains after subtracting the spent total, and never goes below 0.
		if ((ulong)totalWeaponCubes < WeaponAugments.GetTotalSpentWeaponCubes())
		{
			totalWeaponCubes = 0uL;
		}
		else
		{
			totalWeaponCubes -= WeaponAugments.GetTotalSpentWeaponCubes();
		}
	}
}
