/*
 * Settings type for the arena scene; it adds nothing to BaseSceneSettings.
 */
using UnityEngine;

public class ArenaSceneSettings : BaseSceneSettings
{

}
