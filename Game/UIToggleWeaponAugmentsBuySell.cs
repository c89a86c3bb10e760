/*
 * Toggle that switches weapon augments between buying and selling. The on state passes true to
 * WeaponAugments.SetBuyMode, and off passes false. It also records whether the pointer is over it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIToggleWeaponAugmentsBuySell : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text textHint;
    Toggle toggle;
    bool isHovering = false;

    void Awake()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnToggle);
    }

    void OnToggle(bool isBuy)
    {
        WeaponAugments.SetBuyMode(isBuy);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovering = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovering = false;
    }
}
