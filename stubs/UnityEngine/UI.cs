// Stand-in for UnityEngine.UI: the uGUI components the scripts use; values only, no layout or drawing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform ?? GetComponent<RectTransform>(); } }
		// No tween: the colour is set at once (alpha kept unless useAlpha).
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
		}
		/// <summary>
		/// Does nothing for every graphic here, while Unity's Image and RawImage resize their rect
		/// to the sprite or texture.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { public Sprite sprite; }
	public class RawImage : Graphic { public Texture texture; }

	public struct ColorBlock { public Color normalColor, highlightedColor, pressedColor; }

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white };
		protected bool CanClick() { return interactable && enabled && gameObject.activeInHierarchy; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// Any pointer button clicks this Button; Unity's Button reacts only to the left button.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { if (CanClick()) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn
		{
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
		public void OnPointerClick(PointerEventData eventData) { if (CanClick()) isOn = !isOn; }
	}

	public class Scrollbar : Selectable
	{
		float s;
		public float size { get { return s; } set { s = float.IsNaN(value) ? 0 : Math.Clamp(value, 0, 1); } }
	}
}
