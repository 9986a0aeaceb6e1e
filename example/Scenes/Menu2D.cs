/*
 * Builds the flat-screen menu scene as live objects, wiring buttons, tween ends and the canvas
 * resize event to SettingsManager, SceneManager2D, TileListManager or TileManager methods by name,
 * so each name must match a method on its target. Build runs in a fixed order: camera and scene
 * transition, then the layout element prefabs into the static elements array, then the scripts,
 * canvas, tile list, settings panel and popups. Page, Scroll, Inner and Layout cooperate through
 * child names: Page builds each page's ScrollMask/Inner, Inner finds it again by those names, and
 * Layout fills it from elements. Top and Stretch set the anchors the rest relies on.
 */
using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// The flat-screen menu: "Scripts" (SceneManager2D, SettingsManager, TileListManager), the
/// "Canvas" with the sliding CanvasInner (header, tile list, settings panel and its pages), the
/// popups, and the prefabs of the tile and the layout elements.
/// </summary>
public static class Menu2DScene
{
	/// <summary>
	/// Filled by Elements on each Build and read by Layout, so it holds the element prefabs of the
	/// latest built scene; a Layout call before the first Elements call finds it null.
	/// </summary>
	static GameObject[] elements;

	public static void Build()
	{
		GameObject camera2D = B.Go("Camera2D");
		camera2D.tag = "MainCamera";
		camera2D.AddComponent<Camera>();
		Rig.Cameras(camera2D);
		B.SceneTransitionObject();
		// Must come before every Layout call below, since Layout reads the six prefabs from this
		// array by index.
		elements = Elements(B.Prefabs());

		GameObject scripts = B.Go("Scripts");
		SceneManager2D scene = scripts.AddComponent<SceneManager2D>();
		SettingsManager settings = scripts.AddComponent<SettingsManager>();
		TileListManager list = scripts.AddComponent<TileListManager>();

		// The header below takes the same 720 width and the top 120 of this 720 by 1280 canvas.
		GameObject canvas = B.Ui("Canvas", null, true, 720, 1280);
		canvas.AddComponent<CustomInvoker>().OnCustomResize.AddPersistentListener(settings, "OnCustomResize");

		// CanvasInner slides right by the canvas width to show the settings panel on its left.
		GameObject inner = Stretch(B.Ui("CanvasInner", canvas.transform));
		B.Tween(inner, settings, "OnMenuOpenFinish", "OnMenuCloseFinish");
		settings.CanvasInner = inner;

		GameObject header = B.Ui("Header", inner.transform, true, 720, 120);
		B.Button("Logo", header.transform, scene, "LogoButtonPress");
		B.Button("SettingsButton", header.transform, settings, "ToggleSettingsMenu");

		// Stretched, then its top edge pulled 120 down so the scroll area starts under the
		// 120-high header: 1280 − 120 = 1160 high on this canvas.
		GameObject mask = Stretch(B.Ui("ScrollMask", inner.transform));
		((RectTransform)mask.transform).offsetMax = new Vector2(0, -120);
		mask.AddComponent<ScrollRect>();
		// Tiles starts 0 high, pinned to the mask's top edge.
		GameObject tiles = Top(B.Ui("Tiles", mask.transform), 0);
		// The back button covers the whole Tiles area, starts hidden with a tween of its own and
		// calls CloseCurrentTile.
		GameObject back = Stretch(B.Button("TileBackButton", tiles.transform, list, "CloseCurrentTile", false).gameObject);
		B.Tween(back);
		list.Tile = Tile(B.Prefabs());
		list.TileBackButton = back;
		list.ScrollRect = (RectTransform)tiles.transform;
		list.ScrollMask = (RectTransform)mask.transform;
		list.BaseCanvas = (RectTransform)canvas.transform;

		// ExtrasMenu receives the Menu and every detail page as children, each stretched over the
		// same area.
		Settings(settings, scene, Stretch(B.Ui("ExtrasMenu", inner.transform)).transform);

		scene.Disclaimer = Popup(canvas, "Disclaimer", scene, "OK", "DisclaimerOK");
		// FindChild reaches the Box that B.Popup makes under the returned popup root; Scroll
		// builds ScrollMask/Inner inside it and the disclaimer's layout goes into that Inner.
		scene.DisclaimerDLE = Layout(Scroll(scene.Disclaimer.transform.FindChild("Box")));
		scene.CardboardPopup = Popup(canvas, "CardboardPopup", scene, "Yes", "CardboardYes", "No", "CardboardNo");
		scene.RemovePopup = Popup(canvas, "RemovePopup", scene, "Remove", "RemoveFileConfirm", "Cancel", "RemoveFileCancel");
		scene.WifiPopup = Popup(canvas, "WifiPopup", scene, "Download", "DownloadWifiConfirm", "Cancel", "DownloadWifiCancel");
		scene.StoragePopup = Popup(canvas, "StoragePopup", scene, "Download", "DownloadStorageConfirm", "Cancel", "DownloadStorageCancel");
		scene.CancelPopup = Popup(canvas, "CancelPopup", scene, "Yes", "CancelDownloadConfirm", "No", "CancelDownloadCancel");
		scene.ConnectionPopup = Popup(canvas, "ConnectionPopup", scene, "OK", "HideConnectionPopup");
		scene.SwitchToVRPopup = Popup(canvas, "SwitchToVRPopup", scene, "OK", "SwitchToVROK", "Cancel", "HideSwitchToVR");
		// No name/method pair is passed, so its Box gets no buttons; HideButton is added hidden to
		// the popup root itself, not to the Box.
		scene.RotateToStartPopup = Popup(canvas, "RotateToStartPopup", scene);
		B.Button("HideButton", scene.RotateToStartPopup.transform, scene, "HideRotatePopUp", false);
		scene.QuitPopup = Popup(canvas, "QuitPopup", scene, "Quit", "QuitPopupConfirm", "Cancel", "QuitPopupToggle");
	}

