/*
 * Fetches a user's info by posting the id as a form field to tg_userinfo. TG_UserInfoResponse
 * reads avatar_url from the returned JSON.
 */
using System.Collections;
using System.Collections.Generic;

namespace BelbeRia {
	public class TG_UserInfo : TG_AbstractService {
		public IEnumerator Execute(int user_id, TG_Response r) {
			Dictionary<string, string> p = new Dictionary<string, string>();
			p.Add("user_id", user_id.ToString());
			yield return StartCoroutine(Send(TG_Services.WebServiceUrl + "tg_userinfo", p, r));
		}
	}

	public class TG_UserInfoResponse : TG_Response {
		private List<int> _friends = null;

		public string avatarUrl {
			get { return contentJson["avatar_url"].str; }
		}
	}
}
