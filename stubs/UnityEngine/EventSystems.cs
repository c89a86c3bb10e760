// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and PointerEventData.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

	public class PointerEventData
	{
		public enum InputButton { Left, Right, Middle }
		public InputButton button { get; set; }
	}
}
