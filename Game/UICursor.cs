using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UICursor controls the crosshair cursor. It's built out of an image and should really be replaced with some Particle Effects and animations to add some zazz.
/// </summary>
public class UICursor : MonoBehaviour
{
    public ClickerWeapon clickerWeapon;     // The weapon that the cursor is bound to    
    public bool isOverlayCursor = false;    // if true the cursor will use the custom event system on mobile to place a traditional crosshair overlay where we touched
    public bool showOnMobile = true;        // whether we show at all. We're turning off the click cursor in the arena, AFTER we switch to the castle
    public TweenScale tweenScale;

    RectTransform rectT;

    void Awake()
    {
        rectT = GetComponent<RectTransform>();
    }

    void Start()
    {
        clickerWeapon.onWeaponUnlocked.AddListener(OnWeaponUnlocked);
        clickerWeapon.onShoot.AddListener(OnShoot);
        clickerWeapon.onIdleModeChanged.AddListener(OnWeaponIdleModeChanged);
        clickerWeapon.onWeaponShowHide.AddListener(OnWeaponShowHide);
        Settings.onToggleChanged.AddListener(OnSettingsToggleChanged);

        RefreshVisible();
    }

    void OnWeaponUnlocked()
    {
        RefreshVisible();
    }

    void OnWeaponIdleModeChanged()
    {
        RefreshVisible();
    }

    void OnWeaponShowHide()
    {
        RefreshVisible();
    }



    /// <summary>
    /// A hidden cursor skips the scale pulse on each shot.
    /// </summary>
    void OnShoot()
    {
        if ( !gameObject.activeSelf )
           return;

        if (tweenScale != null)
        {
            tweenScale.Play();
        }
    }

    void OnSettingsToggleChanged(Settings.Setting_Toggle settingToggle, bool isEnabled)
    {
         if (settingToggle == Settings.Setting_Toggle.CustomCrosshair)
         {
            RefreshVisible();
         }
    }

    /// <summary>
    /// showOnMobile false hides the cursor whatever the weapon state is.
    /// </summary>
    void RefreshVisible()
    {
        if (!showOnMobile)
        {
            gameObject.SetActive(false);
            return;
        }

        if (isOverlayCursor)
        {
            // on the mobile version, we don't always want to show the cross-hair, so it will control itself based
            // on other input sources outside of this class
            if ( clickerWeapon is ClickCursor)
            {
                // For a ClickCursor, visibility follows its own arrow rule, gated by the crosshair
                // setting.
                gameObject.SetActive((clickerWeapon as ClickCursor).ShouldShowArrowCursor() && Settings.GetToggleValue(Settings.Setting_Toggle.CustomCrosshair));
            }
            else
                gameObject.SetActive(clickerWeapon.isUnlocked && !clickerWeapon.isIdle && clickerWeapon.weaponIsActive && Settings.GetToggleValue(Settings.Setting_Toggle.CustomCrosshair));
        }
        else
        {
            // The non-overlay cursor appears only in idle mode, the opposite of the overlay.
            gameObject.SetActive(clickerWeapon.isUnlocked && clickerWeapon.isIdle && clickerWeapon.weaponIsActive);
        }
    }

    /// <summary>
    /// Placed in LateUpdate so it follows the weapon's crosshair after that frame's movement.
    /// </summary>
    void LateUpdate()
    {
        rectT.anchoredPosition = clickerWeapon.GetCrosshairPosition();
    }
}
