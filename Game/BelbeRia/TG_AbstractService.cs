/*
 * Sends requests to a web service as coroutines and turns each answer into a TG_Response. Either
 * Send variant yields until the request completes. Read then fills the caller's response object,
 * which the caller checks once the coroutine has ended.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BelbeRia {
	/// <summary>
	/// Posts to the web service, which answers {"success": true, "content": {...}} or
	/// {"success": false, "error": "..."}.
	/// </summary>
	public abstract class TG_AbstractService : MonoBehaviour {
		/// <summary>
		/// Sends a UTF-8 JSON body with a JSON content type.
		/// </summary>
		protected IEnumerator Send(string url, JSONObject payload, TG_Response r) {
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");
			WWW www = new WWW(url, Encoding.UTF8.GetBytes(payload.ToString()), headers);
			yield return www;
			Read(url, www, r);
		}

		/// <summary>
		/// Sends the pairs as form-encoded fields.
		/// </summary>
		protected IEnumerator Send(string url, Dictionary<string, string> payload, TG_Response r) {
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> p in payload)
				form.AddField(p.Key, p.Value);
			WWW www = new WWW(url, form);
			yield return www;
			Read(url, www, r);
		}

		static void Read(string url, WWW www, TG_Response r) {
			// Reset first, so any failure leaves success false and no content.
			r.success = false;
			r.contentJson = null;
			string error = www.error;
			if (string.IsNullOrEmpty(error)) {
				try {
					JSONObject answer = new JSONObject(www.text);
					JSONObject success = answer["success"], content = answer["content"];
					// Success needs a literal true and a content object. Anything else reports the
					// answer's error field, or "bad answer" if there is none.
					if (success != null && success.ToString() == "true" && content != null) {
						r.contentJson = content;
						r.success = true;
						return;
					}
					error = answer["error"] != null ? answer["error"].str : "bad answer";
				} catch (System.Exception e) {
					error = e.Message;
				}
			}
			Debug.Log(url + ": " + error);
		}
	}
}
