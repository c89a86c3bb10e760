using UnityEngine;

/// <summary>
/// The full-screen time warp effect; TimeWarp plays it through the animator's "TimeWarp" trigger.
/// </summary>
public class WarpEffect : MonoBehaviour
{
	public Animator animator;

	private static WarpEffect instance;

	private void Awake()
	{
		instance = this;
	}

	public static void TimeWarp()
	{
		if (instance != null)
		{
			instance.animator.SetTrigger("TimeWarp");
		}
	}
}
