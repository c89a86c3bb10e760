// Stand-in for the JSONObject asset (global namespace): a JSON tree parsed with System.Text.Json and
// printed as compact JSON, invariant culture.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject : IEnumerable
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public List<string> keys = new List<string>();
	public List<JSONObject> list = new List<JSONObject>();
	public string str;
	public float n;
	public bool b;
	double d; // the exact number, for printing

	public JSONObject() { }
	public JSONObject(Type t) { type = t; }
	// Parses; invalid text throws.
	public JSONObject(string str) { using (JsonDocument doc = JsonDocument.Parse(str)) Read(doc.RootElement); }
	JSONObject(JsonElement e) { Read(e); }
	JSONObject(double x) { type = Type.NUMBER; d = x; n = (float)x; }

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement x in e.EnumerateArray()) list.Add(new JSONObject(x));
				break;
			case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
			case JsonValueKind.Number: type = Type.NUMBER; d = e.GetDouble(); n = (float)d; break;
			case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
		}
	}

	static JSONObject Str(string s) { return new JSONObject(s == null ? Type.NULL : Type.STRING) { str = s }; }

	public JSONObject this[string name] { get { int i = keys.IndexOf(name); return i < 0 ? null : list[i]; } }
	public JSONObject this[int index] { get { return list[index]; } }
	public int Count { get { return list.Count; } }
	public bool HasField(string name) { return keys.Contains(name); }

	public void Add(JSONObject obj)
	{
		if (type == Type.NULL) type = Type.ARRAY;
		list.Add(obj ?? new JSONObject());
	}
	public void Add(int val) { Add(new JSONObject(val)); }
	public void Add(string str) { Add(Str(str)); }

	public void AddField(string name, JSONObject obj)
	{
		if (type == Type.NULL) type = Type.OBJECT;
		keys.Add(name);
		list.Add(obj ?? new JSONObject());
	}
	public void AddField(string name, string val) { AddField(name, Str(val)); }
	public void AddField(string name, int val) { AddField(name, new JSONObject(val)); }
	// Through the float's shortest text, so 0.1f prints as 0.1.
	public void AddField(string name, float val) { AddField(name, new JSONObject(double.Parse(val.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture))); }

	public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

	public override string ToString() { StringBuilder sb = new StringBuilder(); Write(sb); return sb.ToString(); }

	void Write(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING: Quote(sb, str); break;
			case Type.NUMBER: sb.Append(d.ToString(CultureInfo.InvariantCulture)); break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			case Type.OBJECT:
			case Type.ARRAY:
				bool obj = type == Type.OBJECT;
				sb.Append(obj ? '{' : '[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					if (obj) { Quote(sb, keys[i]); sb.Append(':'); }
					list[i].Write(sb);
				}
				sb.Append(obj ? '}' : ']');
				break;
			default: sb.Append("null"); break;
		}
	}

	static void Quote(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			if (c == '"' || c == '\\') sb.Append('\\').Append(c);
			else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
			else sb.Append(c);
		}
		sb.Append('"');
	}
}
