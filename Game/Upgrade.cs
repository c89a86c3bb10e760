using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One purchasable step: a skill's upgrade (Skills) or an ability (ActiveAbilities.Ability).
/// Purchase and MakeAvailableForPurchase only set state, so a load may call them again.
/// </summary>
public class Upgrade
{
	public enum Mod { ClickDamage }
	public class Mods : Dictionary<Mod, double> { }

	public string shortName;
	public Func<string> descriptionDelegate;
	public Sprite sprite;
	public double cost;
	public int levelRequired;
	public Mods mods = new Mods();

	bool purchased, available;

	public Upgrade() { }

	public Upgrade(int levelRequired, string shortName, string description, Sprite sprite, Mods mods)
	{
		this.levelRequired = levelRequired;
		this.shortName = shortName;
		descriptionDelegate = () => description;
		this.sprite = sprite;
		this.mods = mods;
	}

	public void Purchase()
	{
		purchased = true;
		available = false;
	}

	public void MakeAvailableForPurchase()
	{
		available = !purchased;
	}

	public bool IsPurchased()
	{
		return purchased;
	}
}
