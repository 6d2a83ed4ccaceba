// Stand-in for Unity's WWW and WWWForm (not Unity itself): the form is posted for real with
// HttpClient, which honours the http_proxy setting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		static readonly List<WWW> requests = new List<WWW>();
		readonly Task<string[]> reply;    // text, error

		public WWW(string url, WWWForm form)
		{
			reply = Post(url, form);
			lock (requests) requests.Add(this);
		}

		// Requests made since the last frame began, or still pending.
		internal static bool AnyPending
		{
			get { lock (requests) return requests.Count > 0; }
		}

		// At a frame's start: lets the finished requests go; whether one is still pending.
		internal static bool BeginFrame()
		{
			lock (requests)
			{
				requests.RemoveAll(r => r.isDone);
				return requests.Count > 0;
			}
		}

		static async Task<string[]> Post(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				string text = await response.Content.ReadAsStringAsync();
				return new[] { text, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase };
			}
			catch (Exception e)
			{
				return new[] { "", e.Message };
			}
		}

		public bool isDone
		{
			get { return reply.IsCompleted; }
		}

		public string text
		{
			get { return reply.Result[0]; }
		}

		// Non-null on a failed request or a reply that is not 2xx.
		public string error
		{
			get { return reply.Result[1]; }
		}
	}
}
