/*
 * Sets up the arena by subscribing to scene-awake notifications and loading three overlay scenes
 * additively: weapon augments, artifacts and timeline summary. Each overlay gets the same overlay
 * camera and blur effect through its settings object. SceneManagementService keeps each settings
 * object under its scene's name and hands it over once that scene reports it is awake.
 */
using UnityEngine;

public class ArenaScene : BaseScene
{
	public static string sceneName = "Arena";
    public Camera overlayCamera;
    public UnityStandardAssets.ImageEffects.BlurOptimized blurOptimized;

    public override string GetSceneName()
    {
        return sceneName;
    }

    public override void SetupScene(BaseSceneSettings settings)
    {
        SceneManagementService.OnSceneAwake.AddListener(OnSceneAwake);
        SceneManagementService.InstantiateSceneAdditively(WeaponAugmentsScene.sceneName, new WeaponAugmentsSceneSettings()
        {
            overlayCamera = overlayCamera,
            blurOptimized = blurOptimized
        });
        SceneManagementService.InstantiateSceneAdditively(ArtifactsScene.sceneName, new ArtifactsSceneSettings()
        {
            overlayCamera = overlayCamera,
            blurOptimized = blurOptimized
        });
        SceneManagementService.InstantiateSceneAdditively(TimelineSummaryScene.sceneName, new TimelineSummarySceneSettings()
        {
            overlayCamera = overlayCamera,
            blurOptimized = blurOptimized
        });
    }

    void OnSceneAwake(BaseScene scene)
    {
        return;
    }
}
