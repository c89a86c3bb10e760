/*
 * Schedules a bonus ball, runs its appearances and pays out when it is shot. A one-second poll in
 * BallCheck starts SendInTheBallCoroutine once the scheduled time passes, and that coroutine shows
 * the ball, keeps it up and then sets the next time. Clicking a live ball either offers an ad for
 * a larger reward or spawns gold at once. Reward amounts are written to PlayerPrefs first, so
 * OnAdComplete, OnAdSkipped or a later CheckIfAdRewardIsOwed can read them back.
 */
using UnityEngine;
using System.Collections;

public class RainbowBall : MonoBehaviour {
	/// <summary>
	/// Applied only when the ad reward carries no time cubes or weapon cubes.
	/// </summary>
	private const double AD_GOLD_MULTIPLIER = 2;
	public GameObject goldPrefab;
	public GameObject timeCubePrefab;
	public GameObject weaponCubePrefab;
	public Transform ballT;
	public ParticleSystem ps;

	public UIAlerts uiAlerts;
	public Stats stats;
	private Stats.Stat statTotalRainbowBallKills;
	private Stats.Stat statTotalTimeWarps;
	private Stats.Stat statTimelineMaxWave;
	private Animator animator;

	private IEnumerator sendInTheBall;
	private float nextRainbowBallTime;
	private bool isAlive;
	private AudioSource audioSource;
	private float nextHeroCheck;

	private Vector3 lastBallPosition = Vector3.zero;

	private void Start () {
		audioSource = GetComponentInChildren<AudioSource>();
		animator = GetComponent<Animator>();
		
		statTotalRainbowBallKills = stats.GetStat("Total Rainbow Ball Kills");
		statTotalTimeWarps = stats.GetStat("Total Time Warps");
		statTimelineMaxWave = stats.GetStat("Timeline Max Wave");

		Heroes.onHeroesChanged.AddListener(OnHeroesChanged);

		animator.SetTrigger("Disabled");
		// Players with no time warps whose timeline best is under wave 30 use the artifact-based
		// delay, and everyone else waits a fixed 60 s.
		if (statTotalTimeWarps.value == 0 && statTimelineMaxWave.value < 30) { 
			CalcuateNextRainbowTime(); //first ball
		} else {
			nextRainbowBallTime = Time.time + 60.0f; //clearly a late game player
		}		

		StartCoroutine(BallCheck());

		CheckIfAdRewardIsOwed();
	}

	private void OnDestroy () {
		Heroes.onHeroesChanged.RemoveListener(OnHeroesChanged);
	}

	private void CheckIfAdRewardIsOwed () {
		if (PlayerPrefs.GetInt("AdPlayed", 0) == 1) {
			OnAdComplete();
		}
	}

	private void OnHeroesChanged () {
		// Rolls at most once every 30 s, and only while banked gold is below a fifteenth of arena
		// HP. For example, with 150,000 HP gold must be under 10,000, and then a 25% roll makes
		// the ball due at once.
		if (Time.time >= nextHeroCheck && GoldBank.TotalGold() < Arena.GetArenaHP() / 15) {
			if (UnityEngine.Random.value < 0.25) {
				nextRainbowBallTime = Time.time;
			}
			nextHeroCheck = Time.time + 30;
		}
	}

	private IEnumerator BallCheck () {
		while (true) {
			yield return new WaitForSeconds(1);
			// The null check keeps a single appearance cycle running, and the field is cleared
			// only when that cycle ends.
			if (sendInTheBall == null && Time.time >= nextRainbowBallTime) {
				sendInTheBall = SendInTheBallCoroutine();
				StartCoroutine(sendInTheBall);
			}
		}
	}

