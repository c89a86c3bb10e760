/// <summary>
/// A pointer-only weapon that UICursor knows about; nothing in this version creates one.
/// </summary>
public class ClickCursor : ClickerWeapon
{
	protected override string WeaponName()
	{
		return "ClickCursor";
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

	public bool ShouldShowArrowCursor()
	{
		return !isIdle;
	}
}
