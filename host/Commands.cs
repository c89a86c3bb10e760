// The host's typed commands: what a player does at the screen, turned into engine input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Each input command steps the engine before returning, through Engine.Frame or Engine.Run, so
	/// the game has already reacted when the next line is read. show, objects, pause and clipboard
	/// read or change state without stepping a frame.
	/// </summary>
	public static class Commands
	{
		/// <summary>Runs one command line; false when the command was quit.</summary>
		public static bool Execute(string line, TextWriter output)
		{
			// The line splits at its first run of spaces into the verb and the rest, and the rest
			// keeps its inner spaces: "click Start Game" gives the name "Start Game". A blank line
			// gives no parts and does nothing.
			string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return true;
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0].ToLowerInvariant())
			{
				// Engine.Run turns seconds into whole frames of 1/30 s, rounded, and at least one
				// for any positive time. So "wait 1" runs 30 frames and "wait 0.01" runs one. A
				// missing or non-numeric argument makes float.Parse throw out of Execute.
				case "wait": Engine.Run(float.Parse(arg)); break;
				case "show": Show(output); break;
				case "objects": Objects(output); break;
				// The arguments are positional: down, up and click are set, and enter and exit are
				// not. All three events go out in the same frame, and one frame is stepped after
				// them.
				case "click": Pointer(arg, output, true, true, true); break;
				case "hover": Pointer(arg, output, enter: true); break;
				case "leave": Pointer(arg, output, exit: true); break;
				// The form is "hold <name> <seconds>". The last space splits off the time, so the
				// name may contain spaces. "hold Buy 0.5" sends down to Buy, runs 15 frames, sends
				// up, then steps one more frame. Down skips its own frame because Run steps frames
				// itself. With no space, LastIndexOf gives -1 and Substring throws.
				case "hold":
					int cut = arg.LastIndexOf(' ');
					Pointer(arg.Substring(0, cut), output, down: true, frame: false);
					Engine.Run(float.Parse(arg.Substring(cut + 1)));
					Pointer(arg.Substring(0, cut), output, up: true);
					break;
				case "tap":
					// The form is "tap x y", in screen pixels. PressMouse keeps button 0 down only
					// for the next frame, which Frame then runs.
					string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Engine.PressMouse(new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0));
					Engine.Frame();
					break;
				case "key": Engine.PressKey(ParseKey(arg)); Engine.Frame(); break;
				// pause steps no frame. resume steps one, so behaviours run again right after they
				// are told.
				case "pause": Engine.SendApplicationPause(true); break;
				case "resume": Engine.SendApplicationPause(false); Engine.Frame(); break;
				case "clipboard":
					// With no argument the clipboard is printed, and with one it is replaced. An
					// empty clipboard therefore can't be set from here.
					if (arg.Length == 0) output.WriteLine(Engine.Clipboard); else Engine.Clipboard = arg;
					break;
				case "quit": PlayerPrefs.Save(); return false;
				default: output.WriteLine("unknown command: " + parts[0]); break;
			}
			return true;
		}

		static KeyCode ParseKey(string name)
		{
			// A single digit maps to the top-row keys: "7" gives Alpha0 + 7, which is Alpha7.
			// Enum.Parse would instead read "7" as the raw value 7. Other names are matched
			// ignoring case, and an unknown name makes Enum.Parse throw.
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		}

		/// <summary>Every GameObject of the loaded scenes, depth first.</summary>
		public static IEnumerable<GameObject> All()
		{
			// The walk is lazy: each root in creation order comes before its subtree, parents
			// before children. Children are read as the caller advances.
			foreach (GameObject root in Engine.Roots.ToArray())
				foreach (GameObject go in Subtree(root)) yield return go;
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			for (int i = 0; i < go.transform.childCount; i++)
				foreach (GameObject child in Subtree(go.transform.GetChild(i).gameObject)) yield return child;
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
			return path;
		}

		/// <summary>The first visible object (active, no disabled Canvas above it) whose name, path ending, or else shown text, is the given one.</summary>
		public static GameObject Find(string name)
		{
			GameObject[] visible = All().Where(go => go.activeInHierarchy && CanvasOn(go.transform, false)).ToArray();
			// A match on name or path always beats a match on shown text, even when the text match
			// comes earlier. The leading "/" keeps "Buy" from matching "QuickBuy", while
			// "Card/Buy" still matches the path "Menu/Card/Buy". Objects under no canvas count as
			// visible.
			return visible.FirstOrDefault(go => go.name == name || ("/" + PathOf(go)).EndsWith("/" + name))
				?? visible.FirstOrDefault(go => go.GetComponent<Text>() is Text text && text.enabled && text.text == name);
		}

		/// <summary>
		/// The first pass prints each enabled Text under an enabled canvas, with newlines escaped
		/// so each stays on one output line. The second pass prints animators that have a
		/// lastTrigger, marked in brackets; these need no canvas.
		/// </summary>
		static void Show(TextWriter output)
		{
			foreach (GameObject go in All())
			{
				if (!go.activeInHierarchy) continue;
				Text text = go.GetComponent<Text>();
				if (text != null && text.enabled && CanvasOn(go.transform, true))
					output.WriteLine(PathOf(go) + ": " + (text.text ?? "").Replace("\n", "\\n"));
			}
			foreach (GameObject go in All())
			{
				Animator animator = go.GetComponent<Animator>();
				if (go.activeInHierarchy && animator != null && !string.IsNullOrEmpty(animator.lastTrigger) && CanvasOn(go.transform, false))
					output.WriteLine(PathOf(go) + " [" + animator.lastTrigger + "]");
			}
		}

		/// <summary>No disabled Canvas above; with needCanvas, at least one enabled Canvas.</summary>
		static bool CanvasOn(Transform t, bool needCanvas)
		{
			// found starts true when no canvas is needed. Any disabled Canvas on the way up
			// returns false at once, even when an enabled one sits nearer the object.
			bool found = !needCanvas;
			for (; t != null; t = t.parent)
			{
				Canvas canvas = t.gameObject.GetComponent<Canvas>();
				if (canvas == null) continue;
				if (!canvas.enabled) return false;
				found = true;
			}
			return found;
		}

		static void Objects(TextWriter output)
		{
			// Lists objects that have an enabled Collider, rounded to whole units, which gives
			// coordinates for tap. With no main camera, the world x and y are printed instead of
			// screen points.
			Camera camera = Camera.main;
			foreach (GameObject go in All())
			{
				Collider collider = go.GetComponent<Collider>();
				if (!go.activeInHierarchy || collider == null || !collider.enabled) continue;
				Vector3 p = camera != null ? camera.WorldToScreenPoint(go.transform.position) : go.transform.position;
				output.WriteLine(string.Format("{0} ({1:0}, {2:0})", PathOf(go), p.x, p.y));
			}
		}

		/// <summary>Sends pointer events the way the event system does: each to the nearest object up the parents that handles it.</summary>
		static void Pointer(string name, TextWriter output, bool down = false, bool up = false, bool click = false, bool enter = false, bool exit = false, bool frame = true)
		{
			GameObject go = Find(name);
			if (go == null) { output.WriteLine("no active object named " + name); return; }
			// One PointerEventData is shared by every event of the call. The events always go in
			// the order enter, down, up, click, exit, whatever order the arguments are written in.
			PointerEventData data = new PointerEventData();
			if (enter) Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
			if (down) Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
			if (up) Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			if (click) Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
			if (exit) Send<IPointerExitHandler>(go, h => h.OnPointerExit(data));
			if (frame) Engine.Frame();
		}

		static void Send<T>(GameObject go, Action<T> call) where T : class
		{
			// Only the nearest object, walking up from go, that has at least one T gets the call,
			// and all of its T handlers run. An exception in one handler is logged and the rest
			// still run. When no ancestor handles T, nothing happens.
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				T[] handlers = t.gameObject.GetComponents<T>();
				if (handlers.Length == 0) continue;
				foreach (T handler in handlers)
				{
					try { call(handler); }
					catch (Exception e) { Debug.LogError(e); }
				}
				return;
			}
		}
	}
}
