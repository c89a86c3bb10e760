/*
 * One row of the skill shop, bound to a Skill by SetSkill. It redraws when the skill, the heroes
 * or the gold change, and it picks the buy button's animation state from the skill's upgrade
 * status. It buys on a click, or on the H key while the button is interactable. Once the skill has
 * no next upgrade, the row hides itself and shows the weapon cubes panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkill : MonoBehaviour
{
    public Text textName;
    public Text textDPS;
    public Text textLevel;
    public Text textBuyCaption;
    public Text textBuyValue;
    public Text textHintNextLevel;
    public Button buyButton;
    public Animator buttonStateAnimator;
    public UIUpgradeIconList upgradeIconList;
    public GameObject hintsGO;
    public Text textHintNextDPS;
    public AudioClip audioBuyLevel;
    public AudioClip audioBuyUpgrade;
    AudioSource audioSource;
    public GameObject weaponCubesPanel;

    Skill skill;

    void Start()
    {
        Heroes.onHeroesChanged.AddListener(OnHeroesChanged);
        RefreshWeaponCubePanel();
    }

    void OnDestroy()
    {
        Heroes.onHeroesChanged.RemoveListener(OnHeroesChanged);
        GoldBank.onGoldChanged.RemoveListener(OnGoldChanged);
        // The template row is never given a skill.
        if (skill != null)
        {
            skill.onSkillChanged.RemoveListener(OnSkillChanged);
        }
    }

    /// <summary>
    /// Every handler here reads skill, so this must run before any event reaches the row. Calling
    /// it again would add the click and event listeners a second time.
    /// </summary>
    public void SetSkill(Skill skill)
    {
        this.skill = skill;

        textName.text = skill.name;
        OnSkillChanged();
        
        buyButton.onClick.AddListener(OnClickBuy);

        GoldBank.onGoldChanged.AddListener(OnGoldChanged);
        skill.onSkillChanged.AddListener(OnSkillChanged);

        upgradeIconList.SetUpgradeData(skill.upgrades);

        // The AudioSource is fetched here and not in Start, so OnClickBuy needs SetSkill to have
        // run.
        audioSource = GetComponent<AudioSource>();
    }

    void OnGoldChanged()
    {
        // Gold changes update only affordability. Labels and animation wait for OnSkillChanged.
        buyButton.interactable = GoldBank.CanAfford(skill.UpgradeCost());
    }

    void Update()
    {
        if (buyButton.interactable && Input.GetKeyDown(KeyCode.H))
        {
            OnClickBuy();
        }
    }

    void OnClickBuy()
    {
        // The sound is chosen before buying, so it matches whether this purchase is an upgrade or
        // a plain level.
        audioSource.clip = skill.UpgradeAvailable() ? audioBuyUpgrade : audioBuyLevel;
        audioSource.Play();
        skill.BuyUpgrade();
    }

    void ResetTriggers()
    {
         buttonStateAnimator.ResetTrigger("Upgrade");
         buttonStateAnimator.ResetTrigger("UpgradeNext");
         buttonStateAnimator.ResetTrigger("LevelUp");
    }

    void OnSkillChanged()
    {
        buyButton.interactable = GoldBank.CanAfford(skill.UpgradeCost());

        if (OutOfUpgrades())
        {
            buyButton.gameObject.SetActive(false);
            hintsGO.SetActive(false);
        }
        else
        {            
            // Clearing all three triggers first stops a trigger left from an earlier state from
            // firing after the new one.
            ResetTriggers();
            if (skill.UpgradeAvailable())
            {
                buttonStateAnimator.SetTrigger("Upgrade");
            }
            else if (skill.UpgradeNext())
            {
                buttonStateAnimator.SetTrigger("UpgradeNext");
            }
            else
            {
                buttonStateAnimator.SetTrigger("LevelUp");
            }
        }        

        textDPS.text = "DMG " + ClickerUtils.FormatValue(skill.GetDamage());
        textLevel.text = "LVL " + skill.curLevel.ToString("#,##0");

        // A purchase count of 1 shows BUY for an unowned skill and LVL UP otherwise. A larger
        // count shows the multiplier and the resulting level, so level 10 with count 25 gives
        // "x25" and "LVL 35".
        if (skill.GetMaxPurchaseCount() == 1)
        {
            textBuyCaption.text = (int)skill.curLevel == 0 ? "BUY" : "LVL UP";
            textHintNextLevel.text = "Next Level:\n";
        }
        else
        {
            textHintNextLevel.text = "LVL " + (((int)skill.curLevel + skill.GetMaxPurchaseCount()).ToString()) + "\n";
            textBuyCaption.text = "x" + skill.GetMaxPurchaseCount().ToString();
        }

        string costString = ClickerUtils.FormatValue(skill.UpgradeCost());
        textBuyValue.text = costString;

        string damageString = ClickerUtils.FormatValue(skill.GetNextDamage());
        textHintNextDPS.text = "\n" + damageString;

        RefreshWeaponCubePanel();
    }

    public void OnHoverStart()
    {
        hintsGO.SetActive(true);
    }

    public void OnHoverStop()
    {
        hintsGO.SetActive(false);
    }

    void OnHeroesChanged()
    {
        OnSkillChanged();
    }

    bool OutOfUpgrades()
    {
        return (skill.GetNextUpgrade() == null);
    }

    void RefreshWeaponCubePanel()
    {
        // Deactivating this object also stops its Update, so the H key no longer buys once the
        // skill is out of upgrades.
        bool weaponCubes = OutOfUpgrades();
        weaponCubesPanel.SetActive(weaponCubes);
        gameObject.SetActive(!weaponCubes);
    }
}
