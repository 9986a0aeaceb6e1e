/*
 * Starts the app on Android against a loopback server and drives downloads from the 2D menu's
 * tiles and its cancel popup. Each file's status is read from the ManagedFile held by its tile.
 * The server's Hold lets a test stop a transfer half way, so the queue can be seen while it is
 * held, and its request list shows which files were fetched and in what order. Dispose closes the
 * server before the base harness is disposed.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using D = ManagedFile.DownloadStatus;

// DownloadFileManager driven from the 2D menu's tiles and popups, over a loopback server or file://.
public class DownloadRules : Harness
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own server.
	/// </summary>
	readonly LoopbackServer server = new LoopbackServer();

	// The app on Android with its content from `content`, run until the menu shows its tiles
	SceneManager2D Menu(string content)
	{
		Start("Android", content);
		// Up to 20 s for all four tiles to have their data.
		Assert.True(Until(() => Object.FindObjectsOfType<TileManager>().Count(t => t.TileData != null) == 4, 20));
		return Object.FindObjectOfType<SceneManager2D>();
	}

	static TileManager Tile(string id) => Object.FindObjectsOfType<TileManager>().First(t => t.TileData != null && t.TileData.id == id);

	static D Status(string id) => Tile(id).TileData.GetDownloadStatus();

	[Fact]
	public void Queue_QueuedThenProgress_OneTransferAtATime()
	{
		server.Files["v4.mp4"] = new byte[] { 1, 2, 3, 4 };
		Menu(server.Url);
		// Reset closes the hold, so a transfer stops half way; v1 waits at a progress of 0.5.
		server.Hold.Reset();
		Tile("v1").StartDownload();
		Tile("v4").StartDownload();
		// Right after the clicks v1 is still Queued, not yet Downloading.
		Assert.Equal(D.Queued, Status("v1"));

		Assert.True(Until(() => DownloadFileManager.GetDownloadProgress("v1") == 0.5f));
		Assert.Equal(D.Downloading, Status("v1"));
		Assert.Equal(D.Queued, Status("v4"));
		// While v1 is held, v4 has not even been requested: one transfer at a time.
		Assert.DoesNotContain("v4.mp4", server.Requests);

		server.Hold.Set();
		Assert.True(Until(() => Status("v1") == D.Downloaded && Status("v4") == D.Downloaded));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Content, "v1.mp4")), File.ReadAllBytes(Path.Combine(Data, "v1.mp4")));
		Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(Path.Combine(Data, "v4.mp4")));
		// The temporary cache file is gone once the video is in place.
		Assert.False(File.Exists(Tile("v1").TileData.cache));
		// The videos were requested in the order they were queued.
		Assert.Equal(new[] { "v1.mp4", "v4.mp4" }, server.Requests.Where(r => r.EndsWith(".mp4")));
	}

	[Fact]
	public void Cancel_DropsAQueuedFile_AndStopsTheRunningOne()
	{
		server.Files["v2.mp4"] = server.Files["v4.mp4"] = new byte[] { 1, 2, 3, 4 };
		SceneManager2D menu = Menu(server.Url);
		server.Hold.Reset();
		foreach(string id in new[] { "v1", "v2", "v4" }) Tile(id).StartDownload();
		Assert.True(Until(() => DownloadFileManager.GetDownloadProgress("v1") == 0.5f));

		// Cancel opens a popup, and confirming removes the queued v2 without touching v1, which is
		// running, or v4, which is queued.
		Tile("v2").CancelDownload();
		Assert.True(menu.CancelPopup.GetComponent<EasyTween>().IsObjectOpened());
		menu.CancelDownloadConfirm();
		Assert.False(DownloadFileManager.IsDownloadingById("v2"));
		Assert.Equal((D.Downloading, D.Queued), (Status("v1"), Status("v4")));

		// Cancelling the running v1 makes it NotDownloaded and lets v4 start.
		Tile("v1").CancelDownload();
		menu.CancelDownloadConfirm();
		Assert.Equal(D.NotDownloaded, Status("v1"));
		Assert.True(Until(() => server.Requests.Contains("v4.mp4")));

		server.Hold.Set();
		Assert.True(Until(() => Status("v4") == D.Downloaded));
		// The sleep and the frames give any late write of v1 time to land before the check.
		Thread.Sleep(200);
		Frames(5);
		Assert.False(File.Exists(Path.Combine(Data, "v1.mp4")));
		Assert.DoesNotContain("v2.mp4", server.Requests);
		Assert.Contains("Analytics CustomEvent DownloadCancel Harbour", Log);
	}

	// A missing file: a 404 page over http, which must not become the video
	[Fact]
	public void FailedTransfer_ShowsTheConnectionPopup_AndSavesNothing()
	{
		server.Files["v4.mp4"] = null;   // answered 404
		SceneManager2D menu = Menu(server.Url);
		Tile("v4").StartDownload();
		Assert.True(Until(() => Logged("DownloadFileManager failed")));
		Assert.Equal(D.NotDownloaded, Status("v4"));
		Assert.True(menu.ConnectionPopup.GetComponent<EasyTween>().IsObjectOpened());
		// Neither the video file nor its cache file is left behind.
		Assert.False(File.Exists(Path.Combine(Data, "v4.mp4")) || File.Exists(Tile("v4").TileData.cache));
	}

	public override void Dispose()
	{
		server.Dispose();
		base.Dispose();
	}
}
