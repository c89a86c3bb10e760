/*
 * Spins the object about a local axis at speed degrees per second.
 */
using UnityEngine;

public class RotateOnAxis : MonoBehaviour {
	public Vector3 roationAxis;
	public float speed = 10.0f;
	
	void Update () {
		transform.Rotate(roationAxis, Time.deltaTime * speed, Space.Self);
	}
}
