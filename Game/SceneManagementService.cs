/*
 * Passes settings to additively loaded scenes. InstantiateSceneAdditively stores the settings
 * under the scene name and loads the scene; when that scene's BaseScene raises OnSceneAwake,
 * SetupScene takes the entry out and hands it over.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class SceneManagementService : SystemServiceMonoBehavior
{
	private static SceneManagementService instance;
	private Dictionary<string, BaseSceneSettings> sceneSettings = new Dictionary<string, BaseSceneSettings>();

	public class SceneAwakeEvent : UnityEvent<BaseScene> { }
    public static SceneAwakeEvent OnSceneAwake;

    public static void InstantiateSceneAdditively(string sceneName, BaseSceneSettings settings)
    {
    	// A newer request for the same name replaces the stored settings.
    	if (instance.sceneSettings.ContainsKey(sceneName))
    	{
    		instance.sceneSettings.Remove(sceneName);
    	}

    	instance.sceneSettings.Add(sceneName, settings);

    	Application.LoadLevelAdditive(sceneName);
    }

    public static void InstantiateScene(string sceneName, BaseSceneSettings settings)
    {
    	Application.LoadLevel(sceneName);
    }

	public override void Setup()
	{
		base.Setup();
		instance = this;
		OnSceneAwake = new SceneAwakeEvent();
		OnSceneAwake.AddListener(SetupScene);
	}

	private void SetupScene(BaseScene scene)
	{
		string sceneName = scene.GetSceneName();

		BaseSceneSettings sceneSettings = null;
		// A scene with no stored entry receives null. Because the entry is removed, a second awake
		// under the same name also gets null.
		if (instance.sceneSettings.ContainsKey(sceneName))
		{
			sceneSettings = instance.sceneSettings[sceneName];
			instance.sceneSettings.Remove(sceneName);
		}

		scene.SetupScene(sceneSettings);
	}
}
