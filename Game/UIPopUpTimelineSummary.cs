/*
 * Summary pop-up for the current timeline. A single scene instance registers itself in Awake and
 * hides, and the static ShowPopUp and HidePopUp calls go through that instance. While it is shown,
 * a coroutine rewrites the labels from Stats once per second, and hiding stops that coroutine and
 * the blur. The reward line reuses the label text from the scene as a format string, so that text
 * must keep a {0} slot. Until a time warp has been recorded, only the reward is filled in and the
 * two stat columns stay hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class UIPopUpTimelineSummary : MonoBehaviour
{
    public BlurOptimized blurOptimized;
    public Button buttonCancel;
    public Button buttonTimeWarp;
    public GameObject column1;
    public GameObject column3;

    /// <summary>
    /// Set in Awake, so ShowPopUp and HidePopUp need Awake to have run on the scene object first.
    /// </summary>
    static UIPopUpTimelineSummary instance;

    public Text textTimelineReward;    
    public Text textHighestWave;    
    public Text textWavesPerHour;    
    public Text textTimeCubesCollected;    
    public Text textTimeCubesPerHour;    
    public Text textWeaponCubesCollected;    
    public Text textWeaponCubesPerHour;    
    public Text textGoldPerSecond;    
    public Text textMostMaximumDamage;
    public Text textCurrentTimelineTime;
    public Text textFastestRunsCurrent;
    public Text textFastestRunsBest;


    /// <summary>
    /// Format template for the reward label, taken from the text the label holds in the scene.
    /// </summary>
    string timelineRewardStr = string.Empty;

    void Awake()
    {
        instance = this;
        buttonCancel.onClick.AddListener(OnClickCancel);
        buttonTimeWarp.onClick.AddListener(OnClickTimeWarp);
        // Must be read before the first Refresh, because Refresh replaces the label text with the
        // formatted result.
        timelineRewardStr = textTimelineReward.text;
        // Starting inactive means the refresh coroutine cannot start until Show reactivates the
        // object.
        gameObject.SetActive(false);
    }

    public static void ShowPopUp()
    {
        instance.Show();
    }

    void Show()
    {
        gameObject.SetActive(true);
        if (blurOptimized != null)
        {
            blurOptimized.enabled = true;
        }
        StartCoroutine(RefreshCoroutine());
    }

    public static void HidePopUp()
    {
        instance.Hide();
    }

    void Hide()
    {
        gameObject.SetActive(false);
        if (blurOptimized != null)
        {
            blurOptimized.enabled = false;
        }
        StopAllCoroutines();
    }

    void OnClickCancel()
    {
        Hide();                
    }

    void OnClickTimeWarp()
    {
        // The warp is left to NewGamePlus, and this handler does not hide the pop-up.
        NewGamePlus.DoTimeWarp();
    }

    IEnumerator RefreshCoroutine()
    {
        // Refresh runs at once on Show and then after every one-second wait, until the object is
        // no longer active.
        while (gameObject.activeSelf && gameObject.activeInHierarchy)
        {
            Refresh();
            yield return new WaitForSeconds(1.0f);
        }
    }

    void Refresh()
    {
        // The reward uses thousands separators and no decimals, so 12345 becomes "12,345" before
        // it goes into the template.
        textTimelineReward.text = string.Format(timelineRewardStr, NewGamePlus.GetTimeCubesReward().ToString("#,##0"));

        // A value of exactly zero means no warp yet. The early return leaves the other labels with
        // whatever text they last had.
        if (Stats.Instance.GetStat("Total Time Warps").value == 0)
        {
            column1.SetActive(false);
            column3.SetActive(false);
            return;
        }
        else
        {
            column1.SetActive(true);
            column3.SetActive(true);
        }

        // Each multi-line label stacks this timeline's values and, where present, the all-time
        // record, one per line. The argument order decides which row each value lands on.
        string waveStr = string.Format("{0}\n{1}", GetULongStat("Timeline Max Wave"), GetULongStat("Max Arena"));
        textHighestWave.text = waveStr;

        string wavesPerHourStr = string.Format("{0}\n{1}\n{2}", GetULongStat("Timeline Current Waves Per Hour"), GetULongStat("Timeline Max Waves Per Hour"), GetULongStat("Max Waves Per Hour"));
        textWavesPerHour.text = wavesPerHourStr;

        string timeCubes = string.Format("{0}\n{1}", GetULongStat("Timeline Time Cubes"), GetULongStat("Timeline Max Time Cubes"));
        textTimeCubesCollected.text = timeCubes;

        string timeCubesPerHour = string.Format("{0}\n{1}\n{2}", GetULongStat("Timeline Current Time Cubes Per Hour"), GetULongStat("Timeline Max Time Cubes Per Hour"), GetULongStat("Max Time Cubes Per Hour"));
        textTimeCubesPerHour.text = timeCubesPerHour;

        string weaponCubes = string.Format("{0}\n{1}", GetULongStat("Timeline Weapon Cubes"), GetULongStat("Timeline Max Weapon Cubes"));
        textWeaponCubesCollected.text = weaponCubes;

        string weaponCubesPerHour = string.Format("{0}\n{1}\n{2}", GetULongStat("Timeline Current Weapon Cubes Per Hour"), GetULongStat("Timeline Max Weapon Cubes Per Hour"), GetULongStat("Max Weapon Cubes Per Hour"));
        textWeaponCubesPerHour.text = weaponCubesPerHour;

        // Gold and damage values go through ClickerUtils.FormatValue instead of the plain
        // thousands format used for counts.
        string goldPerSecond = string.Format("{0}\n{1}\n{2}", GetBigStat("Timeline Current Gold Per Second"), GetBigStat("Timeline Max Gold Per Second"), GetBigStat("Max Gold Per Second"));
        textGoldPerSecond.text = goldPerSecond;

        string maximaDamage = string.Format("{0}\n{1}", GetBigStat("Timeline Max Max Damage"), GetBigStat("Max Max Damage"));
        textMostMaximumDamage.text = maximaDamage;

        textCurrentTimelineTime.text = GetTimeStat("Timeline Time");

        // Three blank lines come before the nine milestone times, which run from 100 to 4000, one
        // per line. The best-run label uses the same layout, so the rows of the two columns match.
        textFastestRunsCurrent.text = string.Format(
            "\n\n\n{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n{7}\n{8}",
                GetTimeStat("Timeline Run 100"),
                GetTimeStat("Timeline Run 500"), GetTimeStat("Timeline Run 1000"),
                GetTimeStat("Timeline Run 1500"), GetTimeStat("Timeline Run 2000"),
                GetTimeStat("Timeline Run 2500"), GetTimeStat("Timeline Run 3000"),
                GetTimeStat("Timeline Run 3500"), GetTimeStat("Timeline Run 4000"));

        textFastestRunsBest.text = string.Format(
            "\n\n\n{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n{7}\n{8}",
                GetTimeStat("Best Run 100"),
                GetTimeStat("Best Run 500"), GetTimeStat("Best Run 1000"),
                GetTimeStat("Best Run 1500"), GetTimeStat("Best Run 2000"),
                GetTimeStat("Best Run 2500"), GetTimeStat("Best Run 3000"),
                GetTimeStat("Best Run 3500"), GetTimeStat("Best Run 4000"));
    } 


    /// <summary>
    /// Rounds to a whole number with thousands separators, so 1234.6 gives "1,235". The stat is
    /// read as a double whatever the method name says.
    /// </summary>
    string GetULongStat(string statName)
    {
        double stat = Stats.Instance.GetStat(statName).value;
        return stat.ToString("#,##0");
    }

    /// <summary>
    /// Like GetULongStat but keeps one decimal, so 1234.56 gives "1,234.6".
    /// </summary>
    string GetFloatStat(string statName)
    {
        double stat = Stats.Instance.GetStat(statName).value;
        return stat.ToString("#,##0.0");          
    }

    string GetBigStat(string statName)
    {
        double stat = Stats.Instance.GetStat(statName).value;
        return ClickerUtils.FormatValue(stat);                
    }

    /// <summary>
    /// The int cast drops fractional seconds. Zero counts as no recorded time and shows the dash
    /// placeholder instead of a duration.
    /// </summary>
    string GetTimeStat(string statName)
    {
        int seconds = (int)Stats.Instance.GetStat(statName).value;

        if (seconds == 0)
        {
            return "- - : - -";
        }

        return ClickerUtils.FormatSeconds(seconds);
    }
}
