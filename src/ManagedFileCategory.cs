/*
 * Holds one catalogue category, its thumbnail image wrappers and the ManagedFile entries that
 * belong to it. The row constructor copies string fields from a dictionary, but neither
 * constructor sets Files, so it must be assigned before GetStatus or IsComing runs. GetStatus
 * merges its files' statuses by keeping the lowest enum value, so the file that needs the most
 * attention decides the category's badge. IsAvailable and IsValid use the same platform-flag and
 * thumbnail rules as ManagedFile, and the image wrappers must be assigned first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

//Logic for the Video Categories 

public class ManagedFileCategory {
    public int idx;
    public string id;
    public string title;
    public string logID;

    public string platformVive;
    public string platformRift;
    public string platformGearVR;
    public string platformCBAndroid;
    public string platformCBIOS;

    public string thumb;
    public string thumbLarge;
    public string thumbLargeActive;
    public string deleted;
    public string coming;

    public WWWFileImage thumbImage;
    public WWWFileImage thumbLargeImage;
    public WWWFileImage thumbLargeActiveImage;

    /// <summary>
    /// Not copied by the copy constructor, so a copy's Files is null until assigned.
    /// </summary>
    public ManagedFile[] Files;

    public ManagedFileCategory(ManagedFileCategory f) {
        idx = f.idx;
        id = f.id;
        title = f.title;
        logID = f.logID;
        deleted = f.deleted;
        coming = f.coming;
        thumb = f.thumb;
        thumbLarge = f.thumbLarge;
        thumbLargeActive = f.thumbLargeActive;
        platformVive = f.platformVive;
        platformRift = f.platformRift;
        platformGearVR = f.platformGearVR;
        platformCBAndroid = f.platformCBAndroid;
        platformCBIOS = f.platformCBIOS;

        if (f.thumbImage != null) {
            thumbImage = new WWWFileImage(f.thumbImage);
        }

        if (f.thumbLargeImage != null) {
            thumbLargeImage = new WWWFileImage(f.thumbLargeImage);
        }

        if (f.thumbLargeActiveImage != null) {
            thumbLargeActiveImage = new WWWFileImage(f.thumbLargeActiveImage);
        }

    }

    public ManagedFileCategory(int idx, Dictionary<string, string> item, string baseUrl, string basePath, string streamingPath, string cachePath) {
        this.idx = idx;

        id = GetStringFromDictionaryByKey(item, "id");
        title = GetStringFromDictionaryByKey(item, "title");
        logID = GetStringFromDictionaryByKey(item, "logID");
        platformVive = GetStringFromDictionaryByKey(item, "platform-vive");
        platformRift = GetStringFromDictionaryByKey(item, "platform-rift");
        platformGearVR = GetStringFromDictionaryByKey(item, "platform-gearvr");
        platformCBAndroid = GetStringFromDictionaryByKey(item, "platform-cardboard-android");
        platformCBIOS = GetStringFromDictionaryByKey(item, "platform-cardboard-ios");
        deleted = GetStringFromDictionaryByKey(item, "deleted");
        coming = GetStringFromDictionaryByKey(item, "coming");
        thumb = GetStringFromDictionaryByKey(item, "thumb");
        thumbLarge = GetStringFromDictionaryByKey(item, "thumb-large");
        thumbLargeActive = GetStringFromDictionaryByKey(item, "thumb-large-active");
        
    }

    public bool IsDeleted() {
        return deleted == "true";
    }

    /// <summary>
    /// Unlike ManagedFile, SteamRift is not checked here, so a category counts as available on
    /// SteamRift whatever platformVive holds.
    /// </summary>
    public bool IsAvailable() {
        if (MainController.Platform == MainController.Platforms.Vive) {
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

        return true;
    }


    /// <summary>
    /// In Cardboard mode both large thumbnails must be valid as well as the small one.
    /// </summary>
    public bool IsValid() {

        if (thumbImage.IsValid) {

            if (MainController.VRPublishMode == MainController.VRPublishModes.Cardboard) {
                if (thumbLargeImage.IsValid && thumbLargeActiveImage.IsValid) {
                    return true;
                } else {
                    return false;
                }
            }

            return true;
        }
        else {
            return false;
        }
    }

    private bool isFileDownloaded(string path) {
        return System.IO.File.Exists(path);
    }

    public ManagedFile.Status GetStatus() {

        // Only the exact text "true" counts here, whereas ManagedFile treats any non-empty coming
        // as Coming.
        if (coming.Equals("true")) {
            return ManagedFile.Status.Coming;
        }

        // Starts at Default (7), so an empty Files gives Default. Files with Ready (6) and
        // Download (3) give Download, and a file's Baked (8) never replaces Default.
        ManagedFile.Status s = ManagedFile.Status.Default;

        foreach (ManagedFile f in Files) {
            ManagedFile.Status fs = f.GetStatus();
            if(fs < s) {
                s = fs;
            }
        }

        return s;
    }

    /// <summary>
    /// Runs the full GetStatus, which refreshes each file's downloaded field from disk.
    /// </summary>
    public bool IsComing() {
        return GetStatus() == ManagedFile.Status.Coming;
    }


    //Err-Tolerant method to fetch Values from Video Info
    private string GetStringFromDictionaryByKey(Dictionary<string, string> dictionary, string key) {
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
