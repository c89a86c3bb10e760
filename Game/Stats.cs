/*
 * Keeps a fixed list of named numeric game statistics behind one registered instance. Each Stat
 * raises onStatChanged when its value actually changes, and it ignores values of 1e301 or more.
 * The list is built on first access, and lookups scan it by key. ToJson writes every value as a
 * string under its key, and FromJson reads back whichever keys are present.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class Stats : MonoBehaviour
{
	public class Stat
	{
		/// <summary>
		/// The event carries the changed stat, so one listener can serve several stats.
		/// </summary>
		public class StatEvent : UnityEvent<Stat>{};

		/// <summary>
		/// Key used for lookup and saving; name is the display text.
		/// </summary>
		public string key;
		public string name;
		
		private double _value;

		public StatEvent onStatChanged = new StatEvent();

		public Stat(string key, string displayName)
		{
			this.key = key;
			this.name = displayName;
		}
		
		public double value
		{
			get
			{
				return _value;
			}
			set
			{
				// Values at or above MAX_STAT_VALUE are dropped: the previous value stays and no
				// event fires.
				if(value >= MAX_STAT_VALUE)
				{
					return;
				}

				// Setting the same value raises no event.
				if(_value != value)
				{
					_value = value;
					onStatChanged.Invoke(this);
				}
			}
		}
	}
	
	/// <summary>
	/// 1e301, which is below double's maximum of about 1.8e308.
	/// </summary>
	static double MAX_STAT_VALUE = Math.Pow(10, 301);
	
	Stat[] _stats;
	/// <summary>
	/// Built on first read, so it also serves callers that run before this component's Awake. Keys
	/// must be unique because lookups take the first match. TimelineTime builds "Timeline Run N"
	/// and "Best Run N" keys from its wave list, so those entries must match that list.
	/// </summary>
	Stat[] stats
	{
		get
		{
			if(_stats == null)
			{
				_stats = new Stat[]
				{
					new Stat("Total Time Warps", "Total Time Warps"),
					new Stat("Total Time Cubes", "Total Time Cubes"),
					new Stat("Max Arena", "Highest Wave Reached"),
					new Stat("Total Gold", "Total Gold Collected"),
					new Stat("Hoard Gold", "Max Gold Hoarded"),
					new Stat("Total Clicks", "Total Click Pistol Shots"),
					new Stat("Total Critical Strikes", "Total Critical Strikes"),
					new Stat("Total Kills", "Total Blocks Destroyed"),
					new Stat("Total Red Kills", "Total Red Blocks Destroyed"),
					new Stat("Total White Kills", "Total White Blocks Destroyed"),
					new Stat("Total Gold Kills", "Total Yellow Blocks Destroyed"),
					new Stat("Total Rainbow Kills", "Total Rainbow Blocks Destroyed"),
					new Stat("Total Rainbow Ball Kills", "Total Rainbow Balls Destroyed"),
					new Stat("Total Promotions", "Total Team Promotions"),
					new Stat("Total Upgrades", "Total Team Upgrades"),
					new Stat("Total Dimension Shifts", "Total Dimension Shifts"),
					new Stat("Max Team DPS", "Max Team DPS"),
					new Stat("Total Redos", "Total Redos"),
					new Stat("Timeline Time Cubes", "Time Cubes This Timeline"),
					new Stat("Timeline Max Time Cubes", "Max Time Cube Run"),
					new Stat("Timeline Max Wave", "Max Wave This Timeline"),
					new Stat("Max Spec Ops", "Highest Spec Ops Level"),
					new Stat("Total Weapon Cubes", "Total Weapon Cubes"),
					new Stat("Timeline Weapon Cubes", "Weapon Cubes This Timeline"),
					new Stat("Timeline Max Weapon Cubes", "Max Weapon Cube Run"),
					new Stat("Timeline Max Waves Per Hour", "Timeline Max Waves Per Hour"),
					new Stat("Timeline Current Waves Per Hour", "Timeline Current Waves Per Hour"),
					new Stat("Max Waves Per Hour", "Max Waves Per Hour"),
					new Stat("Timeline Max Time Cubes Per Hour", "Timeline Max Time Cubes Per Hour"),
					new Stat("Timeline Current Time Cubes Per Hour", "Timeline Current Time Cubes Per Hour"),
					new Stat("Max Time Cubes Per Hour", "Max Time Cubes Per Hour"),
					new Stat("Timeline Max Weapon Cubes Per Hour", "Timeline Max Weapon Cubes Per Hour"),
					new Stat("Timeline Current Weapon Cubes Per Hour", "Timeline Current Weapon Cubes Per Hour"),
					new Stat("Max Weapon Cubes Per Hour", "Max Weapon Cubes Per Hour"),
					new Stat("Timeline Max Gold Per Second", "Timeline Max Gold Per Second"),
					new Stat("Timeline Current Gold Per Second", "Timeline Current Gold Per Second"),
					new Stat("Max Gold Per Second", "Max Gold Per Second"),
					new Stat("Timeline Max Max Damage", "Timeline Max Max Damage"),
					new Stat("Max Max Damage", "Max Max Damage"),
					new Stat("Timeline Time", "Timeline Time"),
					new Stat("Timeline Run 100", "Timeline Run 100"),
					new Stat("Timeline Run 500", "Timeline Run 500"),
					new Stat("Timeline Run 1000", "Timeline Run 1000"),
					new Stat("Timeline Run 1500", "Timeline Run 1500"),
					new Stat("Timeline Run 2000", "Timeline Run 2000"),
					new Stat("Timeline Run 2500", "Timeline Run 2500"),
					new Stat("Timeline Run 3000", "Timeline Run 3000"),
					new Stat("Timeline Run 3500", "Timeline Run 3500"),
					new Stat("Timeline Run 4000", "Timeline Run 4000"),
					new Stat("Best Run 100", "Best Run 100"),
					new Stat("Best Run 500", "Best Run 500"),
					new Stat("Best Run 1000", "Best Run 1000"),
					new Stat("Best Run 1500", "Best Run 1500"),
					new Stat("Best Run 2000", "Best Run 2000"),
					new Stat("Best Run 2500", "Best Run 2500"),
					new Stat("Best Run 3000", "Best Run 3000"),
					new Stat("Best Run 3500", "Best Run 3500"),
					new Stat("Best Run 4000", "Best Run 4000"),
				};
			}
			
			return _stats;
		}
	}
	
	static Stats instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public static Stats Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// Unknown keys are ignored.
	/// </summary>
	public void SetStat(string statKey, double value)
	{
		foreach(Stat stat in stats)
		{
			if(stat.key == statKey)
			{
				stat.value = value;
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns null for an unknown key, so callers that use the result directly need the key to
	/// exist.
	/// </summary>
	public Stat GetStat(string statKey)
	{
		foreach(Stat stat in stats)
		{
			if(stat.key == statKey)
			{
				return stat;
			}
		}
		
		return null;
	}
	
	public Stat[] GetStats()
	{
		return stats;
	}
	
	public JSONObject ToJson()
	{	
		JSONObject json = new JSONObject();
		
		foreach(Stat stat in stats)
		{
			// Values are written as strings and parsed back with double.Parse in FromJson.
			json.AddField(stat.key, stat.value.ToString());
		}
		
		return json;
	}
	
	public void FromJson(JSONObject json)
	{
		foreach(Stat stat in stats)
		{
			if(json.HasField(stat.key) == true)
			{
				// Keys missing from the save keep their current values. Negative saved values load
				// as their absolute value, and an unparsable string makes double.Parse throw.
				stat.value = Math.Abs(double.Parse(json[stat.key].str));
			}
		}
	}
}
