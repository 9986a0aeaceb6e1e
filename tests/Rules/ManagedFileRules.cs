/*
 * Builds ManagedFile objects from small catalogue rows and checks their status, download state,
 * display texts, platform-chosen file and copy behaviour. The constructor sets the platform to
 * Android and memory to 4096 MB, and xUnit runs it again for each test, so every test starts from
 * that state. Only the theory overrides it. Some tests write a file at the computed path, which
 * moves a file from its not-downloaded state to a ready or downloaded one.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using P = MainController.Platforms;
using S = ManagedFile.Status;
using D = ManagedFile.DownloadStatus;

// ManagedFile as MainController builds it from a catalogue row: badges, download states, texts, file per platform.
public class ManagedFileRules : Harness
{
	/// <summary>
	/// Keys come in alternating key and value pairs, so an odd count throws at keys[i + 1]. A
	/// repeated key keeps its last value, and "book-link" stays empty unless a pair overrides it.
	/// </summary>
	ManagedFile Row(params string[] keys)
	{
		Dictionary<string, string> row = new Dictionary<string, string> { { "book-link", "" } };
		for(int i = 0; i < keys.Length; i += 2) row[keys[i]] = keys[i + 1];
		return new ManagedFile(0, row, "http://127.0.0.1/", Data + "/", "", Data + "/cache/");
	}

	public ManagedFileRules()
	{
		MainController.Platform = P.Android;
		SystemInfo.systemMemorySize = 4096;
	}

	[Fact]
	public void Status_TakesTheFirstRuleThatHolds()
	{
		// Each step below removes the condition that held before it: the coming text, then the
		// unviewed details, then the missing file, then the unwatched video.
		ManagedFile f = Row("id", "a", "file-m", "a.mp4", "coming", "Soon");
		Assert.Equal(S.Coming, f.GetStatus());
		f.coming = "";
		Assert.Equal(S.New, f.GetStatus());
		f.HasViewedDetails = true;
		Assert.Equal(S.Download, f.GetStatus());
		File.WriteAllText(f.path, "video");
		Assert.Equal(S.Ready, f.GetStatus());
		f.HasWatchedVideo = true;
		Assert.Equal(S.Default, f.GetStatus());

		// A baked row still reports New until its details are viewed. After that it reports Baked
		// instead of Download, with no file written.
		ManagedFile baked = Row("id", "b", "file-m", "b.mp4", "baked", "true");
		Assert.Equal(S.New, baked.GetStatus());
		baked.HasViewedDetails = true;
		Assert.Equal(S.Baked, baked.GetStatus());
	}

	[Fact]
	public void DownloadStatus_BakedThenComingThenDisk()
	{
		// Baked outranks coming when a row has both.
		Assert.Equal(D.Baked, Row("id", "b", "file-m", "b.mp4", "baked", "true", "coming", "Soon").GetDownloadStatus());
		Assert.Equal(D.Coming, Row("id", "c", "file-m", "c.mp4", "coming", "Soon").GetDownloadStatus());
		ManagedFile f = Row("id", "a", "file-m", "a.mp4");
		Assert.Equal(D.NotDownloaded, f.GetDownloadStatus());
		File.WriteAllText(f.path, "video");
		Assert.Equal(D.Downloaded, f.GetDownloadStatus());
	}

	[Fact]
	public void Texts_GigabytesMegabytesOrNothing()
	{
		// 125 seconds gives 2:05 min and 2345 MB gives 2.3 GB. Half progress of 2345 MB is 1172.5
		// MB, shown as 1.17.
		ManagedFile big = Row("file-m", "a.mp4", "size-mb-m", "2345", "duration-seconds", "125");
		Assert.Equal(("2:05 min", "2.3 GB", "1.17 / 2.3 GB"), (big.getDurationText(), big.getSizeText(), big.getProgressText(0.5f)));
		// 500 MB stays in megabytes, and 60 seconds stays in seconds rather than 1:00 min.
		ManagedFile small = Row("file-m", "a.mp4", "size-mb-m", "500", "duration-seconds", "60");
		Assert.Equal(("60 sec", "500 MB", "250 / 500 MB"), (small.getDurationText(), small.getSizeText(), small.getProgressText(0.5f)));
		// A size of "?" and an empty duration give empty strings for all three texts.
		ManagedFile none = Row("file-m", "a.mp4", "size-mb-m", "?", "duration-seconds", "");
		Assert.Equal(("", "", ""), (none.getDurationText(), none.getSizeText(), none.getProgressText(0.5f)));
	}

	/// <summary>
	/// Vive takes the h file. Android takes m with 4096 MB but l with 1024 MB, and then the type
	/// becomes Mono. iOS takes m. The size comes from the matching size key.
	/// </summary>
	[Theory]
	[InlineData(P.Vive, 4096, "h.mp4", 30, "Video 360 Stereo")]
	[InlineData(P.Android, 4096, "m.mp4", 20, "Video 360 Stereo")]
	[InlineData(P.Android, 1024, "l.mp4", 10, "Video 360 Mono")]
	[InlineData(P.IOS, 4096, "m.mp4", 20, "Video 360 Stereo")]
	public void FileSizeAndType_FollowThePlatform(P platform, int memoryMB, string file, long sizeMB, string type)
	{
		MainController.Platform = platform;
		SystemInfo.systemMemorySize = memoryMB;
		ManagedFile f = Row("type", "Video 360 Stereo", "file-h", "h.mp4", "size-mb-h", "30", "file-m", "m.mp4",
			"size-mb-m", "20", "file-l", "l.mp4", "size-mb-l", "10");
		Assert.Equal((file, sizeMB, type, "http://127.0.0.1/" + file), (f.file, f.sizeMB, f.type, f.url));
	}

	[Fact]
	public void ACopy_SwitchesItsVideoFileInTheSameFolders()
	{
		// The copy keeps the original's base url, data folder and cache folder, and only the file
		// name changes.
		ManagedFile copy = new ManagedFile(Row("id", "a", "file-m", "a.mp4"));
		copy.UpdateVideoFile("b.mp4");
		Assert.Equal(("http://127.0.0.1/b.mp4", Data + "/b.mp4", Data + "/cache/b.mp4"), (copy.url, copy.path, copy.cache));
	}
}
