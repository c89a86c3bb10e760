/*
 * Modal yes/no prompt reached through static ShowPopUp calls that forward to the instance
 * registered in Awake. Show stores the handler, sets the message, turns on the blur and the pop-up
 * canvas, and hides the wave HP canvas. Either button undoes those changes and deactivates the
 * object before it reports the answer. An optional delay keeps both buttons non-interactive for
 * that many seconds, so an early click cannot answer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Modal yes/no pop-up with one static instance; the handler is cleared and then called once with
/// the answer.
/// </summary>
public class UIPopUpYesNo : MonoBehaviour
{
    public delegate void PopUpHandler(bool yesPressed);

    public Button buttonYes;
    public Button buttonNo;
    public Text textMessage;
    public BlurOptimized blurOptimized;
    /// <summary>
    /// Disabled while the prompt is up and enabled again on either answer.
    /// </summary>
    public Canvas canvasWaveHP;   

    Canvas canvasPopUp;

    PopUpHandler popUpHandler;

    static UIPopUpYesNo instance;

    void Awake()
    {
        instance = this;
        canvasPopUp = GetComponent<Canvas>();

        buttonYes.onClick.AddListener(OnClickYes);
        buttonNo.onClick.AddListener(OnClickNo);

        gameObject.SetActive(false);
    }     

    void OnClickYes()
    {        		
		canvasPopUp.enabled = false;
		blurOptimized.enabled = false;
		canvasWaveHP.enabled = true;
		if (gameObject != null) {
			gameObject.SetActive (false);
		}

        // Clearing the handler before the call stops a second click from reporting the answer
        // twice and keeps a handler that the call itself sets for a new pop-up.
        if (popUpHandler != null)
        {
            PopUpHandler handler = popUpHandler;
            popUpHandler = null;
            handler(true);
        }        
    }

    void OnClickNo()
    {
		canvasPopUp.enabled = false;
		blurOptimized.enabled = false;
		canvasWaveHP.enabled = true;

		// The object is deactivated before the handler runs. A handler that opens another prompt
		// therefore calls Show on an inactive object, and Show reactivates it.
		gameObject.SetActive(false);

        if (popUpHandler != null)
        {
            PopUpHandler handler = popUpHandler;
            popUpHandler = null;
            handler(false);
        }
    }

    public static void ShowPopUp(string message, PopUpHandler popUpHandler)
    {
        instance.Show(message, popUpHandler, 0.0f);
    }

    public static void ShowPopUp(string message, PopUpHandler popUpHandler, float delay)
    {
        instance.Show(message, popUpHandler, delay);
    }

    public void Show(string message, PopUpHandler popUpHandler)
    {
        Show(message, popUpHandler, 0.0f);
    }

    public void Show(string message, PopUpHandler popUpHandler, float delay)
    {
        gameObject.SetActive(true);        

        // With a zero or negative delay no coroutine runs, and the buttons keep their current
        // interactable state.
        if (delay > 0.0f)
        {
            StartCoroutine(EnableButtons(delay));
        }

        // A new Show replaces any handler still waiting, so the earlier caller never gets an
        // answer.
        this.popUpHandler = popUpHandler;
		blurOptimized.enabled = true;
		canvasWaveHP.enabled = false;
        textMessage.text = message;        
		canvasPopUp.enabled = true;
    }

    IEnumerator EnableButtons(float delay)
    {
        buttonYes.interactable = false;
        buttonNo.interactable = false;
        yield return new WaitForSeconds(delay);
        buttonYes.interactable = true;
        buttonNo.interactable = true;
    }
}
