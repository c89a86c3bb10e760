/*
 * Carries the time-warp flag, overlay camera and blur effect that WeaponAugmentsScene.SetupScene
 * reads.
 */
using UnityEngine;

public class WeaponAugmentsSceneSettings : BaseSceneSettings
{
	public bool timeWarpActive;
    public Camera overlayCamera;
    public UnityStandardAssets.ImageEffects.BlurOptimized blurOptimized;
}
