/*
 * Resolves the current holiday from a timestamp fetched over the web and refreshes it on demand at
 * most once an hour. Refresh converts the Unix time to local time: 15 October onward is Halloween,
 * any December date is Christmas, and anything else is None. holidayType stays Unknown only until
 * the first request completes; a failed or unparsable reply gives None, and the error is logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HolidayManager : MonoBehaviour {
	
	public enum HolidayType {
		Halloween,
		Christmas,
		None,
		Unknown
	}
	
	
	static HolidayManager instance;
	
	HolidayType holidayType = HolidayManager.HolidayType.Unknown;
	float nextRefreshTime;
	
	void Awake() {
		instance = this;
	}
	
	void Start() {
		StartCoroutine(Refresh());
	}
	
	IEnumerator Refresh() {
		// Set before the request is sent, so calls to GetHolidayType while it is running do not
		// start another one.
		nextRefreshTime = Time.time + 3600f;
		WWW www = new WWW("http://ws.belberia.com/now");
		yield return www;
		holidayType = HolidayManager.HolidayType.Unknown;
		if (string.IsNullOrEmpty(www.error)) {
			double unixTimestamp = 0;
			if (Double.TryParse(www.text, out unixTimestamp)) {
				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
				DateTime myDate = epoch.AddSeconds(unixTimestamp).ToLocalTime();
				if (myDate.Month == 10 && myDate.Day >= 15) {
					holidayType = HolidayManager.HolidayType.Halloween;
				} else if (myDate.Month == 12) {
					holidayType = HolidayManager.HolidayType.Christmas;
				}
			}
		} else {
			Debug.LogError(www.error);
		}
		if (holidayType == HolidayManager.HolidayType.Unknown) {
			holidayType = HolidayManager.HolidayType.None;
		}
	}

	public static HolidayType GetHolidayType() {
		if (Time.time > instance.nextRefreshTime) {
			instance.StartCoroutine(instance.Refresh());
		}
		return instance.holidayType;
	}
}
