/*
 * Loads prefabs and assets from Unity's Resources folders and caches what it loads in two static
 * dictionaries, keyed by directory and file name. A prefab is cached once and then copied with
 * Object.Instantiate on every Load, so the cached prefab itself never enters the scene. Only the
 * constructor creates the dictionaries, and the Instance getter runs it the first time it is read.
 * Instance must therefore be touched before any static method is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceStation
{
    private static Dictionary<string, GameObject> _GameObjects;
    private static Dictionary<string, Object> _Assets;

    private const string PATH_RESOURCES = "Resources";

    /// <summary>
    /// Each construction replaces both static caches with empty ones, dropping anything already
    /// cached.
    /// </summary>
    public ResourceStation()
    {
        _GameObjects = new Dictionary<string, GameObject>();
        _Assets = new Dictionary<string, Object>();
    }

    private static ResourceStation _Instance = null;
    public static ResourceStation Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new ResourceStation();
            }
            return _Instance;
        }
    }

    public void Initialize()
    {
        
    }

    /// <summary>
    /// Cache key built from the enum member's name and the file: a member X with file "A" gives
    /// "X_A".
    /// </summary>
    private static string Key(eSourceDirectory dir, string fileName)
    {
        return string.Format("{0}_{1}", dir, fileName);
    }

    /// <summary>
    /// Path relative to a Resources folder, such as "X/A", which Resources.Load expects without a
    /// file extension.
    /// </summary>
    private static string GetRelativePath(eSourceDirectory dir, string fileName)
    {
        return string.Format("{0}/{1}", dir, fileName);
    }

    private static GameObject Load(eSourceDirectory dir, string prefabName)
    {
        GameObject gameObject = GetPrefab(dir, prefabName);

        gameObject = Object.Instantiate(gameObject);

        return gameObject;
    }

    private static GameObject Load(eSourceDirectory dir, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject gameObject = GetPrefab(dir, prefabName);

        gameObject = Object.Instantiate(gameObject, position, rotation);
        return gameObject;
    }

    private static GameObject GetPrefab(eSourceDirectory dir, string prefabName)
    {
        GameObject gameObject = GetFromReference(Key(dir, prefabName));
        if (gameObject == null)
        {
            gameObject = (GameObject)LoadPrefab(dir, prefabName);
        }

        return gameObject;
    }

    private static GameObject GetFromReference(string prefab)
    {
        if (_GameObjects.ContainsKey(prefab))
        {
            return _GameObjects[prefab];
        }

        return null;
    }

    /// <summary>
    /// Called only after a cache miss, so Add never meets an existing key on this path.
    /// </summary>
    private static Object LoadPrefab(eSourceDirectory dir, string prefabName)
    {
        Object obj = Resources.Load(GetRelativePath(dir, prefabName), typeof(GameObject));
        _GameObjects.Add(Key(dir, prefabName), (GameObject)obj);

        return obj;
    }

    /// <summary>
    /// The first request for a key loads and stores the asset; later requests return the stored
    /// object cast to T. Assets share the key format with prefabs but use a separate dictionary.
    /// </summary>
    public static T LoadAsset<T>(eSourceDirectory dir, string assetName) where T : Object
    {
        if (!_Assets.ContainsKey(Key(dir, assetName)))
        {
            _Assets.Add(Key(dir, assetName), Resources.Load(GetRelativePath(dir, assetName), typeof(T)));
        }
        return (T)_Assets[Key(dir, assetName)];
    }

    /// <summary>
    /// Public entry for prefabs. It follows the same cache path as GetPrefab, then parents the new
    /// copy under parent.
    /// </summary>
    public static GameObject Load(eSourceDirectory dir, string prefabName, Transform parent)
    {
        GameObject gameObject = GetFromReference(Key(dir, prefabName));
        if (gameObject == null)
        {
            gameObject = (GameObject)LoadPrefab(dir, prefabName);
        }
        gameObject = Object.Instantiate(gameObject, parent);
        return gameObject;
    }
}