	// The settings panel: the menu with its links and VR switch, and the detail pages beside it
	static void Settings(SettingsManager settings, SceneManager2D scene, Transform extras)
	{
		settings.ExtrasMenu = extras.gameObject;
		GameObject menu = Stretch(B.Ui("Menu", extras));
		B.Tween(menu, settings, "OnMenuDetailOpenFinish", "OnMenuDetailCloseFinish");
		settings.Menu = menu;
		// Each link calls a SettingsManager method named from it, e.g. About wires GotoAboutLink,
		// so adding a name here needs a matching method.
		foreach(string link in new[] { "Home", "About", "Credits", "Legal", "Partners", "Feedback", "Support", "Book" })
		{
			B.Button(link, menu.transform, settings, "Goto" + link + "Link");
		}

		// The switch: a knob track wider than its mask, moved by its offsets.
		GameObject toggle = B.Button("VRToggleButton", menu.transform, settings, "ToggleVRDisplay").gameObject;
		B.Text("Status", toggle.transform);
		// ButtonScroll is 120 by 60 inside Button, which keeps Ui's default 100 by 100.
		GameObject scroll = B.Ui("ButtonScroll", B.Ui("Button", toggle.transform).transform, true, 120, 60);
		ButtonKnobMananger knob = scroll.AddComponent<ButtonKnobMananger>();
		knob.SettingsManager = settings;
		knob.ButtonKnob = (RectTransform)Stretch(B.Image("Knob", scroll.transform).gameObject).transform;
		// With offsetMin.x at −80 and offsetMax zero, the stretched knob reaches 80 past
		// ButtonScroll's left edge: 120 + 80 = 200 wide.
		knob.ButtonKnob.offsetMin = new Vector2(-80, 0);
		knob.ButtonKnobDot = (RectTransform)B.Ui("Dot", knob.ButtonKnob, true, 40, 60).transform;
		settings.VRToggleButton = toggle;

		settings.About = Page(extras, "About", settings);
		B.Button("CardboardLink", settings.About.transform, settings, "AboutLinkGoogleCardboard");
		B.Button("VRLink", settings.About.transform, settings, "AboutLinkDravovexVR");
		// Inner finds the ScrollMask/Inner that Page built; the link buttons above sit on the
		// page, outside the scrolled content.
		scene.AboutDLE = Layout(Inner(settings.About));
		settings.Credits = Page(extras, "Credits", settings);
		scene.CreditsDLE = Layout(Inner(settings.Credits));
		settings.Legal = Page(extras, "Legal", settings);
		scene.LegalsDLE = Layout(Inner(settings.Legal));
		settings.Partners = Page(extras, "Partners", settings);
		// Each partner wires PartnerLink plus its name, e.g. PartnerLinkSamsung.
		foreach(string partner in new[] { "FenviMex", "Hamilton", "TourNT", "DestinNSW", "Samsung" })
		{
			B.Button(partner, settings.Partners.transform, settings, "PartnerLink" + partner);
		}
		// Partners and Feedback get Page's scroll area too, but no layout is built into it.
		settings.Feedback = Page(extras, "Feedback", settings);
		Transform form = settings.Feedback.transform;
		settings.FeedbackEmail = B.Ui("Email", form);
		settings.FeedbackEmail.AddComponent<InputField>();
		settings.FeedbackMessage = B.Ui("Message", form);
		settings.FeedbackMessage.AddComponent<InputField>();
		settings.FeedbackBug = B.Ui("Bug", form);
		settings.FeedbackBug.AddComponent<Toggle>();
		B.Button("Submit", form, settings, "FeedbackSubmit");
		B.Button("Cancel", form, settings, "FeedbackCancel");
	}

