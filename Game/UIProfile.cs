/*
 * Profile badge that listens to ProfileManager events from Start until it is destroyed. When the
 * profile loads, it sets the name and fires the Appear trigger no earlier than two seconds into
 * the game. When an avatar arrives, it replaces the default image with the texture, scaled to fit
 * 50 units. Hide fires Disappear only after the profile has been shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIProfile : MonoBehaviour
{
    public Text textProfileName;
	public Image imageDefaultAvatar;
    public RawImage imageAvatar;
    Animator animator;
    bool isVisible = false;

    void Start()
    {
        animator = GetComponent<Animator>();

        ProfileManager.onProfileLoaded.AddListener(OnProfileLoaded);
        ProfileManager.onAvatarLoaded.AddListener(OnAvatarLoaded);
    }

    void OnDestroy()
    {
        ProfileManager.onProfileLoaded.RemoveListener(OnProfileLoaded);
        ProfileManager.onAvatarLoaded.RemoveListener(OnAvatarLoaded);
    }

    public void Hide()
    {
        if (!isVisible)
        {
            return;
        }

        animator.SetTrigger("Disappear");
    }

	void OnProfileLoaded()
    {        
        textProfileName.text = ProfileManager.GetProfileName();        
        StartCoroutine(ShowProfile());
    }

    IEnumerator ShowProfile()
    {
        isVisible = true;
        // Show the player's name once the profile has been loaded AND two seconds have passed 
        // (so the player can see what's happening).
        while (Time.time < 2.0f)
        {
            yield return 0;
        }
        animator.SetTrigger("Appear");
    }

    void OnAvatarLoaded()
    {
        Texture2D avatar = ProfileManager.GetAvatar();
        if (avatar == null)
        {
            return;
        }

        imageDefaultAvatar.enabled = false;
        imageAvatar.texture = avatar;
        imageAvatar.enabled = true;
        imageAvatar.SetNativeSize();
        const float desiredAvatarServerIconSize = 50.0f;
        // The smaller ratio keeps the aspect and fits both sides within 50. A 100x200 texture
        // gives min(0.5, 0.25) = 0.25, which draws it at 25x50.
        float scale = Mathf.Min(desiredAvatarServerIconSize / imageAvatar.rectTransform.rect.width, desiredAvatarServerIconSize / imageAvatar.rectTransform.rect.height);
        imageAvatar.transform.localScale = new Vector3(scale, scale, 1.0f);
    }
}
