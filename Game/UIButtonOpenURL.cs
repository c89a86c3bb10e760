using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UIButtonOpenURL opens a URL after showing a pop-up to verify you really want to do that
/// </summary>
public class UIButtonOpenURL : MonoBehaviour, IPointerClickHandler
{
    public UIPopUpYesNo popUpYesNo;
    public SaveLoad saveLoad;

    public string url = string.Empty;           // URL
    public string description = string.Empty;   // a description of where the URL will take us

    public void OnPointerClick(PointerEventData eventData)
    {
        popUpYesNo.Show(string.Format("Want to visit {0}?\n\n<color=#ff7b00>Your progress will be saved before opening the page.</color>", description), OnClickYesNo);
    }

    /// <summary>
    /// Saves before leaving, since opening the URL may send the game to the background.
    /// </summary>
    protected void OnClickYesNo(bool yesClicked)
    {
        if (yesClicked)
        {
            saveLoad.Save();
            Application.OpenURL(url);
        }
    }
}
