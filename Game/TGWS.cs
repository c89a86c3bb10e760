using System;
using System.Collections;
using UnityEngine;
using BelbeRia;

/// <summary>
/// The web service on the game's own server, through TG_Services.
/// </summary>
public class TGWS : BaseWebService
{
	/// <summary>
	/// True after a failed cloud save, false again after the next successful one.
	/// </summary>
	public static bool cloudSaveFailed;

	string profileName = string.Empty;
	Texture2D avatar;

	void Awake()
	{
		onLoadFromCloud = new LoadFromCloudEvent();
		onSaveToCloudComplete = new SaveToCloudCompleteEvent();
		onSaveToCloudFailed = new SaveToCloudFailedEvent();
	}

	public override void Initialize()
	{
		StartCoroutine(Login());
	}

	/// <summary>
	/// Only a paired device loads its profile, its avatar and its cloud save.
	/// </summary>
	IEnumerator Login()
	{
		yield return TG_Services.Login();
		if (!TG_Services.IsPaired)
			yield break;

		TG_UserInfoResponse r = new TG_UserInfoResponse();
		yield return TG_Services.UserInfo.Execute(TG_Services.UserId, r);
		if (r.success)
		{
			profileName = r.contentJson["name"].str;
			onProfileLoaded.Invoke();
			WWW www = new WWW(r.avatarUrl);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				avatar = www.texture;
				onAvatarLoaded.Invoke();
			}
		}
		LoadFromCloud();
	}

	public override void SubmitStat(string statName, long value)
	{
		TG_Services.Stats.MaxStat(statName, (int)Math.Min(value, int.MaxValue));
	}

	public override string GetProfileName()
	{
		return profileName;
	}

	public override Texture2D GetAvatar()
	{
		return avatar;
	}

	public override void LoadFromCloud()
	{
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		TG_Response r = new TG_Response();
		yield return TG_Services.LoadGame(r);
		if (r.success && r.contentJson.HasField("save"))
			onLoadFromCloud.Invoke(new Version(r.contentJson["version"].str), r.contentJson["save"].str);
	}

	/// <summary>
	/// A paired device's every save goes to the cloud, so forceSave changes nothing here.
	/// </summary>
	public override void SaveToCloud(Version version, string saveStr, bool forceSave)
	{
		if (TG_Services.IsPaired)
			StartCoroutine(Save(version, saveStr));
	}

	IEnumerator Save(Version version, string saveStr)
	{
		TG_Response r = new TG_Response();
		yield return TG_Services.SaveGame(version, saveStr, r);
		cloudSaveFailed = !r.success;
		if (r.success)
			onSaveToCloudComplete.Invoke();
		else
			onSaveToCloudFailed.Invoke();
	}

	public override bool IsConnected()
	{
		return TG_Services.IsConnected;
	}

	public override void UnlockAchievement(Achievements.Achievement achievement)
	{
		TG_Services.Stats.MaxStat("Achievement " + achievement.name, 1);
	}
}
