using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using BelbeRia;

/// <summary>
/// Shows this device's pair code from the server; Yes pairs the device with it, No leaves it
/// unpaired. The handler gets the answer once. Starts active so its Awake runs, then hides.
/// </summary>
public class UIPopUpPairDevice : MonoBehaviour
{
    public Button buttonYes;
    public Button buttonNo;
    public Text textMessage;
    public BlurOptimized blurOptimized;

    Canvas canvasPopUp;
    UIPopUpYesNo.PopUpHandler popUpHandler;
    string pairCode;

    void Awake()
    {
        canvasPopUp = GetComponent<Canvas>();
        buttonYes.onClick.AddListener(OnClickYes);
        buttonNo.onClick.AddListener(OnClickNo);
        gameObject.SetActive(false);
    }

    public void Show(UIPopUpYesNo.PopUpHandler popUpHandler)
    {
        this.popUpHandler = popUpHandler;
        gameObject.SetActive(true);
        SetVisible(true);
        StartCoroutine(RequestPairCode());
    }

    IEnumerator RequestPairCode()
    {
        pairCode = null;
        buttonYes.interactable = false;
        textMessage.text = "Asking the cloud for a pair code...";
        TG_Response r = new TG_Response();
        yield return TG_Services.RequestPairCode(r);
        if (r.success)
        {
            pairCode = r.contentJson["pair_code"].str;
            textMessage.text = string.Format("Pair this device?\n\nYour pair code:\n<color=#ff7b00>{0}</color>\n\nYour progress will be saved to the cloud.", pairCode);
            buttonYes.interactable = true;
        }
        else
        {
            textMessage.text = "Cloud Not Reachable\n\nTry again later.";
        }
    }

    void OnClickYes()
    {
        TG_Services.Pair(pairCode);
        ProfileManager.RetryLogin();
        Answer(true);
    }

    void OnClickNo()
    {
        Answer(false);
    }

    /// <summary>
    /// Hides first, then calls the handler once, so the handler can open another pop-up.
    /// </summary>
    void Answer(bool yes)
    {
        SetVisible(false);
        gameObject.SetActive(false);
        UIPopUpYesNo.PopUpHandler handler = popUpHandler;
        popUpHandler = null;
        if (handler != null)
        {
            handler(yes);
        }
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
