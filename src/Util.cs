// The game's JSON helpers for the Facebook Graph replies: objects become Dictionary<string, object>, arrays List<object>.
using System.Collections.Generic;
using System.Text.Json;

public static class Util
{
	static object convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = convert(p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object>();
				foreach (JsonElement i in e.EnumerateArray()) l.Add(convert(i));
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	static Dictionary<string, object> parse(string json)
	{
		using (JsonDocument doc = JsonDocument.Parse(json)) return (Dictionary<string, object>)convert(doc.RootElement);
	}

	// The top-level text fields of /me (first_name, email...).
	static Dictionary<string, string> strings(string json)
	{
		Dictionary<string, string> r = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> kv in parse(json)) if (kv.Value is string) r[kv.Key] = (string)kv.Value;
		return r;
	}

	public static Dictionary<string, string> DeserializeJSONProfile(string json) { return strings(json); }
	public static Dictionary<string, string> DeserializeJSONEmail(string json) { return strings(json); }

	// The "data" list of a Graph reply: scores ({user:{id,name}, score}) or app requests ({id, from, to, data}).
	public static List<object> DeserializeScores(string json) { return data(json); }
	public static List<object> DeserializeAppRequest(string json) { return data(json); }

	static List<object> data(string json)
	{
		Dictionary<string, object> d = parse(json);
		return d.ContainsKey("data") ? (List<object>)d["data"] : new List<object>();
	}
}
