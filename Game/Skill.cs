/*
 * Tracks one purchasable click skill: its level, how many of its ordered upgrades are bought, and
 * cached damage and cost figures that callers read through getters. SetUpgrades must run first. It
 * prices each upgrade, fills the caches and subscribes to hero, buy-mode, gold and artifact
 * events, and those handlers rerun the recalculations and raise onSkillChanged. BuyUpgrade spends
 * gold on a batch of levels, the next upgrade or one level, then refreshes the caches. ToJson and
 * FromJson keep only the level and the upgrade count, and FromJson replays the upgrade purchases.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class Skill
{
	public class SkillChangedEvent : UnityEvent { };
	public SkillChangedEvent onSkillChanged = new SkillChangedEvent();

	public string name;
	public double baseDamage;
	public int baseCost;
	public ObscuredInt curLevel;
	/// <summary>
	/// Index of the next unbought upgrade in upgrades, and also the number of leading upgrades
	/// whose damage multipliers apply.
	/// </summary>
	public ObscuredInt curPurchasedUpgrades = 0;
	public Upgrade[] upgrades;
	
	private double calculatedDamage;
	private double calculatedNextDamage;
	private double calculatedLevelUpCost;
	/// <summary>
	/// Set in RecalculateMaxPurchaseCount when the current batch would bring the level exactly to
	/// the next upgrade's required level.
	/// </summary>
	private bool upgradeNext;
	/// <summary>
	/// Levels bought per purchase. It stays 1 in single buy mode; otherwise affordable gold and the
	/// levels left before the next upgrade cap it.
	/// </summary>
	private int maxPurchaseCount = 1;

	public void SetUpgrades(Upgrade[] upgrades)
	{
		this.upgrades = upgrades;
	
		for(int i = 0; i < upgrades.Length; i++)
		{
			// An upgrade costs three times the level-up cost at its required level. For example,
			// baseCost 5 at level 10 gives floor(15 * 1.07^10) = floor(29.5) = 29, so the upgrade
			// costs 87.
			upgrades[i].cost = GetUpgradeCostForLevel(upgrades[i].levelRequired);
		}

		// The caches are first filled with the initial maxPurchaseCount of 1. The count is
		// recomputed only after a buy-mode change, a gold change or a purchase.
		RecalculateDamage();
		RecalculateUpgradeCost();

		Heroes.onHeroesChanged.AddListener(OnHeroesChanged);
		if(UIButtonBuyMultiple.onBuyMultipleChanged != null)
		{
			UIButtonBuyMultiple.onBuyMultipleChanged.AddListener(OnBuyMultipleChanged);
		}
		GoldBank.onGoldChanged.AddListener(OnGoldChanged);
		Artifacts.onArtifactChanged.AddListener(OnArtifactChanged);
	}

	void OnBuyMultipleChanged()
	{
		// The purchase count is recomputed first because both the cost cache and the next-damage
		// cache read it.
		RecalculateMaxPurchaseCount();
		RecalculateUpgradeCost();
		RecalculateDamage();
		onSkillChanged.Invoke();
	}

	public int GetMaxPurchaseCount()
	{
		return maxPurchaseCount;
	}

	void RecalculateMaxPurchaseCount()
	{
		maxPurchaseCount = 1;

		// Outside single mode, the loop adds the cost of each further level to a running total
		// while that total stays affordable. The first level's cost is counted but not checked, so
		// the count starts at 1 and can reach levelUpsUntilUpgrade. For example, at level 3 with
		// the next upgrade at 10, the count can reach at most 7.
		int levelUpsUntilUpgrade = GetLevelUpsUntilUpgrade();

		if(UIButtonBuyMultiple.GetBuyMode() != UIButtonBuyMultiple.BuyMode.Single)
		{
			double amtSpent = GetLevelUpCostForLevel(curLevel);
			for(int i = 1; i < levelUpsUntilUpgrade; i++)
			{
				amtSpent += GetLevelUpCostForLevel(curLevel + i);
				if(GoldBank.CanAfford(amtSpent) == true)
				{
					maxPurchaseCount++;
				}
				else
				{
					break;
				}
			}
		}

		upgradeNext = false;

		// UpgradeNext() reports this flag.
		if(maxPurchaseCount == levelUpsUntilUpgrade)
		{
			upgradeNext = true;
		}
	}

	int GetLevelUpsUntilUpgrade()
	{
		if(curPurchasedUpgrades >= upgrades.Length)
		{
			// After the last upgrade, levels come in batches of at most 25, fewer as the level
			// nears 125. For example, level 110 gives min(25, 15) = 15.
			return Mathf.Min(25, 125 - curLevel);
		}

		// Distance to the next upgrade's required level. For example, level 3 with the next
		// upgrade at 10 gives 7. Once that upgrade is available the distance is zero or less, so
		// the batch loop never runs.
		return upgrades[curPurchasedUpgrades].levelRequired - curLevel;
	}

	public double UpgradeCost()
	{
		return calculatedLevelUpCost;
	}

	void RecalculateUpgradeCost()
	{
		// While an upgrade is available the cost is that upgrade's price. Otherwise it is the
		// summed price of the maxPurchaseCount levels in the batch.
		if(UpgradeAvailable() == true)
		{
			calculatedLevelUpCost = GetUpgradeCostForLevel(curLevel);
		}
		else
		{
			calculatedLevelUpCost = 0;
			for(int i = 0; i < maxPurchaseCount; i++)
			{
				calculatedLevelUpCost += GetLevelUpCostForLevel(curLevel + i);
			}		
		}
	}

	double GetLevelUpCostForLevel(int level)
	{
		// For example, with baseCost 5, level 0 costs floor(5 * 1) = 5 and level 1 costs floor(6 *
		// 1.07) = 6.
		return Math.Floor((baseCost + level) * Math.Pow(1.07, level));
	}

	double GetUpgradeCostForLevel(int level)
	{
		return Math.Floor((baseCost + level) * Math.Pow(1.07, level)) * 3;
	}

	public double GetDamage()
	{
		return calculatedDamage;
	}

	public double GetNextDamage()
	{
		return calculatedNextDamage;
	}

	void RecalculateDamage()
	{
		calculatedDamage = GetDamageForLevel(curLevel, curPurchasedUpgrades);

		// Next damage either adds one more upgrade's multiplier or adds the whole batch of levels,
		// matching what BuyUpgrade would buy.
		if(UpgradeAvailable() == true)
		{
			calculatedNextDamage = GetDamageForLevel(curLevel, curPurchasedUpgrades + 1);
		}
		else
		{
			calculatedNextDamage = GetDamageForLevel(curLevel + maxPurchaseCount, curPurchasedUpgrades);
		}
	}

	double GetDamageForLevel(int level, int purchasedUpgrades)
	{
		// Base damage is baseDamage per level plus 1, so level 0 still deals 1 before modifiers.
		double damage = baseDamage * level;
		damage++;

		double multipliers = 1;
		// Each bought upgrade with a ClickDamage mod multiplies the damage. For example, level 30
		// with baseDamage 1 and two 2x upgrades gives (30 + 1) * 4 = 124. The hero bonus is then
		// added, the artifact multiplier applied, and the result floored.
		for(int i = 0; i < purchasedUpgrades; i++)
		{
			if(upgrades[i].mods.ContainsKey(Upgrade.Mod.ClickDamage) == true)
			{
				multipliers *= upgrades[i].mods[Upgrade.Mod.ClickDamage];
			}
		}
		damage *= multipliers;
		
		damage += Heroes.GetExtraClickDamage();
		damage *= Artifacts.GetClickDamageMultiplier();
		
		return Math.Floor(damage);
	}

	public void BuyUpgrade()
	{
		// The cost comes from the cache, and the same amount that passes the gold check is removed
		// later.
		double levelUpCost = UpgradeCost();
		if(GoldBank.CanAfford(levelUpCost) == false)
		{
			return;
		}

		// A batch only arises when no upgrade is available, because the distance to the upgrade is
		// then positive. Otherwise the count stays 1 and the upgrade branch runs.
		if(maxPurchaseCount > 1)
		{
			curLevel += maxPurchaseCount;
		}
		else if(UpgradeAvailable() == true)
		{
			upgrades[curPurchasedUpgrades].Purchase();
			curPurchasedUpgrades++;
		}
		else
		{
			curLevel++;
		}

		// If the new level meets the next upgrade's requirement, that upgrade is marked
		// purchasable.
		if(UpgradeAvailable() == true)
		{
			upgrades[curPurchasedUpgrades].MakeAvailableForPurchase();
		}

		GoldBank.RemoveGold(levelUpCost);

		// The count is recomputed before damage and cost because both of those read it.
		RecalculateMaxPurchaseCount();
		RecalculateDamage();
		RecalculateUpgradeCost();
		onSkillChanged.Invoke();
	}

	public bool UpgradeAvailable()
	{
		if(curPurchasedUpgrades >= upgrades.Length)
		{
			return false;
		}

		if(curLevel >= upgrades[curPurchasedUpgrades].levelRequired)
		{
			return true;
		}

		return false;
	}

	public bool UpgradeNext()
	{
		return upgradeNext;
	}

	public Upgrade GetNextUpgrade()
	{
		if(curPurchasedUpgrades >= upgrades.Length)
		{
			return null;
		}

		return upgrades[curPurchasedUpgrades];
	}

	void OnHeroesChanged()
	{
		RecalculateDamage();
		onSkillChanged.Invoke();
	}

	void OnArtifactChanged()
	{
		// Listeners are notified only when the artifact change actually altered damage.
		double before = calculatedDamage;
		RecalculateDamage();
		if(before != calculatedDamage)
		{
			onSkillChanged.Invoke();
		}
	}

	void OnGoldChanged()
	{
		// Cost and damage are recomputed and listeners told only when the affordable batch size
		// changes.
		int originalMaxPurchaseCount = maxPurchaseCount;
		RecalculateMaxPurchaseCount();

		if(originalMaxPurchaseCount != maxPurchaseCount)
		{
			RecalculateUpgradeCost();
			RecalculateDamage();
			onSkillChanged.Invoke();
		}
	}

	public void DoTimeWarp()
	{
		// Only the two counters are reset here; the cached damage and cost are not recomputed.
		curLevel = 0;
		curPurchasedUpgrades = 0;
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();

		// ObscuredInt values are cast to plain int for storage.
		json.AddField("curLevel", (int)curLevel);
		json.AddField("curPurchasedUpgrades", (int)curPurchasedUpgrades);

		return json;
	}

	public void FromJson(JSONObject json)
	{
		curLevel = (int)json["curLevel"].n;
		curPurchasedUpgrades = (int)json["curPurchasedUpgrades"].n;

		// Purchase is replayed on each already-bought upgrade so its own state matches the
		// restored count.
		for(int i = 0; i < curPurchasedUpgrades; i++)
		{
			upgrades[i].Purchase();
		}

		if(UpgradeAvailable() == true)
		{
			upgrades[curPurchasedUpgrades].MakeAvailableForPurchase();
		}

		RecalculateDamage();
		RecalculateUpgradeCost();
		onSkillChanged.Invoke();
	}
}