	// A hidden detail page with its tween, a Back button and the scroll area
	static GameObject Page(Transform extras, string name, SettingsManager settings)
	{
		GameObject page = Stretch(B.Ui(name, extras, false));
		B.Tween(page);
		B.Button("Back", page.transform, settings, "BackToMenu");
		// The Inner it returns is dropped here; Inner looks it up again by name.
		Scroll(page.transform);
		return page;
	}

	// The scroll area ScrollMask/Inner; returns Inner
	static GameObject Scroll(Transform parent)
	{
		// ScrollMask fills the parent; Inner sits at its top edge, 0 high.
		return Top(B.Ui("Inner", Stretch(B.Ui("ScrollMask", parent)).transform), 0);
	}

	static GameObject Inner(GameObject page)
	{
		// Throws NullReferenceException when ScrollMask or Inner is missing, so it needs a page
		// Page has built.
		return page.transform.FindChild("ScrollMask").FindChild("Inner").gameObject;
	}

	// The layout built into a scroll area's Inner from the element prefabs
	static DynamicLayoutManager Layout(GameObject inner)
	{
		DynamicLayoutManager dle = inner.AddComponent<DynamicLayoutManager>();
		dle.TargetGO = new[] { inner };
		// The index is the font id: element 0 regular, 1 bold; the link texts follow the same
		// order.
		dle.Text = new[] { elements[0], elements[1] };
		dle.TextLink = new[] { elements[2], elements[3] };
		dle.Image = elements[4];
		dle.ImageLink = elements[5];
		return dle;
	}

	// The layout element prefabs: text and link text by font id (regular, bold), image, image link
	static GameObject[] Elements(Transform prefabs)
	{
		Text bold = B.Text("TextBold", prefabs);
		bold.fontStyle = FontStyle.Bold;
		Text boldLink = B.Text("TextBoldLink", prefabs);
		boldLink.fontStyle = FontStyle.Bold;
		GameObject image = B.Image("Image", prefabs).gameObject;
		image.AddComponent<AspectRatioFitter>();
		GameObject imageLink = Link(B.Image("ImageLink", prefabs).gameObject);
		imageLink.AddComponent<AspectRatioFitter>();
		// Layout relies on this array's order, not the order the objects are created under
		// prefabs: Text and TextLink are created last but sit at 0 and 2.
		return new[] { B.Text("Text", prefabs).gameObject, bold.gameObject, Link(B.Text("TextLink", prefabs).gameObject),
			Link(boldLink.gameObject), image, imageLink };
	}

	static GameObject Link(GameObject go)
	{
		// Text and image links alike get a Button and a DynamicWebLink here.
		go.AddComponent<Button>();
		go.AddComponent<DynamicWebLink>();
		return go;
	}

	// A popup with a button in its Box for each (name, SceneManager2D method) pair
	static GameObject Popup(GameObject canvas, string name, SceneManager2D scene, params string[] buttons)
	{
		Transform box = B.Popup(name, canvas.transform);
		// Steps by two over name/method pairs; an odd count makes buttons[i + 1] throw
		// IndexOutOfRangeException.
		for(int i = 0; i < buttons.Length; i += 2)
		{
			B.Button(buttons[i], box, scene, buttons[i + 1]);
		}
		// SceneManager2D keeps the popup root, the Box's parent, not the Box.
		return box.parent.gameObject;
	}

