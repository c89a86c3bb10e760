using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One icon per upgrade of a skill row, cloned from iconTemplate (an Image with a Text child for
/// the required level) and laid out to its right; an icon is dimmed until its upgrade is bought.
/// </summary>
public class UIUpgradeIconList : MonoBehaviour
{
    public GameObject iconTemplate;

    static readonly Color colorPurchased = new Color(1, 1, 1, 1);
    static readonly Color colorNotPurchased = new Color(1, 1, 1, 0.3f);

    Upgrade[] upgrades;
    Image[] icons;

    public void SetUpgradeData(Upgrade[] upgrades)
    {
        this.upgrades = upgrades;
        icons = new Image[upgrades.Length];
        for (int i = 0; i < upgrades.Length; ++i)
        {
            GameObject goIcon = Instantiate(iconTemplate);
            goIcon.transform.SetParent(iconTemplate.transform.parent, false);
            goIcon.transform.localPosition = iconTemplate.transform.localPosition + new Vector3(i * 40.0f, 0.0f, 0.0f);
            icons[i] = goIcon.GetComponent<Image>();
            icons[i].sprite = upgrades[i].sprite;
            // The row may already be hidden (UISkill hides a fully upgraded one), so inactive children count.
            PBUtils.GetComponentInChildren<Text>(goIcon).text = upgrades[i].levelRequired.ToString();
        }
        iconTemplate.SetActive(false);
        Update();
    }

    void Update()
    {
        if (upgrades == null)
        {
            return;
        }
        for (int i = 0; i < upgrades.Length; ++i)
        {
            icons[i].color = upgrades[i].IsPurchased() ? colorPurchased : colorNotPurchased;
        }
    }
}
