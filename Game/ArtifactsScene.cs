/*
 * Configures the additively loaded artifacts scene from its ArtifactsSceneSettings. The canvas
 * renders on the given overlay camera, the popup gets the blur effect, and the time-warp flag
 * picks which of the two menus is active.
 */
using UnityEngine;

public class ArtifactsScene : BaseScene
{
    public static string sceneName = "Artifacts";
	public Canvas mainCanvas;
	public UnityEngine.UI.Image imageBackground;
	public UIPopUpArtifacts uiPopUpArtifacts;
	public GameObject menuInGameGO;
	public GameObject menuTimeWarpGO;

	public override string GetSceneName()
	{
        return sceneName;
	}

	public override void SetupScene(BaseSceneSettings settings)
	{
		ArtifactsSceneSettings artifactsSceneSettings = settings as ArtifactsSceneSettings;
		mainCanvas.worldCamera = artifactsSceneSettings.overlayCamera;

		// The background is only switched off here; with time warp off it keeps whatever state the
		// scene gave it.
		if (artifactsSceneSettings.timeWarpActive)
		{
			imageBackground.enabled = false;
		}

		menuInGameGO.SetActive(!artifactsSceneSettings.timeWarpActive);
		menuTimeWarpGO.SetActive(artifactsSceneSettings.timeWarpActive);

        uiPopUpArtifacts.blurOptimized = artifactsSceneSettings.blurOptimized;
	}
}
