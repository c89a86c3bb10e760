// Stand-in for the remaining UnityEngine types the scripts touch (Canvas, Animator, AnimationCurve,
// TextEditor, GUIContent, Resources, Cursor): state only.
using System.Collections.Generic;

namespace UnityEngine
{
	public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

	public class Canvas : Behaviour { public Camera worldCamera; }

	public class Animator : Behaviour
	{
		public float speed = 1;
		public string lastTrigger; // the last SetTrigger name, for the host
		public void SetTrigger(string name) { lastTrigger = name; }
		public void ResetTrigger(string name) { }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Linear between keys, clamped to the first and last key; an empty curve is 0.
	public class AnimationCurve
	{
		readonly List<Keyframe> keys = new List<Keyframe>();
		public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) AddKey(k.time, k.value); }
		public int AddKey(float time, float value)
		{
			int i = 0;
			while (i < keys.Count && keys[i].time < time) i++;
			if (i < keys.Count && keys[i].time == time) return -1;
			keys.Insert(i, new Keyframe(time, value));
			return i;
		}
		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Count; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time <= b.time) return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
			}
			return keys[keys.Count - 1].value;
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	// Clipboard access only, through the host's clipboard (StandIn.Engine.Clipboard).
	public class TextEditor
	{
		public GUIContent content = new GUIContent("");
		public void SelectAll() { }
		public void Copy() { StandIn.Engine.Clipboard = content.text; }
		public bool Paste() { content.text = StandIn.Engine.Clipboard; return true; }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Cursor { public static bool visible = true; }
}
