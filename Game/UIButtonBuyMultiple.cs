/*
 * A button that cycles the buy quantity mode (one, until upgrade, until promotion, max), saves the
 * choice in PlayerPrefs and raises a static event so other code can react. Other code reads the
 * mode through the static GetBuyMode. The static event is created in Awake, so subscribers must
 * add their listeners after this button has awoken.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonBuyMultiple : MonoBehaviour, IPointerClickHandler
{
    public enum BuyMode
    {
        Single = 0,
        Upgrade,
        Promotion,
        Max,
        Total
    }
    public class BuyMultipleEvent : UnityEngine.Events.UnityEvent { }

    /// <summary>
    /// These arrays are indexed by the BuyMode value and need one entry for each mode below Total.
    /// </summary>
    static string[] LABELS = new string[] { "x1", "xU", "xP", "Max" };
    static string[] HINTS = new string[] { "Buy One", "Until Upgrade", "Until Promotion", "Buy Max" };

    BuyMode buyMode;

    public static BuyMultipleEvent onBuyMultipleChanged = null;

    public Text textLabel;
    public Text textHint;
    public Heroes heroes;

    static UIButtonBuyMultiple instance;

    public static BuyMode GetBuyMode()
    {
        if (instance == null)
        {
            // With no button in the scene, buying falls back to one at a time.
            return BuyMode.Single;
        }
        else
        {
            return instance.buyMode;
        }
    }

    void Awake()
    {
        instance = this;
        buyMode = (BuyMode)PlayerPrefs.GetInt("BuyMode", 0);
        onBuyMultipleChanged = new BuyMultipleEvent();
    }

    void Start()
    {
        Refresh();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            // The Z key cycles the mode like a click; no event data is needed.
            OnPointerClick(null);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Wraps around through Total, so Max (3) + 1 = 4 % 4 = 0 returns to Single.
        buyMode = (BuyMode)(((int)buyMode + 1) % ((int)BuyMode.Total));
        PlayerPrefs.SetInt("BuyMode", (int)buyMode);
        Refresh();
        onBuyMultipleChanged.Invoke();
    }

    void Refresh()
    {
        textLabel.text = LABELS[(int)buyMode];
        textHint.text = HINTS[(int)buyMode];
    }
}
