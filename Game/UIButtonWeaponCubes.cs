/*
 * Shows the available weapon cube count and the wave value from the WeaponCubeStartWave augment,
 * refreshing whenever the cube bank changes. Clicking opens the weapon augments pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using BelbeRia;

/// <summary>
/// UIButtonWeaponCubes controls the weapon cube button and effect
/// </summary>
public class UIButtonWeaponCubes : MonoBehaviour
{
    public Text textWeaponCubesAvailable;
    public Text textWeaponCubesSpawnWave;
    string weaponCubeSpawnWaveTemplate;
    WeaponAugment weaponCubeStartWaveAugment;

    void Start()
    {
        // The label's starting text is kept as the format template, so it must be read before
        // Refresh overwrites it.
        weaponCubeSpawnWaveTemplate = textWeaponCubesSpawnWave.text;
        weaponCubeStartWaveAugment = WeaponAugments.GetWeaponAugment(WeaponAugment.WeaponAugmentType.WeaponCubeStartWave);


        Refresh();
        GetComponent<Button>().onClick.AddListener(OnClickWeaponCubesButton);
        WeaponCubeBank.onWeaponCubesChanged.AddListener(OnWeaponCubesChanged);
    }

    void OnWeaponCubesChanged()
    {
        Refresh();
    }

    void Refresh()
    {
        textWeaponCubesAvailable.text = ClickerUtils.FormatULong(WeaponCubeBank.GetTotalWeaponCubes());
       // The mod value is cast to int and grouped; for example, 12345.7 becomes 12345 and shows as
       // "12,345".
       textWeaponCubesSpawnWave.text = string.Format(weaponCubeSpawnWaveTemplate,((int)weaponCubeStartWaveAugment.GetModValue()).ToString("#,##0"));
    }

    void OnClickWeaponCubesButton()
    {
        UIPopUpWeaponAugments.ShowPopUp();
    }

}
