/*
 * Cursor graphic that follows the mouse each frame once something activates it, while Start hides
 * it. Each left click reapplies the hardware cursor visibility, which is hidden while the custom
 * crosshair setting is on.
 */
using UnityEngine;

public class UITimeWarpCursor : MonoBehaviour
{    
    public RectTransform rectT;

    void Start()
    {
        gameObject.SetActive(false);    
    }

    void LateUpdate()
    {
        rectT.anchoredPosition = Input.mousePosition;

        if (Input.GetMouseButtonDown(0))
        {
            RefreshHardwareCursor();
        }
    }

    void RefreshHardwareCursor()
    {
        Cursor.visible = !Settings.GetToggleValue(Settings.Setting_Toggle.CustomCrosshair);
    }
}
