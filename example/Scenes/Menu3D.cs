using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// The Menu3D scene: SceneManager3D with the paged tiles, the details panel, the popups, the
/// disclaimer, the loading intro, the panorama spheres, the menu music and the platform's cameras.
/// </summary>
public static class Menu3DScene
{
	public static void Build()
	{
		Transform prefabs = B.Prefabs();
		GameObject scripts = B.Go("Scripts");
		SceneManager3D sm = scripts.AddComponent<SceneManager3D>();
		TileListManager3D tiles = scripts.AddComponent<TileListManager3D>();
		scripts.AddComponent<SphereTransition>();
		Rig.Cameras();
		AudioSource sounds = B.Go("Sounds").AddComponent<AudioSource>();

		GameObject music = B.Go("MenuMusic");
		sm.MenuMusic = music.AddComponent<AudioSource>();
		sm.MenuMusic.clip = AudioClip.Create("MenuMusic", 120f);
		sm.MenuMusic.loop = true;

		sm.BackgroundTexture = Texture("Background");
		sm.DefaultDetailTexture = Texture("DefaultDetail");
		sm.SphereMono = Sphere("SphereMono", sm.BackgroundTexture);
		sm.SphereMonoIn = Sphere("SphereMonoIn", null);
		sm.SphereMonoOut = Sphere("SphereMonoOut", null);

		Transform ui = B.Ui("Menu").transform;
		sm.Main = B.Ui("Main", ui, false);
		B.Tween(sm.Main).animationParts.IsFadeEnabled = true;   // StartScene makes Main transparent; its tween fades it in
		sm.Tiles = B.Ui("Tiles", sm.Main.transform);
		tiles.BaseCanvas = B.Ui("Pages", sm.Tiles.transform);
		tiles.Tile = Tile(prefabs, sounds);

		sm.Paging = B.Ui("Paging", sm.Main.transform);
		B.Button("Prev", sm.Paging.transform, sm, "PrevPage");
		B.Button("Next", sm.Paging.transform, sm, "NextPage");

		sm.Details = Details(sm.Main.transform, sm, sounds);

		// The disclaimer: its layout is built into Box/Content; closing hides it.
		Transform box = B.Popup("Disclaimer", ui);
		sm.Disclaimer = box.parent.gameObject;
		sm.Disclaimer.GetComponent<EasyTween>().CloseEnd.AddPersistentListener(sm.Disclaimer, "SetActive", false);
		GameObject content = B.Ui("Content", box);
		sm.DisclaimerDLE = content.AddComponent<DynamicLayoutManager>();
		sm.DisclaimerDLE.TargetGO = new[] { content };
		sm.DisclaimerDLE.DisableLinks = true;
		sm.DisclaimerDLE.Text = new[] { B.Text("Text", prefabs).gameObject };
		sm.DisclaimerDLE.Image = B.Image("Image", prefabs).gameObject;
		sm.DisclaimerDLE.Image.AddComponent<AspectRatioFitter>();
		Button("OK", box, sm, "DisclaimerOK", sounds);

		sm.PopupCover = B.Tween(B.Image("PopupCover", ui, false).gameObject);
		sm.WifiPopup = Popup("WifiPopup", ui, sm, sounds, "Confirm", "DownloadWifiConfirm", "Cancel", "DownloadWifiCancel");
		sm.CarrierDownloadDisabledPopup = Popup("CarrierDownloadDisabledPopup", ui, sm, sounds, "OK", "DownloadWifiCancel");
		sm.StoragePopup = Popup("StoragePopup", ui, sm, sounds, "Confirm", "DownloadStorageConfirm", "Cancel", "DownloadStorageCancel");
		sm.CancelPopup = Popup("CancelPopup", ui, sm, sounds, "Confirm", "CancelDownloadConfirm", "Cancel", "CancelDownloadCancel");
		sm.RemovePopup = Popup("RemovePopup", ui, sm, sounds, "Confirm", "RemoveFileConfirm", "Cancel", "RemoveFileCancel");
		sm.ConnectionPopup = Popup("ConnectionPopup", ui, sm, sounds, "OK", "HideConnectionPopup");
		sm.NoConnectionPopup = Popup("NoConnectionPopup", ui, sm, sounds, "OK", "HideNoConnection");

		sm.Loading3D = B.Ui("Loading3D", ui, false);
		B.Tween(sm.Loading3D);
		sm.LoadingProgress3D = B.Image("Progress", sm.Loading3D.transform).gameObject;
		sm.UICover = B.Image("UICover", ui).gameObject;

		// Frame-rate overlays.
		GameObject fps = B.Ui("FPS", ui);
		fps.AddComponent<FPSDisplay>().Text = B.Text("Rate", fps.transform);
		FPSGraph graph = fps.AddComponent<FPSGraph>();
		graph.GraphImage = B.Ui("Graph", fps.transform).AddComponent<RawImage>();
		graph.Text = B.Text("Value", fps.transform);
		graph.Max = B.Text("Max", fps.transform);
		graph.High = B.Text("High", fps.transform);
		graph.Med = B.Text("Med", fps.transform);
		graph.ExtraText = B.Text("Extra", fps.transform);

		// The tile pages are the zone that is off while the screen fades out.
		B.SceneTransitionObject().ActiveZones = new[] { tiles.BaseCanvas };
	}

