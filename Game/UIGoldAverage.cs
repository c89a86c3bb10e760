/*
 * Shows the average gold per second, updated once a second, but keeps the text hidden until the
 * arena index passes 30.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// UIGoldAverage displays the gold per second since the start of the game.
/// </summary>
public class UIGoldAverage : MonoBehaviour
{

    public Text textGoldAverage;

    // Use this for initialization
    IEnumerator Start()
    {
        textGoldAverage.enabled = false;
        Arena.onNextArena.AddListener(OnNextArena);
        RefreshVisible();
    
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // The text keeps updating every second even while it is hidden.
            textGoldAverage.text = string.Format("{0} / sec", ClickerUtils.FormatValue(GoldBank.GetAverageGoldPerSec()));
        }
    }

    void OnDisable()
    {
        Arena.onNextArena.RemoveListener(OnNextArena);
    }

    void OnNextArena()
    {
        RefreshVisible();
    }

    void RefreshVisible()
    {
        // Checked at start and on each new arena. For example, index 31 shows the text, after
        // which the listener is dropped.
        if (Arena.GetCurArenaIndex() > 30)
        {
            textGoldAverage.enabled = true;
            Arena.onNextArena.RemoveListener(OnNextArena);
        }
    }
}
