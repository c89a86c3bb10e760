/*
 * Retries the profile login, then loads the Arena scene three seconds later.
 */
using UnityEngine;
using System.Collections;

public class LoadLatestCloudSave : MonoBehaviour {

	IEnumerator Start() {
		ProfileManager.RetryLogin();
		yield return new WaitForSeconds(3f);
		Application.LoadLevel("Arena");
	}
}
