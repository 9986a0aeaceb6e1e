/*
 * Checks small UI components one at a time, by calling their pointer handlers directly or by
 * sending the app commands, and then reads colours, positions, active flags, prefs and analytics.
 * J26 first works in the example's own 3D and 2D menus. It then builds a scene in code for the
 * components that no example scene holds, and steps each of them in turn. J27 builds a category
 * from an XML row and two category tiles, 2D and 3D, that share it, and follows their status as
 * the files' flags change and focus returns. The two static helpers supply a pointer event and
 * blank art.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using B = Build;
using M = MainController;

// The small UI behaviours, and the category tiles.
public class UiJobs : Jobs
{
	/// <summary>
	/// A pointer event on the current EventSystem with only a horizontal delta; the drag test
	/// passes 100, which turns the sphere 10 degrees.
	/// </summary>
	static PointerEventData Pointer(float dx = 0) => new PointerEventData(EventSystem.current) { delta = new Vector2(dx, 0) };

	// Blank art: a sprite over a 1x1 texture
	static Sprite Blank() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

	[Fact]
	public void J26_UIBehaviours()
	{
		// in the 3D menu: a tile's press sound, a button's click sound, a button deaf to the gaze until it is left
		Menu3D();
		// One AudioSource plays both the tile's press sound and the button's click sound.
		AudioSource sounds = Go("Sounds").GetComponent<AudioSource>();
		Do("click " + Pages + "p0/T0");
		Assert.True(sounds.isPlaying);
		// After 1.5 s the press sound is over, so the next isPlaying shows the tap's own click.
		Do("wait 1.5", "gaze Menu/Main/Details/Next");
		Assert.False(sounds.isPlaying);
		Do("tap");
		Assert.True(sounds.isPlaying);
		// Right after the tap, both the button and its icon stop taking raycasts, so a gaze that
		// stays on them cannot press them again.
		Assert.False(Go("Menu/Main/Details/Next").GetComponent<Image>().raycastTarget || Go("Menu/Main/Details/Next/Icon").GetComponent<Image>().raycastTarget);
		Frames();   // the gaze no longer finds it: left
		Assert.True(Go("Menu/Main/Details/Next").GetComponent<Image>().raycastTarget && Go("Menu/Main/Details/Next/Icon").GetComponent<Image>().raycastTarget);

		// in the 2D menu: the canvas resized lays the settings out again; the VR switch dragged and let go
		Menu2D();
		// The extras menu sits one canvas width to the left: -720 at the starting width, and -800
		// once the canvas is made 800 wide.
		Assert.Equal(-720f, ((RectTransform)Go("Canvas/CanvasInner/ExtrasMenu").transform).offsetMin.x);
		((RectTransform)Go("Canvas").transform).sizeDelta = new Vector2(800, 1280);
		Assert.Equal(-800f, ((RectTransform)Go("Canvas/CanvasInner/ExtrasMenu").transform).offsetMin.x);
		ButtonKnobMananger knob = Object.FindObjectOfType<ButtonKnobMananger>();
		// The knob is 80 wide. Let go with offsetMin.x above -40, it snaps to 0 and chooses 3D;
		// below -40, it snaps to -80 and chooses 2D. The wait gives the snap its second.
		foreach((float x, float end, M.VRDisplayModes mode) in new[] { (-30f, 0f, M.VRDisplayModes.Display3D), (-70f, -80f, M.VRDisplayModes.Display2D) })
		{
			// The drag starts and ends with no delta, and the position is set by hand between the
			// two calls.
			knob.OnBeginDrag(Pointer());
			(knob.ButtonKnob.offsetMin, knob.ButtonKnob.offsetMax) = (new Vector2(x, 0), new Vector2(x + 80, 0));   // let go on one side of the middle, -40
			knob.OnEndDrag(Pointer());
			Do("wait 1");
			Assert.Equal((end, mode), (knob.ButtonKnob.offsetMin.x, M.VRDisplayMode));
		}

		// the rest, which no scene of the example holds
		GameObject root = null, text = null, model = null, anchor = null, head = null, sphere = null;
		Text prompt = null;
		ButtonPressAnim press = null; ButtonManager down = null; CascadeChildren cascade = null; VRToggleManager toggle = null;
		VRToggleButtonManager vrButton = null; ToggleOnLook look = null; Button3DEffectManager effect = null; SceneDragManager drag = null;
		// PreloadCB is registered to hold only a Loaded object, so finding that object shows that
		// the OBB check has moved on.
		EngineHost.RegisterScene("PreloadCB", () => B.Go("Loaded"));
		Scene("Bits", () =>
		{
			root = B.Ui("Root");
			text = B.Text("Text", root.transform).gameObject;
			press = root.AddComponent<ButtonPressAnim>();
			press.Text = text;
			press.PressedTextColor = Color.gray;
			press.OrigTextColor = Color.white;
			prompt = B.Text("Prompt", null);
			ButtonLookAnim promptLook = prompt.gameObject.AddComponent<ButtonLookAnim>();
			(promptLook.Text, promptLook.OrigTextColor) = (new[] { prompt.gameObject }, Color.green);
			down = root.AddComponent<ButtonManager>();
			down.OnPointerDownEvent = new ButtonManagerEvent();
			// A persistent listener hides the root on pointer down.
			down.OnPointerDownEvent.AddPersistentListener(down.gameObject, "SetActive", false);
			cascade = B.Ui("List").AddComponent<CascadeChildren>();
			// Two children 100 by 50 for the cascade to stack.
			B.Ui("A", cascade.transform, true, 100, 50);
			B.Ui("B", cascade.transform, true, 100, 50);
			toggle = B.Go("Toggle").AddComponent<VRToggleManager>();
			toggle.OnState = B.Go("On");
			toggle.OffState = B.Go("Off");
			vrButton = B.Go("VRButton").AddComponent<VRToggleButtonManager>();
			(vrButton.TextOn, vrButton.TextOff, vrButton.Bar) = (B.Text("On", root.transform), B.Text("Off", root.transform), (RectTransform)B.Ui("Bar").transform);
			(vrButton.Bar2DPos, vrButton.Bar3DPos, vrButton.TextActiveColor, vrButton.TextInactiveColor) = (50, -50, Color.white, Color.gray);
			look = B.Go("Look").AddComponent<ToggleOnLook>();
			// The look target's collider starts off, to be switched on by the gaze.
			look.gameObject.AddComponent<Collider>().enabled = false;
			effect = B.Image("Arrow", null).gameObject.AddComponent<Button3DEffectManager>();
			model = B.Go("Model");
			model.AddComponent<MeshRenderer>();
			model.AddComponent<MaterialManager>().Color = Color.white;
			(effect.Model, effect.Icon, effect.OnLookColor, effect.OnLookIcon) = (model, effect.GetComponent<Image>(), Color.gray, Blank());
			head = B.Go("Head");
			anchor = B.Go("Anchor");
			// The anchor is set to follow the head.
			anchor.AddComponent<SteamVRRiftFix>().Inherit = head;
			sphere = B.Go("Sphere");
			drag = B.Go("Drag").AddComponent<SceneDragManager>();
			drag.Sphere = sphere;
			drag.OnClick = new SceneDragManagerEvent();
			// A click hides the sphere, so its active flag tells a click from a drag.
			drag.OnClick.AddPersistentListener(sphere, "SetActive", false);
			B.Go("Landscape").AddComponent<TransitionToCB>();
			B.Go("OBB").AddComponent<PreloadOBBCheck>();
		});
		// a prompt and a button hidden before their Start: their colours put back, nothing thrown
		int exceptions = Count("Exception");
		// The prompt is hidden before its Start has run, and the arrow is hidden and shown again.
		prompt.gameObject.SetActive(false);
		effect.gameObject.SetActive(false);
		effect.gameObject.SetActive(true);
		Assert.Equal((Color.green, exceptions), (prompt.color, Count("Exception")));
		// Turned to portrait by hand; within six frames it is back to landscape, the orientation
		// TransitionToCB sets.
		Screen.orientation = ScreenOrientation.Portrait;
		Frames(6);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		// The cascade puts the two 50-high children at -100 and -250, 150 apart, and sizes the
		// list to 100 by 400.
		Assert.Equal((-100f, -250f, new Vector2(100, 400)), (((RectTransform)cascade.transform.GetChild(0)).anchoredPosition.y, ((RectTransform)cascade.transform.GetChild(1)).anchoredPosition.y, ((RectTransform)cascade.transform).sizeDelta));

		// The pressed colour holds only while the pointer is down and inside: leaving restores it,
		// coming back while still down presses again, and letting go restores it.
		press.OnPointerDown(Pointer());
		Assert.Equal(Color.gray, text.GetComponent<Text>().color);
		press.OnPointerExit(Pointer());
		Assert.Equal(Color.white, text.GetComponent<Text>().color);
		press.OnPointerEnter(Pointer());
		Assert.Equal(Color.gray, text.GetComponent<Text>().color);
		press.OnPointerUp(Pointer());
		Assert.Equal(Color.white, text.GetComponent<Text>().color);
		down.OnPointerDown(Pointer());
		Assert.False(root.activeSelf);

		// SetOff shows the Off object and hides the On one.
		toggle.SetOff();
		Assert.Equal((false, true), (toggle.OnState.activeSelf, toggle.OffState.activeSelf));
		// SetButton2D(true) puts the bar at Bar2DPos, 50, within a frame, greys TextOn and whitens
		// TextOff.
		vrButton.SetButton2D(true);
		Frames();
		Assert.Equal((50f, Color.gray, Color.white), (vrButton.Bar.anchoredPosition.x, vrButton.TextOn.color, vrButton.TextOff.color));
		// The move to Bar3DPos, -50, is gradual, so the bar is read after a wait.
		vrButton.SetButton3D();
		Do("wait 2");
		Assert.Equal(0f, vrButton.Bar.anchoredPosition.x, 1);   // half way over 4 s
		// Gazing on enables the collider, and gazing off disables it.
		look.OnPointerEnter(Pointer());
		Assert.True(look.GetComponent<Collider>().enabled);
		look.OnPointerExit(Pointer());
		Assert.False(look.GetComponent<Collider>().enabled);

		// The gaze turns the model grey through MaterialManager, which reaches the mesh material a
		// frame later, and swaps in the look icon. Leaving puts back white and leaves the icon
		// with no sprite.
		effect.OnPointerEnter(Pointer());
		Frames();
		Assert.Equal((Color.gray, effect.OnLookIcon, Color.gray), (model.GetComponent<MaterialManager>().Color, effect.Icon.sprite, model.GetComponent<MeshRenderer>().materials[0].color));
		effect.OnPointerExit(Pointer());
		Assert.Equal((Color.white, (Sprite)null), (model.GetComponent<MaterialManager>().Color, effect.Icon.sprite));
		// The alpha reaches the mesh material on the next frame.
		FadeInOutElements.SetAlphaValue(model.transform, 0.25f);
		Frames();
		Assert.Equal(0.25f, model.GetComponent<MeshRenderer>().materials[0].color.a);

		// A frame later the anchor stands where the head was moved.
		head.transform.position = new Vector3(1, 2, 3);
		Frames();
		Assert.Equal(head.transform.position, anchor.transform.position);
		drag.OnPointerDown(Pointer());
		// A 100 delta turns the sphere 10 degrees about y, checked to three places.
		drag.OnDrag(Pointer(100));
		drag.OnPointerUp(Pointer());
		Assert.Equal(10f, sphere.transform.eulerAngles.y, 3);
		Assert.True(sphere.activeSelf);   // a drag is no click
		// A down and an up with no drag between them counts as a click and fires the listener.
		drag.OnPointerDown(Pointer());
		drag.OnPointerUp(Pointer());
		Assert.False(sphere.activeSelf);

		System.Globalization.CultureInfo.CurrentCulture = CommaCulture();   // the record's dot decimals on a comma device
		// Fields split by pipes: title, clip, a volume of 0.5 read as a half despite the comma
		// culture, a field not checked here, a position of 1, 2, 3, a key frame time of 40, and
		// mute.
		SoundElementData sound = new SoundElementData("Gull|gull.wav|0.5|1|1|2|3|40|1");
		Assert.Equal(("Gull", "gull.wav", 0.5f, new Vector3(1, 2, 3), 40, true), (sound.Title, sound.AudioClip, sound.Volume, sound.Position, sound.KeyFrameTime, sound.Mute));
		// CheckOBB moves on to PreloadCB, registered above to hold the Loaded object.
		Object.FindObjectOfType<PreloadOBBCheck>().CheckOBB();
		Frames();
		Assert.NotNull(ExampleApp.Find("Loaded"));
	}

	[Fact]
	public void J27_CategoryTiles()
	{
		Start();
		Assert.True(Until(() => Logged("LoadContent ready")));
		XmlDocument doc = new XmlDocument();
		// A row for a category that is coming, deleted and on every platform. Its tags become a
		// map from name to text below; ToDictionary would throw on a repeated tag.
		doc.LoadXml("<category><id>coast</id><title>Coast</title><logID>Coast</logID><coming/><thumb>thumb.png</thumb><thumb-large>thumb-large.png</thumb-large>"
			+ "<thumb-large-active>thumb-large.png</thumb-large-active><deleted/><platform-vive/><platform-rift/><platform-gearvr/><platform-cardboard-android/><platform-cardboard-ios/></category>");
		// Index 0, with the content URL and the data and cache folders, holding two of the loaded
		// files.
		ManagedFileCategory category = new ManagedFileCategory(0, doc.DocumentElement.ChildNodes.Cast<XmlNode>().ToDictionary(n => n.Name, n => n.InnerText),
			MainConfig.ContentUrl, Data + "/", "", Data + "/cache/") { Files = new[] { M.Files[0], M.Files[3] } };   // Harbour, Welcome (baked)

		TileCategoryManager tile = null;
		Tile3DCategoryManager tile3D = null;
		Scene("Categories", () =>
		{
			tile = B.Ui("Category").AddComponent<TileCategoryManager>();
			Transform t = tile.transform;
			// The image mask's button calls CloseDetails on the tile, and the tile button calls
			// OpenDetails.
			tile.Image = B.Button("ImageMask", t, tile, "CloseDetails").gameObject;
			B.Image("Image", tile.Image.transform).sprite = Blank();
			(tile.Details, tile.Title, tile.StatusHolder, tile.Footer) = (B.Ui("Details", t), B.Ui("Title", t), B.Ui("StatusHolder", t), B.Ui("Footer", t));
			tile.Status = B.Ui("Status", tile.StatusHolder.transform);
			(tile.StatusNew, tile.StatusReady) = (B.Ui("New", tile.Status.transform), B.Ui("Ready", tile.Status.transform));
			tile.TileButton = B.Button("TileButton", t, tile, "OpenDetails").gameObject;
			tile.CategoryButton = tile.TileButton.AddComponent<CategoryButtonManager>();
			(tile.CategoryButton.TileCategoryManager, tile.CategoryButton.DefaultImage, tile.CategoryButton.PressedImage) = (tile, B.Ui("Default", t), B.Ui("Pressed", t, false));
			tile3D = B.Ui("Category3D").AddComponent<Tile3DCategoryManager>();
			(tile3D.StatusNew, tile3D.StatusReady, tile3D.Cover) = (B.Ui("New", tile3D.transform), B.Ui("Ready", tile3D.transform), B.Ui("Cover", tile3D.transform));
		});
		// Both tiles share one category object, so a change to coming below reaches both.
		tile.Category = tile3D.Category = category;
		RectTransform button = (RectTransform)tile.TileButton.transform;
		// Saved so the check after Init can show that the button's left edge stays where it was.
		float left = button.offsetMin.x;
		tile.Init();
		Assert.Equal((left, ((RectTransform)tile.Details.transform).offsetMax), (button.offsetMin.x, button.offsetMax));   // the button's top at the details' top
		tile3D.Init();
		// Straight after Init the category is New and clickable, and the 3D cover is hidden.
		Assert.Equal((true, false, true), (tile.StatusNew.activeSelf, tile.StatusReady.activeSelf, tile.TileButton.GetComponent<Button>().interactable));
		Assert.Equal((true, false, false), (tile3D.StatusNew.activeSelf, tile3D.StatusReady.activeSelf, tile3D.Cover.activeSelf));

		// Opening the details hides the tile button, shows the pressed image and saves a pref
		// under the category's id.
		Do("click Category/TileButton");
		Assert.Equal((false, true, false), (tile.TileButton.activeSelf, tile.CategoryButton.PressedImage.activeSelf, tile.CategoryButton.DefaultImage.activeSelf));
		Assert.Equal(1, PlayerPrefs.GetInt("File-coast-Details"));
		// Closing them brings the button back and sends a View Category event with the id.
		Do("click Category/ImageMask");
		Assert.Equal((true, false, true), (tile.TileButton.activeSelf, tile.CategoryButton.PressedImage.activeSelf, tile.CategoryButton.DefaultImage.activeSelf));
		Assert.True(Event("View Category coast"));

		// Once both files' details are seen and Harbour's file exists, the next focus shows Ready.
		// Once it is also watched, neither status shows and the 3D cover returns.
		M.Files[0].HasViewedDetails = M.Files[3].HasViewedDetails = true;
		System.IO.File.WriteAllText(M.Files[0].path, "video");   // Harbour downloaded, not watched: Ready
		Do("focus true");
		Assert.Equal((false, true), (tile.StatusNew.activeSelf, tile.StatusReady.activeSelf));
		Assert.Equal((false, true, false), (tile3D.StatusNew.activeSelf, tile3D.StatusReady.activeSelf, tile3D.Cover.activeSelf));
		M.Files[0].HasWatchedVideo = true;
		Do("focus true");
		Assert.Equal((false, false), (tile.StatusNew.activeSelf, tile.StatusReady.activeSelf));
		Assert.Equal((false, false, true), (tile3D.StatusNew.activeSelf, tile3D.StatusReady.activeSelf, tile3D.Cover.activeSelf));

		// With coming set to true, the next focus disables the button, and a press does not show
		// the pressed image.
		category.coming = "true";
		Do("focus true");
		Assert.False(tile.TileButton.GetComponent<Button>().interactable);
		tile.CategoryButton.OnPointerDown(Pointer());
		Assert.False(tile.CategoryButton.PressedImage.activeSelf);   // a category to come is never pressed
	}
}
