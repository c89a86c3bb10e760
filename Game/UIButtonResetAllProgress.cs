/*
 * Wipes all saved PlayerPrefs after a yes/no confirmation, then resets game progress and reloads
 * the Arena scene. Sound settings always survive the wipe. The pairing keys survive only when the
 * device stays paired.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using BelbeRia;

/// <summary>
/// UIButtonResetAllProgress is the button that allows you to reset all progress (A full wipe).
/// </summary>
public class UIButtonResetAllProgress : MonoBehaviour, IPointerClickHandler
{
    public UIPopUpYesNo popUpYesNo;
    public UIPopUpSettings uiPopUpSettings;
    public SaveLoad saveLoad;

    #region IPointerClickHandler implementation

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        uiPopUpSettings.Hide();

        if (ShouldUnpair())
        {
            popUpYesNo.Show("Want to reset all progress?\n\nSince you are not connected to the cloud, this device will be unpaired.\n\n<color=#ff7b00>This is not the same as Time Warp, your data will be gone.</color>", OnClickYesNo);
        }
        else
        {
            popUpYesNo.Show("Want to reset all progress?\n\n<color=#ff7b00>This is not the same as Time Warp, your data will be gone.</color>", OnClickYesNo);
        }
    }

    bool ShouldUnpair()
    {
        // True when a pair code exists but the cloud is not connected or the last cloud save
        // failed. The reset then drops the pairing too.
        return PlayerPrefs.HasKey("PairCode") && (!TG_Services.IsConnected || TGWS.cloudSaveFailed);
    }

    #endregion

    void OnClickYesNo(bool yesClicked)
    {
        if (yesClicked)
        {
            Reset();
        }

        uiPopUpSettings.Show();
    }

    void Reset()
    {
        // Sound values are read before DeleteAll and written back after it; a key that was missing
        // comes back stored as 0.
        int preservedMuteValue = PlayerPrefs.GetInt("MUTE", 0);
        float preservedSFXVolumeValue = PlayerPrefs.GetFloat("SFXVolume", 0f);
        float preservedMusicValue = PlayerPrefs.GetFloat("MusicVolume", 0f);

        // Pairing keys are kept only if both exist and ShouldUnpair is false; otherwise they are
        // wiped with the rest.
        if (PlayerPrefs.HasKey("PairCode") && PlayerPrefs.HasKey("DeviceGuid") && !ShouldUnpair()) {
            string pairCode = PlayerPrefs.GetString("PairCode", string.Empty);
            string deviceGuid = PlayerPrefs.GetString("DeviceGuid", string.Empty);
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("PairCode", pairCode);
            PlayerPrefs.SetString("DeviceGuid", deviceGuid);
        }
        else {
            PlayerPrefs.DeleteAll();
        }

        PlayerPrefs.SetInt("MUTE", preservedMuteValue);
        PlayerPrefs.SetFloat("SFXVolume", preservedSFXVolumeValue);
        PlayerPrefs.SetFloat("MusicVolume", preservedMusicValue);

        // The progress reset and scene reload run only after PlayerPrefs have been rebuilt.
        saveLoad.ResetAllProgress();

        Application.LoadLevel("Arena");
    }

}