	static Texture2D Texture(string name)
	{
		Texture2D t = new Texture2D(2, 1);
		t.name = name;
		return t;
	}

	// A panorama sphere, off until SceneManager3D turns it on.
	static GameObject Sphere(string name, Texture texture)
	{
		GameObject go = B.Go(name, null, false);
		go.AddComponent<MeshRenderer>();
		MaterialManager m = go.AddComponent<MaterialManager>();
		m.Texture = texture;
		m.Color = Color.white;
		return go;
	}

	/// <summary>
	/// A button with a label: the label tints while looked at, a click plays the click sound.
	/// </summary>
	public static GameObject Button(string name, Transform parent, Object target, string method, AudioSource sounds)
	{
		GameObject go = B.Button(name, parent, target, method).gameObject;
		ButtonLookAnim look = go.AddComponent<ButtonLookAnim>();
		look.Text = new[] { B.Text("Text", go.transform, name).gameObject };
		look.OrigTextColor = Color.white;
		look.PressedTextColor = Color.gray;
		AudioTrigger click = go.AddComponent<AudioTrigger>();
		click.SoundController = sounds;
		click.Sound = AudioClip.Create("Click", 0.2f);
		return go;
	}

	// A popup with one button in its Box per (name, SceneManager3D method) pair.
	static GameObject Popup(string name, Transform parent, SceneManager3D sm, AudioSource sounds, params string[] buttons)
	{
		Transform box = B.Popup(name, parent);
		for(int i = 0; i < buttons.Length; i += 2)
		{
			Button(buttons[i], box, sm, buttons[i + 1], sounds);
		}
		return box.parent.gameObject;
	}

	// The 3D tile prefab: thumbnail, title and status badges; a click opens its details.
	static GameObject Tile(Transform prefabs, AudioSource sounds)
	{
		GameObject tile = B.Ui("Tile3D", prefabs);
		Tile3DManager tm = tile.AddComponent<Tile3DManager>();
		tile.AddComponent<Image>();
		tile.AddComponent<Button>().onClick.AddPersistentListener(tm, "OnClick");
		AudioTriggerSpecial press = tile.AddComponent<AudioTriggerSpecial>();
		press.SoundController = sounds;
		press.Sound = AudioClip.Create("Select", 0.2f);
		tm.Image = B.Image("Image", tile.transform).gameObject;
		tm.Title = B.Text("Title", tile.transform).gameObject;
		tm.Status = B.Ui("Status", tile.transform);
		tm.StatusNew = B.Text("New", tm.Status.transform, "New").gameObject;
		tm.StatusReady = B.Text("Ready", tm.Status.transform, "Ready").gameObject;
		tm.StatusComing = B.Text("Coming", tm.Status.transform, "Coming").gameObject;
		return tile;
	}

	// The details panel of the selected tile, off until a tile is opened.
	static GameObject Details(Transform parent, SceneManager3D sm, AudioSource sounds)
	{
		GameObject go = B.Ui("Details", parent, false);
		Transform t = go.transform;
		TileDetailsMananger d = go.AddComponent<TileDetailsMananger>();
		d.MoreDetailsTitle = B.Text("Title", t).gameObject;
		d.MoreDetailsDescription = B.Text("Description", t).gameObject;
		d.MoreDetailsSize = B.Text("Size", t).gameObject;
		d.MoreDetailsDuration = B.Text("Duration", t).gameObject;
		d.MoreDetailsDownloading = B.Ui("Downloading", t);
		d.MoreDetailsDownloadingProgress = B.Image("Progress", d.MoreDetailsDownloading.transform);
		d.MoreDetailsDownload = Button("Download", t, d, "StartDownload", sounds);
		d.MoreDetailsComing = B.Ui("Coming", t);
		B.Text("Text", d.MoreDetailsComing.transform);
		d.MoreDetailsQueued = B.Text("Queued", t, "Queued").gameObject;
		d.MoreDetailsCancel = Button("Cancel", t, d, "CancelDownload", sounds);
		d.MoreDetailsRemove = Button("Remove", t, d, "RemoveFile", sounds);
		d.MoreDetailsShare = B.Ui("Share", t);
		d.MoreDetailsPlay = Button("Play", t, d, "PlayFile", sounds);
		Button("Back", t, sm, "HideDetails", sounds);
		// Previous / next: a click leaves them deaf to the gaze until it moves off them.
		foreach(string name in new[] { "Prev", "Next" })
		{
			GameObject b = Button(name, t, sm, name + "Details", sounds);
			B.Image("Icon", b.transform);
			ToggleUIOnLook toggle = b.AddComponent<ToggleUIOnLook>();
			b.GetComponent<Button>().onClick.AddPersistentListener(toggle, "OnClick");
		}
		return go;
	}
}
