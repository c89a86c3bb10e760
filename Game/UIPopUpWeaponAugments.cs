/*
 * Weapon augments pop-up with a single scene instance that the static ShowPopUp and HidePopUp
 * forward to. Showing activates the object, enables its Canvas and turns on the optional blur.
 * Hiding and the close button undo all three. Awake must run first, because it stores the
 * instance, caches the Canvas and starts the pop-up hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class UIPopUpWeaponAugments : MonoBehaviour
{
    public BlurOptimized blurOptimized;

    public Button buttonClose;

    static UIPopUpWeaponAugments instance;

    Canvas canvasPopUp;

    Animator animator;


    void Awake()
    {
        instance = this;
        canvasPopUp = GetComponent<Canvas>();
        animator = GetComponent<Animator>();
        gameObject.SetActive(false);

        buttonClose.onClick.AddListener(OnClickClose);
    }

    public static void ShowPopUp()
    {
        instance.Show();
    }

    void Show()
    {
        gameObject.SetActive(true);
        canvasPopUp.enabled = true;
        if (blurOptimized != null)
        {
            blurOptimized.enabled = true;
        }
    }

    public static void HidePopUp()
    {
        instance.Hide();
    }

    void Hide()
    {
        gameObject.SetActive(false);
        canvasPopUp.enabled = false;
        if (blurOptimized != null)
        {
            blurOptimized.enabled = false;
        }
    }

    void OnClickClose()
    {
        Hide();
    }    
}
