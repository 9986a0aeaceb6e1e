/*
 * Drives the example's download and image-cache flows only through its input commands, then checks
 * popups, tile state, files in the test's data folder, the requests the loopback server recorded
 * and the analytics event order. J09 serves a catalogue with two sizes rewritten and uses the
 * server's Hold gate to freeze a transfer at half its body while other tiles are tried. J23 checks
 * which thumbnail sprites MemoryManager holds before and after a turn from the 2D to the 3D menu.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using M = MainController;

// Video downloads over the content server, and the images' memory cache.
public class ContentJobs : Jobs
{
	[Fact]
	public void J09_DownloadAVideo()
	{
		using(LoopbackServer server = new LoopbackServer())
		{
			// Harbour needs 1 MB, Reef more than any disk holds
			server.Files["catalogue.xml"] = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(Content, "catalogue.xml"))
				.Replace("<size-mb-m>450<", "<size-mb-m>1<").Replace("<size-mb-m>200<", "<size-mb-m>999999999<"));
			// Marks the disclaimer and viewer question as done, so Menu2D reaches the tiles with
			// no first-run popups in the way.
			Returning();
			Menu2D(server.Url);
			// t0 and t2 are the detail panels of Tile0 and Tile2, which Menu2D named by index.
			string t0 = Tiles2D + "Tile0/Details/DetailsMask/MoreDetails/", t2 = Tiles2D + "Tile2/Details/DetailsMask/MoreDetails/";
			string video = Path.Combine(Data, "v1.mp4");

			// With the network off, the download click shows the connection popup. With mobile
			// data, the next click shows the Wi-Fi warning instead.
			Do("network none", "click " + Tiles2D + "Tile0/TileButton", "wait 1", "click " + t0 + "Download", "wait 0.5");
			Assert.True(On("Canvas/ConnectionPopup/Box"));
			Do("click Canvas/ConnectionPopup/Box/OK", "network mobile", "click " + t0 + "Download", "wait 0.5");
			Assert.True(On("Canvas/WifiPopup/Box"));
			Assert.False(On("Canvas/ConnectionPopup/Box"));
			server.Hold.Reset();   // the transfer stops halfway
			Do("click Canvas/WifiPopup/Box/Download");
			// The server flushes exactly half the body and then waits on Hold, so the progress
			// fill settles at 0.5f and stays there.
			Assert.True(Until(() => Go(t0 + "Downloading/Progress").GetComponent<Image>().fillAmount == 0.5f));
			Assert.True(On(t0 + "Downloading") && On(t0 + "Cancel") && !On(t0 + "Download"));

			// Reef's rewritten size is larger than any disk, so its download asks through the
			// storage popup first. Tile0's transfer is still held, so Reef only queues.
			Do("network wifi", "key Escape", "wait 1", "click " + Tiles2D + "Tile2/TileButton", "wait 1", "click " + t2 + "Download", "wait 0.5");
			Assert.True(On("Canvas/StoragePopup/Box"));
			Do("click Canvas/StoragePopup/Box/Download", "wait 0.5");
			Assert.True(On(t2 + "Queued") && On(t2 + "Cancel"));
			Do("click " + t2 + "Cancel", "wait 0.5", "click Canvas/CancelPopup/Box/Yes", "wait 0.5");
			Assert.True(On(t2 + "Download") && !On(t2 + "Queued"));

			server.Hold.Set();
			Do("key Escape");
			// Releasing Hold lets the server write the second half, and the finished file must
			// match the served source byte for byte.
			Assert.True(Until(() => File.Exists(video)));
			Do("wait 0.5");
			Assert.Equal(File.ReadAllBytes(Path.Combine(Content, "v1.mp4")), File.ReadAllBytes(video));
			Assert.True(On(Tiles2D + "Tile0/StatusHolder/Status/Ready"));
			Assert.DoesNotContain("v4.mp4", server.Requests);

			Do("click " + Tiles2D + "Tile0/TileButton", "wait 1", "click " + t0 + "Remove", "wait 0.5", "click Canvas/RemovePopup/Box/Remove", "wait 0.5");
			Assert.False(File.Exists(video));
			Assert.True(On(t0 + "Download"));
			// Only Download* and Remove* events are compared, in the order they were sent.
			Assert.Equal(new[] { "DownloadStart Harbour", "DownloadStart Reef", "DownloadCancel Reef", "Remove Harbour" },
				UnityEngine.Analytics.Analytics.Events.Select(e => e.name).Where(n => n.StartsWith("Download") || n.StartsWith("Remove")));
		}
	}

	[Fact]
	public void J23_ImageMemoryCache()
	{
		// The switch-to-VR popup is marked as already shown, so turning to landscape leads
		// straight to the 3D menu.
		Returning(M.VRDisplayModes.Display3D);
		M.HasSwitchToVRPopupShown = true;
		Menu2D();
		string large = Data + "/thumb-large.png";
		// Each 2D tile's image must be the same Sprite instance as the cache entry, so the tiles
		// share one cached sprite.
		Sprite cached = MemoryManager.GetSpriteFromCache(large);
		Assert.All(Object.FindObjectsOfType<TileManager>(), t => Assert.Same(cached, t.Image.transform.FindChild("Image").GetComponent<Image>().sprite));

		Do("orientation LandscapeLeft");   // to the 3D menu: the cache is cleared on the way
		Assert.False(MemoryManager.CheckSpriteCacheForKey(large));
		Assert.True(Until(() => Logged("SceneManager3D StartScene")));
		Do("wait 1");
		// The large thumbnail stays out of the cache once the 3D menu runs, and the 3D tiles share
		// the cached thumb.png sprite instead.
		Assert.False(MemoryManager.CheckSpriteCacheForKey(large));
		Assert.All(Object.FindObjectsOfType<Tile3DManager>(), t => Assert.Same(MemoryManager.GetSpriteFromCache(Data + "/thumb.png"), t.Image.GetComponent<Image>().sprite));
	}
}
