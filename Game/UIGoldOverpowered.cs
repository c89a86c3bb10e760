using UnityEngine;

/// <summary>
/// UIGoldOverpowered toggles a spin particle emitter gameObject on hero tiles when the hero is gold overpowered.
/// </summary>
public class UIGoldOverpowered : MonoBehaviour
{
    public GameObject[] progressGOs;

    Hero hero;

    /// <summary>
    /// The listener is added on each call and never removed, so it must be called once per tile.
    /// </summary>
    public void SetHero(Hero hero)
    {
        this.hero = hero;
        hero.onGoldOverpoweredChanged.AddListener(OnGoldOverpoweredChanged);
        Refresh();
    }

    void OnGoldOverpoweredChanged()
    {
        Refresh();
    }

    void Refresh()
    {
        int overpowered = hero.GetGoldOverpoweredLevel();

        for (int i = 0; i < progressGOs.Length; i++)
        {
            // The first 'overpowered' markers are on, e.g. level 2 with 4 objects turns on indices
            // 0 and 1; levels above the array length show all of them.
            progressGOs[i].SetActive((i < overpowered));
        }
    }
}
