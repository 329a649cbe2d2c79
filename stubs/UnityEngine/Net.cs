// Stand-in for the Unity engine: WWW (real HTTP on a background task, to this machine only) and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		MultipartFormDataContent content = new MultipartFormDataContent();
		List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		bool binary;
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); content.Add(new StringContent(value ?? ""), name); }
		public void AddBinaryData(string name, byte[] data, string fileName, string mimeType)
		{
			binary = true;
			ByteArrayContent b = new ByteArrayContent(data);
			b.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
			content.Add(b, name, fileName);
		}
		internal HttpContent Content { get { return binary ? (HttpContent)content : new FormUrlEncodedContent(fields); } }
		public byte[] data { get { return Content.ReadAsByteArrayAsync().Result; } }
	}

	public class WWW : IDisposable
	{
		static HttpClient http = new HttpClient();
		CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		Task task;
		string err;
		byte[] result;
		public string url { get; private set; }

		public WWW(string url) { Start(url, null); }
		public WWW(string url, WWWForm form) { Start(url, form.Content); }

		void Start(string u, HttpContent body)
		{
			url = u;
			task = Task.Run(async () =>
			{
				try
				{
					if (u.StartsWith("file://")) { result = File.ReadAllBytes(new Uri(u).LocalPath); return; }
					// Only loopback hosts are contacted here, and any other host fails at once
					// with this error text, whereas Unity's WWW requests any reachable host.
					if (!new Uri(u).IsLoopback) { err = "Cannot connect to destination host"; return; }
					HttpResponseMessage r = body == null ? await http.GetAsync(u, cancel.Token) : await http.PostAsync(u, body, cancel.Token);
					result = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { err = e.Message; }
				finally { done = true; }
			});
		}

		// While a request runs, each poll waits up to one frame of real time, as frames pass in the engine.
		public bool isDone { get { if (!done) task.Wait(TimeSpan.FromSeconds(Engine.FrameTime)); return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 on completion here, whereas Unity's value rises as data
		/// moves.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public float uploadProgress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && result != null ? result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return done && err == null ? AssetBundle.FromBytes(bytes) : null; } }
		public void Dispose() { cancel.Cancel(); }

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
