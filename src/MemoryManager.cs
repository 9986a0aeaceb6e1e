/*
 * Static keyed caches for sprites and textures that last for the whole process until ClearCache
 * empties them. Adding uses Dictionary.Add, which throws on a duplicate key, and the getters throw
 * on a missing key, so callers are expected to test with the Check methods first. Removing or
 * clearing only drops the dictionary references. CacheReference pairs a sprite with its texture.
 */
using System.Collections.Generic;
using UnityEngine;

//Very Light Memory Management, clear during scene transition

public static class MemoryManager {

    static Dictionary<string, CacheReference> graphicCache = new Dictionary<string, CacheReference>();
    static Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();
    static Dictionary<string, Texture2D> texture2DCache = new Dictionary<string, Texture2D>();

    //Add
    public static void AddToSpriteCache(string key, Sprite sprite) {
        // Throws ArgumentException if the key is already cached.
        spriteCache.Add(key, sprite);
    }
    public static void AddToTexture2DCache (string key, Texture2D texture2D) {
        texture2DCache.Add(key, texture2D);
    }

    //Check
    public static bool CheckSpriteCacheForKey(string key) {
        return spriteCache.ContainsKey(key);
    }

    public static bool CheckTexture2DCacheForKey(string key) {
        return texture2DCache.ContainsKey(key);
    }

    //Get
    public static Sprite GetSpriteFromCache(string key) {
        // Throws KeyNotFoundException for an absent key.
        return spriteCache[key];
    }

    public static Texture2D GetTexture2DFromCache(string key) {
        return texture2DCache[key];
    }

    //Remove 
    public static void RemoveSpriteFromCache(string key) {
        // Removing an absent key does nothing and does not throw.
        spriteCache.Remove(key);
    }

    public static void RemoveTexture2DFromCache(string key) {
        texture2DCache.Remove(key);
    }


    //Clear All
    public static void ClearCache() {
        // Clears only the sprite and texture dictionaries.
        ClearSpriteCache();
        ClearTexture2DCache();
    }

    private static void ClearSpriteCache() {
        spriteCache.Clear();
    }

    private static void ClearTexture2DCache() {
        texture2DCache.Clear();
    }
}

/// <summary>
/// Pairs a sprite with a texture; the parameterless constructor leaves both null.
/// </summary>
public class CacheReference {
    public Sprite sprite;
    public Texture2D texture;

    public CacheReference() {

    }

    public CacheReference(Sprite _sprite, Texture2D _texture) {
        sprite = _sprite;
        texture = _texture;
    }
}
