// Small helpers for the scene builders: what the editor's "create" menu and inspector do.
using System;
using BelbeRia;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Kit
	{
		/// <summary>A GameObject under the parent (a root when none).</summary>
		public static GameObject Node(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.SetActive(active);
			return go;
		}

		public static GameObject Node(string name, GameObject parent, bool active = true) { return Node(name, parent.transform, active); }

		/// <summary>A UI object: a GameObject with a RectTransform.</summary>
		public static GameObject Ui(string name, GameObject parent, bool active = true)
		{
			GameObject go = Node(name, parent, active);
			go.AddComponent<RectTransform>();
			return go;
		}

		public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

		public static T Add<T>(this GameObject go, Action<T> set) where T : Component
		{
			T c = go.AddComponent<T>();
			set(c);
			return c;
		}

		public static Text Label(GameObject parent, string name, string text = "")
		{
			return Ui(name, parent).Add<Text>(t => t.text = text);
		}

		/// <summary>A button with an image and a caption Text child named "Text".</summary>
		public static Button Button(GameObject parent, string name, string caption = null)
		{
			GameObject go = Ui(name, parent);
			go.Add<Image>();
			if (caption != null) Label(go, "Text", caption);
			return go.Add<Button>();
		}

		public static Canvas Canvas(GameObject parent, string name, bool active = true)
		{
			return Ui(name, parent, active).Add<Canvas>();
		}

		/// <summary>The camera tagged MainCamera, with the game's MainCamera component.</summary>
		public static GameObject MainCamera(GameObject root)
		{
			GameObject cam = Node("MainCamera", root);
			cam.tag = "MainCamera";
			cam.Add<Camera>();
			cam.Add<global::MainCamera>();
			return cam;
		}

		/// <summary>The web services every scene holds: ProfileManager with TGWS and TG_Services beside the TG components.</summary>
		public static GameObject Services(GameObject root)
		{
			GameObject services = Node("Services", root);
			services.Add<ProfileManager>();
			services.Add<TGWS>();
			services.Add<TG_Services>();
			services.Add<TG_Stats>();
			services.Add<TG_SubmitStats>();
			services.Add<TG_UserInfo>();
			return services;
		}

		public static Sprite Sprite(string name) { return new Sprite { name = name }; }

		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

		public static Material Material(string name) { return new Material { name = name }; }
	}
}
