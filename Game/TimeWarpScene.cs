/*
 * Loads the weapon augments and artifacts scenes with time warp active and the overlay camera.
 * Once the artifacts scene reports it is awake, it opens the artifacts popup.
 */
using UnityEngine;

public class TimeWarpScene : BaseScene
{
	public static string sceneName = "TimeWarp";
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
			timeWarpActive = true
		});
		SceneManagementService.InstantiateSceneAdditively(ArtifactsScene.sceneName, new ArtifactsSceneSettings()
		{
			overlayCamera = overlayCamera,
			timeWarpActive = true
		});
    }

    void OnSceneAwake(BaseScene scene)
    {
        // The listener hears every scene's awake event, so anything other than ArtifactsScene is
        // ignored.
        ArtifactsScene artifactsScene = scene as ArtifactsScene;

        if (artifactsScene == null)
        {
            return;
        }

        UIPopUpArtifacts.ShowPopUp();
    }
}
