// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest, doing real transfers over
// http(s) (HttpClient, body streamed on a background task) and file:// (the file read in chunks).
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data { get; internal set; }
		public string text => data == null ? null : Encoding.UTF8.GetString(data);
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequest request;
		public override bool isDone => request.isDone;
	}

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done, aborted;
		long received, total = -1;

		public string url { get; }
		/// <summary>Seconds before the request fails; 0 = no limit.</summary>
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public bool isDone => done;
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public long responseCode { get; private set; }

		/// <summary>0..1 as the bytes arrive (0 while the size is unknown), 1 once done.</summary>
		public float downloadProgress
		{
			get
			{
				if (done && error == null) return 1f;
				long t = Interlocked.Read(ref total);
				return t > 0 ? Math.Min(1f, (float)Interlocked.Read(ref received) / t) : 0f;
			}
		}

		UnityWebRequest(string url) { this.url = url; }

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// A second call is not checked and starts another transfer, unlike Unity, which throws
			// InvalidOperationException once a request has already been sent.
			if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
			Task.Run(Transfer);
			return new UnityWebRequestAsyncOperation { request = this };
		}

		async Task Transfer()
		{
			MemoryStream body = new MemoryStream();
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					if (!File.Exists(uri.LocalPath)) { Finish(body, 0, "Cannot connect to destination host", true); return; }
					using (FileStream fs = File.OpenRead(uri.LocalPath))
					{
						Interlocked.Exchange(ref total, fs.Length);
						await Copy(fs, body);
					}
					Finish(body, 200, null, false);
					return;
				}
				if (uri.Scheme != "http" && uri.Scheme != "https") { Finish(body, 0, "Unsupported Protocol", true); return; }
				using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, uri))
				using (HttpResponseMessage res = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
				{
					Interlocked.Exchange(ref total, res.Content.Headers.ContentLength ?? -1);
					using (Stream s = await res.Content.ReadAsStreamAsync(cancel.Token)) await Copy(s, body);
					int code = (int)res.StatusCode;
					bool ok = code < 400;
					Finish(body, code, ok ? null : "HTTP/1.1 " + code + " " + res.ReasonPhrase, false, !ok);
				}
			}
			catch (OperationCanceledException)
			{
				Finish(body, 0, aborted ? "Request aborted" : "Request timeout", true);
			}
			catch (HttpRequestException e) when (e.InnerException is SocketException se)
			{
				Finish(body, 0, se.SocketErrorCode == SocketError.HostNotFound ? "Cannot resolve destination host" : "Cannot connect to destination host", true);
			}
			catch (Exception e)
			{
				Finish(body, 0, e.Message, true);
			}
		}

		async Task Copy(Stream from, MemoryStream to)
		{
			byte[] buf = new byte[64 * 1024];
			int n;
			while ((n = await from.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0)
			{
				to.Write(buf, 0, n);
				Interlocked.Add(ref received, n);
			}
		}

		// The outcome, set once (an Abort may have set it already).
		void Finish(MemoryStream body, long code, string err, bool network, bool http = false)
		{
			lock (cancel)
			{
				if (done) return;
				responseCode = code;
				error = err;
				isNetworkError = network;
				isHttpError = http;
				if (!network) downloadHandler.data = body.ToArray();
				done = true;
			}
		}

		/// <summary>Stops the transfer at once: done, with the error "Request aborted".</summary>
		public void Abort()
		{
			if (done) return;
			aborted = true;
			cancel.Cancel();
			Finish(null, 0, "Request aborted", true);
		}

		public void Dispose() => Abort();
	}
}
