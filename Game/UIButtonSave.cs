using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UIButtonSave is the button that allows you to perform a manual save.
/// </summary>
public class UIButtonSave : MonoBehaviour, IPointerClickHandler
{
    public SaveLoad saveLoad;

    public Text textLastSaved;

    public GameObject iconCloudGO;
    public GameObject iconFloppyGO;

    float lastSaveTime;
    float nextForceSaveTime;
    /// <summary>
    /// The first automatic save comes SECONDS_BETWEEN_SAVES (120s) after the scene loads.
    /// </summary>
    float nextSaveTime = SECONDS_BETWEEN_SAVES;

    static readonly float SECONDS_BETWEEN_SAVES = 2 * 60f;

    // Use this for initialization
    void Start () {

        lastSaveTime = Time.time;
        RefreshIcon();

        ProfileManager.onCloudSaveComplete.AddListener(OnCloudSaveComplete);
        ProfileManager.onCloudSaveFailed.AddListener(OnCloudSaveFailed);
    }

    void OnDisable()
    {
        ProfileManager.onCloudSaveComplete.RemoveListener(OnCloudSaveComplete);
        ProfileManager.onCloudSaveFailed.RemoveListener(OnCloudSaveFailed);
    }

    #region IPointerClickHandler implementation
    /// <summary>
    /// Manual saves force a cloud save and are limited to one every 30 seconds.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if ( Time.time < nextForceSaveTime)
            return;

        nextForceSaveTime = Time.time + 30f; // add a little delay to avoid accidental spamming of cloud sites.
        Save(true);
    }
    #endregion

    // Update is called once per frame
    void Update () {

        // Every save, automatic or manual, pushes the next automatic save 120s later.
        if (Time.time > nextSaveTime)
            Save(false);

        //Show text if the parent is actually active.
        if ( textLastSaved.gameObject.activeInHierarchy )   
        {
            int secSinceSave = SecondsSinceSave();

            //this assumes we've saved once since the start.
            textLastSaved.text = string.Format("Last saved\n{0} seconds ago\n<color=#fff>Cloud Save:</color> {1}", secSinceSave, IsConnectedToCloud() ? "Connected" : "Not Connected");
        }
    }

    int SecondsSinceSave()
    {
        return Mathf.FloorToInt(Time.time - lastSaveTime);
    }

    /// <summary>
    /// The timers and the icon are updated before the save call, so the display shows the attempt,
    /// not its result.
    /// </summary>
    void Save(bool forceCloudSave)
    {
        nextSaveTime = Time.time + SECONDS_BETWEEN_SAVES;
        lastSaveTime = Time.time;

        RefreshIcon();

        saveLoad.Save(forceCloudSave);
    }

    void OnCloudSaveComplete()
    {
        RefreshIcon();
    }

    void OnCloudSaveFailed()
    {
        RefreshIcon();
    }

    /// <summary>
    /// A connected service whose last cloud save failed still counts as not connected.
    /// </summary>
    bool IsConnectedToCloud()
    {
        return BelbeRia.TG_Services.IsConnected && !TGWS.cloudSaveFailed;
    }

    void RefreshIcon()
    {
        bool isConnected = IsConnectedToCloud();

        iconCloudGO.SetActive(isConnected);
        iconFloppyGO.SetActive(!isConnected);
    }
}
