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

	// No caller adds keys: an empty curve evaluates to 0, as Unity's does.
	public class AnimationCurve
	{
		public float Evaluate(float time) { return 0; }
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
