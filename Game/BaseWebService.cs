/*
 * Abstract Unity component declaring what an online service backend must provide: profile name and
 * avatar, stat submission, achievement unlocks, connection status, and cloud save and load.
 * Outcomes are reported through the UnityEvent fields. The profile and avatar events are created
 * here, while the three cloud events stay null until something assigns them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public abstract class BaseWebService : MonoBehaviour
{
	public class WebServiceEvent : UnityEvent
	{
	}

	public class LoadFromCloudEvent : UnityEvent<Version, string>
	{
	}

	public class SaveToCloudCompleteEvent : UnityEvent
	{
	}

	public class SaveToCloudFailedEvent : UnityEvent
	{
	}

	public WebServiceEvent onProfileLoaded = new WebServiceEvent();

	public WebServiceEvent onAvatarLoaded = new WebServiceEvent();

	public LoadFromCloudEvent onLoadFromCloud;

	public SaveToCloudCompleteEvent onSaveToCloudComplete;

	public SaveToCloudFailedEvent onSaveToCloudFailed;

	public abstract void Initialize();

	public abstract void SubmitStat(string statName, long value);

	public abstract string GetProfileName();

	public abstract Texture2D GetAvatar();

	public abstract void LoadFromCloud();

	public abstract void SaveToCloud(Version version, string saveStr, bool forceSave);

	public abstract bool IsConnected();

	public abstract void UnlockAchievement(Achievements.Achievement achievement);
}
