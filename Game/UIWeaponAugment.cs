/*
 * Keeps one augment card in step with its augment, the weapon cube balance and the buy/sell mode.
 * Start looks up the augment and subscribes Refresh to all three change events. Refresh rewrites
 * the texts, clears the animator triggers and sets the one trigger that fits the state. The mobile
 * button buys or sells according to the current mode, and the change event that follows drives the
 * next Refresh. Clicking the card toggles its hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Weapon augment card, the twin of UIArtifact: its buy or sell state drives the cost, level,
/// effect texts and animator, paid in weapon cubes; one open hint is shared through activeHintGO.
/// </summary>
public class UIWeaponAugment :
    MonoBehaviour,
    IPointerClickHandler
{
    public WeaponAugment.WeaponAugmentType weaponAugmentType;
    public Text textUpgradeCost;
    public Text textDescription;
    public Text textLevel;
    public Text textEffect;
    public GameObject hintGO;
    public Button mobileBuyButton;

    private Text mobileBuyText;
    private WeaponAugment augment;
    private Button button;
    private Animator animator;
    /// <summary>
    /// The description text set in the editor is a format string, with {0} filled by the effect.
    /// </summary>
    private string rawDescriptionText = string.Empty;
    /// <summary>
    /// Static, so every card shares it: at most one hint is open across all cards, and any card's
    /// OnEnable closes it.
    /// </summary>
    static GameObject activeHintGO = null;

    public void Start()
    {
        augment = WeaponAugments.GetWeaponAugment(weaponAugmentType);
        button = GetComponent<Button>();
        animator = GetComponent<Animator>();
        // Read once, before any Refresh overwrites textDescription, so every later format still
        // has the editor's {0} placeholder.
        rawDescriptionText = textDescription.text;
        mobileBuyButton.onClick.AddListener(OnClickBuy);
        mobileBuyText = PBUtils.GetComponentInChildren<Text>(mobileBuyButton.gameObject);
        augment.onWeaponAugmentChanged.AddListener(Refresh);
        WeaponCubeBank.onWeaponCubesChanged.AddListener(Refresh);
        WeaponAugments.onBuyModeChanged.AddListener(OnBuyModeChanged);

        // OnEnable runs before Start, and its Refresh returned early because augment was still
        // null, so this call is the first real fill.
        Refresh();
    }

    void OnBuyModeChanged()
    {
        mobileBuyText.text = WeaponAugments.IsBuyMode() ? "Buy" : "Sell";
        Refresh();
    }

    void OnEnable()
    {
        Refresh();

        if (activeHintGO != null)
        {
            activeHintGO.SetActive(false);
            activeHintGO = null;
        }
    }

    void Refresh()
    {
        // A hidden card skips the update; OnEnable refreshes it when it is shown again, which
        // catches up on any events it missed.
        if (augment == null || !gameObject.activeInHierarchy)
        {
            return;
        }

        // Each trigger is cleared first, so one left unconsumed by an earlier Refresh cannot fire
        // together with the new one.
        animator.ResetTrigger("Locked");
        animator.ResetTrigger("MaxedOut");
        animator.ResetTrigger("UnpurchasedCanAfford");
        animator.ResetTrigger("CanAfford");
        animator.ResetTrigger("UnpurchasedCanNotAfford");
        animator.ResetTrigger("CanNotAfford");

        bool buyMode = WeaponAugments.IsBuyMode();
        uint level = augment.GetLevel();
        textDescription.text = string.Format(rawDescriptionText, augment.GetEffectString());
        // A max level of 0 is shown as an open-ended "LVL n".
        textLevel.text = augment.GetMaxLevel() == 0 ? string.Format("LVL {0}", level.ToString("#,##0"))
            : string.Format("{0} of {1}", level.ToString("#,##0"), augment.GetMaxLevel().ToString("#,##0"));
        // Only an affordable, unlocked, not maxed augment in buy mode, or a sellable unlocked one
        // in sell mode, turns it back on.
        button.interactable = false;

        if (buyMode)
        {
            bool canAfford = WeaponCubeBank.CanAfford(augment.GetUpgradeCost());
            textUpgradeCost.text = augment.GetUpgradeCost().ToString("#,##0");
            textEffect.text = augment.IsMaxUpgraded() ? string.Empty : string.Format("Next:\n{0}", augment.GetEffectString(level + 1));

            if (augment.IsLocked())
            {
                animator.SetTrigger("Locked");
            }
            else if (augment.IsMaxUpgraded())
            {
                animator.SetTrigger("MaxedOut");
                textUpgradeCost.text = "FULL";
            }
            else if (canAfford)
            {
                // Level 0 picks the unpurchased variant: when affordable, level 0 gives
                // UnpurchasedCanAfford and level 3 gives CanAfford.
                animator.SetTrigger(level == 0 ? "UnpurchasedCanAfford" : "CanAfford");
                button.interactable = true;
            }
            else
            {
                animator.SetTrigger(level == 0 ? "UnpurchasedCanNotAfford" : "CanNotAfford");
            }

            // As on UIArtifact, affordability is checked even when maxed out.
            mobileBuyButton.gameObject.SetActive(!augment.IsLocked() && canAfford);
        }
        else
        {
            textUpgradeCost.text = augment.GetSellUpgradeValue().ToString("#,##0");
            // At level 0 there is no lower level to show, and level - 1 on the uint would wrap to
            // its maximum, so the text stays blank.
            textEffect.text = level == 0 ? string.Empty : string.Format("Next:\n{0}", augment.GetEffectString(level - 1));

            if (augment.IsLocked())
            {
                animator.SetTrigger("Locked");
            }
            else if (augment.CanSell())
            {
                animator.SetTrigger("CanAfford");
                button.interactable = true;
            }
            else
            {
                animator.SetTrigger("CanNotAfford");
            }

            // The mobile button shows exactly when the card is clickable, which means unlocked and
            // sellable.
            mobileBuyButton.gameObject.SetActive(button.interactable);
        }
    }

    private void OnClickBuy()
    {
        if (WeaponAugments.IsBuyMode())
        {
            augment.BuyUpgrade();
        }
        else
        {
            augment.SellUpgrade();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (activeHintGO != null)
        {
            activeHintGO.SetActive(false);

            // Clicking the card whose hint is already open only closes it. Otherwise the open hint
            // is closed and this card's hint takes its place.
            if (activeHintGO == hintGO)
            {
                activeHintGO = null;
                return;
            }
        }

        activeHintGO = hintGO;
        activeHintGO.SetActive(true);
    }
}
