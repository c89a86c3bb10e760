// Stand-in for the game's web server (ws.belberia.com): only what the project's TG classes and
// HolidayManager send. GET /now, and POST tg_login, tg_pair, tg_submitstats, tg_userinfo,
// tg_savegame, tg_loadgame answering {"success": true, "content": {...}} or
// {"success": false, "error": "..."}; GET /avatar/<id>.png. Listens on 127.0.0.1:$PORT (5080),
// keeps its data in memory and in server-data.json in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;

const string file = "server-data.json";
var opt = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
Db db = File.Exists(file) ? JsonSerializer.Deserialize<Db>(File.ReadAllText(file), opt) : new Db();
var b = WebApplication.CreateSlimBuilder(args);
b.Logging.ClearProviders();
b.WebHost.UseUrls("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "5080"));
var app = b.Build();

int Int(JsonNode n) => (int)double.Parse(n.ToString(), CultureInfo.InvariantCulture);
string Str(JsonNode n) => n?.ToString() ?? "";
User ById(JsonNode j) => db.users.Find(u => u.id == Int(j["user_id"])) ?? throw new Exception("unknown user");
User ByGuid(JsonNode j, bool create) {
	string g = Str(j["device_guid"]);
	if (g == "") throw new Exception("no device_guid");
	User u = db.users.Find(x => x.guid == g);
	if (u == null && create) {
		u = new User { id = db.next++, guid = g };
		u.name = "Player " + u.id;
		db.users.Add(u);
	}
	return u ?? throw new Exception("unknown device");
}
void Post(string route, Func<HttpRequest, JsonNode, object> f) => app.MapPost("/" + route, async (HttpRequest q) => {
	try {
		string body = await new StreamReader(q.Body).ReadToEndAsync();
		JsonNode j = body.TrimStart().StartsWith('{') ? JsonNode.Parse(body)
			: new JsonObject(QueryHelpers.ParseQuery(body).Select(kv => KeyValuePair.Create(kv.Key, (JsonNode)kv.Value.ToString())));
		object content;
		lock (db) {
			content = f(q, j);
			File.WriteAllText(file, JsonSerializer.Serialize(db, opt));
		}
		return Results.Json(new { success = true, content }, opt);
	} catch (Exception e) {
		return Results.Json(new { success = false, error = e.Message }, opt);
	}
});

app.MapGet("/now", () => DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture));
Post("tg_login", (q, j) => {
	User u = ByGuid(j, true);
	string pc = Str(j["pair_code"]);
	return new { user_id = u.id, paired = pc != "" && pc == u.pair };
});
Post("tg_pair", (q, j) => {
	User u = ByGuid(j, false);
	while (u.pair == null) {
		string c = Random.Shared.Next(100000, 1000000).ToString(CultureInfo.InvariantCulture);
		if (!db.users.Exists(x => x.pair == c)) u.pair = c;
	}
	return new { pair_code = u.pair };
});
Post("tg_submitstats", (q, j) => {
	User u = ById(j);
	string game = Str(j["game_id"]);
	if (!u.stats.TryGetValue(game, out var s)) u.stats[game] = s = new Dictionary<string, long>();
	foreach (var kv in j["stats_add"].AsObject()) s[kv.Key] = s.GetValueOrDefault(kv.Key) + Int(kv.Value);
	foreach (var kv in j["stats_max"].AsObject()) s[kv.Key] = s.TryGetValue(kv.Key, out long v) ? Math.Max(v, Int(kv.Value)) : Int(kv.Value);
	u.submits++;
	return new { qr = "stats.php?v=" + (u.submits + 1), stats = s };
});
Post("tg_userinfo", (q, j) => {
	User u = ById(j);
	return new { name = u.name, avatar_url = "http://" + q.Host + "/avatar/" + u.id + ".png" };
});
Post("tg_savegame", (q, j) => {
	User u = ById(j);
	u.version = Str(j["version"]);
	u.save = Str(j["save"]);
	return new { version = u.version };
});
Post("tg_loadgame", (q, j) => {
	User u = ById(j);
	return u.save == null ? new { } : new { version = u.version, save = u.save };
});
// Every user's avatar is the same blank 1x1 image (placeholder art).
byte[] avatar = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
app.MapGet("/avatar/{id}.png", (int id) => {
	lock (db) return db.users.Exists(x => x.id == id) ? Results.Bytes(avatar, "image/png") : Results.NotFound();
});
app.Run();

class Db {
	public int next = 1;
	public List<User> users = new List<User>();
}

class User {
	public int id, submits;
	public string guid, name, pair, version, save;
	public Dictionary<string, Dictionary<string, long>> stats = new Dictionary<string, Dictionary<string, long>>();
}
