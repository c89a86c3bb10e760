/*
 * Carries the time-warp flag, overlay camera and blur effect that ArtifactsScene.SetupScene reads.
 */
using UnityEngine;

public class ArtifactsSceneSettings : BaseSceneSettings
{
	public bool timeWarpActive;
    public Camera overlayCamera;
    public UnityStandardAssets.ImageEffects.BlurOptimized blurOptimized;
}
