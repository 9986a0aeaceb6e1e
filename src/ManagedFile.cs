/*
 * Holds one catalogue entry for a video and works out where its file lives and how to show it. The
 * row constructor reads string fields from a dictionary and picks the file variant and size for
 * the current MainController.Platform. It then builds url, path and cache by putting the base URL,
 * base path and cache path in front of the chosen file name, and UpdateVideoFile rebuilds the same
 * three when the name changes. GetStatus and GetDownloadStatus check for the file on disk with
 * File.Exists when they reach that step, read per-id viewed and watched flags from PlayerPrefs,
 * and ask DownloadFileManager for progress by id, so their answers depend on state kept outside
 * the object. The size and duration strings are parsed once into sizeMB and durationSec, and the
 * text formatters work from those numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/*
 * Control Element for a Video File
 * 
 */
public class ManagedFile {
    /// <summary>
    /// Both negative values lie below the 0..1 range whose top COMPLETE marks, so they can't be
    /// mistaken for a fraction. GetDownloadStatus compares DownloadFileManager's progress against
    /// the two negative ones.
    /// </summary>
    public const float DOWNLOAD_STATUS_NOT_STARTED = -2f;
    public const float DOWNLOAD_STATUS_QUEUED = -1f;
    public const float DOWNLOAD_STATUS_COMPLETE = 1f;

    public int idx;
    public int idxInCat;

    public string id;
    public string categoryId;
    public string type;
    public string title;
    public string titleDetail;
    public string logID;
    public string description;
    public string author;
    public string booklink;
    public string release;
    public string coming;
    /// <summary>
    /// Name of the platform-specific video variant; url, path and cache are all built from it.
    /// </summary>
    public string file;
    public string thumb;
    public string still360;
    public string thumbLarge;
    public string size;
    public string duration;
    public string shareTitle;
    public string shareText;
    public string shareUrl;
    /// <summary>
    /// url is baseUrl + file, path is basePath + file (or file alone when baked), and cache is
    /// cachePath + file.
    /// </summary>
    public string url;
    public string path;
    public string cache;
    /// <summary>
    /// Stores the last File.Exists result for path. The constructor, UpdateVideoFile and GetStatus
    /// refresh it, while GetDownloadStatus checks the disk itself.
    /// </summary>
    public bool downloaded;
    public float DownloadProgress;

    /// <summary>
    /// Raw strings: availability checks only exclude on the exact text "false", so an empty or
    /// missing value counts as available.
    /// </summary>
    public string platformVive;
    public string platformRift;
    public string platformGearVR;
    public string platformCBAndroid;
    public string platformCBIOS;
    /// <summary>
    /// The exact value "true" makes the entry baked: path becomes the bare file name and downloaded
    /// is forced true without a disk check.
    /// </summary>
    public string baked;
    public string deleted;

    public WWWFileImage thumbImage;
    public WWWFileImage thumbLargeImage;
    public WWWFileImage still360Image;

    /// <summary>
    /// Filled by TryParse in the row constructor. A failed parse leaves 0, which makes the size,
    /// progress and duration texts come out empty.
    /// </summary>
    public long sizeMB;
    public float durationSec;

    public enum DownloadMode { Wifi, Mobile };
    public DownloadMode downloadMode;

    /// <summary>
    /// Kept so UpdateVideoFile and the copy constructor can rebuild the locations.
    /// </summary>
    private string baseUrl;
    private string basePath;
    private string cachePath;

    public ManagedFile() {

    }

    /// <summary>
    /// Copy constructor: copies catalogue fields and locations and makes new WWWFileImage wrappers.
    /// idxInCat, DownloadProgress and downloadMode are not copied.
    /// </summary>
    public ManagedFile(ManagedFile f) {
        idx = f.idx;
        baseUrl = f.baseUrl;
        basePath = f.basePath;
        cachePath = f.cachePath;
        id = f.id;
        categoryId = f.categoryId;
        baked = f.baked;
        title = f.title;
        titleDetail = f.titleDetail;
        logID = f.logID;
        description = f.description;
        author = f.author;
        release = f.release;
        coming = f.coming;
        type = f.type;
        file = f.file;
        size = f.size;
        booklink = f.booklink;
        duration = f.duration;
        thumb = f.thumb;
        thumbLarge = f.thumbLarge;
        still360 = f.still360;
        shareTitle = f.shareTitle;
        shareText = f.shareText;
        shareUrl = f.shareUrl;
        platformVive = f.platformVive;
        platformRift = f.platformRift;
        platformGearVR = f.platformGearVR;
        platformCBAndroid = f.platformCBAndroid;
        platformCBIOS = f.platformCBIOS;
        deleted = f.deleted;
        url = f.url;
        path = f.path;
        cache = f.cache;
        downloaded = f.downloaded;
        sizeMB = f.sizeMB;
        durationSec = f.durationSec;
        // Each image wrapper is recreated only when the source has one; otherwise the copy's field
        // stays null.
        if (f.thumbImage != null) {
            thumbImage = new WWWFileImage(f.thumbImage);
        }

        if (f.thumbLargeImage != null) {
            thumbLargeImage = new WWWFileImage(f.thumbLargeImage);
        }

        if (f.still360Image != null) {
            still360Image = new WWWFileImage(f.still360Image);
        }

    }