	private IEnumerator SendInTheBallCoroutine () {
		animator.SetTrigger("Disabled");
		// The integer Range excludes its top value, so this delay is 5 to 14 whole seconds.
		yield return new WaitForSeconds(UnityEngine.Random.Range(5, 15)); //wait for it to appear
		animator.SetTrigger("Active");
		isAlive = true;
		audioSource.Play();
		yield return new WaitForSeconds(40); //wait for it to disappear
		audioSource.Stop();
		// The 40 s active window plus this 20 s pause both pass before the next delay starts
		// counting.
		yield return new WaitForSeconds(20);
		CalcuateNextRainbowTime();
		sendInTheBall = null;
	}

	private void CalcuateNextRainbowTime () {	
		nextRainbowBallTime = Time.time + Artifacts.GetTimeUntilNextRainbowBall();
	}

	public void OnRainbowBallClicked () {
		// Ignored until SendInTheBallCoroutine marks the ball alive, and again once a click has
		// claimed it.
		if (!isAlive) {
			return;
		}
		
		audioSource.Stop();
		// Stored so that cube rewards granted later from the ad callback spawn where the ball was
		// clicked.
		lastBallPosition = ballT.position;
		double totalGold = GetRainbowBallGold();
		// Stored as text because PlayerPrefs has no double type. OnAdComplete and OnAdSkipped
		// parse it back.
		PlayerPrefs.SetString("ad_g", totalGold.ToString());

		if (Settings.GetToggleValue(Settings.Setting_Toggle.RainbowAdsEnabled)) {
			int timeCubeSpawnCount = GetTimeCubeSpawnCount();
			int weaponCubeSpawnCount = GetWeaponCubeSpawnCount();
			PlayerPrefs.SetInt("ad_t", timeCubeSpawnCount);
			PlayerPrefs.SetInt("ad_w", weaponCubeSpawnCount);

			// When no ad is offered, the plain gold reward is paid here instead.
			if (!ProtonAds.OfferTimeCubeAd(OnAdComplete, OnAdSkipped, timeCubeSpawnCount, weaponCubeSpawnCount)) {
				SpawnGold(totalGold);
			}
		} else {
			SpawnGold(totalGold);
		}

		animator.SetTrigger("Disabled");
		isAlive = false;
		statTotalRainbowBallKills.value++;
	}

	private void OnAdComplete () {
		PlayerPrefs.DeleteKey("AdPlayed");
		//convert ad gold amount from string to double
		double totalGold = double.Parse(PlayerPrefs.GetString("ad_g", "0"));
		int timeCubeSpawnCount = PlayerPrefs.GetInt("ad_t", 0);
		int weaponCubeSpawnCount = PlayerPrefs.GetInt("ad_w", 0);

		// At most one of these counts is nonzero: time cubes need the wave at or below the
		// augment's start wave, and weapon cubes need it above.
		if (timeCubeSpawnCount > 0) {
			SpawnGold(totalGold);
			SpawnTimeCubes(timeCubeSpawnCount);
			ActiveAbilities.FreeMaximumDamage("Rainbow Reward");
		} else if (weaponCubeSpawnCount > 0) {
			SpawnGold(totalGold);
			SpawnWeaponCubes(weaponCubeSpawnCount);
			ActiveAbilities.FreeMaximumDamage("Rainbow Reward");
		} else {
			SpawnGold(totalGold * AD_GOLD_MULTIPLIER);
		}
	}

	private void OnAdSkipped() {
		PlayerPrefs.DeleteKey("AdPlayed");
		double totalGold = double.Parse(PlayerPrefs.GetString("ad_g", "0"));
		SpawnGold(totalGold);
	}

	private int GetTimeCubeSpawnCount() {
		// Time cubes need wave 100 or later, up to the weapon cube start wave. The payout is a
		// quarter of the wave's time cubes, cut down by integer division but never below 1, so 10
		// gives 2 and 3 gives 1.
		if (Arena.GetCurArenaIndex() < 100) {
			return 0;
		}

		WeaponAugment weaponAugment = WeaponAugments.GetWeaponAugment(WeaponAugment.WeaponAugmentType.WeaponCubeStartWave);
		if (Arena.GetCurArenaIndex() > weaponAugment.GetModValue()) {
			return 0;
		}

		return Mathf.Max(1, Arena.GetTimeCubesForWave(Arena.GetCurArenaIndex())/4);
	}

