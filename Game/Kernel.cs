/*
 * Bootstraps the services: in Awake it calls Setup on every SystemServiceMonoBehavior among its
 * children, then sets IsKernelLoaded, which BaseScene waits for before raising scene events.
 * Destroying the kernel clears the flag.
 */
using UnityEngine;

public class Kernel : MonoBehaviour
{
    private static Kernel instance = null;

    private static bool _isKernelLoaded = false;
    public static bool IsKernelLoaded
    {
        get { return _isKernelLoaded; }
        set { _isKernelLoaded = value; }
    }

	void Awake ()
	{
        instance = this;
        Startup();
	}

    void Startup()
    {
        SystemServiceMonoBehavior[] ssmbs = gameObject.GetComponentsInChildren<SystemServiceMonoBehavior>();
        foreach (SystemServiceMonoBehavior ssmb in ssmbs)
        {
            ssmb.Setup();
        }

        IsKernelLoaded = true;
    }

	public void OnDestroy ()
	{
        IsKernelLoaded = false;
        instance = null;
	}
}
