/*
 * Configures the additively loaded weapon augments scene from WeaponAugmentsSceneSettings. The
 * canvas renders on the overlay camera, the popup gets the blur effect, and the time-warp flag
 * chooses between the in-game and time-warp menus.
 */
using UnityEngine;

public class WeaponAugmentsScene : BaseScene
{
	public static string sceneName = "WeaponAugments";
	public Canvas mainCanvas;
	public UnityEngine.UI.Image imageBackground;
	public UIPopUpWeaponAugments uiPopUpWeaponAugments;
	public GameObject menuInGameGO;
	public GameObject menuTimeWarpGO;

	public override string GetSceneName()
	{
        return sceneName;
	}

	public override void SetupScene(BaseSceneSettings settings)
	{
		WeaponAugmentsSceneSettings weaponAugmentsSceneSettings = settings as WeaponAugmentsSceneSettings;
		mainCanvas.worldCamera = weaponAugmentsSceneSettings.overlayCamera;

		// With time warp on, the background image is disabled; otherwise it keeps whatever state
		// the scene gave it.
		if (weaponAugmentsSceneSettings.timeWarpActive)
		{
			imageBackground.enabled = false;
		}

		menuInGameGO.SetActive(!weaponAugmentsSceneSettings.timeWarpActive);
		menuTimeWarpGO.SetActive(weaponAugmentsSceneSettings.timeWarpActive);

        uiPopUpWeaponAugments.blurOptimized = weaponAugmentsSceneSettings.blurOptimized;
	}
}
