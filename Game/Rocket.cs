/*
 * Orbits launcher rockets around a pivot. SetRocketIndex scales each rocket's speed and places it
 * on a circle, and Update spins the pivot while easing the projectile out to its radius.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {
	public Transform projectilePivotT;
	public Transform projectileT;
	public float rotationSpeed = 100;
	private float rotationOffset;
	private float timer = 0;

	public void SetRocketIndex (int index, int totalRockets) {
		Projectile p = GetComponent<Projectile>();
		p.velocity *= (float) (WeaponAugments.GetWeaponAugment(WeaponAugment.WeaponAugmentType.ClickLauncherRocketSpeed).GetModValue() * 0.01);

		if (index == 0) {
			enabled = false;
			return;
		}
		// Rocket 0 stays in the centre, so the others share the circle: with 5 rockets, they sit
		// at 90, 180, 270 and 360 degrees.
		rotationOffset = 360.0f / (totalRockets - 1) * index;
		projectilePivotT.eulerAngles = new Vector3(0, 0, rotationOffset);
	}

	private void Update () {
		projectilePivotT.localRotation = Quaternion.Euler(0, 0, Time.time * rotationSpeed + rotationOffset);
		if (timer < 1) {
			// Reaches 1 after about 0.2 s, which moves the projectile one unit out.
			timer += Time.deltaTime * 5;
			projectileT.localPosition = new Vector3(Mathf.Lerp(0, 1, timer), 0, 0);
		}
	}
}
