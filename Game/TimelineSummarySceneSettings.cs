/*
 * Holds the overlay camera and blur effect that TimelineSummaryScene applies.
 */
using UnityEngine;

public class TimelineSummarySceneSettings : BaseSceneSettings
{
	public Camera overlayCamera;
	public UnityStandardAssets.ImageEffects.BlurOptimized blurOptimized;
}
