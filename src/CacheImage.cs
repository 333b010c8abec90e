/*
 * Load runs as a coroutine on the owner given to Cache and ends in at most one callback call. A
 * file already at persistentDataPath/name is read and reported with type cache. Otherwise the url
 * is fetched, its bytes are written to that file and the type is download. A download that reports
 * an error is only logged, and the callback is never called for it.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Fetches a picture on the owner's coroutines and keeps it under persistentDataPath; a picture
/// already kept there for that name is read from there instead.
/// </summary>
public class CacheImage
{
    public delegate void CacheCallback(string name, Texture2D texture2D, string type);

    private MonoBehaviour owner;
    private CacheCallback callback;

    public static CacheImage Cache(MonoBehaviour owner, CacheCallback callback)
    {
        CacheImage cache = new CacheImage();
        cache.owner = owner;
        cache.callback = callback;
        return cache;
    }

    public void DownLoad(string url, string name)
    {
        owner.StartCoroutine(Load(url, name));
    }

    IEnumerator Load(string url, string name)
    {
        string path = Application.persistentDataPath + "/" + name;
        string type = "cache";
        byte[] bytes;
        if (File.Exists(path))
        {
            bytes = File.ReadAllBytes(path);
        }
        else
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("CacheImage download " + url + " with error:" + www.error);
                yield break;
            }
            bytes = www.bytes;
            File.WriteAllBytes(path, bytes);
            type = "download";
        }
        // The 2x2 size is only a start: LoadImage resizes the texture to the decoded picture.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(bytes);
        Debug.Log("CacheImage " + type + ":" + name);
        callback(name, texture, type);
    }
}
