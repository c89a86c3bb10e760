using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD gold counter, and the world points that gold, time cube and weapon cube pickups fly to.
/// </summary>
public class WidgetGold : MonoBehaviour
{
	public Text textGold;
	public Transform goldPoint;
	public Transform timeCubePoint;
	public Transform weaponCubePoint;

	private static WidgetGold instance;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Subscribes in Start because GoldBank creates its event in its Awake.
	/// </summary>
	private void Start()
	{
		GoldBank.onGoldChanged.AddListener(OnGoldChanged);
		OnGoldChanged();
	}

	private void OnGoldChanged()
	{
		textGold.text = ClickerUtils.FormatValue(GoldBank.TotalGold());
	}

	public static Vector3 GetPosition()
	{
		return instance == null ? Vector3.zero : instance.goldPoint.position;
	}

	public static Vector3 GetTimeCubeCollectionPoint()
	{
		return instance == null ? Vector3.zero : instance.timeCubePoint.position;
	}

	public static Vector3 GetWeaponCubeCollectionPoint()
	{
		return instance == null ? Vector3.zero : instance.weaponCubePoint.position;
	}
}
