/*
 * Holds the game's skills in one registered component and offers static helpers that combine
 * click-skill damage with achievement, hero, artifact and active-ability modifiers. Awake builds
 * the single skill, "Click Pistol", with six upgrades and sets the instance that every static
 * method reads, so those methods need Awake to have run. ToJson and FromJson save and restore each
 * skill by array position.
 */
using UnityEngine;

public class Skills : MonoBehaviour
{
	public Sprite spriteFirePower;

	/// <summary>
	/// Damage is the skill damage plus the achievement bonus. It is multiplied by the critical
	/// multiplier on a crit, and by the explosive-shots multiplier while that ability is active.
	/// </summary>
	public static double GetClickDamage(bool isCritical)
	{
		double damage = instance.skills[0].GetDamage();
		damage += Achievements.GetAdditionalClickDamage();
		
		if(isCritical == true)
		{
			damage *= GetCriticalMultiplier();
		}
		
		if(ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.ExplosiveShots) == true)
		{
			damage *= Artifacts.GetExplosiveShotsMultiplier();
		}
		
		return damage;
	}

	public static double GetCriticalMultiplier()
	{
		// The multiplier is built by addition: the hero base plus artifact bonuses. The
		// overcharged bonus is added only while that ability is active.
		double multiplier = Heroes.GetCriticalMultiplier();

		if(ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.Overcharged) == true)
		{
			multiplier += Artifacts.GetAdditionalOverchargedMultiplier();
		}

		multiplier += Artifacts.GetAdditionalCriticalMultiplier();

		return multiplier;
	}

	public static bool GetIsCritical()
	{
		float criticalChance = GetCriticalChance();
		// Random.value lies in [0, 1], so a chance of 0 never crits and a chance above 1 always
		// does.
		return Random.value < criticalChance;
	}

	public static float GetCriticalChance()
	{
		float chance = Heroes.GetCriticalChance();
		chance += (float)Achievements.GetAdditionalCriticalChance();
		chance += Artifacts.GetAdditionalCriticalChance();
		
		// Augmented aim multiplies the summed chance instead of adding to it.
		if(ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.AugmentedAim) == true)
		{
			chance *= Artifacts.GetAdditionalAugmentedAim();
		}

		return chance;
	}
	
	static Skills instance;

	public Skill[] skills;

	void Awake()
	{
		instance = this;

		// Index 0 is the click pistol, and GetClickDamage, GetClickPistolSkill and DoTimeWarp all
		// read that slot.
		skills = new Skill[1];
		skills[0] = new Skill();
		skills[0].name = "Click Pistol";
		skills[0].baseDamage = 1;
		skills[0].baseCost = 5;

		{
			Skill skill = skills[0];

			// Upgrades must be ordered by required level, because Skill walks them by index. After
			// all six are bought, the combined multiplier is 2*2*2*2*3*3 = 144.
			Upgrade[] skillUpgrades = new Upgrade[]
			{
				new Upgrade(10, "Fire Power", "2x Click Pistol Damage", spriteFirePower, new Upgrade.Mods{
					{ Upgrade.Mod.ClickDamage, 2 }
				}),
				new Upgrade(25, "Fire Power", "2x Click Pistol Damage", spriteFirePower, new Upgrade.Mods{
					{ Upgrade.Mod.ClickDamage, 2 }
				}),
				new Upgrade(50, "Fire Power", "2x Click Pistol Damage", spriteFirePower, new Upgrade.Mods{
					{ Upgrade.Mod.ClickDamage, 2 }
				}),
				new Upgrade(75, "Fire Power", "2x Click Pistol Damage", spriteFirePower, new Upgrade.Mods{
					{ Upgrade.Mod.ClickDamage, 2 }
				}),
				new Upgrade(100, "Fire Power", "3x Click Pistol Damage", spriteFirePower, new Upgrade.Mods{
					{ Upgrade.Mod.ClickDamage, 3 }
				}),
				new Upgrade(125, "Fire Power", "3x Click Pistol Damage", spriteFirePower, new Upgrade.Mods{
					{ Upgrade.Mod.ClickDamage, 3 }
				}),
			};

			skill.SetUpgrades(skillUpgrades);
		}
	}

	public static Skill GetClickPistolSkill()
	{
		return instance.skills[0];
	}

	public static void DoTimeWarp()
	{
		instance.skills[0].DoTimeWarp();
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();

		JSONObject jsonSkills = new JSONObject(JSONObject.Type.ARRAY);
		json.AddField("Skills", jsonSkills);

		foreach(Skill skill in skills)
		{
			jsonSkills.Add(skill.ToJson());
		}

		return json;
	}

	public void FromJson(JSONObject json)
	{
		if(json.HasField("Skills") == false)
		{
			return;
		}

		JSONObject jsonSkills = json["Skills"];

		// Saved entries are matched to skills by index.
		for(int s = 0; s < skills.Length; s++)
		{
			skills[s].FromJson(jsonSkills[s]);
		}
	}

}
