/*
 * Shows one artifact's cost, level, effect and upgrade state, in either buy or sell mode. Start
 * binds the artifact and subscribes to changes in the artifact, in time cubes and in the buy/sell
 * mode, and each of these calls Refresh. Refresh rewrites every text and picks one animator
 * trigger. A button under the item buys or sells depending on the mode. As in the achievement
 * list, a static reference shared by all instances keeps track of the one open hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class UIArtifact : 
    MonoBehaviour,
    IPointerClickHandler
{
    public Artifact.ArtifactType artifactType;
    public Text textUpgradeCost;
    public Text textDescription;
    public Text textLevel;
    public Text textEffect;
    public GameObject hintGO;
    public UnityEngine.UI.Button mobileBuyButton;

    private Text mobileBuyText;
    private Artifact artifact;
    private Button button;
    private Animator animator;
    /// <summary>
    /// The description text set in the scene is used as a format string, with {0} replaced by the
    /// artifact's current effect.
    /// </summary>
    private string rawDescriptionText = string.Empty;
    static GameObject activeHintGO = null;

    // Use this for initialization
    public void Start () 
    {
        artifact = Artifacts.GetArtifact (artifactType);
        button = GetComponent<Button> ();
        animator = GetComponent<Animator> ();
        rawDescriptionText = textDescription.text;
        mobileBuyButton.onClick.AddListener(OnClickBuy);
        mobileBuyText = PBUtils.GetComponentInChildren<Text>(mobileBuyButton.gameObject);
        artifact.onArtifactChanged.AddListener(OnArtifactChanged);
        NewGamePlus.onTimeCubesChanged.AddListener(OnTimeCubesChanged);
        Artifacts.onBuyModeChanged.AddListener(OnBuyModeChanged);

        Refresh();
    }

    void OnDestroy()
    {
        Artifacts.onBuyModeChanged.RemoveListener(OnBuyModeChanged);
    }
    void OnBuyModeChanged()
    {
        mobileBuyText.text = Artifacts.IsBuyMode() ? "Buy" : "Sell";
        Refresh();
    }

    void OnArtifactChanged()
    {
        Refresh();
    }

    void OnTimeCubesChanged()
    {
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
        // Refresh can be called before Start has bound the artifact.
        if (artifact == null)
        {
            return;
        }

        // Changes are ignored while the item is hidden; OnEnable refreshes it when it becomes
        // visible again.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // All six triggers are cleared first so that a trigger set earlier and never consumed
        // cannot switch the animator into an old state after this refresh.
        animator.ResetTrigger("Locked");
        animator.ResetTrigger("MaxedOut");

        animator.ResetTrigger("UnpurchasedCanAfford");
        animator.ResetTrigger("CanAfford");

        animator.ResetTrigger("UnpurchasedCanNotAfford");
        animator.ResetTrigger("CanNotAfford");

        if (Artifacts.IsBuyMode())
        {
            textUpgradeCost.text = artifact.GetNewUpgradeCost().ToString("#,##0");
            textDescription.text = string.Format (rawDescriptionText, artifact.GetEffectString());

            // A max level of 0 is shown as an uncapped "LVL n", for example "LVL 12". Otherwise
            // the level is shown against the cap, such as "3 of 10".
            if (artifact.GetMaxLevel() == 0)
            {
                textLevel.text = string.Format("LVL {0}", artifact.GetLevel().ToString("#,##0"));
            }
            else
            {
                textLevel.text = string.Format("{0} of {1}", artifact.GetLevel().ToString("#,##0"), artifact.GetMaxLevel().ToString("#,##0"));
            }

            if (artifact.IsMaxUpgraded())
            {
                textEffect.text = string.Empty;
            }
            else
            {
                // Shows the effect the next level would give.
                textEffect.text = string.Format("Next:\n{0}", artifact.GetEffectString(artifact.GetLevel() + 1));
            }

            button.interactable = false;

            // The animator state is chosen by priority: locked first, then fully upgraded, then
            // affordable, then not affordable. An artifact at level 0 uses the "Unpurchased"
            // variants.
            if (artifact.IsLocked ())
            {
                animator.SetTrigger("Locked");
            }
            else if (artifact.IsMaxUpgraded())
            {
                animator.SetTrigger("MaxedOut");
                textUpgradeCost.text = "FULL";
            }
            else if (NewGamePlus.CanAfford(artifact.GetNewUpgradeCost()))
            {
                //If its the first at level 0 set to unpurchased, else just set to Can Afford.
                if(artifact.GetLevel() == 0)
                    animator.SetTrigger("UnpurchasedCanAfford");
                else
                    animator.SetTrigger("CanAfford");
                button.interactable = true;
            }
            else
            {
                //If its the first at level 0 set to unpurchased, else just set to can not.
                if(artifact.GetLevel() == 0)
                    animator.SetTrigger("UnpurchasedCanNotAfford");
                else
                    animator.SetTrigger("CanNotAfford");
            }

            // In buy mode the button under the item appears when the artifact is unlocked and its
            // next cost can be afforded.
            if(artifact.IsLocked() == false && NewGamePlus.CanAfford(artifact.GetNewUpgradeCost()))
            {
                mobileBuyButton.gameObject.SetActive(true);
            }
            else
            {
                mobileBuyButton.gameObject.SetActive(false);
            }

        }
        else
        {
            // Sell mode shows what selling one level returns and, under "Next", the effect one
            // level lower.
            textUpgradeCost.text = artifact.GetSellUpgradeValue().ToString("#,##0");
            textDescription.text = string.Format(rawDescriptionText, artifact.GetEffectString());

            if (artifact.GetMaxLevel() == 0)
            {
                textLevel.text = string.Format("LVL {0}", artifact.GetLevel().ToString("#,##0"));
            }
            else
            {
                textLevel.text = string.Format("{0} of {1}", artifact.GetLevel().ToString("#,##0"), artifact.GetMaxLevel().ToString("#,##0"));
            }

            if (artifact.GetLevel() == 0)
            {
                textEffect.text = string.Empty;
            }
            else
            {
                textEffect.text = string.Format("Next:\n{0}", artifact.GetEffectString(artifact.GetLevel() - 1));
            }

            button.interactable = false;

            if (artifact.IsLocked())
            {
                animator.SetTrigger("Locked");
            }
            else if (artifact.CanSell())
            {
                // The "CanAfford" animation is reused here to mean the artifact can be sold.
                animator.SetTrigger("CanAfford");
                button.interactable = true;
            }
            else
            {
                animator.SetTrigger("CanNotAfford");
            }

            // In sell mode the button under the item is shown exactly when the item is
            // interactable.
            mobileBuyButton.gameObject.SetActive(button.interactable);

        }
    }

    private void OnClickBuy()
    {
        if (Artifacts.IsBuyMode())
        {
            artifact.BuyUpgrade();
        }
        else
        {
            artifact.SellUpgrade();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (activeHintGO != null)
        {
            // Works like the achievement hints: clicking the item whose hint is open closes it,
            // and clicking any other item closes the old hint and opens this one.
            activeHintGO.SetActive(false);

            if (activeHintGO == hintGO)
            {
                activeHintGO = null;
                return;
            }
        }

        activeHintGO = hintGO;
        activeHintGO.SetActive(true);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        hintGO.SetActive(true);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        hintGO.SetActive(false);
    }
}
