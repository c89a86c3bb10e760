/*
 * Settings type for the time warp scene, with no fields beyond the base.
 */
using UnityEngine;

public class TimeWarpSceneSettings : BaseSceneSettings
{

}
