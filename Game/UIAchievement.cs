/*
 * Shows one achievement's icon, name, description and progress, and plays a locked or unlocked
 * animation that follows the achievement's state. SetAchievement must run before the other
 * handlers can work, because it binds the data, caches the Animator and subscribes to the unlock
 * event. A static reference shared by every instance tracks the one hint popup that is open, so a
 * click, a touch or re-enabling the list can close a hint that belongs to any item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIAchievement :
    MonoBehaviour,
    IPointerClickHandler
{
    public Image symbol;
    public Text textName;
    public Text textDescription;
    public Text textProgress;
    public GameObject hintGO;
    /// <summary>
    /// Shared by all UIAchievement instances, so at most one hint is tracked as open across the
    /// whole list.
    /// </summary>
    static GameObject activeHintGO = null;

    Achievements.Achievement achievement;
    Animator animator;

    public void SetAchievement(Achievements.Achievement achievement)
    {
        this.achievement = achievement;
        symbol.sprite = achievement.sprite;
        textName.text = achievement.name;
        // The last line break is replaced by the closing color tag plus the break, so "Kill
        // 10\nReward" becomes "<color=#fff>Kill 10</color>\nReward" and only the final line keeps
        // the default text color.
        int lastIndex = achievement.description.LastIndexOf("\n");
        string description = achievement.description.
            Remove(lastIndex, 1).Insert(lastIndex, "</color>\n");
        textDescription.text = "<color=#fff>" + description;
        // Placeholder text; the real numbers are filled in by RefreshProgressText when a hint
        // opens.
        textProgress.text = "0 / 0";
        animator = GetComponent<Animator>();
        animator.SetTrigger(achievement.HasAchievement() ? "Unlocked" : "Locked");
        // Listens on this achievement's own event so the item switches to the unlocked animation
        // as soon as the unlock happens.
        achievement.onAchievementUnlocked.AddListener(OnAchievementUnlocked);
    }

    void OnEnable()
    {
        // A clone is enabled during Instantiate, before SetAchievement runs, and at that point
        // there is no achievement or animator yet.
        if (achievement == null)
        {
            return;
        }

        // Closes whatever hint was left open, so reopening the list never shows a stale popup.
        if (activeHintGO != null)
        {
            activeHintGO.SetActive(false);
            activeHintGO = null;
        }

        // Sets the trigger again so the animation matches the achievement's current state after
        // the object was inactive.
        animator.SetTrigger(achievement.HasAchievement() ? "Unlocked" : "Locked");
    }

    void OnAchievementUnlocked(Achievements.Achievement achievement)
    {
        animator.SetTrigger("Unlocked");
    }

    public void RefreshProgressText()
    {
        // Once the achievement is unlocked, the progress text is no longer updated and keeps its
        // last value.
        if (achievement.HasAchievement())
            return;
        textProgress.text = string.Format(
            "{0} / {1}",
            ClickerUtils.FormatValue(achievement.GetStatProgress()),
            ClickerUtils.FormatValue(achievement.GetStatMax()));
    }

    void Update()
    {
        // The first touch that begins this frame hides the tracked hint. Only the item that owns
        // that hint clears the shared reference. Every instance runs this, so the first one to see
        // the touch does the hiding.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                if (activeHintGO != null)
                {
                    activeHintGO.SetActive(false);

                    if (activeHintGO == hintGO)
                    {
                        activeHintGO = null;
                        return;
                    }
                }

                return;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Acts as a toggle: clicking the item whose hint is open closes it, and clicking another
        // item closes the old hint and opens this one.
        if (activeHintGO != null)
        {
            activeHintGO.SetActive(false);

            if (activeHintGO == hintGO)
            {
                activeHintGO = null;
                return;
            }
        }

        activeHintGO = hintGO;
        activeHintGO.SetActive(true);

        // Progress is read only when the hint opens, not while it stays visible.
        RefreshProgressText();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hintGO.SetActive(true);

        RefreshProgressText();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hintGO.SetActive(false);
    }
}
