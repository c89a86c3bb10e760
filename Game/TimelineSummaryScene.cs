/*
 * Configures the additively loaded timeline summary scene: its canvas renders on the overlay
 * camera and its popup gets the blur effect from TimelineSummarySceneSettings.
 */
using UnityEngine;

public class TimelineSummaryScene : BaseScene
{
    public static string sceneName = "TimelineSummary";
    public Canvas mainCanvas;
    public UIPopUpTimelineSummary uiPopUpTimelineSummary;

    public override string GetSceneName()
    {
        return sceneName;
    }

    public override void SetupScene(BaseSceneSettings settings)
    {
        TimelineSummarySceneSettings timelineSceneSettings = settings as TimelineSummarySceneSettings;
        mainCanvas.worldCamera = timelineSceneSettings.overlayCamera;
        uiPopUpTimelineSummary.blurOptimized = timelineSceneSettings.blurOptimized;
    }
}
