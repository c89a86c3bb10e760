/*
 * Waits each frame until the holiday is resolved, then fires the splash animator trigger for
 * Halloween or Christmas; with no holiday, no trigger is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HolidaySplash : MonoBehaviour {

	public Animator splashAnimator;
	
	IEnumerator Start() {

		while (HolidayManager.GetHolidayType() == HolidayManager.HolidayType.Unknown) {
			yield return 0;
		}

		switch (HolidayManager.GetHolidayType()) {
			case HolidayManager.HolidayType.Halloween:
				splashAnimator.SetTrigger("Halloween");
				break;
			case HolidayManager.HolidayType.Christmas:
				splashAnimator.SetTrigger("Christmas");
				break;
		}
	}
	
}
