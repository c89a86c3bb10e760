/*
 * Empty base type for the per-scene settings passed to BaseScene.SetupScene.
 */
using UnityEngine;

public class BaseSceneSettings
{

}
