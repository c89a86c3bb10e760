/*
 * Offers a yes/no prompt from the Artifacts pop-up that refunds spent Time Cubes through
 * Artifacts.Respec. Declining reopens the Artifacts pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIButtonRespec is the TimeWarp Artifact respec button. Between TimeLines you can exchange your TimeCubes for
/// Artifacts and the upgraded weapons.
/// </summary>
public class UIButtonRespec : MonoBehaviour
{
    Stats _stats;

    Button button;

    /// <summary>
    /// Finds the Stats object on first use and caches it for later calls.
    /// </summary>
    Stats stats {
        get
        {
            if (_stats == null )
                _stats = FindObjectOfType<Stats>();

            return _stats;
        }
    }

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClickRespec);
    }

	void Start ()
    {
        // When the "Total Time Cubes" stat is 0, the button deactivates itself.
        if ( stats.GetStat("Total Time Cubes").value == 0)
        {
            gameObject.SetActive(false);
        }
	}

    void OnClickRespec()
    {
        // The Artifacts pop-up is closed while the prompt is shown.
        UIPopUpArtifacts.HidePopUp();

        UIPopUpYesNo.ShowPopUp("Want to redo your Artifact purchases?\n\n<color=#ff7b00>You will get back all of your spent Time Cubes.\nAny Time Cubes collected in this Time Line will become available.\nYou will restart from Wave 1.</color>", OnClickYesNo);
    }

    void OnClickYesNo(bool yesClicked)
    {
        if (yesClicked)
        {
            Artifacts.Respec();
        }
        else
            UIPopUpArtifacts.ShowPopUp();
    }
}