    /// <summary>
    /// Builds a file entry from one catalogue row. Missing keys become empty strings through
    /// GetStringFromDictionaryByKey.
    /// </summary>
    public ManagedFile(int idx, Dictionary<string, string> item, string baseUrl, string basePath, string streamingPath, string cachePath) {
        this.idx = idx;
        this.baseUrl = baseUrl;
        this.basePath = basePath;
        this.cachePath = cachePath;

        id = GetStringFromDictionaryByKey(item, "id");
        categoryId = GetStringFromDictionaryByKey(item, "categoryid");
        baked = GetStringFromDictionaryByKey(item, "baked");
        title = GetStringFromDictionaryByKey(item, "title");
        titleDetail = GetStringFromDictionaryByKey(item, "title-detail");
        logID = GetStringFromDictionaryByKey(item, "logID");
        description = GetStringFromDictionaryByKey(item, "description");
        author = GetStringFromDictionaryByKey(item, "author");
        release = GetStringFromDictionaryByKey(item, "release-date");
        coming = GetStringFromDictionaryByKey(item, "coming");

        // Desktop headsets take the "-h" file and size, GearVR, IOS and non-low Android the "-m" one.
        if (MainController.Platform == MainController.Platforms.Vive || MainController.Platform == MainController.Platforms.Rift || MainController.Platform == MainController.Platforms.SteamRift) {
            // If Platform matches none of these branches, type, file and size stay null and url
            // becomes baseUrl alone.
            type = GetStringFromDictionaryByKey(item, "type");
            file = GetStringFromDictionaryByKey(item, "file-h");
            size = GetStringFromDictionaryByKey(item, "size-mb-h");
        }

        if (MainController.Platform == MainController.Platforms.GearVR) {
            type = GetStringFromDictionaryByKey(item, "type");
            file = GetStringFromDictionaryByKey(item, "file-m");
            size = GetStringFromDictionaryByKey(item, "size-mb-m");
        }

        if (MainController.Platform == MainController.Platforms.Android || MainController.Platform == MainController.Platforms.IOS) {

            // Low devices on Android and IOS get the "-l" variant and a fixed mono type, so
            // VideoType is Mono whatever the catalogue's type says.
            if (MainController.DeviceIsLow) {
                type = "Video 360 Mono";
                file = GetStringFromDictionaryByKey(item, "file-l");
                size = GetStringFromDictionaryByKey(item, "size-mb-l");
            }
            else {
                type = GetStringFromDictionaryByKey(item, "type");
                file = GetStringFromDictionaryByKey(item, "file-m");
                size = GetStringFromDictionaryByKey(item, "size-mb-m");
            }
            
        }

        duration = GetStringFromDictionaryByKey(item, "duration-seconds");
        thumb = GetStringFromDictionaryByKey(item, "thumb");
        thumbLarge = GetStringFromDictionaryByKey(item, "thumb-large");
        still360 = GetStringFromDictionaryByKey(item, "still-360");
        shareTitle = GetStringFromDictionaryByKey(item, "share-title");
        shareText = GetStringFromDictionaryByKey(item, "share-text");
        shareUrl = GetStringFromDictionaryByKey(item, "share-url");
        booklink = GetStringFromDictionaryByKey(item, "book-link");
        // Built before the baked check, so baked entries also get a url.
        url = baseUrl + file;

        // Baked files skip the disk check. Others are looked up at basePath + file, e.g. basePath
        // "videos/" and file "a.mp4" give "videos/a.mp4".
        if (isBaked) {
            path = file;
            downloaded = true;
        } else {
            path = basePath + file;
            downloaded = isFileDownloaded(path);
        }

        cache = cachePath + file;
        Debug.Log("ManagedFile path " + path);
        


        platformVive = GetStringFromDictionaryByKey(item, "platform-vive");
        platformRift = GetStringFromDictionaryByKey(item, "platform-rift");
        platformGearVR = GetStringFromDictionaryByKey(item, "platform-gearvr");
        platformCBAndroid = GetStringFromDictionaryByKey(item, "platform-cardboard-android");
        platformCBIOS = GetStringFromDictionaryByKey(item, "platform-cardboard-ios");
        deleted = GetStringFromDictionaryByKey(item, "deleted");

        // An empty or non-numeric size leaves sizeMB at 0; "2345" gives 2345.
        long.TryParse(size, out sizeMB);

        // Invariant culture makes "90.5" parse as 90.5 whatever the device locale.
        float.TryParse(duration, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out durationSec);
    }


