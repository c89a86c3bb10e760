/*
 * Models one purchasable upgrade per WeaponAugmentType and reads its tuning from a static table
 * indexed by the enum value. Each instance holds its level, its lock state and a cached effect
 * value. Start wires the instance to the augments it requires and to those that require it, so it
 * can only run after every instance has been created. Buying, selling, removing or loading a level
 * refreshes the cache and raises onWeaponAugmentChanged, which drives the lock and dependent
 * checks of the other augments.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;

public class WeaponAugment
{
	public class WeaponAugmentEvent : UnityEvent
	{
	}

	/// <summary>
	/// Each member's integer value indexes dataList and is written to saves, so both the numeric
	/// indices in the static constructor and existing saves depend on this order.
	/// </summary>
	public enum WeaponAugmentType
	{
		Unknown,
		ClickLauncherUnlock,
		ClickLauncherClicks,
		ClickLauncherRockets,
		ClickLauncherIdleSpeed,
		ClickLauncherAutoFire,
		ClickPistolIdleSpeed,
		ClickPistolAutoFire,
		WeaponCubeChance,
		WeaponCubeFind,
		ClickCannonUnlock,
		ClickCannonMaxProjectiles,
		ClickCannonFireCone,
		ClickCannonIdleSpeed,
		ClickCannonAutoFire,
		WeaponCubeStartWave,
		ClickLauncherRocketSpeed,
		ClickCannonDamagePerShot,
		ClickPistolGoldSpawnChance,
		ClickPistolGoldSpawnValue,
		Total
	}

	/// <summary>
	/// Tuning for one type. Cost grows as startingCost × curveMultiplier^level and bends toward
	/// bendEndCost after a nonzero bendStartLevel. The effect is baseValue + incValue × level
	/// unless customModValue is set. Every type in requires must be owned before this one unlocks.
	/// </summary>
	public class Data
	{
		public delegate string CustomEffectString(double value);

		public delegate double CustomModValue(Data data, uint level);

		public ulong startingCost;

		public double curveMultiplier;

		public uint bendStartLevel;

		public ulong bendEndCost;

		public uint maxLevel;

		public double baseValue;

		public double incValue;

		public WeaponAugmentType[] requires;

		public CustomModValue customModValue;

		public CustomEffectString customEffectString;

		public Data()
		{
			maxLevel = 1u;
			baseValue = 0.0;
			incValue = 1.0;
			requires = new WeaponAugmentType[0];
			customModValue = null;
			customEffectString = null;
			startingCost = 0uL;
			bendStartLevel = 0u;
			curveMultiplier = 5.0;
		}
	}

	private WeaponAugmentType weaponAugmentType;

	private ObscuredUInt level = 0u;

	private ObscuredBool isLocked = true;

	private ObscuredDouble cachedModValue = 0.0;

	/// <summary>
	/// True while any augment that requires this one is above level 0; CanSell reads it.
	/// </summary>
	private bool dependentUpgradeIsOwned;

	public WeaponAugmentEvent onWeaponAugmentChanged = new WeaponAugmentEvent();

	private static Data[] dataList;

	private static ulong totalTotal;

	public WeaponAugment(WeaponAugmentType weaponAugmentType)
	{
		this.weaponAugmentType = weaponAugmentType;
	}

	static WeaponAugment()
	{
		dataList = new Data[(int)WeaponAugmentType.Total];
		totalTotal = 0uL;
		Data data = new Data();
		data.maxLevel = 1u;
		dataList[0] = data;
		dataList[1] = new Data
		{
			startingCost = 1uL,
			maxLevel = 1u
		};
		// The effect falls with each level: level 0 gives 10 and level 5 gives 10 − 5 = 5. The
		// price grows tenfold per level: 5, 50, 500.
		dataList[2] = new Data
		{
			maxLevel = 5u,
			baseValue = 10.0,
			incValue = -1.0,
			startingCost = 5uL,
			curveMultiplier = 10.0,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickLauncherUnlock }
		};
		dataList[3] = new Data
		{
			maxLevel = 4u,
			baseValue = 1.0,
			incValue = 1.0,
			startingCost = 100uL,
			curveMultiplier = 10.0,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickLauncherUnlock }
		};
		dataList[16] = new Data
		{
			maxLevel = 15u,
			baseValue = 100.0,
			incValue = 10.0,
			startingCost = 10uL,
			curveMultiplier = 1.9,
			bendStartLevel = 11u,
			bendEndCost = 30000u,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickLauncherUnlock }
		};
		dataList[4] = new Data
		{
			maxLevel = 40u,
			baseValue = 1.0,
			incValue = 0.1,
			startingCost = 2uL,
			curveMultiplier = 1.324,
			bendStartLevel = 25u,
			bendEndCost = 12000u,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickLauncherUnlock },
			customEffectString = (double value) => value.ToString("0.0")
		};
		dataList[5] = new Data
		{
			maxLevel = 200u,
			incValue = 1.0,
			startingCost = 2uL,
			curveMultiplier = 1.06,
			bendStartLevel = 68u,
			bendEndCost = 1400u,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickLauncherUnlock }
		};
		dataList[18] = new Data
		{
			maxLevel = 81u,
			baseValue = 19.0,
			incValue = 1.0,
			startingCost = 100uL,
			curveMultiplier = 1.13,
			bendStartLevel = 40u,
			bendEndCost = 80000u,
			customEffectString = (double value) => (!(value == 19.0)) ? value.ToString() : "0"
		};
		dataList[19] = new Data
		{
			maxLevel = 90u,
			baseValue = 1.0,
			incValue = 0.1,
			startingCost = 100uL,
			curveMultiplier = 1.122,
			bendStartLevel = 41u,
			bendEndCost = 70000u,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickPistolGoldSpawnChance },
			customEffectString = (double value) => value.ToString("0.0")
		};
		dataList[6] = new Data
		{
			maxLevel = 40u,
			baseValue = 1.0,
			incValue = 0.1,
			startingCost = 5uL,
			curveMultiplier = 1.463,
			bendStartLevel = 20u,
			bendEndCost = 90000u,
			customEffectString = (double value) => value.ToString("0.0")
		};
		dataList[7] = new Data
		{
			maxLevel = 200u,
			incValue = 2.0,
			startingCost = 5uL,
			curveMultiplier = 1.08,
			bendStartLevel = 76u,
			bendEndCost = 20000u
		};
		dataList[8] = new Data
		{
			maxLevel = 150u,
			baseValue = 25.0,
			incValue = 0.5,
			startingCost = 2uL,
			curveMultiplier = 1.114,
			bendStartLevel = 67u,
			bendEndCost = 32860u,
			customEffectString = (double value) => value.ToString("0.0")
		};
		dataList[9] = new Data
		{
			maxLevel = 200u,
			incValue = 0.5,
			startingCost = 2uL,
			curveMultiplier = 1.08,
			bendStartLevel = 96u,
			bendEndCost = 25000u,
			customEffectString = (double value) => value.ToString("0.0")
		};
		dataList[15] = new Data
		{
			maxLevel = 180u,
			baseValue = 1000.0,
			incValue = -5.0,
			startingCost = 2uL,
			curveMultiplier = 1.1229,
			bendStartLevel = 60u,
			bendEndCost = 32000u
		};
		dataList[10] = new Data
		{
			startingCost = 50000uL,
			maxLevel = 1u,
			incValue = 1.0
		};
		dataList[11] = new Data
		{
			maxLevel = 15u,
			baseValue = 5.0,
			incValue = 1.0,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickCannonUnlock },
			startingCost = 500uL,
			curveMultiplier = 4.0,
			bendStartLevel = 3u,
			bendEndCost = 500000u
		};
		dataList[12] = new Data
		{
			maxLevel = 60u,
			baseValue = 35.0,
			incValue = -0.5,
			startingCost = 100uL,
			curveMultiplier = 1.51,
			bendStartLevel = 10u,
			bendEndCost = 120000u,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickCannonUnlock },
			customEffectString = (double value) => value.ToString("0.0")
		};
		dataList[17] = new Data
		{
			maxLevel = 75u,
			baseValue = 25.0,
			incValue = 1.0,
			startingCost = 50uL,
			curveMultiplier = 1.229,
			bendStartLevel = 26u,
			bendEndCost = 110000u,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickCannonUnlock }
		};
		dataList[13] = new Data
		{
			maxLevel = 40u,
			baseValue = 1.0,
			incValue = 0.1,
			startingCost = 50uL,
			curveMultiplier = 1.611,
			bendStartLevel = 12u,
			bendEndCost = 200000u,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickCannonUnlock },
			customEffectString = (double value) => value.ToString("0.0")
		};
		dataList[14] = new Data
		{
			maxLevel = 200u,
			incValue = 1.0,
			startingCost = 50uL,
			curveMultiplier = 1.07,
			bendStartLevel = 66u,
			bendEndCost = 40000u,
			requires = new WeaponAugmentType[1] { WeaponAugmentType.ClickCannonUnlock }
		};
	}

	/// <summary>
	/// Every instance must already exist, since this reaches the others through
	/// WeaponAugments.GetWeaponAugment. It settles the lock and subscribes to the required augments
	/// so the lock updates when they change. Then it caches the effect value and subscribes to the
	/// augments that require this one, which keeps the dependent flag current.
	/// </summary>
	public void Start()
	{
		RecalculateIsLocked();
		for (int i = 0; i < dataList[(int)weaponAugmentType].requires.Length; i++)
		{
			WeaponAugmentType type = dataList[(int)weaponAugmentType].requires[i];
			WeaponAugments.GetWeaponAugment(type).onWeaponAugmentChanged.AddListener(OnRequiredWeaponAugmentChanged);
		}
		cachedModValue = GetModValue((uint)level);
		RecalculateDependentUpgradeIsOwned();
		for (int j = 0; j < dataList.Length; j++)
		{
			WeaponAugment weaponAugment = WeaponAugments.GetWeaponAugment((WeaponAugmentType)j);
			if (weaponAugment.RequiresWeaponAugment(weaponAugmentType))
			{
				weaponAugment.onWeaponAugmentChanged.AddListener(OnDependentWeaponAugmentChanged);
			}
		}
	}

	private void OnDependentWeaponAugmentChanged()
	{
		RecalculateDependentUpgradeIsOwned();
	}

	private void OnRequiredWeaponAugmentChanged()
	{
		RecalculateIsLocked();
	}

	public ulong GetUpgradeCost()
	{
		return GetUpgradeCost((uint)level);
	}

	/// <summary>
	/// Price of going from checkLevel to checkLevel + 1. Up to bendStartLevel, or at every level
	/// when it is 0, the price is ceil(curveMultiplier^level × startingCost), rounded. Past it, the
	/// price is interpolated from the bend-start price toward bendEndCost, and the divisor maxLevel
	/// − bendStartLevel − 1 makes the last purchasable level reach t = 1. ClickLauncherRocketSpeed
	/// (max 15, bend 11) at level 14 gets t = 3 / 3 and costs exactly 30000.
	/// </summary>
	public ulong GetUpgradeCost(uint checkLevel)
	{
		Data data = dataList[(int)weaponAugmentType];
		if (data.maxLevel == 1)
		{
			return data.startingCost;
		}
		if (data.bendStartLevel == 0 || checkLevel <= data.bendStartLevel)
		{
			return GetRoundULong(GetMultiplierCost(data, checkLevel));
		}
		double bendStartCost = GetMultiplierCost(data, data.bendStartLevel);
		float t = (float)(checkLevel - data.bendStartLevel) / ((float)(data.maxLevel - data.bendStartLevel) - 1f);
		ulong bentCost = (ulong)Mathf.Lerp((float)bendStartCost, data.bendEndCost, t);
		return GetRoundULong(bentCost);
	}

	/// <summary>
	/// The refund equals what the current level cost, which is the price at level − 1.
	/// ClickLauncherIdleSpeed at level 1 returns its level-0 price of 2.
	/// </summary>
	public ulong GetSellUpgradeValue()
	{
		if ((uint)level == 0u)
		{
			return 0uL;
		}
		return GetUpgradeCost((uint)level - 1u);
	}

	private ulong GetMultiplierCost(Data data, uint checkLevel)
	{
		return (ulong)Math.Ceiling(Math.Pow(data.curveMultiplier, checkLevel) * data.startingCost);
	}

	/// <summary>
	/// Rounds down by digit count. Magnitude is ceil(log10(value)), so values from 101 to 10000
	/// drop to a multiple of 10, larger values drop to a multiple of 100, and 100 or less stay
	/// unchanged. For example, 1234 becomes 1230 and 12345 becomes 12300.
	/// </summary>
	private ulong GetRoundULong(ulong value)
	{
		int magnitude = (int)Math.Ceiling(Math.Log10(value));
		switch (magnitude)
		{
		case 3:
		case 4:
			return value / 10 * 10;
		default:
			if (magnitude > 4)
			{
				return value / 100 * 100;
			}
			return value;
		}
	}

	public double GetModValue()
	{
		return cachedModValue;
	}

	/// <summary>
	/// Linear unless customModValue is set. ClickPistolGoldSpawnValue at level 3 gives 1.0 + 0.1 ×
	/// 3 = 1.3.
	/// </summary>
	public double GetModValue(uint checkLevel)
	{
		if (dataList[(int)weaponAugmentType].customModValue != null)
		{
			return dataList[(int)weaponAugmentType].customModValue(dataList[(int)weaponAugmentType], checkLevel);
		}
		return dataList[(int)weaponAugmentType].baseValue + dataList[(int)weaponAugmentType].incValue * checkLevel;
	}

	public uint GetLevel()
	{
		return level;
	}

	public uint GetMaxLevel()
	{
		return dataList[(int)weaponAugmentType].maxLevel;
	}

	public bool IsMaxUpgraded()
	{
		if (GetMaxLevel() == 0)
		{
			return false;
		}
		return (uint)level == GetMaxLevel();
	}

	public Data GetData()
	{
		return dataList[(int)weaponAugmentType];
	}

	/// <summary>
	/// Does nothing when the augment is locked, maxed or unaffordable. The price is read before the
	/// level rises, and the level and cache change before the event fires, so listeners see the new
	/// state.
	/// </summary>
	public void BuyUpgrade()
	{
		if (!isLocked && !IsMaxUpgraded())
		{
			ulong upgradeCost = GetUpgradeCost();
			if (WeaponCubeBank.CanAfford(upgradeCost))
			{
				level++;
				cachedModValue = GetModValue((uint)level);
				WeaponCubeBank.RemoveWeaponCubes(upgradeCost);
				VirtualPS.ArtifactBuy();
				onWeaponAugmentChanged.Invoke();
			}
		}
	}

	/// <summary>
	/// The refund is read before the level drops, so it returns exactly what the last level cost.
	/// </summary>
	public void SellUpgrade()
	{
		if (CanSell())
		{
			ulong sellUpgradeValue = GetSellUpgradeValue();
			level--;
			cachedModValue = GetModValue((uint)level);
			WeaponCubeBank.RefundWeaponCubes(sellUpgradeValue);
			VirtualPS.ArtifactSell();
			onWeaponAugmentChanged.Invoke();
		}
	}

	public bool DependentUpgradeIsOwned()
	{
		return dependentUpgradeIsOwned;
	}

	/// <summary>
	/// Selling from level 1 to 0 is blocked while a dependent is owned, because level 0 would stop
	/// meeting that dependent's requirement.
	/// </summary>
	public bool CanSell()
	{
		if (GetLevel() == 0)
		{
			return false;
		}
		if (GetLevel() == 1 && DependentUpgradeIsOwned())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The event fires only when the flag flips, which keeps the listener chain between required
	/// and requiring augments from bouncing back and forth.
	/// </summary>
	public void RecalculateDependentUpgradeIsOwned()
	{
		bool wasOwned = dependentUpgradeIsOwned;
		dependentUpgradeIsOwned = false;
		for (int i = 0; i < dataList.Length; i++)
		{
			WeaponAugment weaponAugment = WeaponAugments.GetWeaponAugment((WeaponAugmentType)i);
			if (weaponAugment.RequiresWeaponAugment(weaponAugmentType) && weaponAugment.GetLevel() > 0)
			{
				dependentUpgradeIsOwned = true;
				break;
			}
		}
		if (wasOwned != dependentUpgradeIsOwned)
		{
			onWeaponAugmentChanged.Invoke();
		}
	}

	public bool RequiresWeaponAugment(WeaponAugmentType dependentWeaponAugmentType)
	{
		WeaponAugmentType[] requires = dataList[(int)weaponAugmentType].requires;
		for (int i = 0; i < requires.Length; i++)
		{
			if (requires[i] == dependentWeaponAugmentType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Drops a level with no refund, no CanSell check and no sound. WeaponCubeBank.FromJson uses it
	/// to strip levels the balance cannot cover, and only calls it above level 0.
	/// </summary>
	public void RemoveUpgrade()
	{
		level--;
		cachedModValue = GetModValue((uint)level);
		onWeaponAugmentChanged.Invoke();
	}

	public string GetEffectString()
	{
		return GetEffectString((uint)level);
	}

	public string GetEffectString(uint level)
	{
		if (dataList[(int)weaponAugmentType].customEffectString != null)
		{
			return dataList[(int)weaponAugmentType].customEffectString(GetModValue(level));
		}
		return GetModValue(level).ToString("#,##0");
	}

	public bool IsLocked()
	{
		return isLocked;
	}

	/// <summary>
	/// Unlocked only when every required augment is above level 0; a type with no requirements is
	/// always unlocked. The event fires only when the lock state changes.
	/// </summary>
	private void RecalculateIsLocked()
	{
		bool wasLocked = isLocked;
		isLocked = true;
		Data data = dataList[(int)weaponAugmentType];
		if (data.requires.Length == 0)
		{
			isLocked = false;
		}
		else
		{
			int ownedCount = 0;
			for (int i = 0; i < data.requires.Length; i++)
			{
				WeaponAugmentType type = data.requires[i];
				if (WeaponAugments.GetWeaponAugment(type).GetLevel() > 0)
				{
					ownedCount++;
				}
			}
			isLocked = ownedCount < data.requires.Length;
		}
		if (wasLocked != isLocked)
		{
			onWeaponAugmentChanged.Invoke();
		}
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		json.AddField("weaponAugmentType", (int)weaponAugmentType);
		json.AddField("level", (float)(uint)level);
		return json;
	}

	/// <summary>
	/// Takes both the type and the level from the saved object. The event lets requiring and
	/// required augments recompute their lock and dependent flag.
	/// </summary>
	public void FromJson(JSONObject json)
	{
		weaponAugmentType = (WeaponAugmentType)(int)json["weaponAugmentType"].n;
		level = (uint)json["level"].n;
		cachedModValue = GetModValue((uint)level);
		onWeaponAugmentChanged.Invoke();
	}
}
