/*
 * Measures time since the current timeline began and writes it to the "Timeline Time" stat every
 * second. When the arena reaches a wave just past a milestone from 100 to 4000, it records a split
 * time and keeps the fastest one per milestone in a "Best Run" stat. DoTimeWarp restarts the clock
 * and clears the current splits. ToJson and FromJson persist the start moment as ticks.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;

public class TimelineTime : MonoBehaviour
{
	DateTime timelineStartDate = DateTime.Now;

	static TimelineTime instance;
	/// <summary>
	/// Arena indices one past each milestone. The stat key uses the index minus one, so 501 records
	/// "Timeline Run 500".
	/// </summary>
	static int[] timedArenas = new int[]{ 101, 501, 1001, 1501, 2001, 2501, 3001, 3501, 4001 };

	void Awake()
	{
		instance = this;
	}

	IEnumerator Start()
	{
		Arena.onNextArena.AddListener(OnNextArena);

		Stats.Stat timelineTime = Stats.Instance.GetStat("Timeline Time");

		while(true)
		{
			timelineTime.value = GetCurrentTimelineTime();
			yield return new WaitForSeconds(1);
		}
	}

	void OnDestroy()
	{
		Arena.onNextArena.RemoveListener(OnNextArena);
	}

	double GetCurrentTimelineTime()
	{
		// Seconds of local wall-clock time, so changing the device clock changes the result.
		return new TimeSpan(DateTime.Now.Ticks - timelineStartDate.Ticks).TotalSeconds;
	}

	void OnNextArena()
	{
		if(IsTimedWave(Arena.GetCurArenaIndex()) == false)
		{
			return;
		}

		int prevArenaIdx = Arena.GetCurArenaIndex() - 1;

		Stats.Stat curRun = Stats.Instance.GetStat("Timeline Run " + prevArenaIdx);
		Stats.Stat bestRun = Stats.Instance.GetStat("Best Run " + prevArenaIdx);

		curRun.value = GetCurrentTimelineTime();
		
		// A best time of 0 means none has been recorded yet; otherwise only a faster time replaces
		// it.
		if(bestRun.value == 0 || bestRun.value > curRun.value)
		{
			bestRun.value = curRun.value;
			UIAlerts.ShowAlert("New Fastest Run to Wave " + prevArenaIdx.ToString("#,##0"), ClickerUtils.FormatSeconds((int)bestRun.value));
		}
	}

	bool IsTimedWave(int waveIndex)
	{
		for(int i = 0; i < timedArenas.Length; i++)
		{
			if(waveIndex == timedArenas[i])
			{
				return true;
			}
		}

		return false;
	}

	public static void DoTimeWarp()
	{
		instance.timelineStartDate = DateTime.Now;

		Stats.Instance.GetStat("Timeline Time").value = 0;

		for(int i = 0; i < timedArenas.Length; i++)
		{
			// Keys are rebuilt as index minus one, the same way OnNextArena builds them.
			Stats.Stat curRun = Stats.Instance.GetStat("Timeline Run " + (timedArenas[i] - 1));
			curRun.value = 0;
		}
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		
		json.AddField("timelineStartDate", timelineStartDate.Ticks.ToString());

		return json;
	}
	
	public void FromJson(JSONObject json)
	{
		if(json.HasField("timelineStartDate") == true)
		{
			// Ticks are stored as a string and parsed back into a DateTime.
			timelineStartDate = new DateTime(long.Parse(json["timelineStartDate"].str));
		}
		else
		{
			timelineStartDate = new DateTime(SaveLoad.uniqueId);
		}
	}
}
