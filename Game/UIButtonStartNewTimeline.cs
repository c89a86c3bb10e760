using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// UIButtonStartNewTimeline controls the transition to the next timeline from the Artifact menu
/// in TimeWarp.
/// </summary>
public class UIButtonStartNewTimeline : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    /// <summary>
    /// Unparented so that the coroutine still runs after the artifact popups that held this button
    /// are hidden.
    /// </summary>
    void OnClicked()
    {
        transform.SetParent(null);

        UIPopUpArtifacts.HidePopUp();
        UIPopUpWeaponAugments.HidePopUp();

        WarpEffect.TimeWarp();

        NewGamePlus.StartNewTimeline();

        // Saved with a forced cloud save before the scene change, so the new timeline is stored.
        SaveLoad.GetInstance().Save(true);

        StartCoroutine( LoadArena() );
    }

    IEnumerator LoadArena()
    {
        // The wait matches the 2.6s fade so the music has faded out when the scene loads.
        MusicFadeInOut.FadeOut(2.6f);
        yield return new WaitForSeconds(2.6f);
        Application.LoadLevel("Arena");
    }
}
