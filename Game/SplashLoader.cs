/*
 * Runs BaseLoader's initialization to completion, then loads sceneName from sceneAssetBundle,
 * additively when loadLevelAdditive is set.
 */
using UnityEngine;
using System.Collections;

public class SplashLoader : BaseLoader
{
	public bool loadLevelAdditive;

	public string sceneAssetBundle = "arena.unity3d";
	public string sceneName = "Arena";

	IEnumerator Start()
	{
		yield return StartCoroutine(Initialize());

		yield return StartCoroutine(LoadLevel(sceneAssetBundle, sceneName, loadLevelAdditive));
	}
}
