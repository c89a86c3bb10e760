/*
 * Builds a strip of up to five UIArenaPreview items around the current arena: two behind, the
 * current one and two ahead. After that, each preview moves through its own states, and this list
 * only adds the preview that newly comes into range at the far end on each arena change.
 */
using UnityEngine;

public class UIArenaPreviewList : MonoBehaviour
{
    public GameObject arenaPreviewTemplate;
    public ArenaBackground arenaBackground;

    void Start()
    {
        // The previews behind the current arena are created only when those arena numbers would be
        // at least 1. For example, at arena 2 there is a Prev preview for arena 1 but no End
        // preview.
        if (Arena.GetCurArenaIndex() > 2)
        {
            CreateArenaPreview(Arena.GetCurArenaIndex() - 2, UIArenaPreview.PreviewState.End);
        }
        if (Arena.GetCurArenaIndex() > 1)
        {
            CreateArenaPreview(Arena.GetCurArenaIndex() - 1, UIArenaPreview.PreviewState.Prev);
        }
        CreateArenaPreview(Arena.GetCurArenaIndex(), UIArenaPreview.PreviewState.Current);
        CreateArenaPreview(Arena.GetCurArenaIndex() + 1, UIArenaPreview.PreviewState.Next);
        CreateArenaPreview(Arena.GetCurArenaIndex() + 2, UIArenaPreview.PreviewState.Start);

        Arena.onNextArena.AddListener(OnNextArena);
        Arena.onPrevArena.AddListener(OnPrevArena);
    }

    void OnDestroy()
    {
        Arena.onNextArena.RemoveListener(OnNextArena);
        Arena.onPrevArena.RemoveListener(OnPrevArena);
    }

    void CreateArenaPreview(int arenaNumber, UIArenaPreview.PreviewState state)
    {
        // The template is active only while it is copied, so the clone starts active, and it is
        // hidden again afterwards. Passing false to SetParent keeps the clone's local layout
        // values.
        arenaPreviewTemplate.SetActive(true);
        GameObject uiPreview = Instantiate(arenaPreviewTemplate);
        uiPreview.transform.SetParent(arenaPreviewTemplate.transform.parent, false);

        // Each run of ten arenas shares a background and wraps around the list. For example, arena
        // 25 gives floor(24 / 10) = 2, and with 2 backgrounds that becomes index 0.
        int bgIndex = Mathf.FloorToInt((arenaNumber - 1) / 10.0f);
        bgIndex %= arenaBackground.arenaInfos.Length;
        ArenaBackground.ArenaInfo arenaInfo = arenaBackground.arenaInfos[bgIndex];

        UIArenaPreview preview = uiPreview.GetComponent<UIArenaPreview>();
        preview.SetState(arenaNumber, arenaInfo.thumbnail, state);

        arenaPreviewTemplate.SetActive(false);
    }

    void OnNextArena()
    {
        // Adds the new far-ahead preview; the other previews move forward on their own, and the
        // End preview destroys itself.
        CreateArenaPreview(Arena.GetCurArenaIndex() + 2, UIArenaPreview.PreviewState.Start);
    }

    void OnPrevArena()
    {
        int prevArenaIndex = Arena.GetCurArenaIndex() - 2;
        // Nothing is added behind arena 1.
        if (prevArenaIndex < 1)
        {
            return;
        }

        CreateArenaPreview(prevArenaIndex, UIArenaPreview.PreviewState.End);
    }
}
