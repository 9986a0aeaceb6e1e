using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/*
 * One image of the catalogue: saved once in the persistent data folder,
 * then loaded through MemoryManager's caches keyed by its path
 */
public class WWWFileImage {
    public bool IsValid;
    public Sprite LoadedSprite;
    public Texture2D LoadedTexture2D;

    private string file;
    private string path;

    public WWWFileImage() {

    }

    /// <summary>
    /// Keeps file, path and validity; loaded sprite and texture are loaded again on the copy.
    /// </summary>
    public WWWFileImage(WWWFileImage f) {
        file = f.file;
        path = f.path;
        IsValid = f.IsValid;
    }

    /// <summary>
    /// Coroutine: an image already saved at basePath + file is valid at once; otherwise it is
    /// fetched from baseUrl + file and saved there.
    /// </summary>
    public IEnumerator DownloadToPersistentData(string file, string baseUrl, string basePath, MonoBehaviour mono) {
        this.file = file;
        path = basePath + file;
        IsValid = false;

        if (string.IsNullOrEmpty(file)) {
            Debug.LogError("WWWFileImage DownloadToPersistentData no file name");
            yield break;
        }

        if (File.Exists(path)) {
            IsValid = true;
            yield break;
        }

        UnityWebRequest www = UnityWebRequest.Get(baseUrl + file);
        yield return www.SendWebRequest();

        if (www.error == null && !www.isHttpError) {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, www.downloadHandler.data);
            IsValid = true;
            Debug.Log("WWWFileImage DownloadToPersistentData saved " + path);
        } else {
            Debug.LogError("WWWFileImage DownloadToPersistentData " + baseUrl + file + " failed: " + (www.error ?? "HTTP " + www.responseCode));
        }
        www.Dispose();
    }

    public IEnumerator LoadTexture(MonoBehaviour mono) {
        Decode();
        yield break;
    }

    /// <summary>
    /// With useCache the sprite is taken from, or added to, MemoryManager's sprite cache.
    /// </summary>
    public IEnumerator LoadSprite(MonoBehaviour mono, bool useCache) {
        if (useCache && IsValid && MemoryManager.CheckSpriteCacheForKey(path)) {
            LoadedSprite = MemoryManager.GetSpriteFromCache(path);
            LoadedTexture2D = LoadedSprite.texture;
            yield break;
        }

        LoadedSprite = null;
        if (Decode()) {
            LoadedSprite = Sprite.Create(LoadedTexture2D, new Rect(0, 0, LoadedTexture2D.width, LoadedTexture2D.height), new Vector2(0.5f, 0.5f));
            if (useCache) {
                MemoryManager.AddToSpriteCache(path, LoadedSprite);
            }
        }
    }

    // The saved file into LoadedTexture2D, from or into the texture cache; false when it does not decode
    private bool Decode() {
        LoadedTexture2D = null;
        if (!IsValid) {
            return false;
        }

        if (MemoryManager.CheckTexture2DCacheForKey(path)) {
            LoadedTexture2D = MemoryManager.GetTexture2DFromCache(path);
            return true;
        }

        Texture2D tex = new Texture2D(2, 2);
        if (File.Exists(path) && tex.LoadImage(File.ReadAllBytes(path))) {
            tex.name = file;
            MemoryManager.AddToTexture2DCache(path, tex);
            LoadedTexture2D = tex;
            return true;
        }

        Debug.LogError("WWWFileImage Decode failed " + path);
        IsValid = false;
        return false;
    }
}