	private int GetWeaponCubeSpawnCount() {
		WeaponAugment weaponAugment = WeaponAugments.GetWeaponAugment(WeaponAugment.WeaponAugmentType.WeaponCubeStartWave);
		if (Arena.GetCurArenaIndex() <= weaponAugment.GetModValue()) { 
			return 0;
		}
		return Mathf.Max(1, Arena.GetWeaponCubesForWave(Arena.GetCurArenaIndex())/4);
	}

	private void SpawnTimeCubes (int timeCubeSpawnCount) {
		for (int i = 0; i < timeCubeSpawnCount; ++i) {
			GameObject timeCubeGO = Instantiate(timeCubePrefab, lastBallPosition, Quaternion.identity) as GameObject;

			timeCubeGO.transform.LookAt(Camera.main.transform);
			timeCubeGO.transform.rotation = Quaternion.Slerp(timeCubeGO.transform.rotation, Quaternion.LookRotation(UnityEngine.Random.onUnitSphere), 0.1f);
			timeCubeGO.GetComponent<TimeCube>().timeCubeValue = 1;
		}

		NewGamePlus.StatTrackTimeCubes(timeCubeSpawnCount);

		if (timeCubeSpawnCount == 1) {
			uiAlerts.ShowMessage("Rainbow Bonus", "Bonus Time Cube");
		} else {
			uiAlerts.ShowMessage("Rainbow Bonus", timeCubeSpawnCount + " Time Cubes");
		}
	}

	private void SpawnWeaponCubes (long weaponCubeSpawnCount) {
		for (int i = 0; i < weaponCubeSpawnCount; ++i) {
			GameObject weaponCubeGO = Instantiate(weaponCubePrefab, lastBallPosition, Quaternion.identity) as GameObject;

			weaponCubeGO.transform.LookAt(Camera.main.transform);
			weaponCubeGO.transform.rotation = Quaternion.Slerp(weaponCubeGO.transform.rotation, Quaternion.LookRotation(UnityEngine.Random.onUnitSphere), 0.1f);
			weaponCubeGO.GetComponent<WeaponCube>().weaponCubeValue = 1;
		}

		WeaponCubeBank.StatTrackWeaponCubes((int) weaponCubeSpawnCount);

		if (weaponCubeSpawnCount == 1) {
			uiAlerts.ShowMessage("Rainbow Bonus", "Bonus Weapon Cube");
		} else {
			uiAlerts.ShowMessage("Rainbow Bonus", weaponCubeSpawnCount + " Weapon Cubes");
		}
	}

	private double GetRainbowBallGold() {
		// Minutes of peak income: at 50 gold per second for 2 minutes this is 50 * 120 = 6,000.
		return GoldBank.GetMaxGoldPerSec() * (Artifacts.GetRainbowBallGoldMinutes() * 60);
	}

	private void SpawnGold(double totalGold) {
		ps.Emit(100);
		// Split into ten pieces, each rounded up, so the total paid can exceed the request: 95
		// gives ten pieces of 10, which is 100.
		double goldPiece = totalGold/10;
		for (var i = 0; i < 10; ++i) {
			GameObject goldGO = Instantiate(goldPrefab, ballT.position, ballT.rotation) as GameObject;
			goldGO.transform.rotation = Quaternion.LookRotation(UnityEngine.Random.onUnitSphere);
			goldGO.GetComponent<Gold>().goldValue = System.Math.Ceiling(goldPiece);
			goldGO.GetComponent<Gold>().goldSource = Gold.GoldSource.RainbowBall;
		}

		uiAlerts.ShowMessage("Rainbow Bonus", ClickerUtils.FormatValue(totalGold) + " Gold");
	}
}
