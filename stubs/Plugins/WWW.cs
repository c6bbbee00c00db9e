// Stand-in for Unity's legacy WWW and WWWForm: real HTTP through one static HttpClient (10 s timeout). The request
// starts at construction on a background task; `yield return w` waits until it is done. A form is sent as
// application/x-www-form-urlencoded. error is null after a 2xx answer, "<code> <reason>" after another status (text
// still holds the body), and the exception's message when the request fails (refused connection, timeout).
// No headers, cookies, binary fields, progress or asset bundles.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));

		/// <summary>The fields url-encoded ("a=1&amp;b=x+y") as UTF-8 bytes.</summary>
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var f in fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public partial class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		volatile bool done;
		string body = "";
		string failure;

		public string url { get; }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			byte[] data = form.data;
			Start(() =>
			{
				var content = new ByteArrayContent(data);
				content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				return client.PostAsync(url, content);
			});
		}

		void Start(Func<Task<HttpResponseMessage>> send)
		{
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await send())
					{
						body = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
				finally
				{
					done = true;
				}
			});
		}

		public string text => done ? body : "";
		public string error => done ? failure : null;
		public override bool keepWaiting => !done;
	}
}