	/// <summary>
	/// The tile prefab: image on top, the details (closed 120 high, opened 400) and status under
	/// it, the footer last; TileManager lays them out from these sizes.
	/// </summary>
	static GameObject Tile(Transform prefabs)
	{
		// 600 high: TileButton covers the top 480 and the footer the last 80, from 520 down.
		GameObject tile = Top(B.Ui("Tile", prefabs), 600);
		TileManager tm = tile.AddComponent<TileManager>();

		tm.Image = Stretch(B.Button("ImageMask", tile.transform, tm, "CloseDetails").gameObject);
		// CloseDetails is wired, but the button starts not interactable, so clicks on it are
		// ignored.
		tm.Image.GetComponent<Button>().interactable = false;
		B.Image("Image", tm.Image.transform);

		tm.Title = B.Ui("Title", tile.transform);
		B.Tween(tm.Title);
		tm.DetailsTitle = B.Text("DetailsTitle", tm.Title.transform).gameObject;

		tm.Details = Top(B.Ui("Details", tile.transform), 120);
		SizeTween(B.Tween(tm.Details, tm, "OnOpenComplete", "OnCloseComplete"));
		tm.MoreDetails = B.Ui("MoreDetails", B.Ui("DetailsMask", tm.Details.transform).transform, false);
		B.Tween(tm.MoreDetails);
		Transform more = tm.MoreDetails.transform;
		tm.MoreDetailsTitle = B.Text("Title", more).gameObject;
		tm.MoreDetailsDescription = B.Text("Description", more).gameObject;
		tm.MoreDetailsSize = B.Text("Size", more).gameObject;
		tm.MoreDetailsDuration = B.Text("Duration", more).gameObject;
		// Saved showing Play (what a baked file, which no download status covers, keeps).
		tm.MoreDetailsDownloading = B.Ui("Downloading", more, false);
		tm.MoreDetailsDownloadingProgress = B.Image("Progress", tm.MoreDetailsDownloading.transform);
		tm.MoreDetailsComing = B.Ui("Coming", more, false);
		B.Text("Text", tm.MoreDetailsComing.transform);
		tm.MoreDetailsQueued = B.Text("Queued", more, "Queued").gameObject;
		tm.MoreDetailsQueued.SetActive(false);
		tm.MoreDetailsDownload = B.Button("Download", more, tm, "StartDownload", false).gameObject;
		tm.MoreDetailsCancel = B.Button("Cancel", more, tm, "CancelDownload", false).gameObject;
		tm.MoreDetailsRemove = B.Button("Remove", more, tm, "RemoveFile", false).gameObject;
		tm.MoreDetailsPlay = B.Button("Play", more, tm, "PlayFile").gameObject;
		// Both BookNow buttons call BookNow; the shown one pairs with Play shown and Download
		// hidden.
		tm.BookNowPlay = B.Button("BookNowPlay", more, tm, "BookNow").gameObject;
		tm.BookNowDownload = B.Button("BookNowDownload", more, tm, "BookNow", false).gameObject;
		tm.MoreDetailsShare = B.Button("Share", more, tm, "ShareFile").gameObject;

		tm.StatusHolder = Top(B.Ui("StatusHolder", tile.transform), 120);
		SizeTween(B.Tween(tm.StatusHolder));
		tm.Status = B.Ui("Status", tm.StatusHolder.transform);
		B.Tween(tm.Status);
		// New, Ready and Coming all start active.
		tm.StatusNew = B.Text("New", tm.Status.transform, "New").gameObject;
		tm.StatusReady = B.Text("Ready", tm.Status.transform, "Ready").gameObject;
		tm.StatusComing = B.Text("Coming", tm.Status.transform, "Coming").gameObject;

		// 480 high from the tile's top, the click target for OpenDetails.
		tm.TileButton = Top(B.Button("TileButton", tile.transform, tm, "OpenDetails").gameObject, 480);

		// The footer stretches over the tile; its background is 80 high from its top.
		tm.Footer = Stretch(B.Ui("Footer", tile.transform));
		((RectTransform)tm.Footer.transform).offsetMax = new Vector2(0, -520);
		// Stretched over the footer with its pivot on the top edge, so size changes keep that edge
		// in place; the footer spans 600 − 520 = 80.
		RectTransform bg = (RectTransform)Stretch(B.Image("FooterBG", tm.Footer.transform).gameObject).transform;
		bg.pivot = new Vector2(0.5f, 1f);
		B.Tween(bg.gameObject);
		return tile;
	}

	// Closed 120 high, opened 400 high, growing downwards; TileManager recomputes the values
	static void SizeTween(EasyTween tween)
	{
		EasyTween.SizeAnim s = tween.animationParts.SizePropetiesAnim;
		// Enables the size animation with an explicit start size, from closed to opened: 400 − 120
		// = 280 of growth.
		s.IsSizeEnabled = s.HasStart = true;
		s.StartSizeMin = new Vector3(0, -120);
		s.EndSizeMin = new Vector3(0, -400);
	}

	// Anchored to the top edge of the parent, full width, `height` high, growing downwards
	static GameObject Top(GameObject go, float height)
	{
		RectTransform r = (RectTransform)go.transform;
		// x anchors 0 and 1 stretch it across, both y anchors at 1 pin it to the top, and
		// sizeDelta.x 0 makes its width exactly the parent's.
		r.anchorMin = new Vector2(0, 1);
		r.anchorMax = Vector2.one;
		// Pivot on the top edge with anchoredPosition zero puts its top on the parent's top, so a
		// height of 600 spans 600 down from there.
		r.pivot = new Vector2(0.5f, 1);
		r.sizeDelta = new Vector2(0, height);
		r.anchoredPosition = Vector2.zero;
		return go;
	}

	// Stretched over the whole parent
	static GameObject Stretch(GameObject go)
	{
		RectTransform r = (RectTransform)go.transform;
		// The pivot is left as it was, which lets a caller such as the footer background set its
		// own.
		r.anchorMin = Vector2.zero;
		r.anchorMax = Vector2.one;
		r.sizeDelta = Vector2.zero;
		r.anchoredPosition = Vector2.zero;
		return go;
	}
}
