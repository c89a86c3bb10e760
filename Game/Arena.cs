/*
 * Runs the wave progression. Spawn builds each enemy as a grid of blocks whose health shares add
 * up to the wave's HP, and blocks report their deaths through OnBlockKilled. BlockKilled drops
 * gold and boss cubes, then advances the highest wave after a boss or after enough kills.
 * Navigation between reached waves goes through RequestNextArena and RequestPrevArena, both using
 * Move, which clears, steps and respawns. One static instance backs every static query, and cur
 * and max are saved through ToJson and FromJson.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Waves ("arenas") counted from 1: one enemy at a time (a group of blocks), a boss every 5th wave,
/// and on the highest wave the next one after enough kills.
/// </summary>
public class Arena : MonoBehaviour
{
	public static UnityEvent onNextArena = new UnityEvent();
	public static UnityEvent onPrevArena = new UnityEvent();
	public static UnityEvent onMajorBossSpawned = new UnityEvent();
	public static UnityEvent onMajorBossDestroyed = new UnityEvent();
	public static UnityEvent onMiniBossSpawned = new UnityEvent();
	public static UnityEvent onMiniBossDestroyed = new UnityEvent();
	public static UnityEvent onEnemySpawned = new UnityEvent();

	// Left null in the TimeWarp scene: no enemy is shown there.
	public GameObject blockPrefab;
	public GameObject goldPrefab;
	public GameObject timeCubePrefab;
	public GameObject weaponCubePrefab;
	public Stats stats;

	static Arena instance;
	// Share of the enemy's health per BoxEnemy.BlockColor.
	static float[] weights = { 1f, 2f, 4f, 3f };

	/// <summary>
	/// cur is the wave shown and max the highest reached; navigation keeps cur between 1 and max.
	/// </summary>
	int cur = 1;
	int max = 1;
	/// <summary>
	/// Enemies killed on the highest wave toward EnemiesToAdvance; reset on each advance and on a
	/// time warp.
	/// </summary>
	int kills;
	bool isBoss;
	/// <summary>
	/// Time.time deadline, set anew by every Spawn.
	/// </summary>
	float bossEndTime;
	List<BoxEnemy> blocks = new List<BoxEnemy>();
	/// <summary>
	/// Counts waves advanced so the waves-per-hour stats can be derived.
	/// </summary>
	RollingCount rollingCount = new RollingCount();
	Stats.Stat statMaxArena;
	Stats.Stat statTimelineMaxWave;
	Stats.Stat statTimelineCurrentWavesPerHour;
	Stats.Stat statTimelineMaxWavesPerHour;
	Stats.Stat statMaxWavesPerHour;

	void Awake()
	{
		instance = this;
		statMaxArena = stats.GetStat("Max Arena");
		statTimelineMaxWave = stats.GetStat("Timeline Max Wave");
		statTimelineCurrentWavesPerHour = stats.GetStat("Timeline Current Waves Per Hour");
		statTimelineMaxWavesPerHour = stats.GetStat("Timeline Max Waves Per Hour");
		statMaxWavesPerHour = stats.GetStat("Max Waves Per Hour");
	}

	void Start()
	{
		// Spawning waits for Start, after every Awake, so indices set by FromJson during loading
		// are already in place.
		Spawn();
	}

	void Update()
	{
		// Out of time: the boss starts over with full health and timer.
		if (isBoss && blocks.Count > 0 && Time.time >= bossEndTime)
		{
			// Clear drops isBoss; Spawn then sets it and the deadline again from the current wave.
			Clear();
			Spawn();
		}
	}

	static double ArtifactModValue(Artifact.ArtifactType t)
	{
		return Artifacts.GetArtifact(t).GetModValue();
	}

	static double WeaponAugmentModValue(WeaponAugment.WeaponAugmentType t)
	{
		return WeaponAugments.GetWeaponAugment(t).GetModValue();
	}

	public static int GetCurArenaIndex()
	{
		return instance == null ? 1 : instance.cur;
	}

	public static int GetMaxArenaIndex()
	{
		return instance == null ? 1 : instance.max;
	}

	public static bool IsBossArena()
	{
		return GetCurArenaIndex() % 5 == 0;
	}

	public static bool IsOnHighestWave()
	{
		return GetCurArenaIndex() >= GetMaxArenaIndex();
	}

	public static float GetBossTimeRemaining()
	{
		return instance == null ? 0f : Mathf.Max(0f, instance.bossEndTime - Time.time);
	}

	public static int GetEnemiesRemaining()
	{
		// EnemiesToAdvance minus kills so far: with 10 needed and 3 killed, 7 remain.
		return instance == null ? 0 : (int)ArtifactModValue(Artifact.ArtifactType.EnemiesToAdvance) - instance.kills;
	}

	public static double GetArenaHP()
	{
		return GetArenaHP(GetCurArenaIndex());
	}

	public static double GetArenaHP(int wave)
	{
		// HP is 10 at wave 1, grows 15% per wave and is ten times higher on boss waves. Wave 5
		// gives 10 × 1.15^4 × 10 ≈ 174.9.
		return 10 * System.Math.Pow(1.15, wave - 1) * (wave % 5 == 0 ? 10 : 1);
	}

	public static int GetTimeCubesForWave(int wave)
	{
		return Cubes(wave, ArtifactModValue(Artifact.ArtifactType.TimeCubeFind));
	}

	public static int GetWeaponCubesForWave(int wave)
	{
		return Cubes(wave, WeaponAugmentModValue(WeaponAugment.WeaponAugmentType.WeaponCubeFind));
	}

	static int Cubes(int wave, double findPercent)
	{
		// wave / 100 is integer division, so one more cube per hundred waves; the result is scaled
		// by the find bonus and truncated. Wave 250 with a 50% find gives 3 × 150 / 100 = 4.5, so
		// 4.
		return (int)((1 + wave / 100) * (100 + findPercent) / 100);
	}

	public static void RequestNextArena()
	{
		// Moves only within reached waves, and relies on the instance that Awake sets.
		if (instance.cur < instance.max) instance.Move(1);
	}

	public static void RequestPrevArena()
	{
		if (instance.cur > 1) instance.Move(-1);
	}

	public static void DoTimeWarp()
	{
		Arena a = instance;
		a.Clear();
		a.kills = 0;
		// Both indices restart at the StartWave artifact value and the timeline stats drop to 0,
		// while Max Arena keeps its best. No enemy is spawned here.
		a.cur = a.max = (int)ArtifactModValue(Artifact.ArtifactType.StartWave);
		a.rollingCount = new RollingCount();
		a.statTimelineMaxWave.value = 0;
		a.statTimelineCurrentWavesPerHour.value = 0;
		a.statTimelineMaxWavesPerHour.value = 0;
	}

	// A live block of the current enemy, or null (HeroWeapons' targets).
	internal static BoxEnemy GetRandomTarget()
	{
		List<BoxEnemy> b = instance.blocks;
		// Null when no block is alive.
		return b.Count == 0 ? null : b[Random.Range(0, b.Count)];
	}

	internal static void OnBlockKilled(BoxEnemy block, double goldValue)
	{
		instance.BlockKilled(block, goldValue);
	}

	/// <summary>
	/// Every block drops its own gold; the rest of the method runs only when the enemy's last block
	/// dies.
	/// </summary>
	void BlockKilled(BoxEnemy block, double goldValue)
	{
		Vector3 p = block.transform.position;
		Gold gold = Drop(goldPrefab, p).GetComponent<Gold>();
		gold.goldValue = goldValue;
		gold.goldSource = Gold.GoldSource.Enemy;
		blocks.Remove(block);
		if (blocks.Count > 0)
			return;

		if (isBoss)
		{
			(cur % 10 == 0 ? onMajorBossDestroyed : onMiniBossDestroyed).Invoke();
			// Time cubes need wave 100 or more and a roll under TimeCubeChance percent; weapon
			// cubes need a wave past WeaponCubeStartWave and their own roll.
			if (cur >= 100 && Random.value * 100 < ArtifactModValue(Artifact.ArtifactType.TimeCubeChance))
			{
				int n = GetTimeCubesForWave(cur);
				for (int i = 0; i < n; i++)
					Drop(timeCubePrefab, p).GetComponent<TimeCube>().timeCubeValue = 1;
				NewGamePlus.StatTrackTimeCubes(n);
			}
			if (cur > WeaponAugmentModValue(WeaponAugment.WeaponAugmentType.WeaponCubeStartWave) && Random.value * 100 < WeaponAugmentModValue(WeaponAugment.WeaponAugmentType.WeaponCubeChance))
			{
				int n = GetWeaponCubesForWave(cur);
				for (int i = 0; i < n; i++)
					Drop(weaponCubePrefab, p).GetComponent<WeaponCube>().weaponCubeValue = 1;
				WeaponCubeBank.StatTrackWeaponCubes(n);
			}
		}

		// Only the highest wave advances: after its boss, or after enough kills.
		if (cur >= max && (isBoss || ++kills >= (int)ArtifactModValue(Artifact.ArtifactType.EnemiesToAdvance)))
		{
			// Reached when cur ≥ max and either a boss fell or ++kills hit the target. A boss kill
			// skips the increment, and kills on lower waves neither count nor advance.
			kills = 0;
			max++;
			// Max Arena keeps the lifetime best, while Timeline Max Wave follows the current
			// timeline.
			statMaxArena.value = System.Math.Max(statMaxArena.value, max);
			statTimelineMaxWave.value = max;
			// Adds one wave to the rolling count; its hourly rate then feeds the current and both
			// best waves-per-hour stats.
			rollingCount.AddValue(1);
			statTimelineCurrentWavesPerHour.value = rollingCount.GetCurrentValuePerHour();
			statTimelineMaxWavesPerHour.value = System.Math.Max(statTimelineMaxWavesPerHour.value, statTimelineCurrentWavesPerHour.value);
			statMaxWavesPerHour.value = System.Math.Max(statMaxWavesPerHour.value, statTimelineCurrentWavesPerHour.value);
			// Here cur equals the old max, so one step lands on the new max.
			Move(1);
		}
		else
		{
			// Otherwise the same wave gets a fresh enemy.
			Spawn();
		}
	}

	void Move(int step)
	{
		Clear();
		cur += step;
		(step > 0 ? onNextArena : onPrevArena).Invoke();
		Spawn();
	}

	void Clear()
	{
		foreach (BoxEnemy b in blocks)
			Destroy(b.gameObject);
		blocks.Clear();
		isBoss = false;
	}

	void Spawn()
	{
		if (blockPrefab == null)
			return;
		isBoss = IsBossArena();
		bossEndTime = Time.time + (float)ArtifactModValue(Artifact.ArtifactType.BossTimer);
		int cols = isBoss ? 4 : 3, rows = isBoss ? 3 : 2, n = cols * rows;
		// At most one block, chosen at random, turns Rainbow; RainbowEnemyChance is a percent.
		int rainbow = Random.value * 100 < ArtifactModValue(Artifact.ArtifactType.RainbowEnemyChance) ? Random.Range(0, n) : -1;
		BoxEnemy.BlockColor[] colors = new BoxEnemy.BlockColor[n];
		float sum = 0;
		for (int i = 0; i < n; i++)
		{
			// Higher waves bring more white and yellow blocks.
			float r = Random.value;
			// Yellow below min(0.3, cur/1000), White below min(0.6, cur/100), else Red. At wave 10
			// that gives 1% Yellow, 9% White and 90% Red; from wave 60 White's bound stays at 0.6.
			colors[i] = i == rainbow ? BoxEnemy.BlockColor.Rainbow
				: r < Mathf.Min(0.3f, cur / 1000f) ? BoxEnemy.BlockColor.Yellow
				: r < Mathf.Min(0.6f, cur / 100f) ? BoxEnemy.BlockColor.White : BoxEnemy.BlockColor.Red;
			sum += weights[(int)colors[i]];
		}
		Camera cam = Camera.main;
		double hp = GetArenaHP(cur);
		// Columns are 10% of the width apart and rows 16% of the height, so a 3 × 2 grid has
		// columns at 0.4, 0.5, 0.6 and rows at 0.47, 0.63.
		for (int i = 0; i < n; i++)
		{
			// A grid around the middle of the screen, 12 units ahead of the camera.
			Ray ray = cam.ScreenPointToRay(new Vector3(Screen.width * (0.5f + (i % cols - (cols - 1) / 2f) * 0.1f), Screen.height * (0.55f + (i / cols - (rows - 1) / 2f) * 0.16f), 0));
			GameObject go = Instantiate(blockPrefab, ray.origin + ray.direction * 12, cam.transform.rotation) as GameObject;
			BoxEnemy block = go.GetComponent<BoxEnemy>();
			// The shares add up to 1, so the block HPs total the wave's HP.
			block.Setup(colors[i], hp * weights[(int)colors[i]] / sum);
			// Set up while inactive, so the block wakes with its color and health already set.
			go.SetActive(true);
			blocks.Add(block);
		}
		onEnemySpawned.Invoke();
		if (isBoss)
			(cur % 10 == 0 ? onMajorBossSpawned : onMiniBossSpawned).Invoke();
	}

	// Pickups float off mostly toward the camera.
	GameObject Drop(GameObject prefab, Vector3 p)
	{
		// Turned 30% of the way from facing the camera toward a random direction.
		GameObject go = Instantiate(prefab, p, Quaternion.Slerp(Quaternion.LookRotation(Camera.main.transform.position - p), Quaternion.LookRotation(Random.onUnitSphere), 0.3f)) as GameObject;
		go.SetActive(true);
		return go;
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		json.AddField("curArenaIndex", cur);
		json.AddField("maxArenaIndex", max);
		return json;
	}

	public void FromJson(JSONObject json)
	{
		// Only the indices change; no enemy is respawned here.
		cur = (int)json["curArenaIndex"].n;
		max = (int)json["maxArenaIndex"].n;
	}
}
