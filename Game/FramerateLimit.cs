/*
 * Applies the LimitFramerate setting to Application.targetFrameRate at start and whenever that
 * setting changes. It then loops forever, and every 30 seconds it unloads unused assets while
 * isFocused is false.
 */
using UnityEngine;
using System.Collections;

public class FramerateLimit : MonoBehaviour
{

    bool isFocused = true;
	// Use this for initialization
	IEnumerator Start ()
    {
        Refresh();
        Settings.onMultiToggleChanged.AddListener(OnSettingsMultiToggleChanged);

        while(true)
        {
            yield return new WaitForSeconds(30f);
            if (!isFocused)
            {
                Resources.UnloadUnusedAssets();
            }
        }
    }

    void OnSettingsMultiToggleChanged(Settings.Setting_Toggle settingToggle, int value)
    {
        // Changes to other toggles are ignored.
        if (settingToggle == Settings.Setting_Toggle.LimitFramerate)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        // Setting value 0 gives 60 fps when focused and 30 otherwise, 1 caps the rate at 30, and 2
        // sets -1, the platform default; any other value leaves the rate unchanged.
        switch (Settings.GetToggleMultiValue(Settings.Setting_Toggle.LimitFramerate))
        {
            case 0: 
                {
                    if (isFocused)
                    {
                        Application.targetFrameRate = 60;
                    }
                    else
                    {
                        Application.targetFrameRate = 30;
                    }
                    break;
                }

            case 1: 
                {
                    Application.targetFrameRate = 30;
                    break;
                }

            case 2:
                {
                    Application.targetFrameRate = -1;
                    break;
                }
        }
    }
}
