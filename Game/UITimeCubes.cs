/*
 * Shows the total time cube count and the DPS multiplier it gives, refreshed on start and on every
 * NewGamePlus.onTimeCubesChanged event. When the same object carries a Button, clicking it opens
 * the artifacts pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITimeCubes : MonoBehaviour
{
    public Text textTimeCubeCount;
    public Text textHint;
	public Button buttonArtifacts;
    Button button;

    void Start()
    {
        NewGamePlus.onTimeCubesChanged.AddListener(OnTimeCubesChanged);
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClickTimeCubes);
        }
        Refresh();
    }

    void OnTimeCubesChanged()
    {
        Refresh();
    }
    
    void Refresh()
    {
        string countStr = ClickerUtils.FormatULong(NewGamePlus.GetTotalTimeCubes());
        textTimeCubeCount.text = countStr;

        // One decimal place, so a multiplier of 2.5 reads "2.5x DPS".
        string multiplierStr = NewGamePlus.GetTimeCubeDPSMultiplier().ToString("#,##0.0");
        textHint.text = string.Format("Time Cubes\n{0}x DPS", multiplierStr);
    }

    void OnClickTimeCubes()
    {
        UIPopUpArtifacts.ShowPopUp();
    }    
}
