using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class (xunit makes one instance per test): a fresh world, this test's own data
/// folder, content from stubs/content over file://, and the log lines written while the test runs.
/// </summary>
public abstract class Harness : IDisposable
{
	public const float Dt = ExampleApp.Delta;
	public static readonly string Repo = RepoPath();
	public static readonly string Content = Path.Combine(Repo, "stubs", "content");

	public readonly string Data = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Harness()
	{
		Console.SetOut(TextWriter.Synchronized(log));
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		NewWorld();
	}

	/// <summary>An empty world on this test's data folder, as after an app restart (also done before each test).</summary>
	public void NewWorld()
	{
		EngineHost.Reset();
		Directory.CreateDirectory(Data);
		Application.persistentDataPath = Data;
		Application.temporaryCachePath = Path.Combine(Data, "cache");
		Application.streamingAssetsPath = Path.Combine(Content, "StreamingAssets");
		MainConfig.ContentUrl = FileUrl(Content);
	}

	/// <summary>A culture that writes decimals with a comma and groups digits with a dot, as many devices do.</summary>
	public static CultureInfo CommaCulture()
	{
		CultureInfo c = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		(c.NumberFormat.NumberDecimalSeparator, c.NumberFormat.NumberGroupSeparator) = (",", ".");
		return c;
	}

	static string RepoPath([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), ".."));

	/// <summary>A folder as a file:// base URL ending with '/'.</summary>
	public static string FileUrl(string folder) => new Uri(Path.GetFullPath(folder) + "/").AbsoluteUri;

	/// <summary>Everything logged since the test began.</summary>
	public string Log => log.ToString();
	public bool Logged(string text) => Log.Contains(text);

	/// <summary>The example app started on this test's data folder (content: a folder or base URL, null = stubs/content).</summary>
	public void Start(string platform = "Android", string content = null) => ExampleApp.Start(platform, content, Data);

	/// <summary>Registers a scene built by the test and loads it (Awake/OnEnable sent; Start comes with the next frame).</summary>
	public static void Scene(string name, Action build)
	{
		EngineHost.RegisterScene(name, build);
		EngineHost.LoadScene(name);
	}

	public static void Frames(int n = 1)
	{
		for(int i = 0; i < n; i++) EngineHost.Frame(Dt);
	}

	/// <summary>Frames of Dt until `seconds` of game time passed.</summary>
	public static void Run(float seconds) => EngineHost.Run(seconds, Dt);

	/// <summary>Frames until done() holds, for at most `seconds` of real time (transfers run on other threads).</summary>
	public static bool Until(Func<bool> done, float seconds = 10)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while(!done())
		{
			if(watch.Elapsed.TotalSeconds > seconds) return false;
			EngineHost.Frame(Dt);
			Thread.Sleep(1);
		}
		return true;
	}

	/// <summary>Runs a coroutine on a fresh host object until it ends; the host for scripts that want a MonoBehaviour.</summary>
	public static void RunCoroutine(IEnumerator routine, float seconds = 10)
	{
		bool done = false;
		new GameObject("CoroutineHost").AddComponent<Host>().StartCoroutine(Wrap(routine, () => done = true));
		if(!Until(() => done, seconds)) throw new TimeoutException("coroutine did not end");
	}

	static IEnumerator Wrap(IEnumerator routine, Action end)
	{
		yield return routine;
		end();
	}

	public class Host : MonoBehaviour { }

	public virtual void Dispose()
	{
		Console.SetOut(console);
		EngineHost.Reset();
		try { Directory.Delete(Data, true); } catch(IOException) { }
	}
}

/// <summary>
/// A content server on 127.0.0.1 at a free port: the files of a folder (Files entries first), 404 for
/// others; each request's name is recorded. While Hold is reset, bodies stop halfway until it is set.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string folder;
	public readonly string Url;
	public readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();
	public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
	public readonly ManualResetEventSlim Hold = new ManualResetEventSlim(true);

	public LoopbackServer(string folder = null)
	{
		this.folder = folder ?? Harness.Content;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while(true)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); }
			catch(Exception) { return; }
			_ = Task.Run(() => Answer(c));
		}
	}

	void Answer(HttpListenerContext c)
	{
		string name = c.Request.Url.AbsolutePath.TrimStart('/');
		Requests.Enqueue(name);
		string path = Path.Combine(folder, name);
		byte[] body;
		if(!Files.TryGetValue(name, out body) && File.Exists(path)) body = File.ReadAllBytes(path);
		try
		{
			if(body == null)
			{
				c.Response.StatusCode = 404;
				c.Response.Close();
				return;
			}
			c.Response.ContentLength64 = body.Length;
			c.Response.OutputStream.Write(body, 0, body.Length / 2);
			c.Response.OutputStream.Flush();
			Hold.Wait(30000);
			c.Response.OutputStream.Write(body, body.Length / 2, body.Length - body.Length / 2);
			c.Response.Close();
		}
		catch(Exception) { }   // the client went away (an aborted transfer)
	}

	public void Dispose()
	{
		Hold.Set();
		listener.Close();
	}
}
