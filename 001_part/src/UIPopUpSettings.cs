using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Modal settings canvas, closed by buttonClose or by the menu entries that open another pop-up. Starts active so its Awake runs, then hides.
/// </summary>
public class UIPopUpSettings : MonoBehaviour
{
	public Button buttonClose;
	public BlurOptimized blurOptimized;
	public SettingsAdvertising settingsAdvertising;

	Canvas canvasPopUp;

	void Awake()
	{
		canvasPopUp = GetComponent<Canvas>();
		buttonClose.onClick.AddListener(Hide);
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		SetVisible(true);
		settingsAdvertising.Show();
	}

	public void Hide()
	{
		SetVisible(false);
		gameObject.SetActive(false);
	}

	void SetVisible(bool visible)
	{
		canvasPopUp.enabled = visible;
		if (blurOptimized != null)
		{
			blurOptimized.enabled = visible;
		}
	}
}
