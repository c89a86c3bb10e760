/*
 * Shows pop-up alerts for unlocked achievements and for boss spawns and defeats, one at a time.
 * Each request becomes a coroutine stored in a queue. Only the first is started at once, and each
 * finished coroutine removes itself from the front and starts the next, so the head of the queue
 * is always the alert that is playing. A longer backlog makes the animation faster and the wait
 * shorter, and boss alerts are dropped when the backlog is long.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIAlerts : MonoBehaviour
{
    public Text textHeader;
    public Text textShadow;
    public Text textAlert;
    public Image imageSymbol;
    public AudioClip audioAchievement;
    public AudioClip audioMiniBoss;
    public AudioClip audioArenaBoss;

    private Animator animator;
    private Queue<IEnumerator> messageQueue = new Queue<IEnumerator>();
    /// <summary>
    /// Arena index of the last boss spawn alert. Major and mini bosses share it, so a given arena
    /// index produces at most one spawn alert.
    /// </summary>
    private int lastBossLevelMsg;
    /// <summary>
    /// Set by the most recent Awake; the static ShowAlert routes through it and needs a UIAlerts to
    /// have awoken first.
    /// </summary>
    private static UIAlerts instance;

    private void Awake()
    {
        instance = this;

        animator = GetComponent<Animator>();

        Arena.onMajorBossSpawned.AddListener(OnMajorBossSpawned);
        Arena.onMajorBossDestroyed.AddListener(OnMajorBossDestroyed);
        Arena.onMiniBossSpawned.AddListener(OnMiniBossSpawned);
        Arena.onMiniBossDestroyed.AddListener(OnMiniBossDestroyed);
        Achievements.onAchievementUnlocked.AddListener(OnAchievementUnlocked);
    }

    private void OnDestroy()
    {
        Arena.onMajorBossSpawned.RemoveListener(OnMajorBossSpawned);
        Arena.onMajorBossDestroyed.RemoveListener(OnMajorBossDestroyed);
        Arena.onMiniBossSpawned.RemoveListener(OnMiniBossSpawned);
        Arena.onMiniBossDestroyed.RemoveListener(OnMiniBossDestroyed);
        Achievements.onAchievementUnlocked.RemoveListener(OnAchievementUnlocked);
    }

    public static void ShowAlert(string heading, string message)
    {
        instance.QueueMessage(heading, message, "Normal", instance.audioAchievement, null);
    }

    void OnAchievementUnlocked(Achievements.Achievement achievement)
    {
        // A null achievement carries no text or sprite to show, so it is ignored.
        if (achievement == null)
        {
            return;
        }

        // Only the final line of the description appears in the alert.
        var descriptions = achievement.description.Split('\n');
        var lastDescription = descriptions[descriptions.Length - 1];
        QueueMessage(
            "Achieved " + achievement.name,
            lastDescription,
            "Normal",
            audioAchievement,
            achievement.sprite);
    }

    void OnMajorBossSpawned()
    {
        // This repeats the spawn check from OnMiniBossSpawned: a boss in an arena that already had
        // a spawn alert stays silent.
        if (lastBossLevelMsg == Arena.GetCurArenaIndex())
        {
            return;
        }

        lastBossLevelMsg = Arena.GetCurArenaIndex();
        QueueMessage("Arena Boss", "Arena Boss", "Boss", audioArenaBoss, null);
    }

    void OnMajorBossDestroyed()
    {
        QueueMessage("Arena Boss", "Defeated", "Normal", null, null);
    }

    void OnMiniBossSpawned()
    {
        if (lastBossLevelMsg == Arena.GetCurArenaIndex())
        {
            return;
        }

        lastBossLevelMsg = Arena.GetCurArenaIndex();
        QueueMessage("Mini Boss", "Mini Boss", "MiniBoss", audioMiniBoss, null);
    }

    void OnMiniBossDestroyed()
    {
        QueueMessage("Mini Boss", "Defeated", "Normal", null, null);
    }

    public void ShowMessage(string header, string message)
    {
        QueueMessage(header, message, "Normal", audioAchievement, null);
    }

    void QueueMessage(string header, string message, string animationTrigger, AudioClip audioClip, Sprite symbolSprite)
    {
        messageQueue.Enqueue(PlayMessageQueue(header, message, animationTrigger, audioClip, symbolSprite));
        // A count of 1 means nothing was playing. Otherwise the coroutine that is running will
        // start this one when it finishes.
        if (messageQueue.Count == 1)
        {
            StartCoroutine(messageQueue.Peek());
        }
    }

    private IEnumerator PlayMessageQueue(string header, string message, string animationTrigger, AudioClip audioClip, Sprite symbolSprite)
    {
        // The count includes this message and every one waiting behind it. When three or more are
        // queued, non-"Normal" alerts (the boss ones) are skipped outright, while "Normal" alerts
        // always play.
        if ((messageQueue.Count < 3) || (animationTrigger == "Normal"))
        {
            animator.speed = 1.0f;

            // If more than one message
            if (messageQueue.Count > 1)
            {
                // The speed equals the queue length. For example, with 3 queued the speed is 3 and
                // the wait below is 3 / 3 = 1 second instead of 3.
                animator.speed += ((messageQueue.Count - 1) * 1.0f);    // Play the animation faster
            }

            // Set the messages
            textHeader.text = header;
            textShadow.text = message;
            textAlert.text = message;

            // Play animation
            animator.SetTrigger(animationTrigger);

            // Play the audio
            if (audioClip != null)
            {
                // The clip is played at the main camera's position.
                OneShotAudio.Play(audioClip, Camera.main.transform.position, 1.0f, OneShotAudio.AudioQueue.Pickups);
            }

            if (symbolSprite == null)
            {
                imageSymbol.enabled = false;
            }
            else
            {
                imageSymbol.enabled = true;
                imageSymbol.sprite = symbolSprite;
            }

            // Wait for delay before playing next message
            yield return new WaitForSeconds((3.0f / animator.speed));
        }

        // Remove this queue
        messageQueue.Dequeue();

        // Play next message if it exists
        if (messageQueue.Count > 0)
        {
            // The next alert measures the queue length only when it starts, after this one has
            // been removed.
            StartCoroutine(messageQueue.Peek());
        }
    }
}
