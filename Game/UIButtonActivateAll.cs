/*
 * Shows an "Activate All" button only when at least two abilities have been purchased, and on a
 * click activates every ability.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UIButtonActivateAll : MonoBehaviour {
  public Text textCaption;
  public ActiveAbilities activeAbilities;

  void Start() {
    Button button = GetComponent<Button>();
    button.onClick.AddListener(OnClickActivateAll);

    textCaption.text = "Activate\nAll";

    // This listener stays registered while the object is hidden, so the button can switch itself
    // back on when an ability is bought.
    activeAbilities.onAbilityChanged.AddListener(OnAbilityChanged);
    RefreshButtonVisibility();
  }

  void OnAbilityChanged() {
    RefreshButtonVisibility();
  }

  void RefreshButtonVisibility() {
    gameObject.SetActive(ActiveAbilities.GetPurchasedAbilityTotal() >= 2);
  }

  void OnClickActivateAll() {
    ActiveAbilities.ActivateAll();
  }
}
