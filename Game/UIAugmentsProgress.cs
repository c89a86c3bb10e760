/*
 * Shows overall weapon augment progress: the sum of the current levels over the sum of the maximum
 * levels, as a scrollbar size and a whole-number percentage. The augments are found once in Start,
 * from the UIWeaponAugment components under augmentsRoot, and each of their change events triggers
 * a full recount.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIAugmentsProgress : MonoBehaviour
{
    public Text progressText;
    public GameObject augmentsRoot;

    Scrollbar scrollbar;
    List<WeaponAugment> augments = new List<WeaponAugment>();

    void Start()
    {
        // GetComponentsInChildren without arguments skips inactive children, so only the augment
        // items active at Start are counted.
        foreach (UIWeaponAugment ui in augmentsRoot.GetComponentsInChildren<UIWeaponAugment>())
        {
            var augment = WeaponAugments.GetWeaponAugment(ui.weaponAugmentType);
            augments.Add(augment);
            augment.onWeaponAugmentChanged.AddListener(OnWeaponAugmentChanged);
        }

        scrollbar = GetComponent<Scrollbar>();
        Refresh();
    }

    void OnWeaponAugmentChanged()
    {
        Refresh();
    }

    void Refresh()
    {
        uint maxLevelSum = 0, levelSum = 0;
        foreach (var augment in augments)
        {
            maxLevelSum += augment.GetMaxLevel();
            levelSum += augment.GetLevel();
        }

        // For example, levels 3 and 5 out of maximums 10 and 10 give 8 / 20 = 0.4, which shows as
        // "40%".
        float progress = (float)levelSum / maxLevelSum;
        scrollbar.size = progress;
        // The value is rounded down, so 99.5% shows as "99%" and "100%" appears only when every
        // augment is at its maximum.
        progressText.text = Mathf.FloorToInt(progress * 100).ToString("0") + "%";
    }
}
