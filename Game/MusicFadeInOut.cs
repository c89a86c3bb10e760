/*
 * Fades the attached music in from silence over two seconds at start; FadeOut, called through the
 * static instance, fades it to silence over a given duration.
 */
using UnityEngine;
using System.Collections;

public class MusicFadeInOut : MonoBehaviour {
	AudioSource audioSource;
	
	static MusicFadeInOut instance;
	
	void Awake() {
		instance = this;
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = 0f;
	}
	
	IEnumerator Start() {
		float duration = 2f;
		// Volume rises by 1/duration per second, which is 0.5 per second here, and is set to
		// exactly 1 once the loop ends.
		float step = 1f / duration;
		while (audioSource.volume < 1f) {
			audioSource.volume += (Time.deltaTime * step);
			yield return 0;
		}
		audioSource.volume = 1f;
	}
	
	public static void FadeOut(float duration) {
		instance.StartCoroutine(instance.FadeOutCoroutine(duration));
	}
	
	IEnumerator FadeOutCoroutine(float duration) {
		float step = 1f / duration;
		while (audioSource.volume > 0f) {
			audioSource.volume -= (Time.deltaTime * step);
			yield return 0;
		}
		audioSource.volume = 0f;
	}
}
