// Stand-in for the Facebook Unity SDK (6.x API): one local player signs in; the Graph calls the game makes are answered as JSON from what it holds.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text;
	public string Error;

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public static bool IsInitialized { get { return FacebookHost.get.initialized; } }
	public static bool IsLoggedIn { get { return FacebookHost.get.loggedIn; } }
	public static string UserId { get { return IsLoggedIn ? FacebookHost.playerId : ""; } }
	public static string AccessToken { get { return IsLoggedIn ? "local-access-token" : ""; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		FacebookHost.later(() => {
			FacebookHost.get.initialized = true;
			onInitComplete();
		});
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		FacebookHost.later(() => {
			FacebookHost.get.loggedIn = true;
			callback(new FBResult(JsonSerializer.Serialize(new { is_logged_in = true, user_id = UserId, access_token = AccessToken })));
		});
	}

	public static void Logout()
	{
		FacebookHost.get.loggedIn = false;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		FBResult result = FacebookHost.get.graph(query, method, formData);
		FacebookHost.later(() => callback(result));
	}

	// Each request sent is kept as the player's, to each friend named; it is read back as sent. A dialog closed unsent answers cancelled.
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		FacebookHost host = FacebookHost.get;
		if (host.closeNextDialog) {
			host.closeNextDialog = false;
			FacebookHost.later(() => callback(new FBResult(JsonSerializer.Serialize(new { cancelled = true }))));
			return;
		}
		string requestId = host.nextRequest.ToString();
		foreach (string friend in to)
			if (host.names.ContainsKey(friend)) host.send(FacebookHost.playerId, friend, data);
		FacebookHost.later(() => callback(new FBResult(JsonSerializer.Serialize(new { request = requestId, to = to }))));
	}
}

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	public class FacebookHost : PluginHost<FacebookHost>
	{
		public const string playerId = "10001";
		public bool initialized, loggedIn;
		// Only a test's own call sets it: the player closes the next dialog without sending.
		public bool closeNextDialog;
		public int nextRequest = 5001;
		public string email = "sam.player@example.com";
		public Dictionary<string, string> names = new Dictionary<string, string> {
			{ playerId, "Sam Player" }, { "10002", "Anna Lee" }, { "10003", "Ben Ortiz" }, { "10004", "Carla Moss" } };
		public Dictionary<string, int> scores = new Dictionary<string, int> { { "10002", 1200 }, { "10003", 800 }, { "10004", 350 } };
		public List<Dictionary<string, object>> requests = new List<Dictionary<string, object>>();

		// The friends' own pending requests to the player: two sent a dog, one asks for one.
		void Awake()
		{
			send("10002", playerId, "gift");
			send("10003", playerId, "requestgift");
			send("10004", playerId, "gift");
		}

		// An app request from one user to another (the player or a friend), as the Graph keeps it; a test may have a friend send one.
		public void send(string from, string to, string data)
		{
			requests.Add(new Dictionary<string, object> { { "id", (nextRequest++) + "_" + to }, { "data", data }, { "from", user(from) }, { "to", user(to) } });
		}

		public Dictionary<string, object> user(string id)
		{
			return new Dictionary<string, object> { { "id", id }, { "name", names[id] } };
		}

		public FBResult graph(string query, HttpMethod method, Dictionary<string, string> form)
		{
			string[] parts = query.Split('?');
			string path = parts[0].Trim('/');
			if (!loggedIn)
				return error("An active access token must be used to query information about the current user.");
			if (method == HttpMethod.GET && path == "me") {
				Dictionary<string, string> me = new Dictionary<string, string> {
					{ "id", playerId }, { "name", names[playerId] }, { "first_name", names[playerId].Split(' ')[0] }, { "email", email } };
				string fields = "id,name";
				if (parts.Length > 1 && parts[1].StartsWith("fields="))
					fields = parts[1].Substring(7).Split('&')[0];
				return json(fields.Split(',').Where(me.ContainsKey).ToDictionary(f => f, f => me[f]));
			}
			if (method == HttpMethod.POST && path == "me/scores") {
				scores[playerId] = int.Parse(form["score"]);
				return new FBResult("true");
			}
			if (method == HttpMethod.GET && path == "app/scores")
				return json(new { data = scores.OrderByDescending(s => s.Value).Select(s => new { score = s.Value, user = user(s.Key) }) });
			if (method == HttpMethod.GET && path == "me/apprequests")
				return json(new { data = requests });
			if (method == HttpMethod.DELETE && requests.RemoveAll(r => (string)r["id"] == path) > 0)
				return new FBResult("true");
			return error("Unsupported request: " + method + " " + query);
		}

		FBResult json(object value)
		{
			return new FBResult(JsonSerializer.Serialize(value));
		}

		FBResult error(string message)
		{
			return new FBResult(JsonSerializer.Serialize(new { error = new { message = message } }), message);
		}
	}
}
