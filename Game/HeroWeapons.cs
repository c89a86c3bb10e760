using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Each hero's weapon: keeps a live block of the current enemy as its target and, while the hero has
/// a level, fires its projectile at it every fireInterval seconds.
/// </summary>
public class HeroWeapons : MonoBehaviour
{
	public enum WeaponType { PulsePistol, FlakCannon, SpreadRifle, RocketLauncher, ParticleBall }

	public class TargetChangedEvent : UnityEvent<WeaponType, BoxEnemy> { }
	public static TargetChangedEvent onTargetChanged = new TargetChangedEvent();

	// Indexed by WeaponType: Projectile + ProjectileDamager (the rocket's with RocketTailParticles).
	public GameObject[] projectilePrefabs;
	public float fireInterval = 0.5f;

	BoxEnemy[] targets = new BoxEnemy[5];
	float nextFireTime;

	void Update()
	{
		if (Time.time < nextFireTime)
			return;
		nextFireTime = Time.time + fireInterval;
		Vector3 p = transform.position;
		for (int i = 0; i < targets.Length; i++)
		{
			WeaponType t = (WeaponType)i;
			// Every type keeps a target, so the pistol's auto-aim follows one even without its hero.
			if (targets[i] == null || !targets[i].IsAlive())
			{
				targets[i] = Arena.GetRandomTarget();
				if (targets[i] == null)
					continue;
				onTargetChanged.Invoke(t, targets[i]);
			}
			double damage = Heroes.GetHeroDPS(t) * fireInterval;
			if (damage <= 0)
				continue;
			GameObject go = Instantiate(projectilePrefabs[i], p, Quaternion.LookRotation(targets[i].transform.position - p)) as GameObject;
			go.SetActive(true);
			ProjectileDamager damager = go.transform.GetComponentInChildren<ProjectileDamager>();
			damager.damage = damage;
			damager.weaponType = t;
		}
	}
}
