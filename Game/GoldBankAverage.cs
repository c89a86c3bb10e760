using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Rolling 60-second average of gold earned each second, with the highest average kept.
/// </summary>
public class GoldBankAverage
{
    private double averageGold = 0d;
    private double highestAverageGold = 0d;
    private double accumulatedGold = 0d;
    private float secondTimer = 0f;
    private Queue<double> earnedGoldQueue = new Queue<double>();

    private Stats.Stat statTimelineMaxGoldPerSecond;
	private Stats.Stat statTimelineCurrentGoldPerSecond;
    private Stats.Stat statMaxGoldPerSecond;

	public void SetHighestAverageGoldPerSec(double value)
	{
		highestAverageGold = value;
	}

    public double GetHighestAverageGoldPerSec()
    {
        return highestAverageGold;
    }

    public double GetAveageGoldPerSec()
    {
        return averageGold;
    }

    public void AccumulateGold(double value)
    {
        accumulatedGold += value;
    }

    public void Update()
    {
        // Trigger an update every second
        secondTimer += Time.deltaTime;
        if (secondTimer < 1.0f)
        {
            return;
        }
        // Reset to zero, not decremented, so the leftover time over one second is discarded.
        secondTimer = 0f;

        // Record the accumulated gold (earned in the last second), then reset it
        earnedGoldQueue.Enqueue(accumulatedGold);
        accumulatedGold = 0d;

        // Keep only the most recent 60 seconds worth of data
        if (earnedGoldQueue.Count > 60)
        {
            earnedGoldQueue.Dequeue();
        }

        // Average all the gold that we accumulated in the last 60 seconds
        averageGold = 0d;
        foreach (double value in earnedGoldQueue)
        {
            averageGold += value;
        }
        // The count is at least 1 here, since one entry was just enqueued.
        averageGold /= earnedGoldQueue.Count;

        // Keep a record of the highest average gold
        highestAverageGold = Math.Max(averageGold, highestAverageGold);

        // Stats are looked up lazily because Stats.Instance may not exist when this object is
        // made.
        if (statTimelineMaxGoldPerSecond == null)
        {
            statTimelineMaxGoldPerSecond = Stats.Instance.GetStat("Timeline Max Gold Per Second");
			statTimelineCurrentGoldPerSecond = Stats.Instance.GetStat("Timeline Current Gold Per Second");
            statMaxGoldPerSecond = Stats.Instance.GetStat("Max Gold Per Second");
        }

		statTimelineCurrentGoldPerSecond.value = averageGold;
		statTimelineMaxGoldPerSecond.value = highestAverageGold;
        statMaxGoldPerSecond.value = Math.Max(statMaxGoldPerSecond.value, highestAverageGold);
    }
}
