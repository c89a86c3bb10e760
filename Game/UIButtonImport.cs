/*
 * Reads an import code from the clipboard and passes it to SaveLoad.Import after a yes/no
 * confirmation. The settings pop-up is hidden while asking and shown again after either answer. On
 * Android and iPhone the button deactivates itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UIButtonImport controls the import button for the cloud save system.
/// </summary>
public class UIButtonImport : MonoBehaviour, IPointerClickHandler
{
    public SaveLoad saveLoad;
    public UIPopUpYesNo popUpYesNo;
    public UIPopUpImportExport popupImportExport;
    public UIPopUpSettings uiPopUpSettings;

    void Awake()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                gameObject.SetActive(false);
                break;
        }
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        uiPopUpSettings.Hide();

        popUpYesNo.Show("Want to import a code?\n\n<color=#ff7b00>Make sure it's copied to your clipboard.</color>", OnClickYesNo);
    }

    void OnClickImportExport(bool okClicked, string inputFieldStr)
    {
        // Imports the trimmed input field text only when OK was clicked.
        if ( okClicked)
        {
            saveLoad.Import(inputFieldStr.Trim());
        }

        uiPopUpSettings.Show();
    }

    void OnClickYesNo(bool yesClicked)
    {
        if (yesClicked)
        {
            Import();
        }

        uiPopUpSettings.Show();
    }

    void Import()
    {
        // The TextEditor starts with empty content, so Paste fills it with just the clipboard
        // text.
        TextEditor textEditor = new TextEditor();
        textEditor.content = new GUIContent(string.Empty);
        textEditor.Paste();
        string importCode = textEditor.content.text.Trim();

        saveLoad.Import(importCode);
    }
}
