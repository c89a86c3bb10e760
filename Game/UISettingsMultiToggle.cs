/*
 * Button that steps a multi-valued setting through the values array, wrapping at the end, and
 * saves each step to Settings. The caption and hint shown come from the same index as the current
 * value, so values, captions and hints must be parallel arrays of equal length.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettingsMultiToggle : MonoBehaviour
{
    Button button;

    public Settings.Setting_Toggle setting;
    public Text textCaption;
    public Text textHint;

    int curValue = 0;
    public int[] values;
    public string[] captions;
    public string[] hints;    

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);        
    }

    void Start()
    {                
        curValue = Settings.GetToggleMultiValue(setting);        
        Refresh();
    }

    void OnClick()
    {
        // With values {0, 2, 5}, the value 5 wraps to 0. A stored value that is not in the array
        // stays unchanged but is saved again.
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] == curValue)
            {
                int nextI = (i + 1) % values.Length;
                curValue = values[nextI];
                break;
            }
        }
        Settings.SetToggleValue(setting, curValue);
        Refresh();
    }

    void Refresh()
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] == curValue)
            {
                textCaption.text = captions[i];
                textHint.text = hints[i];
                break;
            }
        }
    }
}
