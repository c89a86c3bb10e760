using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Modal settings canvas, closed by buttonClose or by the menu entries that open another pop-up.
/// Hidden by its canvas only, so its rows (mute, pairing, sign-in) wake with the scene.
/// </summary>
public class UIPopUpSettings : MonoBehaviour
{
    public Button buttonClose;
    public BlurOptimized blurOptimized;
    public SettingsAdvertising settingsAdvertising;

    Canvas canvasPopUp;

    void Awake()
    {
        canvasPopUp = GetComponent<Canvas>();
        buttonClose.onClick.AddListener(Hide);
        SetVisible(false);
    }

    public void Show()
    {
        SetVisible(true);
        settingsAdvertising.Show();
    }

    public void Hide()
    {
        SetVisible(false);
    }

    void SetVisible(bool visible)
    {
        canvasPopUp.enabled = visible;
        if (blurOptimized != null)
        {
            blurOptimized.enabled = visible;
        }
    }
}
