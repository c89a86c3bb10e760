/*
 * Fires one click shot. Shoot rolls a critical once and computes the damage, then casts one or
 * more rays from the crosshair. Each ray deals damage or clicks a ball through Hit and draws a
 * tracer. The shot is then counted in the stats before the base class runs.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The tap weapon: a hitscan shot from the crosshair with a tracer; Spread Shots fans several rays,
/// Punch Through hits every block along a ray.
/// </summary>
public class ClickerPistol : ClickerWeapon
{
	public static UnityEvent onCriticalHit = new UnityEvent();

	public GameObject tracerPrefab;
	public Transform muzzle;

	/// <summary>
	/// Layers of the enemy blocks (9) and the bonus balls (11).
	/// </summary>
	const int hitboxMask = 1 << 9 | 1 << 11;

	protected override string WeaponName()
	{
		return "ClickPistol";
	}

	protected override HeroWeapons.WeaponType TargetWeaponType()
	{
		return HeroWeapons.WeaponType.PulsePistol;
	}

	protected override WeaponAugment.WeaponAugmentType IdleSpeedWeaponAugment()
	{
		return WeaponAugment.WeaponAugmentType.ClickPistolIdleSpeed;
	}

	protected override WeaponAugment.WeaponAugmentType AutoFireWeaponAugment()
	{
		return WeaponAugment.WeaponAugmentType.ClickPistolAutoFire;
	}

	protected override void Awake()
	{
		base.Awake();
		HeroWeapons.onTargetChanged.AddListener(OnTargetChanged);
	}

	/// <summary>
	/// The static event outlives this object, so the listener added in Awake is removed here.
	/// </summary>
	void OnDestroy()
	{
		HeroWeapons.onTargetChanged.RemoveListener(OnTargetChanged);
	}

	protected override void Shoot()
	{
		// Hidden (UIButtonIdleMode's Disabled mode): no shots.
		if (!weaponIsActive)
			return;
		// One roll and one damage value are shared by every ray of this shot.
		bool isCritical = Skills.GetIsCritical();
		double damage = Skills.GetClickDamage(isCritical);
		bool punchThrough = ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.PunchThrough);
		// While SpreadShots is active, the SpreadShots artifact gives the ray count; 3 rays sit at
		// -40, 0 and +40 pixels.
		int rays = ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.SpreadShots) ? (int)Artifacts.GetArtifact(Artifact.ArtifactType.SpreadShots).GetModValue() : 1;
		for (int i = 0; i < rays; i++)
		{
			// Spread rays sit 40 pixels apart across the aim.
			Ray ray = Camera.main.ScreenPointToRay(crosshairPosition + new Vector3((i - (rays - 1) / 2f) * 40f, 0, 0));
			Vector3 end = ray.origin + ray.direction * 100;
			RaycastHit hit;
			if (punchThrough)
			{
				// Every block along the ray takes damage, and the tracer keeps its full 100-unit
				// length.
				foreach (RaycastHit h in Physics.RaycastAll(ray, 100, hitboxMask))
					Hit(h, damage);
			}
			else if (Physics.Raycast(ray.origin, ray.direction, out hit, 100, hitboxMask))
			{
				Hit(hit, damage);
				// A single hit shortens the tracer to the impact point.
				end = hit.point;
			}
			GameObject go = Instantiate(tracerPrefab);
			go.SetActive(true);
			Tracer tracer = go.GetComponent<Tracer>();
			if (isCritical)
				tracer.SetCriticalTracer();
			tracer.Shoot(muzzle.position, end);
		}
		// Counted once per shot, not once per ray.
		Stats.Instance.GetStat("Total Clicks").value++;
		if (isCritical)
		{
			Stats.Instance.GetStat("Total Critical Strikes").value++;
			onCriticalHit.Invoke();
		}
		base.Shoot();
	}

	void Hit(RaycastHit hit, double damage)
	{
		Collider col = hit.collider;
		BoxEnemy boxEnemy = col.GetComponent<BoxEnemy>();
		VirtualPS.Sparks(hit.point, HeroWeapons.WeaponType.PulsePistol, VirtualPS.SparkType.small, 0f);
		// Sparks appear on every hit; a dead block falls through to the name checks.
		if (boxEnemy != null && boxEnemy.IsAlive())
			boxEnemy.ApplyClickDamage(damage, HeroWeapons.WeaponType.PulsePistol);
		else if (col.gameObject.name == "RainbowBall")
			col.transform.parent.GetComponent<RainbowBall>().OnRainbowBallClicked();
		else if (col.gameObject.name == "HolidayBall")
			col.transform.parent.GetComponent<HolidayBallManager>().OnBallClicked();
	}
}
