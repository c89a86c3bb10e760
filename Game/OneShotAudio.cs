/*
 * Plays short sound effects from pools of six AudioSources per queue, reused in rotation and
 * created on first use. Each queue accepts at most one play per 0.1 seconds and drops the rest, so
 * bursts of explosions or pickups do not stack. Explosions scale their pitch with the time scale,
 * while pickups leave pitch untouched.
 */
using UnityEngine;
using UnityEngine.Audio;

public class OneShotAudio : MonoBehaviour {
	
	public enum AudioQueue {
		Explosions,
		Pickups,
		Total
	}
	
	public AudioMixerGroup sfxGroup;

	static OneShotAudio instance;
	static bool[] useTimeScale = new bool[] {
		true, false
	};
	
	static readonly int AUDIO_SOURCES_PER_QUEUE = 6;
	static AudioSource[][] audioSources = new AudioSource[(int)AudioQueue.Total][];
	static int[] nextAudioSource = new int[AUDIO_SOURCES_PER_QUEUE];
	static float[] nextPlayTime = new float[(int)AudioQueue.Total];

	void Awake() {
		instance = this;
	}
	
	public static void Play(AudioClip audioClip, Vector3 pos, float volume, AudioQueue queue) {
		if (nextPlayTime[(int)queue] > Time.time) {
			return;
		}
		nextPlayTime[(int)queue] = Time.time + 0.1f;
		AudioSource audioSource = GetAudioSource(queue);
		audioSource.transform.position = pos;
		audioSource.clip = audioClip;
		if (useTimeScale[(int)queue]) {
			audioSource.pitch = Time.timeScale;
		}
		audioSource.volume = volume;
		audioSource.Play();
	}
	
	static void CreateAudioSources() {
		for (int queue = 0; queue < (int)AudioQueue.Total; queue++) {
			audioSources[queue] = new AudioSource[AUDIO_SOURCES_PER_QUEUE];
			for (int i = 0; i < AUDIO_SOURCES_PER_QUEUE; i++) {
				GameObject oneShotAudioGO = new GameObject("OneShotAudio");
				AudioSource audioSource = oneShotAudioGO.AddComponent<AudioSource>();
				audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
				audioSource.minDistance = 15f;
				audioSource.maxDistance = 100f;
				// Reads sfxGroup from the instance, so an OneShotAudio must have run Awake before
				// the first Play.
				audioSource.outputAudioMixerGroup = instance.sfxGroup;
				audioSources[queue][i] = audioSource;
			}
		}
	}
	
	static AudioSource GetAudioSource(AudioQueue queue) {
		// Also rebuilds the pool when the first source is gone, for example after its GameObject
		// was destroyed, which Unity reports as null.
		if (audioSources[(int)queue] == null || audioSources[(int)queue][0] == null) {
			CreateAudioSources();
		}
		
		AudioSource audioSource = audioSources[(int)queue][nextAudioSource[(int)queue]];
		// Rotates through the pool, so the seventh play on a queue reuses the first source and
		// cuts it off if it is still playing.
		nextAudioSource[(int)queue] = (nextAudioSource[(int)queue] + 1) % AUDIO_SOURCES_PER_QUEUE;
		
		return audioSource;
	}
}
