// Stand-in for the Unity engine: a real HTTP GET run in the background.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		private static readonly HttpClient m_client = new HttpClient();
		private readonly Task m_task;
		private string m_text = string.Empty;
		private string m_error;
		private bool m_hasWaited;

		public WWW(string url) { m_task = Task.Run(() => Fetch(url)); }

		public bool isDone { get { return m_task.IsCompleted; } }

		// Empty until done.
		public string text { get { return isDone ? m_text : string.Empty; } }

		// Null on success; the status ("404 Not Found") or the failure's message otherwise.
		public string error { get { return isDone ? m_error : null; } }

		private async Task Fetch(string url)
		{
			try
			{
				using (HttpResponseMessage response = await m_client.GetAsync(url))
				{
					if (response.IsSuccessStatusCode)
						m_text = await response.Content.ReadAsStringAsync();
					else
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
		}

		// For the frame loop: blocks once, up to limit, for the download to finish; true when done.
		internal bool Wait(TimeSpan limit)
		{
			if (!m_hasWaited)
			{
				m_hasWaited = true;
				m_task.Wait(limit);
			}
			return isDone;
		}
	}
}
