/*
 * Runs video downloads one at a time and drives the confirmation flow around them. A check call
 * (DownloadFileCheckWifi, CancelDownloadCheck, RemoveFileCheck) stores the file in pending and
 * asks the open 2D or 3D menu for a popup, or goes straight on; the follow-up call (DownloadFile,
 * CancelDownload, RemoveFile, CancelAction) takes pending and clears it, so only one action waits
 * at a time. Update starts a request for the head of the queue, and the Transfer coroutine owns
 * that request until it ends or is cancelled. Progress queries read a file's place in the queue.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/*
 * Video download queue: a static front over one instance kept across scenes.
 * One transfer runs at a time, into the file's cache path, moved to its path when complete.
 */
public class DownloadFileManager : MonoBehaviour {

    /// <summary>
    /// Created lazily by Instance; the read-only queries check this field directly so that asking
    /// for progress never creates the object.
    /// </summary>
    private static DownloadFileManager instance;

    private List<ManagedFile> queue = new List<ManagedFile>();
    private UnityWebRequest request;    // transfer of queue[0], null while none runs
    private ManagedFile pending;        // file of the action waiting on a popup

    private static DownloadFileManager Instance {
        get {
            // Unity's object test, so a destroyed instance is replaced too; DontDestroyOnLoad
            // keeps the queue and the running transfer through scene loads.
            if (!instance) {
                GameObject go = new GameObject("DownloadFileManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DownloadFileManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns the real 0 to 1 progress only for the head with a live request; a later entry, or
    /// the head before Update has started it, reads as the queued marker, and a file not in the
    /// queue reads as not started.
    /// </summary>
    public static float GetDownloadProgress(string id) {
        if (!instance) {
            return ManagedFile.DOWNLOAD_STATUS_NOT_STARTED;
        }
        int i = instance.queue.FindIndex(f => f.id == id);
        if (i < 0) {
            return ManagedFile.DOWNLOAD_STATUS_NOT_STARTED;
        }
        if (i == 0 && instance.request != null) {
            return instance.request.downloadProgress;
        }
        return ManagedFile.DOWNLOAD_STATUS_QUEUED;
    }

    public static bool IsDownloadingById(string id) {
        return GetDownloadProgress(id) != ManagedFile.DOWNLOAD_STATUS_NOT_STARTED;
    }

    /// <summary>
    /// Pending is set even when the id is unknown, in which case the later steps do nothing.
    /// </summary>
    public static void DownloadFileCheckWifi(string id) {
        Debug.Log("DownloadFileManager DownloadFileCheckWifi " + id + " " + Application.internetReachability);
        Instance.pending = FindFile(id);
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            OnMenu(m => m.HandleConnectionError(), m => m.HandleConnectionError());
        } else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
            OnMenu(m => m.ShowWifiPopup(), m => m.ShowWifiPopup());
        } else {
            DownloadFileCheckStorage();
        }
    }

    /// <summary>
    /// Only changes the mode; the caller must still go on to the storage check or DownloadFile.
    /// </summary>
    public static void ConfirmDownloadOverCarier() {
        if (Instance.pending != null) {
            Instance.pending.downloadMode = ManagedFile.DownloadMode.Mobile;
        }
    }

    public static void DownloadFileCheckStorage() {
        ManagedFile f = Instance.pending;
        if (f == null) {
            return;
        }
        // For example, a file with sizeMB 500 needs 524,288,000 bytes; with 400 MB free the
        // storage popup opens and pending stays set for its answer. The 1024L keeps the product in
        // long.
        long free = new DriveInfo(Application.persistentDataPath).AvailableFreeSpace;
        Debug.Log("DownloadFileManager DownloadFileCheckStorage " + f.id + " free " + free / (1024 * 1024) + " MB, needs " + f.sizeMB + " MB");
        if (free < f.sizeMB * 1024L * 1024L) {
            OnMenu(m => m.ShowStoragePopup(), m => m.ShowStoragePopup());
        } else {
            DownloadFile();
        }
    }

    public static void DownloadFile() {
        DownloadFileManager m = Instance;
        ManagedFile f = m.pending;
        m.pending = null;
        // Pending is already cleared, so an unknown file or one already queued or running is
        // dropped without being added twice.
        if (f == null || IsDownloadingById(f.id)) {
            return;
        }
        Debug.Log("DownloadFileManager DownloadFile " + f.id + " queued");
        m.queue.Add(f);
        CustomUnityAnalytics.LogStartDownload(f.logID);
    }

    public static void CancelAction() {
        Instance.pending = null;
    }

    public static void CancelDownloadCheck(string id) {
        Instance.pending = FindFile(id);
        OnMenu(m => m.ShowCancelDownloadPopup(), m => m.ShowCancelDownloadPopup());
    }

    public static void CancelDownload() {
        DownloadFileManager m = Instance;
        ManagedFile f = m.pending;
        m.pending = null;
        int i = f == null ? -1 : m.queue.FindIndex(q => q.id == f.id);
        if (i < 0) {
            return;
        }
        // Clearing request lets Update start the next file on the next frame and makes the old
        // Transfer loop see the change and dispose its request.
        if (i == 0 && m.request != null) {
            m.request.Abort();
            m.request = null;
        }
        m.queue.RemoveAt(i);
        DeleteFile(f.cache);
        Debug.Log("DownloadFileManager CancelDownload " + f.id);
        CustomUnityAnalytics.LogCancelDownload(f.logID);
    }

    public static void RemoveFileCheck(string id) {
        Instance.pending = FindFile(id);
        OnMenu(m => m.ShowRemoveFilePopup(), m => m.ShowRemoveFilePopup());
    }

    /// <summary>
    /// Deletes only the finished file and marks it not downloaded; the cache and the queue are left
    /// alone.
    /// </summary>
    public static void RemoveFile() {
        ManagedFile f = Instance.pending;
        Instance.pending = null;
        if (f == null) {
            return;
        }
        DeleteFile(f.path);
        f.downloaded = false;
        Debug.Log("DownloadFileManager RemoveFile " + f.path);
        CustomUnityAnalytics.LogRemoveFile(f.logID);
    }

    void Update() {
        // The head of the queue starts once the previous transfer has ended.
        if (request == null && queue.Count > 0) {
            ManagedFile f = queue[0];
            Debug.Log("DownloadFileManager start " + f.url);
            request = UnityWebRequest.Get(f.url);
            request.SendWebRequest();
            StartCoroutine(Transfer(f, request));
        }
    }

    private IEnumerator Transfer(ManagedFile f, UnityWebRequest www) {
        // CancelDownload aborts and clears request, which ends the wait.
        while (request == www && !www.isDone) {
            yield return null;
        }
        // Cancelled: Update may already have started a new request, so this one disposes only its
        // own and leaves the field alone.
        if (request != www) {
            www.Dispose();
            yield break;
        }

        // Cleared before the file work so the next queued file starts even if this one fails.
        request = null;
        queue.Remove(f);
        string error = www.error;
        // A server error status counts as a failure, logged as, for example, "HTTP 404".
        if (error == null && www.isHttpError) {
            error = "HTTP " + www.responseCode;
        }
        if (error == null) {
            // The whole body goes to the cache path, then replaces any existing file at the final
            // path; any I/O exception becomes the error and leaves downloaded unset.
            try {
                Directory.CreateDirectory(Path.GetDirectoryName(f.cache));
                File.WriteAllBytes(f.cache, www.downloadHandler.data);
                Directory.CreateDirectory(Path.GetDirectoryName(f.path));
                DeleteFile(f.path);
                File.Move(f.cache, f.path);
                f.downloaded = true;
            } catch (System.Exception e) {
                error = e.Message;
            }
        }
        www.Dispose();

        if (error == null) {
            Debug.Log("DownloadFileManager complete " + f.path);
        } else {
            Debug.LogError("DownloadFileManager failed " + f.url + ": " + error);
            // The partial cache file is removed, and the menu is told through the same handler
            // used when there is no connection.
            DeleteFile(f.cache);
            OnMenu(m => m.HandleConnectionError(), m => m.HandleConnectionError());
        }
    }

    private static ManagedFile FindFile(string id) {
        foreach (ManagedFile f in MainController.Files) {
            if (f.id == id) {
                return f;
            }
        }
        return null;
    }

    private static void DeleteFile(string path) {
        if (File.Exists(path)) {
            File.Delete(path);
        }
    }

    // Calls the menu of the open scene, 2D or 3D
    private static void OnMenu(System.Action<SceneManager2D> a2, System.Action<SceneManager3D> a3) {
        // The 2D menu wins if both are present; with neither, only an error is logged.
        SceneManager2D m2 = FindObjectOfType<SceneManager2D>();
        SceneManager3D m3 = FindObjectOfType<SceneManager3D>();
        if (m2) {
            a2(m2);
        } else if (m3) {
            a3(m3);
        } else {
            Debug.LogError("DownloadFileManager no open menu");
        }
    }
}
