/*
 * Wraps the base URL button's prompt with the settings pop-up. It hides settings and asks the same
 * question. After the base handler saves and opens the URL on yes, it shows settings again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UIButtonOpenSteamStorePage controls opening the steam store page for our game.
/// </summary>
public class UIButtonOpenSteamStorePage : UIButtonOpenURL,IPointerClickHandler
{
    public uint appId;

    public UIPopUpSettings uiPopUpSettings;

    #region IPointerClickHandler implementation
    public new void OnPointerClick(PointerEventData eventData)
    {
        uiPopUpSettings.Hide();

        popUpYesNo.Show(string.Format("Want to visit {0}?\n\n<color=#ff7b00>Your progress will be saved before opening the page.</color>", description),OnClickYesNo);
    }
    #endregion

    new void OnClickYesNo(bool yesClicked)
    {
        base.OnClickYesNo(yesClicked);

        uiPopUpSettings.Show();
  
    }
}
