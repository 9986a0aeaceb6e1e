/*
 * Calls WWWFileImage's coroutines directly and through the app's start. A download that fails
 * leaves the image invalid, with no file saved and no sprite. A thumb that arrives but cannot be
 * decoded is logged, leaves the tiles without a sprite and marks the image invalid.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// WWWFileImage: an image that does not arrive, and one that arrives but does not decode.
public class ImageRules : Harness
{
	[Fact]
	public void FailedDownload_IsInvalid_AndSavesNoErrorPage()
	{
		WWWFileImage image = new WWWFileImage();
		using(LoopbackServer server = new LoopbackServer())
			RunCoroutine(image.DownloadToPersistentData("gone.png", server.Url, Data + "/", null));
		Assert.False(image.IsValid);
		Assert.False(File.Exists(Path.Combine(Data, "gone.png")));
		// LoadSprite on an invalid image leaves LoadedSprite null.
		RunCoroutine(image.LoadSprite(null, true));
		Assert.Null(image.LoadedSprite);
	}

	[Fact]
	public void UndecodableThumb_TilesBuiltWithoutImage_AndImageTurnsInvalid()
	{
		using(LoopbackServer server = new LoopbackServer())
		{
			server.Files["thumb-large.png"] = Encoding.UTF8.GetBytes("not an image");
			Start("Android", server.Url);
			Assert.True(Until(() => Object.FindObjectsOfType<TileManager>().Count(t => t.TileData != null) == 4, 20));
		}
		// The log line names the file that failed to decode.
		Assert.Contains("WWWFileImage Decode failed " + Data + "/thumb-large.png", Log);
		foreach(TileManager tile in Object.FindObjectsOfType<TileManager>().Where(t => t.TileData != null))
		{
			Assert.Null(tile.transform.FindChild("ImageMask").FindChild("Image").GetComponent<Image>().sprite);
			Assert.False(tile.TileData.thumbLargeImage.IsValid);
		}
	}
}
