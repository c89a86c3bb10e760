using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GooglePlayGames;

/// <summary>
/// UIButtonGooglePlay controlls the UI button that allows opening
/// the google play UI, along with the leaderboards and achievements.
/// </summary>
public class UIButtonGooglePlay : MonoBehaviour, IPointerClickHandler
{
    public Sprite iconOn;
    public Sprite iconOff;

    public Image image; // image displaying the sprite icon

    public Button buttonLeaderboards;
    public Button buttonAchievements;

    private bool connecting;

    void Awake()
    {
        buttonLeaderboards.onClick.AddListener(OnClickLeaderboards);
        buttonAchievements.onClick.AddListener(OnClickAchievements);
    }

    void OnClickLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    void OnClickAchievements()
    {
        Social.ShowAchievementsUI();
    }

    #region IPointerClickHandler implementation
    /// <summary>
    /// A click while an authentication request is pending is ignored, so only one callback is ever
    /// outstanding.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (connecting)
            return;

        // The same icon signs out when already authenticated and signs in otherwise.
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform platform = Social.Active as PlayGamesPlatform;
            if (platform != null)
            {
                platform.SignOut();
                // The stored flag records that the player chose to sign out, alongside the actual
                // sign-out.
                PlayerPrefs.SetInt("GPWS_PreviouslyAuthenticated", 0);

                RefreshMobile();
            }
        }
        else
        {
            // Cleared in the callback whether or not authentication succeeded, so a failed attempt
            // does not lock the button.
            connecting = true;

            // Authenticate and register a ProcessAuthentication callback
            // This call needs to be made before we can proceed to other calls in the Social API
            Social.localUser.Authenticate((bool success) =>
            {
                connecting = false;
                // The result is persisted so that the last sign-in outcome is remembered across
                // sessions.
                PlayerPrefs.SetInt("GPWS_PreviouslyAuthenticated", success ? 1 : 0);

                RefreshMobile();
            });
        }
    }
    #endregion
   
    void OnEnable()
    {
        RefreshMobile();
    }

    /// <summary>
    /// Leaderboard and achievement buttons are shown only while signed in, matching the on/off
    /// icon.
    /// </summary>
    void RefreshMobile()
    {
        if (Social.localUser.authenticated)
        {
            buttonLeaderboards.gameObject.SetActive(true);
            buttonAchievements.gameObject.SetActive(true);
            image.sprite = iconOn;
        }
        else
        {
            buttonLeaderboards.gameObject.SetActive(false);
            buttonAchievements.gameObject.SetActive(false);
            image.sprite = iconOff;
        }
    }
}
