/*
 * Base for scenes that wait a frame at a time until Kernel has finished setting up its services,
 * then raise SceneManagementService.OnSceneAwake with themselves so their settings can be applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BaseScene : MonoBehaviour
{
	public abstract string GetSceneName();
	public abstract void SetupScene(BaseSceneSettings settings);

    protected IEnumerator Start()
    {
        while(!Kernel.IsKernelLoaded)
        {
            yield return 0;
        }

        SceneManagementService.OnSceneAwake.Invoke(this);
    }
}
