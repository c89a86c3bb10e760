/*
 * Turns a moving projectile into a hit. A coroutine casts a ray along the path covered since its
 * last check. On the first hit it damages everything within one unit of the impact point, plays
 * effects and destroys the whole projectile hierarchy.
 */
using UnityEngine;
using System.Collections;

public class ProjectileDamager : MonoBehaviour {
	public double damage;
	public GameObject exposionPrefab;
	public HeroWeapons.WeaponType weaponType;
	private Vector3 previousPosition;
	/// <summary>
	/// Bit mask for physics layers 9 and 11. Both the ray and the splash sphere use it, so
	/// colliders on other layers are ignored.
	/// </summary>
	private int hitboxMask = 1 << 11 | 1 << 9;

	private void Start () {
		previousPosition = transform.position;
		StartCoroutine(CheckForCollisions());
	}

	private IEnumerator CheckForCollisions () {
		while (true) {
			// Sweeping the segment from the last position catches targets that a fast projectile
			// would pass between checks.
			Vector3 movementThisStep = transform.position - previousPosition;
			float movementMagnitude = movementThisStep.magnitude;
			RaycastHit hitInfo;
			if (Physics.Raycast(previousPosition, movementThisStep, out hitInfo, movementMagnitude, hitboxMask)) {
				ProcessHit(hitInfo);
			}
			previousPosition = transform.position;
			yield return new WaitForSeconds(0.03333333333333333333f);
		}
	}

	private void ProcessHit (RaycastHit hit) {
		Collider[] overlapColliders = Physics.OverlapSphere(hit.point, 1, hitboxMask);
		foreach (Collider col in overlapColliders) {
			ApplyDamage(col);
		}

		if (weaponType == HeroWeapons.WeaponType.RocketLauncher) {
			VirtualPS.SmallExplosion(hit.point);
		}
		VirtualPS.Sparks(transform.position, weaponType, VirtualPS.SparkType.small, 0f);
		Destroy(transform.root.gameObject);
	}

	private void ApplyDamage (Collider collider) {
		BoxEnemy boxEnemy = collider.GetComponent<BoxEnemy>();
		if (boxEnemy != null && boxEnemy.IsAlive()) {
			VirtualPS.Sparks(collider.transform.position, weaponType, VirtualPS.SparkType.small, 0f);
			boxEnemy.ApplyClickDamage(damage, weaponType);
		} else {
			// A collider without a living box enemy falls through to these named objects, whose
			// handlers sit on the parent.
			if (collider.gameObject.name == "RainbowBall") {
				collider.transform.parent.GetComponent<RainbowBall>().OnRainbowBallClicked();
			} else if (collider.gameObject.name == "HolidayBall") {
				collider.transform.parent.GetComponent<HolidayBallManager>().OnBallClicked();
			}
		}
	}
}
