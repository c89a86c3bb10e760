/*
 * Static gold store: Awake registers the instance, creates the events and looks up the Total Gold
 * and Hoard Gold stats, and the static methods then add, spend and query a balance kept in an
 * ObscuredDouble. Enemy gold also feeds a per-second average, whose highest value is saved to JSON
 * and reset on time warp. Additions are announced through onGoldChanged at once and, if more gold
 * arrived meanwhile, again 0.25 s later, rather than once per pickup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoldBank : MonoBehaviour
{
	public class GoldChangedEvent : UnityEngine.Events.UnityEvent { }
	public static GoldChangedEvent onGoldChanged = null;

    public class GoldEarnedEvent : UnityEngine.Events.UnityEvent<double> { }
    public static GoldEarnedEvent onGoldEarned;

    public Stats stats;

    private static GoldBank instance;
    private GoldBankAverage goldBankAverage = new GoldBankAverage();

    private Stats.Stat statTotalGold;
    private Stats.Stat statHoardGold;
    private double timelineGoldPerSec = 0.0F;

    private CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble totalGold = 0d;

	public static void AddGold(double newGold, Gold.GoldSource goldSource)
	{
		instance.totalGold = (double)instance.totalGold + newGold;

		// A NaN total would make every later comparison false, so the balance restarts at 0.
		if(double.IsNaN((double)instance.totalGold))
		{
			instance.totalGold = 0d;
		}

        instance.statTotalGold.value += newGold;
        // Hoard Gold records the largest balance ever held, e.g. it stays 500 after holding 500
        // and then spending down to 100.
        instance.statHoardGold.value = Math.Max(instance.statHoardGold.value, (double)instance.totalGold);

        // Only enemy drops count toward the gold-per-second average.
        if (goldSource == Gold.GoldSource.Enemy)
        {
            instance.goldBankAverage.AccumulateGold(newGold);
        }

        onGoldEarned.Invoke(newGold);

        // While a broadcast is in flight, further additions only change the total that it checks
        // again after 0.25 s.
        if (instance.broadcastGoldChanged == null)
        {
            instance.broadcastGoldChanged = instance.BroadcastGoldChanged();
            instance.StartCoroutine(instance.broadcastGoldChanged);
        }
	}

    IEnumerator broadcastGoldChanged;
    IEnumerator BroadcastGoldChanged()
    {
        onGoldChanged.Invoke();
        double before = (double)totalGold;
        yield return new WaitForSeconds(0.25f);
        if(before != (double)totalGold)
        {
            onGoldChanged.Invoke();
        }
        // Clearing the handle lets the next AddGold start a new broadcast.
        broadcastGoldChanged = null;
    }

	public static bool CanAfford( double cost )
	{
		return (double)instance.totalGold >= cost;
	}

	public static void RemoveGold(double cost)
	{
		instance.totalGold = (double)instance.totalGold - cost;
		// Notifies at once, without the grouping that AddGold uses.
		onGoldChanged.Invoke ();
	}

	public static double TotalGold()
	{
        return (double)instance.totalGold;
	}

    /// <summary>
    /// Every static member relies on instance and on the events created here, so none can be called
    /// before this Awake runs.
    /// </summary>
    void Awake()
    {
        instance = this;
        onGoldChanged = new GoldChangedEvent();
        onGoldEarned = new GoldEarnedEvent();

        statTotalGold = stats.GetStat("Total Gold");
        statHoardGold = stats.GetStat("Hoard Gold");
    }

    void Update()
    {
        goldBankAverage.Update();
    }

    public static double GetAverageGoldPerSec()
    {
        return instance.goldBankAverage.GetAveageGoldPerSec();
    }

    public static double GetMaxGoldPerSec()
    {
        return instance.goldBankAverage.GetHighestAverageGoldPerSec();
    }

	public static void DoTimeWarp()
	{
        // Time warp restarts the balance from the artifact starting gold and zeroes the timeline
        // rates and their stats; Total Gold and Hoard Gold are kept.
        instance.totalGold = Artifacts.GetStartingGold();
        instance.timelineGoldPerSec = 0d;
        instance.goldBankAverage.SetHighestAverageGoldPerSec(0d);
        Stats.Instance.GetStat("Timeline Max Gold Per Second").value = 0d;
        Stats.Instance.GetStat("Timeline Current Gold Per Second").value = 0d;
	}

    public double GetOfflineGoldPerSec()
    {
        // The offline rate is half the timeline rate loaded from JSON, e.g. 40 becomes 20 per
        // second.
        return timelineGoldPerSec * 0.5;
    }

    public JSONObject ToJson ()
    {
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("totalGold", totalGold.ToString());
        // The value saved as timelineGoldPerSec is the highest average, which FromJson also
        // restores into the averager.
        jsonObject.AddField("timelineGoldPerSec", goldBankAverage.GetHighestAverageGoldPerSec().ToString());
        return jsonObject;
    }

    public void FromJson (JSONObject json)
    {
        totalGold = double.Parse(json["totalGold"].str);
        // The timelineGoldPerSec field is optional; saves without it leave the rate and the
        // highest average unchanged.
        if (json.HasField("timelineGoldPerSec"))
        {
            timelineGoldPerSec = double.Parse(json["timelineGoldPerSec"].str);
            goldBankAverage.SetHighestAverageGoldPerSec(timelineGoldPerSec);
        }
    }
}
