/*
 * Keeps a UI Toggle and one boolean setting in step both ways. User clicks write the setting, and
 * Settings.onToggleChanged events for the same setting move the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettingsToggle : MonoBehaviour
{
    Toggle toggle;

    public Settings.Setting_Toggle setting;
    public Text textCaption;
    public Text textHint;

    static readonly string KEY = "NumberDisplayType";

    void Awake()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnToggled);        
    }

    void Start()
    {                
        toggle.isOn = Settings.GetToggleValue(setting);
        Settings.onToggleChanged.AddListener(OnToggleChanged);
    }
    
    void OnToggleChanged(Settings.Setting_Toggle settingToggle, bool isEnabled)
    {
        if (settingToggle != setting)
        {
            return;
        }
        if (toggle == null)
        {
            return;
        }
        // Setting isOn fires onValueChanged and so OnToggled, which writes the setting back. This
        // guard skips that when the state already matches.
        if (isEnabled == toggle.isOn)
        {
            return;
        }
        toggle.isOn = isEnabled;
    }

    void OnToggled(bool isChecked)
    {
        Settings.SetToggleValue(setting, isChecked);
    }
}
