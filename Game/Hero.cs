using UnityEngine.Events;

/// <summary>
/// One team member: a weapon type and its level.
/// </summary>
public class Hero
{
	public UnityEvent onGoldOverpoweredChanged = new UnityEvent();

	public HeroWeapons.WeaponType weaponType;
	public int level;

	// Per weapon type: DPS per level and the price of the first level.
	static double[] baseDPS = { 5, 22, 100, 450, 2000 }, baseCost = { 50, 250, 1250, 6250, 31250 };

	int goldOverpoweredLevel;

	public Hero(HeroWeapons.WeaponType weaponType)
	{
		this.weaponType = weaponType;
	}

	public double GetDPS()
	{
		return baseDPS[(int)weaponType] * level;
	}

	public int GetGoldOverpoweredLevel()
	{
		return goldOverpoweredLevel;
	}

	// How many powers of ten the gold exceeds the level-up price by.
	internal void RefreshGoldOverpowered()
	{
		double price = baseCost[(int)weaponType] * System.Math.Pow(1.07, level);
		int overpoweredLevel = System.Math.Max(0, (int)System.Math.Log10(GoldBank.TotalGold() / price));
		if (overpoweredLevel == goldOverpoweredLevel)
			return;
		goldOverpoweredLevel = overpoweredLevel;
		onGoldOverpoweredChanged.Invoke();
	}
}
