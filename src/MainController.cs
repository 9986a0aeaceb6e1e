using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Facebook.Unity;

// What the scenes must provide: the first scene of each build (PreloadCB, PreloadGVR, SteamVRDetect)
// has a root GameObject of its own holding MainController with BuildPlatform set. Later scenes may
// hold one too (to be loaded directly); such a copy destroys its GameObject. The scenes it starts
// hold a PreloadSceneManager (Preload, with NoConnectionPopup), a SceneManager2D (Menu2D) or a
// SceneManager3D (Menu3D). MainConfig.ContentUrl points at the content server.

/// <summary>
/// Kept across scene loads (first instance only): build platform and device facts, stored flags,
/// the content catalogue, and the start of each menu scene once the content is in.
/// </summary>
public class MainController : MonoBehaviour {

    public enum Platforms { Vive, Rift, SteamRift, GearVR, Android, IOS };
    public enum VRPublishModes { Cardboard, GearVR, SteamVR };
    public enum VRDisplayModes { Unknown, Display2D, Display3D };
    public enum SteamVRModes { None, Vive, Rift };

    // Android devices with less memory (MB) than this get the low quality files.
    public const int LowDeviceMemoryMB = 2000;
    // Seconds the catalogue download may take before the saved copy is used.
    public const int ContentTimeout = 10;

    public Platforms BuildPlatform;

    public static Platforms Platform;
    public static SteamVRModes SteamVRMode;
    public static float FrameRate;

    public static bool ShowDisclaimer = true;
    public static bool ShowNoConnection = true;
    public static bool DebugPopups = false;
    public static bool DisableDownloadOverCell = false;

    public static bool IsLoadingIntroRequired = true;
    public static ManagedFile SelectedVideo;
    public static ManagedFile[] Files = new ManagedFile[0];
    public static List<DynamicLayoutElement> About = new List<DynamicLayoutElement>();
    public static List<DynamicLayoutElement> Credits = new List<DynamicLayoutElement>();
    public static List<DynamicLayoutElement> Legals = new List<DynamicLayoutElement>();
    public static List<DynamicLayoutElement> Disclaimer = new List<DynamicLayoutElement>();
    public static List<DynamicLayoutElement> Disclaimer3D = new List<DynamicLayoutElement>();

    private static MainController Instance;
    private bool contentLoading = true;
    private bool contentReady;
    private string loadedScene;
    private int frames;
    private float frameTime;

    public static VRPublishModes VRPublishMode {
        get {
            if (Platform == Platforms.GearVR) return VRPublishModes.GearVR;
            if (Platform == Platforms.Android || Platform == Platforms.IOS) return VRPublishModes.Cardboard;
            return VRPublishModes.SteamVR;
        }
    }

    public static string DeviceModel {
        get { return SystemInfo.deviceModel; }
    }

    public static string DeviceOS {
        get { return SystemInfo.operatingSystem; }
    }

    public static bool IsIpad {
        get { return Platform == Platforms.IOS && DeviceModel.StartsWith("iPad"); }
    }

    public static bool DeviceIsLow {
        get { return Platform == Platforms.Android && SystemInfo.systemMemorySize < LowDeviceMemoryMB; }
    }

    public static VRDisplayModes VRDisplayMode {
        get { return (VRDisplayModes)PlayerPrefs.GetInt("VRDisplayMode", (int)VRDisplayModes.Unknown); }
        set { PlayerPrefs.SetInt("VRDisplayMode", (int)value); }
    }

    public static bool IsFirstRun {
        get { return GetFlag("IsFirstRun", true); }
        set { SetFlag("IsFirstRun", value); }
    }

    public static bool HasDisclaimerBeenAgreed {
        get { return GetFlag("DisclaimerAgreed", false); }
        set { SetFlag("DisclaimerAgreed", value); }
    }

    public static bool HasSwitchToVRPopupShown {
        get { return GetFlag("SwitchToVRPopupShown", false); }
        set { SetFlag("SwitchToVRPopupShown", value); }
    }