    /// <summary>
    /// Exact, case-sensitive match; "True" is not baked.
    /// </summary>
    public bool isBaked {
        get {
            return (baked == "true");
        }
    }

    /// <summary>
    /// The setter ignores the assigned value and always stores 1. The flag is keyed by id, so every
    /// entry with the same id shares it.
    /// </summary>
    public bool HasViewedDetails {
        get { return PlayerPrefs.GetInt("File-" + id + "-Details", 0) == 1; }
        set { PlayerPrefs.SetInt("File-" + id + "-Details", 1); }
    }

    public bool HasWatchedVideo {
        get { return PlayerPrefs.GetInt("File-" + id + "-Watched", 0) == 1; }
        set { PlayerPrefs.SetInt("File-" + id + "-Watched", 1); }
    }

    /// <summary>
    /// Rebuilds all locations without checking isBaked, so basePath is put in front of the name
    /// even for a baked entry.
    /// </summary>
    public void UpdateVideoFile(string val) {
        file = val;
        url = baseUrl + file;
        path = basePath + file;
        cache = cachePath + file;
        downloaded = isFileDownloaded(path);
    }

    public bool IsDeleted() {
        return deleted == "true";
    }

    /// <summary>
    /// Vive and SteamRift both check platformVive. Any platform not listed is treated as available.
    /// </summary>
    public bool IsAvailable() {
        if (MainController.Platform == MainController.Platforms.Vive || MainController.Platform == MainController.Platforms.SteamRift) {
            if (platformVive == "false") {
                return false;
            }

        }

        if (MainController.Platform == MainController.Platforms.Rift) {
            if (platformRift == "false") {
                return false;
            }
        }

        if (MainController.Platform == MainController.Platforms.GearVR) {
            if (platformGearVR == "false") {
                return false;
            }
        }

        if (MainController.Platform == MainController.Platforms.Android) {
            if (platformCBAndroid == "false") {
                return false;
            }
        }

        if (MainController.Platform == MainController.Platforms.IOS) {
            if (platformCBIOS == "false") {
                return false;
            }
        }

        return  true;
    }

    /// <summary>
    /// All three image wrappers are read directly, so thumbImage and still360Image must be set
    /// before this is called, and thumbLargeImage too in Cardboard mode.
    /// </summary>
    public bool IsValid() {

        if (thumbImage.IsValid && still360Image.IsValid) {

            if(MainController.VRPublishMode == MainController.VRPublishModes.Cardboard) {
                if (thumbLargeImage.IsValid) {
                    return true;
                } else {
                    return false;
                }
            }

            return true;
        } else {
            return false;
        }
    }

    public enum VideoTypes { Mono, Stereo, StereoFlipped };

    /// <summary>
    /// Any type other than the two exact stereo strings, including empty or null, maps to Mono.
    /// </summary>
    public VideoTypes VideoType {
        get {
            if (type == "Video 360 Stereo") {
                return VideoTypes.Stereo;
            } else if (type == "Video 360 Stereo Flipped") {
                return VideoTypes.StereoFlipped;
            } else {
                return VideoTypes.Mono;
            }
        }
    }

    /// <summary>
    /// 125 s gives min 2 and sec 5, so "2:05 min". Exactly 60 takes the else branch and gives "60
    /// sec", and zero or a failed parse gives empty.
    /// </summary>
    public string getDurationText() {

        if (durationSec > 0) {

            if (durationSec > 60) {
                float min = Mathf.Floor(durationSec / 60);
                float sec = durationSec - (min * 60);
                return min + ":" + sec.ToString("00") + " min";
            } else {
                return durationSec + " sec";
            }
        } else {
            return string.Empty;
        }
    }

