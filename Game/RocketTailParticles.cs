/*
 * Emits a rocket tail particle at the object's current position and rotation every spawnDelay
 * seconds for as long as it exists.
 */
using UnityEngine;
using System.Collections;

public class RocketTailParticles : MonoBehaviour {
	public float spawnDelay = 0.025f;

	private void Start () {
		StartCoroutine(SpawnParticles());
	}
	
	private IEnumerator SpawnParticles () {
		while (true) {
			VirtualPS.RocketTail(transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnDelay);
		}
	}
}
