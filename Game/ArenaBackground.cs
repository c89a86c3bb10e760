/*
 * Restyles the arena scene in response to static game events. Each arena change picks an ArenaInfo
 * for the current block of ten arenas, fires its animator trigger, puts its cubemap on the four
 * weapon materials and shows its name. A major boss kill fades a black overlay in and back out,
 * and a critical hit shakes shakeTransform when the screen-shake toggle is on. Awake must fetch
 * the material instances before Start applies the current arena.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ArenaBackground : MonoBehaviour
{

    [System.Serializable]
    public class ArenaInfo
    {
        public string triggerName;
        public string name;
        public Cubemap cubemap;
        public Sprite thumbnail;
    }

    public ArenaInfo[] arenaInfos;

    public Material pistolMaterial;

    public Renderer launcherRenderer;
    Material launcherMaterial;

    public Material rocketMaterial;

    public Renderer cannonRenderer;
    Material cannonMaterial;

    public Text textArenaName;

    public Image blackOverlay;


    public Transform shakeTransform;
    IEnumerator shakeIt;

    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();

        // Renderer.material returns an instance owned by that renderer, so setting the cubemap on
        // it affects only these renderers; pistolMaterial and rocketMaterial are written to
        // directly as assigned.
        launcherMaterial = launcherRenderer.material;
        cannonMaterial = cannonRenderer.material;
    }

    void Start()
    {
        Arena.onNextArena.AddListener(OnArenaChanged);
        Arena.onPrevArena.AddListener(OnArenaChanged);

        Arena.onMajorBossDestroyed.AddListener(OnMajorBossDestroyed);

        ClickerPistol.onCriticalHit.AddListener(OnCriticalHit);

        // Applies the current arena immediately rather than waiting for the first change event.
        OnArenaChanged();
    }

    void OnDestroy()
    {
        // The events are static and outlive the scene, so the listeners go with this object.
        Arena.onNextArena.RemoveListener(OnArenaChanged);
        Arena.onPrevArena.RemoveListener(OnArenaChanged);

        Arena.onMajorBossDestroyed.RemoveListener(OnMajorBossDestroyed);

        ClickerPistol.onCriticalHit.RemoveListener(OnCriticalHit);
    }

    void OnArenaChanged()
    {
        // Arenas share a look in blocks of ten: arena 25 gives floor(24 / 10) = 2, and with three
        // entries arena 31 gives 3 % 3 = 0, wrapping back to the first look.
        int index = Mathf.FloorToInt((Arena.GetCurArenaIndex() - 1) / 10f);
        index %= arenaInfos.Length;
        animator.SetTrigger(arenaInfos[index].triggerName);


        pistolMaterial.SetTexture("_CubeMap", arenaInfos[index].cubemap);
        launcherMaterial.SetTexture("_CubeMap", arenaInfos[index].cubemap);
        rocketMaterial.SetTexture("_CubeMap", arenaInfos[index].cubemap);
        cannonMaterial.SetTexture("_CubeMap", arenaInfos[index].cubemap);

        textArenaName.text = arenaInfos[index].name;
    }

    void OnMajorBossDestroyed()
    {
        StartCoroutine(FadeOutIn());
    }

    IEnumerator FadeOutIn()
    {
        blackOverlay.enabled = true;
        // Fades to black over 1.5 s ignoring time scale, holds until the 4 s wait ends, then fades
        // the tint back to white over 1.5 s before hiding the overlay.
        blackOverlay.CrossFadeColor(new Color(0, 0, 0, 1), 1.5f, true, false);

        yield return new WaitForSeconds(4f);

        blackOverlay.CrossFadeColor(new Color(1, 1, 1, 1), 1.5f, true, false);

        yield return new WaitForSeconds(1.5f);

        blackOverlay.enabled = false;
    }

    void OnCriticalHit()
    {
        if (Settings.GetToggleValue(Settings.Setting_Toggle.ScreenShake) == false) return;

        // Stops any running shake so two coroutines never write localPosition at once; each hit
        // restarts the full 0.5 s shake.
        if (shakeIt != null)
        {
            StopCoroutine(shakeIt);
            shakeIt = null;
        }

        shakeIt = ShakeIt(0.5f);
        StartCoroutine(shakeIt);
    }

    IEnumerator ShakeIt(float duration)
    {
        float progress = 1f;
        float startTime = Time.time;
        float endTime = startTime + duration;

        while (progress > 0f)
        {
            float noiseX = Simplex.Noise(Time.time * 10f, 0, 0) - 0.5f;
            float noiseY = Simplex.Noise(0, Time.time * 10f, 0) - 0.5f;
            // progress runs from 1 to 0 over the duration, and squaring it makes the offset die
            // away quickly: halfway through, the offset is scaled by 0.25 × 20 = 5.
            float fadeout = progress * progress;

            shakeTransform.localPosition = new Vector3(noiseX, noiseY, 0) * fadeout * 20f;

            yield return 0;

            progress = (endTime - Time.time) / duration;
        }

        // Once time passes endTime, progress turns negative and the loop ends; this reset removes
        // any leftover offset.
        shakeTransform.localPosition = Vector3.zero;
    }
}
