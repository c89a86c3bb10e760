/*
 * Drives one holiday ball's visuals: Show turns on the model for the chosen reward along with its
 * trail and sound, and the ball hides itself after 30 seconds or when clicked. The
 * reduce-particles setting suppresses both the trail and the click burst.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class HolidayBall : MonoBehaviour {

	public GameObject[] modelGOs;
	public ParticleSystem trailPS;
	public ParticleSystem clickedPS;
	public AudioSource audioSource;
	public string alertMessage = "Happy Holidays!";

	void Awake () {
		foreach (GameObject modelGO in modelGOs) {
			modelGO.SetActive(false);
		}
		trailPS.enableEmission = false;
		audioSource.Stop();
	}

	public void Show(HolidayBallManager.RewardType rewardType) {
		// modelGOs is indexed by RewardType, so it needs one model per reward in enum order: Gold,
		// MaxDamage, TimeCube, WeaponCube.
		modelGOs[(int)rewardType].SetActive(true);
		if (!Settings.GetToggleValue(Settings.Setting_Toggle.ReduceParticles)) {
			trailPS.enableEmission = true;
		}
		audioSource.Play();
		Invoke("Hide", 30f);
	}

	void Hide() {
		foreach (GameObject modelGO in modelGOs) {
			modelGO.SetActive(false);
		}
		trailPS.enableEmission = false;		
		audioSource.Stop();
	}
	
	public void OnClicked() {
		if (!Settings.GetToggleValue(Settings.Setting_Toggle.ReduceParticles)) {
			clickedPS.Emit((int)clickedPS.emissionRate);
		}
		Hide();
	}

}
