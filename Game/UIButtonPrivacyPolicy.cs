/*
 * Closes the linked settings pop-up whenever this object receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonPrivacyPolicy : MonoBehaviour, IPointerClickHandler
{
	public UIPopUpSettings uiPopUpSettings;

	void Start()
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		uiPopUpSettings.Hide();
	}
}
