/*
 * Drives the flat-screen menu through clicks, keys, typing and orientation commands, then reads
 * the scene's objects, the static MainController flags and the records the platform classes keep
 * (opened URLs, started activities, analytics and feedback submissions). Most tests call Returning
 * first so that no first-run popup blocks the tiles. J05 leaves the flags unset to walk the
 * first-run disclaimer and viewer question. Tiles are reached as Tile0..Tile3 because Menu2D
 * renames them by index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using M = MainController;

// The flat-screen menu: first run, tiles, settings, feedback, sharing, links, play, layout pages.
public class Menu2DJobs : Jobs
{
	/// <summary>
	/// Path prefix of the settings panel. The pages and the Menu column with its buttons hang below
	/// it.
	/// </summary>
	const string Settings = "Canvas/CanvasInner/ExtrasMenu/";

	[Fact]
	public void J05_FirstRunIn2DMenu()
	{
		// No Returning here, so this is a first run: the disclaimer comes alone, and the viewer
		// question comes only after OK.
		Menu2D();
		Assert.True(On("Canvas/Disclaimer/Box"));
		Assert.False(On("Canvas/CardboardPopup/Box"));
		Do("click Canvas/Disclaimer/Box/OK", "wait 1");
		Assert.True(M.HasDisclaimerBeenAgreed);
		Assert.False(On("Canvas/Disclaimer/Box"));
		Assert.True(On("Canvas/CardboardPopup/Box"));
		Do("click Canvas/CardboardPopup/Box/Yes", "wait 1");
		Assert.Equal(M.VRDisplayModes.Display3D, M.VRDisplayMode);
		Assert.False(On("Canvas/CardboardPopup/Box"));
		Assert.Equal("ON", Text(Settings + "Menu/VRToggleButton/Status"));

		// MainController's statics survive Menu2D, which only restarts the app. The answered
		// question is not rebuilt at all, not merely hidden.
		Menu2D();   // a later run asks neither
		Assert.False(On("Canvas/Disclaimer/Box"));
		Assert.Null(ExampleApp.Find("Canvas/CardboardPopup"));
		Assert.Equal(M.VRDisplayModes.Display3D, M.VRDisplayMode);
	}

	[Fact]
	public void J06_BrowseTilesIn2DMenu()
	{
		Returning();
		Menu2D();
		// Tile titles follow catalogue order.
		Assert.Equal(new[] { "Harbour", "Summit", "Reef", "Welcome" }, Enumerable.Range(0, 4).Select(i => Text(Tiles2D + "Tile" + i + "/Title/DetailsTitle")));
		// Size is shown in whole megabytes and duration as minutes:seconds.
		Assert.Equal(("450 MB", "2:05 min"), (Text(Tiles2D + "Tile0/Details/DetailsMask/MoreDetails/Size"), Text(Tiles2D + "Tile0/Details/DetailsMask/MoreDetails/Duration")));
		Assert.True(On(Tiles2D + "Tile0/StatusHolder/Status/New"));
		Assert.True(On(Tiles2D + "Tile1/StatusHolder/Status/Coming"));

		Do("click " + Tiles2D + "Tile2/TileButton", "wait 1");
		RectTransform list = (RectTransform)Go(Tiles2D.TrimEnd('/')).transform;
		Assert.True(On(Tiles2D + "Tile2/Details/DetailsMask/MoreDetails/Download"));
		Assert.Equal(SceneManager2D.CurrentBackActions.CloseTile, Object.FindObjectOfType<SceneManager2D>().CurrentBackAction);
		// Opening a tile scrolls the list so that tile's top meets the list's top. The list's y
		// offset equals the negated tile y, within a tolerance of 2.
		Assert.Equal(-((RectTransform)Go(Tiles2D + "Tile2").transform).anchoredPosition.y, list.anchoredPosition.y, 2.0);
		Do("key Escape", "wait 1");
		Assert.False(On(Tiles2D + "Tile2/Details/DetailsMask/MoreDetails"));
		Assert.False(On(Tiles2D + "Tile2/StatusHolder/Status/New"));   // seen now

		// TileBackButton closes the open tile without offering to quit.
		Do("click " + Tiles2D + "Tile0/TileButton", "wait 1", "click " + Tiles2D + "TileBackButton", "wait 1");
		Assert.False(On(Tiles2D + "Tile0/Details/DetailsMask/MoreDetails"));
		Assert.False(On("Canvas/QuitPopup/Box"));

		// Escape with nothing open brings up the quit popup. A second Escape closes it rather than
		// quitting.
		Do("key Escape", "wait 1");
		Assert.True(On("Canvas/QuitPopup/Box"));
		Do("key Escape", "wait 1");
		Assert.False(On("Canvas/QuitPopup/Box"));
	}

	[Fact]
	public void J07_SettingsMenu()
	{
		Returning();
		Menu2D();
		SceneManager2D scene = Object.FindObjectOfType<SceneManager2D>();
		Do("click Canvas/CanvasInner/Header/SettingsButton", "wait 1");
		Assert.True(Opened("Canvas/CanvasInner"));
		string[] pages = { "About", "Credits", "Legal", "Partners", "Feedback" };
		foreach(string page in pages)
		{
			Do("click " + Settings + "Menu/" + page, "wait 1");
			// Exactly one page is active: the one just clicked.
			Assert.Equal(new[] { page }, pages.Where(p => On(Settings + p)));
			Do("click " + Settings + page + "/Back", "wait 1");
			// Back leaves no page active.
			Assert.DoesNotContain(pages, p => On(Settings + p));
		}
		Do("click " + Settings + "Menu/About", "wait 1", "click " + Settings + "About/CardboardLink", "click " + Settings + "About/VRLink");
		Do("click " + Settings + "About/Back", "wait 1", "click " + Settings + "Menu/Partners", "wait 1", "click " + Settings + "Partners/Hamilton");
		// OpenedUrls records every link in click order, two from About and one from Partners.
		Assert.Equal(new[] { "http://www.google.com/get/cardboard", "http://www.airline.example/vr", "http://www.hamiltonisland.com.au/" }, Application.OpenedUrls);
		Assert.True(Event("Link GoogleCardboard") && Event("Link Hamilton"));

		Do("key Escape", "wait 1");   // back: the page first, then the settings
		// After the first Escape, the back action still targets the settings menu.
		Assert.Equal(SceneManager2D.CurrentBackActions.CloseSettingsMenu, scene.CurrentBackAction);
		Assert.False(On(Settings + "Partners"));
		Do("key Escape", "wait 1");
		Assert.False(Opened("Canvas/CanvasInner"));
		Assert.False(On("Canvas/QuitPopup/Box"));

		RectTransform knob = (RectTransform)Go(Settings + "Menu/VRToggleButton/Button/ButtonScroll/Knob").transform;
		// The knob's left offset shows the toggle state: -80 when off, 0 when on.
		Assert.Equal((-80f, "OFF"), (knob.offsetMin.x, Text(Settings + "Menu/VRToggleButton/Status")));
		Do("click " + Settings + "Menu/VRToggleButton", "wait 1");
		// Each click flips VRDisplayMode together with the label and the knob.
		Assert.Equal((0f, "ON", M.VRDisplayModes.Display3D), (knob.offsetMin.x, Text(Settings + "Menu/VRToggleButton/Status"), M.VRDisplayMode));
		Do("click " + Settings + "Menu/VRToggleButton", "wait 1");
		Assert.Equal((-80f, "OFF", M.VRDisplayModes.Display2D), (knob.offsetMin.x, Text(Settings + "Menu/VRToggleButton/Status"), M.VRDisplayMode));
	}

	[Fact]
	public void J08_SendFeedback()
	{
		Returning();
		Menu2D();
		string form = Settings + "Feedback/";
		Do("click Canvas/CanvasInner/Header/SettingsButton", "wait 1", "click " + Settings + "Menu/Feedback", "wait 1");
		// The email field starts empty on the first visit.
		Assert.Equal("", Go(form + "Email").GetComponent<InputField>().text);
		Do("type " + form + "Email me@example.org", "type " + form + "Message It froze");
		Go(form + "Bug").GetComponent<Toggle>().isOn = true;
		Do("click " + form + "Submit", "wait 1");
		// One submission holding the email, the message and the bug flag.
		Assert.Equal(new[] { ("me@example.org", "It froze", true) }, Appboy.AppboyBinding.Submissions);
		Assert.False(On(Settings + "Feedback"));

		Do("click " + Settings + "Menu/Feedback", "wait 1");
		// Reopening keeps the email but clears the message and the bug toggle.
		Assert.Equal(("me@example.org", "", false), (Go(form + "Email").GetComponent<InputField>().text, Go(form + "Message").GetComponent<InputField>().text, Go(form + "Bug").GetComponent<Toggle>().isOn));
		Do("type " + form + "Message draft");
		Do("click " + form + "Cancel", "wait 1");
		Assert.Equal("", Go(form + "Message").GetComponent<InputField>().text);
		// Cancel discards the draft and adds no submission.
		Assert.Single(Appboy.AppboyBinding.Submissions);
	}

	[Fact]
	public void J10_ShareAVideo()
	{
		Returning();
		Menu2D();
		Do("click " + Tiles2D + "Tile0/TileButton", "wait 1", "click " + Tiles2D + "Tile0/Details/DetailsMask/MoreDetails/Share");
		// Sharing starts exactly one activity.
		AndroidJavaObject intent = Assert.Single(AndroidJavaClass.StartedActivities);
		Assert.Equal("android.intent.action.SEND", intent.Call<string>("getAction"));
		Assert.Equal(("Harbour", "Harbour", "Watch the harbour at dawn"), (intent.Call<string>("getStringExtra", "android.intent.extra.SUBJECT"),
			intent.Call<string>("getStringExtra", "android.intent.extra.TITLE"), intent.Call<string>("getStringExtra", "android.intent.extra.TEXT")));
		Assert.True(Event("Share Harbour"));
		// The share text and the video link also reach the log.
		Assert.True(Logged("Watch the harbour at dawn") && Logged("http://localhost/v1"));
	}

	[Fact]
	public void J11_BookNowAndWebLinks()
	{
		Returning();
		Menu2D();
		Do("click " + Tiles2D + "Tile0/TileButton", "wait 1", "click " + Tiles2D + "Tile0/Details/DetailsMask/MoreDetails/BookNowDownload");
		Do("click Canvas/CanvasInner/Header/SettingsButton", "wait 1", "click " + Settings + "Menu/About", "wait 1");
		Do("click " + Settings + "About/ScrollMask/Inner/TextLink(Clone)", "click " + Settings + "About/ScrollMask/Inner/ImageLink(Clone)");
		Do("click " + Settings + "Menu/Support", "click " + Settings + "Menu/Book");
		// The order is the tile's book link, the two About elements built from the catalogue, then
		// Support and Book.
		Assert.Equal(new[] { "http://localhost/book/v1", "http://localhost/about", "http://localhost/", "http://www.airline.example/mobile-travel/airlines/contacts/global/en#international",
			"http://www.airline.example/travel/airlines/book/global/en" }, Application.OpenedUrls);
		string[] links = { "Link Book Harbour", "Link AboutSite", "Link AboutLogo", "Link ContactUs", "Link Book" };
		Assert.Equal(links, UnityEngine.Analytics.Analytics.Events.Select(e => e.name).Where(n => n.StartsWith("Link ")));
		// The same link names go to both analytics and the Facebook events, in the same order.
		Assert.Equal(links, Facebook.Unity.FB.Events.Select(e => e.Name).Where(n => n.StartsWith("Link ")));
	}

	[Fact]
	public void J12_PlayFrom2DMenu()
	{
		Returning();
		Menu2D();
		Do("click " + Tiles2D + "Tile3/TileButton", "wait 1", "click " + Tiles2D + "Tile3/Details/DetailsMask/MoreDetails/Play", "wait 1");
		// Play in portrait asks the user to rotate instead of starting.
		Assert.True(On("Canvas/RotateToStartPopup/Box"));
		Do("key Escape", "wait 1");
		Assert.False(On("Canvas/RotateToStartPopup/Box"));
		Do("click " + Tiles2D + "Tile3/TileButton", "wait 1", "click " + Tiles2D + "Tile3/Details/DetailsMask/MoreDetails/Play", "wait 1", "click " + Tiles2D + "TileBackButton", "wait 1");
		Do("key Escape", "wait 1");   // the popup up, nothing else open: it closes, no quit popup
		Assert.False(On("Canvas/RotateToStartPopup/Box") || On("Canvas/QuitPopup/Box"));
		// Rotating while the popup is up starts the player with the tile's video.
		Do("click " + Tiles2D + "Tile3/TileButton", "wait 1", "click " + Tiles2D + "Tile3/Details/DetailsMask/MoreDetails/Play", "wait 1", "orientation LandscapeLeft");
		Assert.True(Until(() => Logged("VideoPlayerSceneMananger Init")));
		Assert.Equal("v5", M.SelectedVideo.id);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);

		// With the 3D mode chosen, turning the 2D menu to landscape offers a switch to VR, and
		// turning back to portrait withdraws the offer.
		Returning(M.VRDisplayModes.Display3D);
		Menu2D();
		Do("orientation LandscapeLeft", "wait 1");
		Assert.True(On("Canvas/SwitchToVRPopup/Box"));
		Do("orientation Portrait", "wait 1");
		Assert.False(On("Canvas/SwitchToVRPopup/Box"));
		Do("orientation LandscapeLeft", "wait 1", "click Canvas/SwitchToVRPopup/Box/OK");
		Assert.True(Until(() => Logged("SceneManager3D StartScene")));
		// Accepting the switch records that the popup was shown.
		Assert.True(M.HasSwitchToVRPopupShown);
	}

	[Fact]
	public void J22_LayoutPagesFromTheCatalogue()
	{
		Returning();
		Menu2D();
		Do("click Canvas/CanvasInner/Header/SettingsButton", "click " + Settings + "Menu/About", "wait 1.5");
		Transform inner = Go(Settings + "About/ScrollMask/Inner").transform;
		// Elements are instantiated in catalogue order.
		Assert.Equal(new[] { "Text(Clone)", "TextLink(Clone)", "ImageLink(Clone)" }, Enumerable.Range(0, 3).Select(i => inner.GetChild(i).name));
		Text title = inner.GetChild(0).GetComponent<Text>(), link = inner.GetChild(1).GetComponent<Text>();
		Assert.Equal(("About", 40, FontStyle.Bold, TextAnchor.UpperCenter, Color.white), (title.text, title.fontSize, title.fontStyle, title.alignment, title.color));
		Assert.Equal(("Visit our site", 28, FontStyle.Normal, TextAnchor.UpperLeft), (link.text, link.fontSize, link.fontStyle, link.alignment));
		Assert.Equal(new Color(0.4f, 0.8f, 1f), link.color);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f), link.GetComponent<Button>().colors.pressedColor);
		// The link keeps its URL and the name it logs under.
		Assert.Equal(("http://localhost/about", "AboutSite"), (link.GetComponent<DynamicWebLink>().Link, link.GetComponent<DynamicWebLink>().LinkLog));
		// The image link's aspect ratio is 2.
		Assert.Equal(2f, inner.GetChild(2).GetComponent<AspectRatioFitter>().aspectRatio);
		Assert.NotNull(inner.GetChild(2).GetComponent<Image>().sprite);
		// stacked: each element's top margin below the one before (elements 100 high)
		Assert.Equal(new[] { -20f, -140f, -260f }, Enumerable.Range(0, 3).Select(i => ((RectTransform)inner.GetChild(i)).anchoredPosition.y));
		// Tops at -20, -140 and -260 give a 20-unit gap between 100-high elements. Inner is 380
		// high: the last bottom at 360 (260 + 100) plus 20.
		Assert.Equal(380f, ((RectTransform)inner).sizeDelta.y);
		Assert.Equal("All rights reserved.", Text(Settings + "Legal/ScrollMask/Inner/Text(Clone)"));
		// Alignment comes from each element, here UpperRight on the Legal page.
		Assert.Equal(TextAnchor.UpperRight, Go(Settings + "Legal/ScrollMask/Inner/Text(Clone)").GetComponent<Text>().alignment);
	}
}
