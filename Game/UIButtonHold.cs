/*
 * Repeats a Button's onClick while the pointer is held. Pointer down starts a coroutine, and
 * pointer up or leaving the button stops it through Stop, which keeps at most one coroutine alive.
 * After a 0.5 second hold the click fires again and again, speeding up the longer the hold lasts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UIButtonHold gives a Button the hold to press multiple times functionality
/// </summary>
public class UIButtonHold : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    /// <summary>
    /// Seconds the pointer must be held before repeated clicks begin.
    /// </summary>
    static readonly float HOLD_UNTIL_MULTI = 0.5f;

    float startHoldTime;
    IEnumerator holdCoroutine;
    Button button;
   
    void Awake()
    {
        button = GetComponent<Button>();
    }

    #region IPointerDownHandler implementation
    public void OnPointerDown(PointerEventData eventData)
    {
        // Ends any earlier hold first, so two coroutines never invoke the click at once.
        Stop();

        holdCoroutine = HoldCoroutine(eventData);
        StartCoroutine(holdCoroutine);
    }

    IEnumerator HoldCoroutine(PointerEventData eventData)
    {
        yield return 0;

        // A right-button press gets one click right away, before the hold delay.
        if ( eventData.button == PointerEventData.InputButton.Right )
            button.onClick.Invoke();

        yield return new WaitForSeconds(HOLD_UNTIL_MULTI);

        int clickCounter =0;
        while (true)
        {
            button.onClick.Invoke();
          
            // The first five repeats wait 0.1 s each, the next five 0.05 s, then 0.01 s. So after
            // the delay, clicks land at about 0, 0.1, 0.2, 0.3, 0.4 and 0.5 s, then every 0.05 s.
            if (clickCounter < 5)         
                yield return new WaitForSeconds(0.1f);
            else if (clickCounter < 10)
                yield return new WaitForSeconds(0.05f);
            else
                yield return new WaitForSeconds(0.01f);

            clickCounter++;
        }
    }
    #endregion

    #region IPointerUpHandler implementation
    public void OnPointerUp(PointerEventData eventData)
    {
        Stop();
    }
    #endregion

    #region IPointerExitHandler implementation
    public void OnPointerExit(PointerEventData eventData)
    {
       Stop(); 
    }
    #endregion

    void Stop()
    {
        if (holdCoroutine != null)
        {
            StopCoroutine(holdCoroutine);
            holdCoroutine = null;
        }
    }
}