    public static bool HasVideoControls2DPopupShown {
        get { return GetFlag("VideoControls2DPopupShown", false); }
        set { SetFlag("VideoControls2DPopupShown", value); }
    }

    static bool GetFlag(string key, bool defaultValue) {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    static void SetFlag(string key, bool value) {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    void Awake() {
        // Only the first copy is kept; copies in later scenes remove themselves.
        if (Instance != null) {
            Debug.Log("MainController Awake Destroy duplicate");
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Set here, before any scene script's Start (SteamVRDetect) reads them.
        Platform = BuildPlatform;
        SteamVRMode = SteamVRModes.None;
        if (VRPublishMode == VRPublishModes.SteamVR) {
            string model = VRDevice.model.ToLower();
            if (model.Contains("vive")) SteamVRMode = SteamVRModes.Vive;
            else if (model.Contains("rift") || model.Contains("oculus")) SteamVRMode = SteamVRModes.Rift;
        }

        IsLoadingIntroRequired = true;
        SelectedVideo = null;
        Files = new ManagedFile[0];
        About = new List<DynamicLayoutElement>();
        Credits = new List<DynamicLayoutElement>();
        Legals = new List<DynamicLayoutElement>();
        Disclaimer = new List<DynamicLayoutElement>();
        Disclaimer3D = new List<DynamicLayoutElement>();

        SceneManager.sceneLoaded += OnSceneLoaded;
        Debug.Log("MainController Awake Platform: " + Platform + " SteamVRMode: " + SteamVRMode);
    }

    void Start() {
        if (Instance != this) return;
        CustomUnityAnalytics.LogStartup();
        FB.Init();
        StartCoroutine(LoadContent());
    }

    void OnDestroy() {
        if (Instance == this) SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        loadedScene = scene.name;
    }

    void Update() {
        if (Instance != this) return;

        // Frames per second over the last half second of real time.
        frames++;
        frameTime += Time.unscaledDeltaTime;
        if (frameTime >= 0.5f) {
            FrameRate = frames / frameTime;
            frames = 0;
            frameTime = 0;
        }

        // Once per load, after the scene's own Start, and not before the content is in.
        if (loadedScene != null && !contentLoading) {
            StartLoadedScene();
            loadedScene = null;
        }
    }

    void StartLoadedScene() {
        PreloadSceneManager preload = FindObjectOfType<PreloadSceneManager>();
        SceneManager2D menu2D = FindObjectOfType<SceneManager2D>();
        SceneManager3D menu3D = FindObjectOfType<SceneManager3D>();

        if (!contentReady && preload != null) {
            if (ShowNoConnection && preload.NoConnectionPopup != null) {
                Debug.Log("MainController StartLoadedScene no content, ShowNoConnection " + loadedScene);
                preload.ShowNoConnection();
            }
        } else if (preload != null) {
            Debug.Log("MainController StartLoadedScene Preload " + loadedScene);
            preload.Init();
        } else if (menu2D != null) {
            Debug.Log("MainController StartLoadedScene Menu2D " + loadedScene);
            menu2D.StartScene();
            if (!contentReady) menu2D.HandleConnectionError();
        } else if (menu3D != null) {
            Debug.Log("MainController StartLoadedScene Menu3D " + loadedScene);
            menu3D.StartScene();
            if (!contentReady) menu3D.HandleConnectionError();
        }
    }

    public static void OnPlayVideoInvoke(ManagedFile file) {
        SelectedVideo = file;
        SceneManager2D menu2D = FindObjectOfType<SceneManager2D>();
        SceneManager3D menu3D = FindObjectOfType<SceneManager3D>();
        if (menu2D != null) menu2D.PlayVideo();
        else if (menu3D != null) menu3D.PlayVideo();
    }

    public static void OnViewDetailsInvoke() {
        FindObjectOfType<SceneManager3D>().ShowDetails();
    }

    /// <summary>
    /// Catalogue from the server (saved as a copy), else the saved copy; then the files and the
    /// layout pages.
    /// </summary>
    IEnumerator LoadContent() {
        string basePath = Application.persistentDataPath + "/";
        string savedPath = basePath + MainConfig.CatalogueFile;
        XmlDocument catalogue = null;

        UnityWebRequest request = UnityWebRequest.Get(MainConfig.ContentUrl + MainConfig.CatalogueFile);
        request.timeout = ContentTimeout;
        yield return request.SendWebRequest();
        if (!request.isNetworkError && !request.isHttpError) {
            catalogue = ParseCatalogue(request.downloadHandler.text);
            // Only a catalogue that reads well replaces the saved copy.
            if (catalogue != null) File.WriteAllText(savedPath, request.downloadHandler.text);
        } else {
            Debug.Log("MainController LoadContent server error: " + request.error);
        }
        request.Dispose();

        if (catalogue == null && File.Exists(savedPath)) {
            Debug.Log("MainController LoadContent using the saved catalogue");
            catalogue = ParseCatalogue(File.ReadAllText(savedPath));
        }

        if (catalogue == null) {
            Debug.LogError("MainController LoadContent no catalogue from the server nor a saved copy");
            contentLoading = false;
            yield break;
        }

        XmlElement root = catalogue.DocumentElement;
        yield return LoadFiles(root, basePath);
        yield return LoadLayout(root["about"], About, basePath);
        yield return LoadLayout(root["credits"], Credits, basePath);
        yield return LoadLayout(root["legals"], Legals, basePath);
        yield return LoadLayout(root["disclaimer"], Disclaimer, basePath);
        yield return LoadLayout(root["disclaimer-3d"], Disclaimer3D, basePath);

        Debug.Log("MainController LoadContent ready, files: " + Files.Length);
        contentReady = true;
        contentLoading = false;
    }

    XmlDocument ParseCatalogue(string text) {
        XmlDocument doc = new XmlDocument();
        try {
            doc.LoadXml(text);
            return doc;
        } catch (XmlException e) {
            Debug.LogError("MainController ParseCatalogue " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// One ManagedFile per video row; deleted, unavailable and image-less rows are left out, the
    /// others numbered 0..n-1 in catalogue order.
    /// </summary>
    IEnumerator LoadFiles(XmlElement root, string basePath) {
        List<ManagedFile> files = new List<ManagedFile>();

        foreach (XmlNode row in root.SelectNodes("videos/video")) {
            Dictionary<string, string> item = new Dictionary<string, string>();
            foreach (XmlNode key in row.SelectNodes("*")) item[key.Name] = key.InnerText;

            ManagedFile file = new ManagedFile(files.Count, item, MainConfig.ContentUrl, basePath,
                Application.streamingAssetsPath + "/", Application.temporaryCachePath + "/");

            if (file.IsDeleted() || !file.IsAvailable()) {
                Debug.Log("MainController LoadFiles left out (deleted or unavailable): " + file.id);
                continue;
            }

            file.thumbImage = new WWWFileImage();
            yield return file.thumbImage.DownloadToPersistentData(file.thumb, MainConfig.ContentUrl, basePath, this);
            file.thumbLargeImage = new WWWFileImage();
            yield return file.thumbLargeImage.DownloadToPersistentData(file.thumbLarge, MainConfig.ContentUrl, basePath, this);
            file.still360Image = new WWWFileImage();
            yield return file.still360Image.DownloadToPersistentData(file.still360, MainConfig.ContentUrl, basePath, this);

            if (!file.IsValid()) {
                Debug.Log("MainController LoadFiles left out (images missing): " + file.id);
                continue;
            }

            files.Add(file);
        }

        Files = files.ToArray();
    }

    /// <summary>
    /// The text-element and image-element nodes of one section; an image that did not download
    /// is left out.
    /// </summary>
    IEnumerator LoadLayout(XmlNode section, List<DynamicLayoutElement> elements, string basePath) {
        if (section == null) yield break;

        foreach (XmlNode node in section.SelectNodes("text-element|image-element")) {
            DynamicLayoutElement element = new DynamicLayoutElement();
            yield return element.Load(node, MainConfig.ContentUrl, basePath, this);
            if (element.IsValid) elements.Add(element);
        }
    }
}
