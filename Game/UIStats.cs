/*
 * Builds one rich-text string of combat modifiers and stat entries and writes it to a single Text.
 * The seven modifier lines come from static getters on Skills, Achievements, Heroes and
 * ActiveAbilities, and the stat lines come from the assigned Stats instance. Each Refresh starts
 * from an empty string, so nothing builds up between refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text list of combat modifiers followed by up to 25 stats.
/// </summary>
public class UIStats : MonoBehaviour
{
    public Stats stats;
    public Text textStatsList;
    private Canvas canvas;

    void Awake()
    {
        // RefreshTimer reads this field, so the Canvas must sit on the same GameObject as this
        // component.
        canvas = GetComponent<Canvas>();
    }
    
    void Start()
    {               
        // Refreshes every five seconds but only while the canvas is shown; Start also refreshes
        // once directly.
        InvokeRepeating("RefreshTimer", 0.0f, 5.0f);
        Refresh();
    }

    /// <summary>
    /// InvokeRepeating finds this method by its name string, so renaming it silently stops the
    /// timer.
    /// </summary>
    void RefreshTimer()
    {
        if (!canvas.enabled)
        {
            return;
        }
        Refresh();
    }

    void Refresh()
    {                
        string statsListStr = string.Empty;


        // The chance is scaled by 100 before formatting, so a value of 0.05 shows as "5.00%".
        string critChance = string.Format("{0}: <color=#fff>{1}%</color>", "Critical Strike Chance", (Skills.GetCriticalChance() * 100.0f).ToString("0.00"));
        statsListStr += critChance;

        string critMultiplier = string.Format("\n{0}: <color=#fff>{1}x</color>", "Critical Strike Multiplier", Skills.GetCriticalMultiplier().ToString("0.00"));
        statsListStr += critMultiplier;

        string achievementDamage = string.Format("\n{0}: <color=#fff>+{1}</color>", "Achievements Bullet Damage", ClickerUtils.FormatValue(Achievements.GetAdditionalClickDamage()));
        statsListStr += achievementDamage;

        string achievementMultiplier = string.Format("\n{0}: <color=#fff>{1}x</color>", "Achievements DPS Multiplier", Achievements.GetDPSMultiplier().ToString("0.00"));
        statsListStr += achievementMultiplier;
        
        string unitedFrontMultiplier = string.Format("\n{0}: <color=#fff>{1}x</color>", "United Front DPS Multiplier", Heroes.GetUnitedFrontMultiplier().ToString("0.00"));
        statsListStr += unitedFrontMultiplier;

        string teamGoldMultiplier = string.Format("\n{0}: <color=#fff>{1}x</color>", "Team Gold Find Multiplier", Heroes.GetGoldFindMultiplier().ToString("0.00"));
        statsListStr += teamGoldMultiplier;

        // This line ends with a newline and each stat line begins with one, which leaves a blank
        // line between the modifiers and the stats.
        string dimensionShifts = string.Format("\n{0}: <color=#fff>{1} ({2}x DPS)</color>\n", "Current Dimension Shifts", ActiveAbilities.GetDimensionShifts(), ActiveAbilities.GetDimensionShiftMultiplier().ToString("0.00"));
        statsListStr += dimensionShifts;

        int statsCount = 0;
        foreach (Stats.Stat stat in stats.GetStats())
        {            
            string statStr = string.Format("\n{0}: <color=#fff>{1}</color>", stat.name, ClickerUtils.FormatValue(stat.value));
            statsListStr += statStr;            
            statsCount++;
            // The check runs after adding, so at most 25 stats are listed.
            if (statsCount > 24)
            {
                break;
            }
        }        
        textStatsList.text = statsListStr;
    }
}
