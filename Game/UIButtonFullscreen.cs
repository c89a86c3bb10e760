/*
 * A button that toggles between fullscreen and a 1000×600 window. It is hidden on Android and iOS.
 * The icon and hint always show the mode the next press will switch to, not the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonFullscreen : MonoBehaviour, IPointerDownHandler
{
    public Sprite spriteFullscreen;
    public Sprite spriteWindowed;

    public Image imageSymbol;
    public Text textHint;

    int launchFullscreen;
    int defaultWidth = 1000;
    int defaultHeight = 600;

    int launchWidth = 1000;
    int launchHeight = 600;

    void Awake()
    {
        if(Application.platform == RuntimePlatform.Android ||
           Application.platform == RuntimePlatform.IPhonePlayer){
          gameObject.SetActive(false);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Screen.fullScreen)
        {
            // Leaving fullscreen always returns to the fixed default window size and not to the
            // previous window size.
            Screen.SetResolution(defaultWidth, defaultHeight, false);
            imageSymbol.sprite = spriteFullscreen;
            textHint.text = "Fullscreen";
        }
        else
        {
            // While windowed, Screen.currentResolution is the desktop resolution, so fullscreen
            // uses the display's native size.
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            imageSymbol.sprite = spriteWindowed;
            textHint.text = "Windowed";
        }
    }
}
