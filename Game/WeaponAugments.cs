/*
 * Scene singleton that owns one WeaponAugment per type, indexed by the enum value; its static
 * methods all go through the last instance to run Awake. It also holds the buy/sell mode flag and
 * saves augment levels as a JSON array in type order.
 */
using UnityEngine;
using UnityEngine.Events;

public class WeaponAugments : MonoBehaviour
{
	public class WeaponAugmentsEvent : UnityEvent
	{
	}

	private WeaponAugment[] weaponAugments;

	private bool isBuyMode = true;

	public static WeaponAugmentsEvent onBuyModeChanged;

	private static WeaponAugments instance = null;

	private void Awake()
	{
		instance = this;
		weaponAugments = new WeaponAugment[(int)WeaponAugment.WeaponAugmentType.Total];
		for (int i = 0; i < weaponAugments.Length; i++)
		{
			weaponAugments[i] = new WeaponAugment((WeaponAugment.WeaponAugmentType)i);
		}
		// Start runs in a second pass because each Start looks up other augments, which must
		// already be created.
		for (int j = 0; j < weaponAugments.Length; j++)
		{
			weaponAugments[j].Start();
		}
		onBuyModeChanged = new WeaponAugmentsEvent();
	}

	public static WeaponAugment GetWeaponAugment(WeaponAugment.WeaponAugmentType augmentType)
	{
		return instance.weaponAugments[(int)augmentType];
	}

	/// <summary>
	/// For an augment at level n, this adds the prices at levels 0 to n − 1, capped at maxLevel.
	/// ClickLauncherUnlock at level 1 adds 1.
	/// </summary>
	public static ulong GetTotalSpentWeaponCubes()
	{
		ulong totalSpent = 0;
		foreach (WeaponAugment weaponAugment in instance.weaponAugments)
		{
			for (uint level = 0u; level < weaponAugment.GetLevel() && level < weaponAugment.GetMaxLevel(); level++)
			{
				totalSpent += weaponAugment.GetUpgradeCost(level);
			}
		}
		return totalSpent;
	}

	public static void SetBuyMode(bool newIsBuyMode)
	{
		instance.isBuyMode = newIsBuyMode;
		onBuyModeChanged.Invoke();
	}

	public static bool IsBuyMode()
	{
		return instance.isBuyMode;
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		JSONObject augmentsJson = new JSONObject(JSONObject.Type.ARRAY);
		json.AddField("WeaponAugments", augmentsJson);
		for (int i = 0; i < weaponAugments.Length; i++)
		{
			augmentsJson.Add(weaponAugments[i].ToJson());
		}
		return json;
	}

	public void FromJson(JSONObject json)
	{
		if (json.HasField("WeaponAugments"))
		{
			JSONObject augmentsJson = json["WeaponAugments"];
			// Entries match augments by position; extra entries are ignored, and augments with no
			// entry keep their current levels.
			for (int i = 0; i < augmentsJson.Count && i < weaponAugments.Length; i++)
			{
				weaponAugments[i].FromJson(augmentsJson[i]);
			}
		}
	}
}
