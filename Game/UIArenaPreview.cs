/*
 * Drives one arena thumbnail in a scrolling strip of previews. Each preview holds a position
 * state. On every next-arena event it steps one state forward and on every previous-arena event
 * one state back, destroying itself when it steps past either end. The state picks the border
 * color, whether clicking is allowed and the animator trigger, and a click on the Prev or Next
 * preview asks Arena to move.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArenaPreview : MonoBehaviour
{
    public Text textArenaNumber;
    public Image imageThumbnail;
    public Button button;
    public Image imageBorder;

    public Color borderEnabledColor;
    public Color borderCurrentColor;
    public Color borderDisabledColor;

    // Are we next, current, prev, etc…
    public enum PreviewState
    {
        /// <summary>
        /// The order matters: OnNextArena increments and OnPrevArena decrements the state, so a
        /// preview moves Start → Next → Current → Prev → End as arenas advance.
        /// </summary>
        Start = 0,
        Next,
        Current,
        Prev,
        End
    }

    Animator animator;
    PreviewState curState;

    void Awake()
    {
        animator = GetComponent<Animator>();
        button.onClick.AddListener(OnClicked);
    }

    void Start()
    {
        Arena.onNextArena.AddListener(OnNextArena);
        Arena.onPrevArena.AddListener(OnPrevArena);
    }

    void OnDestroy()
    {
        Arena.onNextArena.RemoveListener(OnNextArena);
        Arena.onPrevArena.RemoveListener(OnPrevArena);
    }

    void OnClicked()
    {
        // Only the neighbouring previews react to clicks; the Current, Start and End previews do
        // nothing.
        if (curState == PreviewState.Prev)
            Arena.RequestPrevArena();
        else if (curState == PreviewState.Next)
            Arena.RequestNextArena();
    }

    public void SetState(int arenaNumber, Sprite spriteThumbnail, PreviewState state)
    {
        // Formatted with a thousands separator, for example 1234 shows as "1,234".
        textArenaNumber.text = arenaNumber.ToString("#,##0");
        imageThumbnail.sprite = spriteThumbnail;

        // Color floor level red
        if (arenaNumber % 5 == 0)
        {
            textArenaNumber.color = Color.red;
        }

        curState = state;
        Refresh();
    }

    void Refresh()
    {
        // Default button to not interactable
        button.interactable = false;

        // Set border color
        switch (curState)
        {
            case PreviewState.Current:
                imageBorder.color = borderCurrentColor;
                break;

            case PreviewState.Next:
                // Disable if we're out of arenas
                if (Arena.GetCurArenaIndex() + 1 > Arena.GetMaxArenaIndex())
                {
                    imageBorder.color = borderDisabledColor;
                }
                else
                {
                    imageBorder.color = borderEnabledColor;
                    button.interactable = true;
                }
                break;

            case PreviewState.Prev:
                // Only give border if we where on a boss battle
                if (Arena.IsBossArena())
                {
                    imageBorder.color = borderEnabledColor;
                    button.interactable = true;
                }
                else
                {
                    imageBorder.color = borderDisabledColor;
                }
                break;

            default:
                imageBorder.color = borderDisabledColor;
                break;
        }

        // The animator trigger names must match the enum names exactly.
        animator.SetTrigger(curState.ToString());
    }

    void OnNextArena()
    {
        if (curState == PreviewState.End)
        {
            DoDestroy();
        }
        else
        {
            ++curState;
            Refresh();
        }
    }

    void OnPrevArena()
    {
        if (curState == PreviewState.Start)
        {
            DoDestroy();
        }
        else
        {
            --curState;
            Refresh();
        }
    }

    void DoDestroy()
    {
        // Destroy takes effect only at the end of the frame, so the listeners are removed right
        // away to stop further arena events from reaching this preview in the meantime.
        Arena.onNextArena.RemoveListener(OnNextArena);
        Arena.onPrevArena.RemoveListener(OnPrevArena);

        Destroy(this.gameObject);
    }
}
