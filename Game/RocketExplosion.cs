/*
 * Plays the explosion sound once at its position, then destroys itself after timeUntilSelfDestruct
 * seconds; Start runs as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class RocketExplosion : MonoBehaviour {
	public AudioClip explosionAudioClip;
	public float timeUntilSelfDestruct = 0.5f;

	private IEnumerator Start () {
		OneShotAudio.Play(explosionAudioClip, transform.position, 1.0f, OneShotAudio.AudioQueue.Explosions);
		yield return new WaitForSeconds(timeUntilSelfDestruct);
		Destroy(gameObject);
	}
}
