using UnityEngine;

/// <summary>
/// UIButtonSwitchToWeaponCubes allows you to switch to the WeaponAugments, allowing you to spend
/// WeaponCubes.
/// </summary>
public class UIButtonSwitchToWeaponCubes : MonoBehaviour
{
    void Awake()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// The counterpart of the time-cube switch; the artifacts popup closes first.
    /// </summary>
    void OnClick()
    {
        UIPopUpArtifacts.HidePopUp();
        UIPopUpWeaponAugments.ShowPopUp();
    }
}
