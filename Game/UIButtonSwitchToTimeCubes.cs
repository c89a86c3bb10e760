using UnityEngine;

/// <summary>
/// UIButtonSwitchToTimeCubes allows you to switch to the Artifacts, allowing you to spend
/// TimeCubes.
/// </summary>
public class UIButtonSwitchToTimeCubes : MonoBehaviour
{
    void Awake()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Only one cube popup is open at a time.
    /// </summary>
    void OnClick()
    {
        UIPopUpWeaponAugments.HidePopUp();
        UIPopUpArtifacts.ShowPopUp();
    }
}
