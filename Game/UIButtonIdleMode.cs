/*
 * Lets the player cycle a ClickerWeapon between manual aim, auto aim (the weapon's isIdle flag)
 * and disabled, by clicking the button or pressing a key. Each step sets the weapon's flag, shows
 * or hides the weapon, swaps the crosshair and disabled symbols, and then recolors the button's
 * hue. The button is shown only once the weapon is unlocked and enough heroes are purchased. It
 * listens for unlock and hero changes until each condition is met.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIButtonIdleMode controls the button that controls whether the weapon is Idle (auto targeting) or not
/// </summary>
public class UIButtonIdleMode : MonoBehaviour
{
    public Heroes heroes;
    public int heroesRequired = 1;       // "heroes.GetTotalPurchasedHeroes()" must return this number or more before this button becomes visible.
    public Color buttonOffColor;
    public Color buttonOnColor;
    public ClickerWeapon clickWeapon; // the weapon we want to control Idle mode for
    public KeyCode toggleKeyCode;
    public GameObject symbolCrosshairGO;
    public GameObject symbolDisabledGO;

    /// <summary>
    /// The declaration order is the click cycle. Total is the count used to wrap the cycle, not a
    /// mode.
    /// </summary>
    enum WeaponMode
    {
        ManualAim,
        AutoAim,
        Disabled,

        Total
    }

    HSBColor buttonOffHSBColor;
    HSBColor buttonOnHSBColor;
    Button button;
    WeaponMode weaponMode;

    /// <summary>
    /// True only when the weapon is idle and the button is in AutoAim; this drives the button's
    /// hue.
    /// </summary>
    bool isIdle { get { return clickWeapon.isIdle && weaponMode == WeaponMode.AutoAim; } }

    void Awake ()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClickButton);

        buttonOffHSBColor = new HSBColor(buttonOffColor);
        buttonOnHSBColor = new HSBColor(buttonOnColor);
       
        clickWeapon.onWeaponUnlocked.AddListener(OnWeaponUnlocked);
        // onHeroesChanged is static, so this listener must also be removed in OnDestroy.
        Heroes.onHeroesChanged.AddListener(OnHeroesChanged);
	}

    void OnDestroy()
    {
        Heroes.onHeroesChanged.RemoveListener(OnHeroesChanged);
    }
	
    void Start()
    {
        // Starts in AutoAim or ManualAim to match the weapon; Disabled is reached only by
        // clicking.
        weaponMode = clickWeapon.isIdle ? WeaponMode.AutoAim : WeaponMode.ManualAim;
        RefreshColor();
        RefreshButtonVisibility();
    }

    void Update()
    {
        // Update does not run while the button is hidden, so the key works only while the button
        // is visible.
        if ( Input.GetKeyDown(toggleKeyCode))
            OnClickButton();
    }

    void OnClickButton()
    {
        // Advances and wraps the mode. For example, Disabled is 2, 2 + 1 = 3, and 3 % 3 = 0, which
        // is ManualAim.
        weaponMode = (WeaponMode)((int)(weaponMode+1)%(int)WeaponMode.Total);

        switch (weaponMode)
        {
            case WeaponMode.ManualAim:
                symbolCrosshairGO.SetActive(true);
                symbolDisabledGO.SetActive(false);
                clickWeapon.isIdle = false;
                clickWeapon.Show();
                break;
            case WeaponMode.AutoAim:
                symbolCrosshairGO.SetActive(true);
                symbolDisabledGO.SetActive(false);
                clickWeapon.isIdle = true;
                break;
            case WeaponMode.Disabled:
                symbolCrosshairGO.SetActive(false);
                symbolDisabledGO.SetActive(true);
                clickWeapon.isIdle = false;
                clickWeapon.Hide();
                break;
        }
        
        RefreshColor();
    }

    void OnHeroesChanged()
    {
        RefreshButtonVisibility();
    }

    void RefreshColor()
    {
        ColorBlock cb = button.colors;
        // For each state color, keeps its other HSB parts and replaces only the hue with the on or
        // off hue.
        HSBColor hsbcolor = new HSBColor(button.colors.normalColor);
        hsbcolor.h = isIdle ? buttonOnHSBColor.h : buttonOffHSBColor.h;
        cb.normalColor = hsbcolor.ToColor();
        hsbcolor = new HSBColor(button.colors.highlightedColor);
        hsbcolor.h = isIdle ? buttonOnHSBColor.h : buttonOffHSBColor.h;
        cb.highlightedColor = hsbcolor.ToColor();
        hsbcolor = new HSBColor(button.colors.pressedColor);
        hsbcolor.h = isIdle ? buttonOnHSBColor.h : buttonOffHSBColor.h;
        cb.pressedColor = hsbcolor.ToColor();
        button.colors = cb;
    }

    void OnWeaponUnlocked()
    {
        RefreshButtonVisibility();
    }

    void RefreshButtonVisibility()
    {
        bool hasReachedHeroesRequired = heroes.GetTotalPurchasedHeroes() >= heroesRequired;
        bool isUnlocked = clickWeapon.isUnlocked;

        gameObject.SetActive(isUnlocked && hasReachedHeroesRequired);

        // Once a condition holds, its listener is removed, so that condition is never rechecked
        // afterwards.
        if (isUnlocked)
            clickWeapon.onWeaponUnlocked.RemoveListener(OnWeaponUnlocked);
        if (hasReachedHeroesRequired)
            Heroes.onHeroesChanged.RemoveListener(OnHeroesChanged);
    }
}
