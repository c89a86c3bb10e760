using System;
using System.Collections;
using UnityEngine;

namespace BelbeRia {
	/// <summary>
	/// Login, pairing and cloud saves for this device. The login state is static and survives scene
	/// loads; TG_SubmitStats, TG_UserInfo and TG_Stats sit beside it on its object, so their
	/// coroutines run.
	/// </summary>
	public class TG_Services : TG_AbstractService {
		public const int GameId = 1;
		public const string WebServiceUrl = "http://ws.belberia.com/";

		public static int UserId { get; private set; }
		public static bool IsPaired { get; private set; }
		public static bool IsConnected { get; private set; }

		public static TG_SubmitStats SubmitStats {
			get {
				return instance.submitStats;
			}
		}

		public static TG_UserInfo UserInfo {
			get {
				return instance.userInfo;
			}
		}

		public static TG_Stats Stats {
			get {
				return instance.stats;
			}
		}

		static TG_Services instance;
		TG_SubmitStats submitStats;
		TG_UserInfo userInfo;
		TG_Stats stats;

		void Awake() {
			instance = this;
			submitStats = GetComponent<TG_SubmitStats>();
			userInfo = GetComponent<TG_UserInfo>();
			stats = GetComponent<TG_Stats>();
		}

		static string DeviceGuid() {
			if (!PlayerPrefs.HasKey("DeviceGuid")) {
				PlayerPrefs.SetString("DeviceGuid", Guid.NewGuid().ToString());
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetString("DeviceGuid", string.Empty);
		}

		static IEnumerator Post(string route, JSONObject p, TG_Response r) {
			yield return instance.Send(WebServiceUrl + route, p, r);
		}

		static JSONObject Payload() {
			JSONObject p = new JSONObject(JSONObject.Type.OBJECT);
			p.AddField("device_guid", DeviceGuid());
			p.AddField("user_id", UserId);
			return p;
		}

		/// <summary>
		/// The server knows the device by its guid; the device is paired when the stored pair code
		/// is the one the server gave it.
		/// </summary>
		public static IEnumerator Login() {
			JSONObject p = Payload();
			p.AddField("pair_code", PlayerPrefs.GetString("PairCode", string.Empty));
			TG_Response r = new TG_Response();
			yield return Post("tg_login", p, r);
			IsConnected = r.success;
			UserId = r.success ? (int)r.contentJson["user_id"].n : 0;
			IsPaired = r.success && r.contentJson["paired"].ToString() == "true";
		}

		/// <summary>
		/// Asks the server for this device's pair code (contentJson "pair_code").
		/// </summary>
		public static IEnumerator RequestPairCode(TG_Response r) {
			yield return Post("tg_pair", Payload(), r);
		}

		public static void Pair(string pairCode) {
			PlayerPrefs.SetString("PairCode", pairCode);
			PlayerPrefs.Save();
			IsPaired = true;
			IsConnected = true;
		}

		public static IEnumerator SaveGame(Version version, string saveStr, TG_Response r) {
			JSONObject p = Payload();
			p.AddField("version", version.ToString());
			p.AddField("save", saveStr);
			yield return Post("tg_savegame", p, r);
		}

		/// <summary>
		/// contentJson has "version" and "save" when the user has a cloud save.
		/// </summary>
		public static IEnumerator LoadGame(TG_Response r) {
			yield return Post("tg_loadgame", Payload(), r);
		}
	}
}
