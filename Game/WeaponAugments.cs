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

	/// <summary>
	/// All augments are constructed before any Start runs, because Start looks up other augments
	/// through this instance.
	/// </summary>
	private void Awake()
	{
		instance = this;
		weaponAugments = new WeaponAugment[20];
		for (int i = 0; i < weaponAugments.Length; i++)
		{
			weaponAugments[i] = new WeaponAugment((WeaponAugment.WeaponAugmentType)i);
		}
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
	/// Sum of what every owned level cost to buy, recomputed from the current curves rather than
	/// from stored spending.
	/// </summary>
	public static ulong GetTotalSpentWeaponCubes()
	{
		ulong num = 0uL;
		WeaponAugment[] array = instance.weaponAugments;
		foreach (WeaponAugment weaponAugment in array)
		{
			for (uint num2 = 0u; num2 < weaponAugment.GetLevel() && num2 < weaponAugment.GetMaxLevel(); num2++)
			{
				num += weaponAugment.GetUpgradeCost(num2);
			}
		}
		return num;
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
		JSONObject jSONObject = new JSONObject();
		JSONObject jSONObject2 = new JSONObject(JSONObject.Type.ARRAY);
		jSONObject.AddField("WeaponAugments", jSONObject2);
		for (int i = 0; i < weaponAugments.Length; i++)
		{
			jSONObject2.Add(weaponAugments[i].ToJson());
		}
		return jSONObject;
	}

	public void FromJson(JSONObject json)
	{
		if (json.HasField("WeaponAugments"))
		{
			JSONObject jSONObject = json["WeaponAugments"];
			// Entries beyond the twenty known types are ignored; each entry overwrites its own
			// type field from the save.
			for (int i = 0; i < jSONObject.Count && i < 20; i++)
			{
				weaponAugments[i].FromJson(jSONObject[i]);
			}
		}
	}
}
