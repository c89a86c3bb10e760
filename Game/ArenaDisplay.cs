/*
 * Polls Arena every frame and shows either the boss countdown to one decimal or the
 * remaining-enemy panel, swapping which of the two GameObjects is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaDisplay : MonoBehaviour
{
    public GameObject remainingGO;
    public GameObject bossGO;

    public Text textRemainingValue;
    public Text TextBossValue;

    public Image imageInfinity;

    void Update()
    {
        Refresh();
    }

    void Refresh()
    {
        if (Arena.IsBossArena())
        {
            remainingGO.SetActive(false);
            bossGO.SetActive(true);
            TextBossValue.text = Arena.GetBossTimeRemaining().ToString("0.0");
        }
        else
        {
            remainingGO.SetActive(true);
            bossGO.SetActive(false);
            textRemainingValue.text = Arena.GetEnemiesRemaining().ToString();
            // The enemy count appears only on the highest wave; on earlier waves the infinity
            // image replaces it.
            textRemainingValue.enabled = Arena.IsOnHighestWave();
            imageInfinity.enabled = !Arena.IsOnHighestWave();
        }
    }
}
