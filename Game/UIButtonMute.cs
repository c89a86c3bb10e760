/*
 * Stores a mute flag in PlayerPrefs under "MUTE" and applies it to the icon, to the mixer's
 * MasterVolume and to whether the music source plays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;

/// <summary>
/// UIButtonMute is a button used to mute and un-mute sound in the game
/// </summary>
public class UIButtonMute : MonoBehaviour, IPointerClickHandler
{
    public Sprite spriteMuteOn;
    public Sprite spriteMuteOff;

    public AudioMixer audioMixer;
    public AudioSource musicAudioSource;

    public Image imageSymbol;

    static readonly string MUTE_KEY = "MUTE";
    static readonly int MUTE_DEFAULT = 0;
 
    void Awake()
    {
        Refresh();
    }

    IEnumerator Start()
    {
        // Starting or stopping the music waits one frame after Start.
        yield return 0;
        StartStopMusic();
    }

    #region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData)
    {
        // The flag is toggled first so that Refresh and StartStopMusic read the new value.
        ToggleMuted();
        Refresh();
        StartStopMusic();
    }
    #endregion

    bool IsMuted()
    {
        // Only a stored 1 counts as muted; a missing key or any other value means sound is on.
        return PlayerPrefs.GetInt(MUTE_KEY,MUTE_DEFAULT) == 1;
    }

    void ToggleMuted()
    {
        bool isMuted = !IsMuted();
        PlayerPrefs.SetInt(MUTE_KEY, isMuted ? 1 : 0);
    }

    void Refresh()
    {
        imageSymbol.sprite = IsMuted() ? spriteMuteOn : spriteMuteOff;
        imageSymbol.SetNativeSize();
        // -80 dB when muted, 0 dB otherwise.
        audioMixer.SetFloat("MasterVolume", (IsMuted() ? -80 : 0));
    }

    void StartStopMusic()
    {
        if (IsMuted())
            musicAudioSource.Stop();
        else
            musicAudioSource.Play();
    }
}
