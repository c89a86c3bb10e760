/*
 * A button that exports the save to the clipboard after a yes/no confirmation. It is hidden on
 * Android and iOS. The settings popup is hidden while the question is open and shown again
 * whatever the answer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonExport :
    MonoBehaviour,
        IPointerClickHandler
{

  public SaveLoad saveLoad;
  public UIPopUpYesNo popUpYesNo;
  public UIPopUpImportExport popupImportExport;
  public UIPopUpSettings uiPopUpSettings;

  void Awake() {
    if(Application.platform == RuntimePlatform.Android ||
       Application.platform == RuntimePlatform.IPhonePlayer){
      gameObject.SetActive(false);
    }
  }

    public void OnPointerClick(PointerEventData eventData)
    {
        uiPopUpSettings.Hide();
        // OnClickYesNo runs when the player answers and reopens the settings popup.
        popUpYesNo.Show("Create an export code?\n\n<color=#ff7b00>Make sure to paste it somewhere safe!</color>", OnClickYesNo);
    }

    void OnClickImportExport(bool okClicked, string inputFieldStr)
    {
        uiPopUpSettings.Show();
    }

    void OnClickYesNo(bool yesClicked)
    {
        if (yesClicked)
        {
            Export();
        }

        uiPopUpSettings.Show();
    }

    void Export()
    {
        TextEditor te = new TextEditor();

        // Saving first makes the copied string reflect the current game state.
        saveLoad.Save();
        te.content = new GUIContent(saveLoad.GetSaveFileStr());
        // TextEditor is used only for its clipboard access: selecting all of its content and
        // copying puts the save string on the system clipboard.
        te.SelectAll();
        te.Copy();

    }

}
