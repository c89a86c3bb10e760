/*
 * Base for services that Kernel configures by calling Setup at startup.
 */
using UnityEngine;

public abstract class SystemServiceMonoBehavior : MonoBehaviour
{
	public virtual void Setup() { }
}
