using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values added over the last hour of game time, as a rate per hour. The elapsed time counts from
/// the first value and is floored at a minute, so the first sample does not explode.
/// </summary>
public class RollingCount
{
	const float HOUR = 3600f, MIN_ELAPSED = 60f;

	Queue<KeyValuePair<float, int>> values = new Queue<KeyValuePair<float, int>>();
	float firstTime = -1f;
	long sum;

	public void AddValue(int value)
	{
		float now = Time.time;
		if (firstTime < 0f)
		{
			firstTime = now;
		}
		values.Enqueue(new KeyValuePair<float, int>(now, value));
		sum += value;
	}

	public double GetCurrentValuePerHour()
	{
		float now = Time.time;
		while (values.Count > 0 && values.Peek().Key < now - HOUR)
		{
			sum -= values.Dequeue().Value;
		}
		float elapsed = Mathf.Min(HOUR, Mathf.Max(MIN_ELAPSED, now - firstTime));
		return sum * HOUR / elapsed;
	}
}
