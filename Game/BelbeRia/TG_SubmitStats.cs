/*
 * Builds a JSON payload from the user id, game id, current queryUrl and both stat dictionaries,
 * and posts it to tg_submitstats. If the user id is 0, nothing is sent and r is marked failed.
 */
using System.Collections;
using System.Collections.Generic;

namespace BelbeRia {
	public class TG_SubmitStats : TG_AbstractService {
		public static string queryUrl = "stats.php?v=1";

		public IEnumerator Execute(Dictionary<string, int> statsAdd, Dictionary<string, int> statsMax, TG_Response r) {
			if (TG_Services.UserId != 0) {
				JSONObject p = new JSONObject(JSONObject.Type.OBJECT);

				p.AddField("user_id", TG_Services.UserId);
				p.AddField("qr", queryUrl);
				p.AddField("game_id", TG_Services.GameId);

				JSONObject saJson = new JSONObject(JSONObject.Type.OBJECT);
				foreach (string k in statsAdd.Keys)
					saJson.AddField(k, statsAdd[k]);
				p.AddField("stats_add", saJson);

				JSONObject smJson = new JSONObject(JSONObject.Type.OBJECT);
				foreach (string k in statsMax.Keys)
					smJson.AddField(k, statsMax[k]);
				p.AddField("stats_max", smJson);

				yield return StartCoroutine(Send(TG_Services.WebServiceUrl + "tg_submitstats", p, r));

				// The server's returned qr value is used as queryUrl in the next submission.
				if (r.success)
					queryUrl = r.contentJson["qr"].str;
			} else
				r.success = false;
		}
	}
}
