/*
 * Spawns a holiday ball every seven to nine minutes while a holiday is active and pays out a
 * random reward when the ball is clicked. Start waits until HolidayManager has resolved the
 * holiday, then picks the HolidayBall for that holiday, and SpawnBall chooses the reward and shows
 * it. OnBallClicked pays the reward once per spawn, guarded by isAlive. RefreshEffects toggles the
 * snow particles and reruns whenever the holiday is re-read or the reduce-particles setting
 * changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class HolidayBallManager : MonoBehaviour {
	public enum RewardType {
		Gold,
		MaxDamage,
		TimeCube,
		WeaponCube,
	}
	
	public GameObject goldPrefab;
	public GameObject timeCubePrefab;
	public GameObject weaponCubePrefab;
	public GameObject snowPS;
	public Transform ballT;
	public UIAlerts uiAlerts;
	public Animator ballAnimator;
	/// <summary>
	/// Indexed by HolidayType, so entry 0 is the Halloween ball and entry 1 the Christmas ball.
	/// </summary>
	public HolidayBall[] holidayBalls;
	
	RewardType rewardType;
	bool isAlive;
	HolidayBall curHolidayBall;
	
	IEnumerator Start() {
		HolidayManager.HolidayType holidayType = HolidayManager.GetHolidayType();
		// Unknown means the first date lookup has not finished; polling each frame keeps spawning
		// and effects from starting before the holiday is known.
		while (holidayType == HolidayManager.HolidayType.Unknown) {
			yield return 0;
			holidayType = HolidayManager.GetHolidayType();
		}

		Settings.onToggleChanged.AddListener(OnSettingsToggleChanged);
		
		RefreshEffects();

		// Random.Range with ints excludes the upper bound, so the delay is 7, 8 or 9 minutes. Time
		// spent offline counts toward it, with a 30 second floor; for example, 480 s minus 600
		// offline seconds gives 30 s.
		float firstDelay = 60 * Random.Range(7, 10);
		firstDelay = Mathf.Max(30f, firstDelay - (float)SaveLoad.GetOfflineSeconds());
		yield return new WaitForSeconds(firstDelay);
		while (true) {
			// With no holiday the loop keeps running and re-reads the holiday after each wait, so
			// balls start appearing once a holiday begins.
			if (holidayType != HolidayManager.HolidayType.None) {
				curHolidayBall = holidayBalls[(int)holidayType];
				SpawnBall();
			}
			yield return new WaitForSeconds(60 * Random.Range(7, 10));
			holidayType = HolidayManager.GetHolidayType();
			RefreshEffects();
		}
	}

	void OnSettingsToggleChanged (Settings.Setting_Toggle settingToggle,
	                              bool isEnabled) {
		if (settingToggle == Settings.Setting_Toggle.ReduceParticles) {
			RefreshEffects();
		}
	}
	
	void SpawnBall() {
		ballAnimator.SetTrigger("Active");
		// isAlive lets OnBallClicked pay out only once for this spawn.
		isAlive = true;
		rewardType = ChooseReward();
		curHolidayBall.Show(rewardType);
	}
	
	RewardType ChooseReward() {
		// Gold is always offered; each other reward is added only when its unlock condition holds.
		// One is then picked uniformly, so with all four available each has a one in four chance.
		List<RewardType> availableRewardTypes = new List<RewardType>();
		availableRewardTypes.Add(RewardType.Gold);
		if (ActiveAbilities.GetPurchasedAbilityTotal() > 0) {
			availableRewardTypes.Add(RewardType.MaxDamage);
		}
		if (Arena.GetCurArenaIndex() >= 100) {
			availableRewardTypes.Add(RewardType.TimeCube);
		}
		// Weapon cubes unlock from the wave given by the WeaponCubeStartWave augment's value.
		if (Arena.GetCurArenaIndex() >= WeaponAugments.GetWeaponAugment(WeaponAugment.WeaponAugmentType.WeaponCubeStartWave).GetModValue()) {
			availableRewardTypes.Add(RewardType.WeaponCube);
		}
		return availableRewardTypes[Random.Range(0, availableRewardTypes.Count)];
	}
	
	public void OnBallClicked() {
		if (!isAlive) {
			return;
		}
		
		isAlive = false;
		curHolidayBall.OnClicked();
		
		switch (rewardType) {
			case RewardType.Gold:
				SpawnGold();
				break;
			case RewardType.TimeCube:
				SpawnTimeCubes();
				break;
			case RewardType.WeaponCube:
				SpawnWeaponCubes();
				break;
			case RewardType.MaxDamage:
				ActiveAbilities.FreeMaximumDamage(curHolidayBall.alertMessage);
				break;
		}
	}
	
	void SpawnGold() {
		// Pays five minutes of the best gold rate, split across ten coins with each coin rounded
		// up. For example, 7 gold/s gives 2100 in total and 210 per coin.
		double goldReward = GoldBank.GetMaxGoldPerSec() * 300d;
		double goldPer = goldReward / 10d;
		int coins = 10;
		for (int i = 0; i < coins; i++) {
			GameObject goldGO = Instantiate(goldPrefab, ballT.position, ballT.rotation) as GameObject;
			goldGO.transform.rotation = Quaternion.LookRotation(Random.onUnitSphere);
			goldGO.GetComponent<Gold>().goldValue = System.Math.Ceiling(goldPer);
			goldGO.GetComponent<Gold>().goldSource = Gold.GoldSource.RainbowBall;
		}
		uiAlerts.ShowMessage(curHolidayBall.alertMessage, ClickerUtils.FormatValue(goldReward) + " Gold");
	}
	
	void SpawnTimeCubes() {
		// A quarter of the current wave's time cube count, using integer division with a floor of
		// one, so 10 gives 2 and 3 gives 1.
		int timeCubeCount = Mathf.Max(1, Arena.GetTimeCubesForWave(Arena.GetCurArenaIndex()) / 4);
		for (int i = 0; i < timeCubeCount; i++) {
			GameObject timeCubeGO = Instantiate(timeCubePrefab, ballT.position, Quaternion.identity) as GameObject;
			// Faces the cube toward the camera, then slerps it 10% toward a random direction for a
			// slight scatter.
			timeCubeGO.transform.LookAt(Camera.main.transform);
			timeCubeGO.transform.rotation = Quaternion.Slerp(timeCubeGO.transform.rotation, Quaternion.LookRotation(Random.onUnitSphere), 0.1f);
			timeCubeGO.GetComponent<TimeCube>().timeCubeValue = 1;
		}
		NewGamePlus.StatTrackTimeCubes(timeCubeCount);
		if (timeCubeCount == 1) {
			uiAlerts.ShowMessage(curHolidayBall.alertMessage, "1 Time Cube");
		} else {
			uiAlerts.ShowMessage(curHolidayBall.alertMessage, timeCubeCount + " Time Cubes");
		}
	}
	
	void SpawnWeaponCubes() {
		// Uses the same quarter-of-the-wave rule with a floor of one as time cubes.
		long weaponCubeCount = Mathf.Max(1, Arena.GetWeaponCubesForWave(Arena.GetCurArenaIndex()) / 4);
		for (int i = 0; i < weaponCubeCount; i++) {
			GameObject weaponCubeGO = Instantiate(weaponCubePrefab, ballT.position, Quaternion.identity) as GameObject;
			weaponCubeGO.transform.LookAt(Camera.main.transform);
			weaponCubeGO.transform.rotation = Quaternion.Slerp(weaponCubeGO.transform.rotation, Quaternion.LookRotation(Random.onUnitSphere), 0.1f);
			weaponCubeGO.GetComponent<WeaponCube>().weaponCubeValue = 1;
		}
		WeaponCubeBank.StatTrackWeaponCubes((int)weaponCubeCount);
		if (weaponCubeCount == 1) {
			uiAlerts.ShowMessage(curHolidayBall.alertMessage, "1 Weapon Cube");
		} else {
			uiAlerts.ShowMessage(curHolidayBall.alertMessage, weaponCubeCount + " Weapon Cubes");
		}
	}

	void RefreshEffects() {
		bool isReducedParticles = Settings.GetToggleValue(Settings.Setting_Toggle.ReduceParticles);
		// Halloween matches no case, so the snow object keeps whatever state it already had.
		switch (HolidayManager.GetHolidayType()) {
			case HolidayManager.HolidayType.Christmas:
				if (isReducedParticles) {
					snowPS.SetActive(false);
				} else {
					snowPS.SetActive(true);
				}
				break;
			case HolidayManager.HolidayType.None:
			case HolidayManager.HolidayType.Unknown:
				snowPS.SetActive(false);
				break;
		}
	}
}
