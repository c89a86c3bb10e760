using System.Collections.Generic;
using UnityEngine;

public static class PBUtils
{
	/// <summary>
	/// The first T on the transform itself or its nearest ancestor; null when none has one.
	/// </summary>
	public static T GetComponentInParents<T>(Transform transform) where T : Component
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	/// <summary>
	/// Like GameObject.GetComponentInChildren, but inactive children are searched too (depth first,
	/// self first).
	/// </summary>
	public static T GetComponentInChildren<T>(GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		Transform transform = gameObject.transform;
		for (int i = 0; component == null && i < transform.childCount; i++)
		{
			component = GetComponentInChildren<T>(transform.GetChild(i).gameObject);
		}
		return component;
	}

	/// <summary>
	/// Fisher-Yates: each element swaps with a random one at or before it.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list, System.Random random)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
