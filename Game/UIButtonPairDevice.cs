/*
 * Shows the device pairing state. When no pair code is stored, it opens a pairing pop-up from the
 * settings pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UIButtonPairDevice allows you to pair your device so your saved progress can be remotely accesed
/// </summary>
public class UIButtonPairDevice: MonoBehaviour, IPointerClickHandler
{
    public Text textDeviceSummary;
    public Text textButtonLabel;

    public UIPopUpPairDevice popUpPairDevice;
    public UIPopUpSettings uiPopUpSettings;

    void Awake() {
        // A paired device, or an unpaired one that still has a stored pair code, hides the button
        // and only updates the summary text.
        if (BelbeRia.TG_Services.IsPaired == true) {
            textDeviceSummary.text = "Device Paired\nCloud Save Active";
            gameObject.SetActive(false);
        }
        else if (PlayerPrefs.HasKey("PairCode")) {
            textDeviceSummary.text = "Cloud Not Reachable";
            gameObject.SetActive(false);
        }
        else {
            textButtonLabel.text = "Pair Device";
        }
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData) {
        uiPopUpSettings.Hide();

        popUpPairDevice.Show( OnClickYesNo);
    }
    #endregion

    void OnClickYesNo(bool yesClicked) {
        if (yesClicked) {
        }

        // The settings pop-up returns whatever the answer was.
        uiPopUpSettings.Show();
    }
}
