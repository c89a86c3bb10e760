using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Artifacts pop-up, a static single instance that toggles its canvas and the optional background
/// blur together (the time warp scene gives it none).
/// </summary>
public class UIPopUpArtifacts : MonoBehaviour
{
    public BlurOptimized blurOptimized;

    public Button buttonClose;

    static UIPopUpArtifacts instance;

    Canvas canvasPopUp;

    void Awake()
    {
        instance = this;
        canvasPopUp = GetComponent<Canvas>();
        // Starts hidden; ShowPopUp needs this Awake to have run.
        gameObject.SetActive(false);

        buttonClose.onClick.AddListener(Hide);
    }

    public static void ShowPopUp()
    {
        instance.Show(true);
    }

    public static void HidePopUp()
    {
        instance.Show(false);
    }

    void Hide()
    {
        Show(false);
    }

    void Show(bool show)
    {
        gameObject.SetActive(show);
        canvasPopUp.enabled = show;
        if (blurOptimized != null)
        {
            blurOptimized.enabled = show;
        }
    }
}
