/*
 * Grants rewards for reaching fixed totals of Stats values. Awake builds the table and binds each
 * entry to its Stat when a Stats object is already known. Start binds any entry still unbound and
 * only then attaches the listeners, because Listen needs a bound stat. Whether an entry counts is
 * recomputed from its stat on every query. The static getters sum the rewards of all entries
 * currently reached, through the single static instance.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A fixed table of achievements, each a Stats key and a threshold. Unlock state is read from the
/// stats (there is no save section); only a crossing after Start raises the events.
/// </summary>
public class Achievements : MonoBehaviour
{
	public class AchievementEvent : UnityEvent<Achievement> { }

	/// <summary>
	/// Global counterpart of each entry's own event, raised right after it, for any entry.
	/// </summary>
	public static AchievementEvent onAchievementUnlocked = new AchievementEvent();

	public class Achievement
	{
		public string name;
		public string description;
		public Sprite sprite;
		public AchievementEvent onAchievementUnlocked = new AchievementEvent();

		string statKey;
		double statMax;
		// Rewards while unlocked: flat click damage, critical chance (fraction), added DPS multiplier.
		internal double clickDamage, criticalChance, dps;
		/// <summary>
		/// Null until Bind runs; every getter treats a null stat as nothing reached.
		/// </summary>
		internal Stats.Stat stat;
		/// <summary>
		/// Latch so a crossing is reported only once; Listen seeds it from the current value.
		/// </summary>
		bool unlocked;

		/// <summary>
		/// Stores the threshold and rewards. The description shows only the first nonzero reward,
		/// in the order click damage, critical chance (times 100 for a percent), then DPS share.
		/// </summary>
		public Achievement(string name, string statKey, double statMax, string requirement, double clickDamage, double criticalChance, double dps, Sprite sprite)
		{
			this.name = name;
			this.statKey = statKey;
			this.statMax = statMax;
			this.clickDamage = clickDamage;
			this.criticalChance = criticalChance;
			this.dps = dps;
			this.sprite = sprite;
			// The last line is the reward shown in the alert.
			description = requirement + "\n+" + (clickDamage > 0 ? clickDamage + " Bullet Damage" : criticalChance > 0 ? criticalChance * 100 + "% Critical Strike Chance" : dps * 100 + "% Team DPS");
		}

		public bool HasAchievement()
		{
			// Reached while the bound stat is at or above the threshold, so 1000 clicks against a
			// threshold of 1000 already counts.
			return stat != null && stat.value >= statMax;
		}

		public double GetStatProgress()
		{
			// Clamped for progress display: 1500 clicks toward 1000 reports 1000, and an unbound
			// entry reports 0.
			return stat == null ? 0.0 : Math.Min(stat.value, statMax);
		}

		public double GetStatMax()
		{
			return statMax;
		}

		internal void Bind(Stats stats)
		{
			stat = stats.GetStat(statKey);
		}

		internal void Listen()
		{
			// Seeding from the current value keeps entries already reached at load from firing
			// again.
			unlocked = HasAchievement();
			stat.onStatChanged.AddListener(OnStatChanged);
		}

		void OnStatChanged(Stats.Stat changed)
		{
			// Fires only on the first change after Listen that finds the stat reached.
			if (unlocked || !HasAchievement())
			{
				return;
			}
			unlocked = true;
			onAchievementUnlocked.Invoke(this);
			Achievements.onAchievementUnlocked.Invoke(this);
		}
	}

	public Stats stats;
	public Sprite sprite;

	private Achievement[] achievements;

	private static Achievements instance;

	private void Awake()
	{
		instance = this;
		achievements = new Achievement[]
		{
			new Achievement("Trigger Happy", "Total Clicks", 1000, "Fire the Click Pistol 1,000 times", 10, 0, 0, sprite),
			new Achievement("Iron Finger", "Total Clicks", 50000, "Fire the Click Pistol 50,000 times", 250, 0, 0, sprite),
			new Achievement("Lucky Shot", "Total Critical Strikes", 100, "Land 100 critical strikes", 0, 0.01, 0, sprite),
			new Achievement("Sharpshooter", "Total Critical Strikes", 10000, "Land 10,000 critical strikes", 0, 0.02, 0, sprite),
			new Achievement("Block Buster", "Total Kills", 1000, "Destroy 1,000 blocks", 0, 0, 0.1, sprite),
			new Achievement("Demolition Crew", "Total Kills", 100000, "Destroy 100,000 blocks", 0, 0, 0.25, sprite),
			new Achievement("Pocket Change", "Total Gold", 1e6, "Collect 1 Million gold", 0, 0, 0.1, sprite),
			new Achievement("Tycoon", "Total Gold", 1e15, "Collect 1 Quadrillion gold", 0, 0, 0.25, sprite),
			new Achievement("Wave Rider", "Max Arena", 50, "Reach wave 50", 0, 0, 0.1, sprite),
			new Achievement("Veteran", "Max Arena", 250, "Reach wave 250", 0, 0, 0.5, sprite),
			new Achievement("Time Traveller", "Total Time Warps", 1, "Time Warp once", 0, 0, 0.1, sprite),
			new Achievement("Chrononaut", "Total Time Warps", 10, "Time Warp 10 times", 0, 0, 0.5, sprite),
			new Achievement("Rainbow Hunter", "Total Rainbow Ball Kills", 10, "Destroy 10 Rainbow Balls", 0, 0.01, 0, sprite)
		};
		// Bound at once when the Stats are known, so the getters work during SaveLoad's load.
		if (stats == null)
		{
			// Falls back to the shared Stats; if none exists yet, binding waits for Start.
			stats = Stats.Instance;
		}
		if (stats != null)
		{
			Bind();
		}
	}

	private void Start()
	{
		if (stats == null)
		{
			stats = Stats.Instance;
			Bind();
		}
		// Listening starts after every Awake, so the load in SaveLoad.Awake raises no event.
		foreach (Achievement achievement in achievements)
		{
			achievement.Listen();
		}
	}

	private void Bind()
	{
		foreach (Achievement achievement in achievements)
		{
			achievement.Bind(stats);
		}
	}

	public Achievement[] GetAchievements()
	{
		return achievements;
	}

	/// <summary>
	/// Totals one reward over the entries reached right now, and returns 0 with no instance.
	/// Reached is read from the stat, so a stat that falls back below its threshold also drops the
	/// reward.
	/// </summary>
	private static double Sum(Func<Achievement, double> reward)
	{
		double sum = 0.0;
		if (instance != null)
		{
			foreach (Achievement achievement in instance.achievements)
			{
				if (achievement.HasAchievement())
				{
					sum += reward(achievement);
				}
			}
		}
		return sum;
	}

	public static double GetAdditionalClickDamage()
	{
		return Sum(a => a.clickDamage);
	}

	public static double GetAdditionalCriticalChance()
	{
		return Sum(a => a.criticalChance);
	}

	public static double GetDPSMultiplier()
	{
		// Shares add on top of 1: Block Buster (0.1) and Wave Rider (0.1) both reached give 1.2.
		return 1.0 + Sum(a => a.dps);
	}
}
