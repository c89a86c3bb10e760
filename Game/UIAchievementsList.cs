/*
 * Builds one UIAchievement item per achievement by cloning a template, then shows the share of
 * achievements unlocked as a percentage and as the size of a scrollbar. The total is recounted
 * from scratch whenever any achievement fires its unlock event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementsList : MonoBehaviour {
  public Achievements achievements;
  public GameObject achievementTemplate;
  public Scrollbar progressScrollbar;
  public Text textProgress;

  void Start() {
    // The template is switched on only while cloning so the copies start active; it is hidden
    // again afterwards so the template itself never appears in the list.
    achievementTemplate.SetActive(true);
    foreach (Achievements.Achievement achievement in achievements.GetAchievements()) {
      GameObject instance = Instantiate(achievementTemplate);
      instance.transform.SetParent(achievementTemplate.transform.parent, false);
      instance.GetComponent<UIAchievement>().SetAchievement(achievement);

      achievement.onAchievementUnlocked.AddListener(OnAchievementUnlocked);
    }
    achievementTemplate.SetActive(false);

    // Fills in the initial percentage; the argument is not used because the handler recounts every
    // achievement.
    OnAchievementUnlocked(null);
  }

  void OnAchievementUnlocked(Achievements.Achievement unlockedAchievement) {
    int unlockCount = 0;
    foreach (Achievements.Achievement achievement in achievements.GetAchievements()) {
      if (achievement.HasAchievement())
        unlockCount += 1;
    }

    // For example, 3 unlocked out of 4 gives 0.75, which shows as "75%" and sets the scrollbar
    // size to 0.75.
    float progress = (float) unlockCount / achievements.GetAchievements().Length;
    textProgress.text = (progress * 100).ToString("0") + "%";
    progressScrollbar.size = progress;
  }
}
