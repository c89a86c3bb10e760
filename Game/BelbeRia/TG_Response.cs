/*
 * Result slot that TG_AbstractService.Read fills for its caller.
 */
namespace BelbeRia {
	public class TG_Response {
		public bool success;
		public JSONObject contentJson;
	}
}
