/*
 * Once at Start, shows the object either only in the Lite brand or only outside it, as
 * showIfSiteIsLocked selects.
 */
using UnityEngine;

public class ShowHideSiteLocked : MonoBehaviour {
	public bool showIfSiteIsLocked = true;

	private void Start () {
		if (showIfSiteIsLocked) {
			gameObject.SetActive(BrandManager.IsLite());
		} else {
			gameObject.SetActive(BrandManager.IsLite() == false);
		}
	}
}
