/*
 * Runs MainController on its own in a Start scene against catalogues written into a folder or
 * served by a loopback server. The tests check which video rows become files and how they are
 * numbered, that the fetched catalogue is saved and then used again when the server sends one that
 * does not parse, and what the app shows when neither exists. Folder and Video put the catalogue
 * together from rows. Load waits for either of the two log lines that end loading.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// MainController's catalogue: which rows become files, the saved copy, and nothing at all.
public class ContentRules : Harness
{
	/// <summary>
	/// The images each row points to; Folder copies them, so a row passes the image check unless
	/// one name is replaced by gone.png.
	/// </summary>
	const string Images = "<thumb>thumb.png</thumb><thumb-large>thumb-large.png</thumb-large><still-360>still-360.png</still-360>";

	static string Video(string id, string extra, string images = Images, string book = "<book-link/>")
	{
		// The id, the images and the book-link element come before extra; passing an empty book
		// leaves the book-link element out.
		return "<video><id>" + id + "</id>" + images + book + extra + "</video>";
	}

	// A content folder: the sample images and a catalogue of these rows, with an About page of a text and a missing image
	string Folder(params string[] rows)
	{
		// Data/server; File.Copy without overwrite throws if the images are already there, so
		// Folder runs once per data folder.
		string dir = Path.Combine(Data, "server");
		Directory.CreateDirectory(dir);
		foreach(string f in new[] { "thumb.png", "thumb-large.png", "still-360.png", "logo.png" })
			File.Copy(Path.Combine(Content, f), Path.Combine(dir, f));
		// The About page has one text and one image whose gone.png is never copied.
		File.WriteAllText(Path.Combine(dir, "catalogue.xml"), "<catalogue><videos>" + string.Concat(rows) + "</videos><about>" +
			"<text-element><alignment/><font-id>0</font-id><font-size>20</font-size><font-weight/><font-color/><text>About</text>" +
			"<link/><margin-top>1</margin-top><margin-bottom>1</margin-bottom></text-element>" +
			"<image-element><image>gone.png</image><image-width>1</image-width><link/><margin-top>1</margin-top><margin-bottom>1</margin-bottom></image-element>" +
			"</about></catalogue>");
		return dir;
	}

	// The first scene's MainController on Android, run until the content is in or has failed
	void Load(string contentUrl)
	{
		MainConfig.ContentUrl = contentUrl;
		SystemInfo.systemMemorySize = 4096;
		Scene("Start", () => new GameObject("MainController").AddComponent<MainController>().BuildPlatform = MainController.Platforms.Android);
		// Searching from the log's present length skips lines from an earlier Load in the same
		// test, as SavedCopy runs two.
		int from = Log.Length;
		Assert.True(Until(() => Log.IndexOf("MainController LoadContent ready", from) >= 0 || Log.IndexOf("no catalogue from the server", from) >= 0));
	}

	[Fact]
	public void Rows_DeletedUnavailableOrImageless_AreLeftOut_OthersNumbered()
	{
		Load(FileUrl(Folder(
			Video("a", "<deleted/>"),
			Video("deleted", "<deleted>true</deleted>"),
			Video("not-on-android", "<platform-cardboard-android>false</platform-cardboard-android>"),
			Video("only-on-android", "<platform-gearvr>false</platform-gearvr>"),
			Video("no-thumb", "", Images.Replace("thumb.png", "gone.png")),
			Video("no-large-thumb", "", Images.Replace("thumb-large.png", "gone.png")),
			Video("no-book-link", "", Images, ""),
			Video("b", "<deleted>no</deleted>"))));

		// Kept: an empty deleted tag, deleted set to no, rows not excluded from Android, and a
		// missing book link. Dropped: deleted set to true, Android set to false, and either thumb
		// missing. The four kept rows are numbered 0 to 3 with no gaps.
		Assert.Equal(new[] { "a", "only-on-android", "no-book-link", "b" }, MainController.Files.Select(f => f.id));
		Assert.Equal(new[] { 0, 1, 2, 3 }, MainController.Files.Select(f => f.idx));
		// The About image whose file is missing is left out.
		Assert.Equal(new[] { "About" }, MainController.About.Select(e => e.Text));
		Assert.True(File.Exists(Path.Combine(Data, "catalogue.xml")));
	}

	[Fact]
	public void SavedCopy_UsedWhenTheServerSendsJunk()
	{
		// The first load succeeds and saves its catalogue to Data.
		Load(FileUrl(Folder(Video("a", ""), Video("b", ""))));
		string saved = File.ReadAllText(Path.Combine(Data, "catalogue.xml"));

		using(LoopbackServer junk = new LoopbackServer(Data))
		{
			// The junk server answers with a catalogue cut short, which does not parse.
			junk.Files["catalogue.xml"] = System.Text.Encoding.UTF8.GetBytes("<catalogue><videos>");
			// Data stays between the two loads, so the saved copy is there for the second one.
			NewWorld();
			Load(junk.Url);
		}
		Assert.Equal(new[] { "a", "b" }, MainController.Files.Select(f => f.id));
		// The junk is not used, and it is not written over the saved copy.
		Assert.Equal(saved, File.ReadAllText(Path.Combine(Data, "catalogue.xml")));
	}

	[Fact]
	public void NothingAtAll_ShowsTheNoConnectionPopup_ThenTheMenuWithItsConnectionPopup()
	{
		Start("GearVR", DeadUrl());
		PreloadSceneManager preload = null;
		// With no server and no saved copy, the preload scene opens its no-connection popup, no
		// files are listed, and nothing moves on past preload until OK is pressed.
		Assert.True(Until(() => (preload = Object.FindObjectOfType<PreloadSceneManager>()) != null &&
			preload.NoConnectionPopup.GetComponent<EasyTween>().IsObjectOpened()));
		Assert.Contains("Error: MainController LoadContent no catalogue from the server nor a saved copy", Log);
		Assert.Empty(MainController.Files);
		Assert.DoesNotContain("StartLoadedScene Preload", Log);

		ExampleApp.Command("click Canvas/NoConnectionPopup/Box/OK");
		SceneManager3D menu = null;
		Assert.True(Until(() => Logged("SceneManager3D StartScene") && (menu = Object.FindObjectOfType<SceneManager3D>()) != null));
		// After OK, the 3D menu fades in and its cover canvas goes inactive; its connection popup
		// is open, and there are no tiles.
		Assert.True(Until(() => Logged("SceneTransition FadeToMenu3DFinish") && !ExampleApp.Find("CoverCanvas(Clone)").activeInHierarchy));
		Assert.True(menu.ConnectionPopup.GetComponent<EasyTween>().IsObjectOpened());
		Assert.Empty(Object.FindObjectsOfType<Tile3DManager>());
	}

	// A loopback URL nobody answers
	static string DeadUrl()
	{
		// The server is disposed on return, leaving its url with nobody answering.
		using(LoopbackServer s = new LoopbackServer()) return s.Url;
	}
}
