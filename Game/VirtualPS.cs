using UnityEngine;

/// <summary>
/// Shared particle systems behind static calls: each effect moves its system to the spot and emits
/// a burst. Without an instance (a scene with no effects) the calls do nothing.
/// </summary>
public class VirtualPS : MonoBehaviour
{
	public enum SparkType
	{
		small,
		medium,
		large
	}

	// One spark system per HeroWeapons.WeaponType, indexed by its value.
	public ParticleSystem[] sparks;
	public ParticleSystem smallExplosion;
	public ParticleSystem rocketTail;
	public ParticleSystem artifactBuy;
	public ParticleSystem artifactSell;
	public ParticleSystem dimensionShift;

	private static VirtualPS instance;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// 4, 8 or 16 sparks by type, times 1 + extra.
	/// </summary>
	public static void Sparks(Vector3 position, HeroWeapons.WeaponType weaponType, SparkType sparkType, float extra)
	{
		if (instance != null)
		{
			Emit(instance.sparks[(int)weaponType], position, (int)((4 << (int)sparkType) * (1f + extra)));
		}
	}

	public static void SmallExplosion(Vector3 position)
	{
		if (instance != null)
		{
			Emit(instance.smallExplosion, position, 20);
		}
	}

	public static void RocketTail(Vector3 position, Quaternion rotation)
	{
		if (instance != null)
		{
			instance.rocketTail.transform.rotation = rotation;
			Emit(instance.rocketTail, position, 1);
		}
	}

	public static void ArtifactBuy()
	{
		if (instance != null)
		{
			Emit(instance.artifactBuy, 30);
		}
	}

	public static void ArtifactSell()
	{
		if (instance != null)
		{
			Emit(instance.artifactSell, 30);
		}
	}

	public static void DimensionShift()
	{
		if (instance != null)
		{
			Emit(instance.dimensionShift, 100);
		}
	}

	private static void Emit(ParticleSystem particleSystem, Vector3 position, int count)
	{
		particleSystem.transform.position = position;
		Emit(particleSystem, count);
	}

	/// <summary>
	/// ReduceParticles emits a quarter (so single particles such as a rocket's tail not at all).
	/// </summary>
	private static void Emit(ParticleSystem particleSystem, int count)
	{
		if (Settings.GetToggleValue(Settings.Setting_Toggle.ReduceParticles))
		{
			count /= 4;
		}
		if (count > 0)
		{
			particleSystem.Emit(count);
		}
	}
}
