/*
 * Moves the object in a straight line at velocity units per second along the forward direction it
 * had at spawn, and destroys it after maxLifetime seconds.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {
	
	public float velocity;
	public float maxLifetime;

	Vector3 moveDir;
	
	void Start () {
		moveDir = transform.forward;
		StartCoroutine(TimedDespawn());
	}
	
	IEnumerator TimedDespawn() {
		yield return new WaitForSeconds(maxLifetime);
		Destroy(gameObject);
	}
	
	void Update () {
		transform.position += moveDir * Time.deltaTime * velocity;
	}
}