    /// <summary>
    /// The long division runs before the float cast, so 2345 becomes 23 and then "2.3 GB". Exactly
    /// 1000 stays "1000 MB".
    /// </summary>
    public string getSizeText() {
        if (sizeMB > 0) {

            if (sizeMB > 1000) {
                float sizeHundredsMB = Mathf.Floor((float)(sizeMB / 100));
                return (sizeHundredsMB / 10) + " GB";
            } else {
                return sizeMB + " MB";
            }
        } else {
            return string.Empty;
        }
    }

    /// <summary>
    /// prog is a 0..1 fraction. For 2345 MB at 0.5, progressMB is 1172.5, giving "1.17 / 2.3 GB"
    /// (the numerator keeps two decimals); at 500 MB it gives "250 / 500 MB".
    /// </summary>
    public string getProgressText(float prog) {
        if (sizeMB > 0) {

            float progressMB = prog * sizeMB;

            if (sizeMB > 1000) {
                float sizeHundredsMB = Mathf.Floor((float)(sizeMB / 100));
                float progressTensMB = Mathf.Floor(progressMB / 10);
                return (progressTensMB / 100) + " / " + (sizeHundredsMB / 10) + " GB";
            } else {
                return Mathf.Floor(progressMB) + " / " + sizeMB + " MB";
            }

        } else {
            return string.Empty;
        }
    }

    /// <summary>
    /// Member order matters: ManagedFileCategory.GetStatus keeps the lowest value across its files,
    /// so earlier members win.
    /// </summary>
    public enum Status {
        Coming,
        New,
        Locked,
        Download,
        Queued,
        Downloading,
        Ready,
        Default,
        Baked
    };
    /// <summary>
    /// Checks run in order. Any non-empty coming string counts as Coming, and unviewed entries
    /// report New before baked or download state is looked at.
    /// </summary>
    public Status GetStatus() {
        if (coming != string.Empty) return ManagedFile.Status.Coming;
        if (!HasViewedDetails) return ManagedFile.Status.New;
        if (HasViewedDetails && isBaked) return ManagedFile.Status.Baked;

        // Side effect: refreshes the downloaded field from disk.
        downloaded = isFileDownloaded(path);
        if (!downloaded) return ManagedFile.Status.Download;
        if (downloaded && !HasWatchedVideo) return ManagedFile.Status.Ready;
        return ManagedFile.Status.Default;
    }

    public enum DownloadStatus {
        NotDownloaded,
        Queued,
        Downloading,
        Downloaded,
        Coming,
        Ready,
        Baked
    };

    /// <summary>
    /// Unlike GetStatus, baked is tested before coming here, and viewed state plays no part.
    /// </summary>
    public DownloadStatus GetDownloadStatus() {
        if (isBaked) {
            return ManagedFile.DownloadStatus.Baked;
        }

        if (coming != string.Empty) {
            return ManagedFile.DownloadStatus.Coming;
        }

        if (isFileDownloaded(path)) {
            return ManagedFile.DownloadStatus.Downloaded;
        }

        // Any progress value other than the two sentinels, including COMPLETE, counts as
        // Downloading once the file is not yet on disk.
        if (DownloadFileManager.GetDownloadProgress(id) == DOWNLOAD_STATUS_NOT_STARTED) {
            return ManagedFile.DownloadStatus.NotDownloaded;
        }
        
        if (DownloadFileManager.GetDownloadProgress(id) == DOWNLOAD_STATUS_QUEUED) {
            return ManagedFile.DownloadStatus.Queued;
        }

        return ManagedFile.DownloadStatus.Downloading;
    }

    private bool isFileDownloaded(string path) {
        return System.IO.File.Exists(path);
    }

    //Err-Tolerant method to fetch Values from Video Info
    private string GetStringFromDictionaryByKey(Dictionary<string, string> dictionary, string key) {
        // Starts empty so a missing key, or a null dictionary caught below, yields string.Empty; a
        // key stored with a null value returns null.
        string val = string.Empty;
        try {
            val = dictionary[key];
        }
        catch {
            Debug.LogError("ManagedFile GetStringFromDictionaryByKey - The following Key was not found in the Dictionary: " + key);
        }
        return val;
    }
}
