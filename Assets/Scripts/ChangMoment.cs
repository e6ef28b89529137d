/*
 * Shows a picture from a URL in one RawImage, using a texture cache shared through ObjectPool so
 * that a URL is downloaded again only if no earlier download succeeded. The instance that ran
 * Start last is reachable through a static accessor.
 */
using UnityEngine;
using System.Collections;

public class ChangMoment : MonoBehaviour {

    private static ChangMoment changMoment;
    public UnityEngine.UI.RawImage imgMoment;

    // Use this for initialization
    void Start () {
        changMoment = this;
    }

    /// <summary>
    /// Returns null until some instance has run Start.
    /// </summary>
    public static ChangMoment getInstance()
    {
        return changMoment;
    }

    public void ChangImg(string urls)
    {
        StartCoroutine(ReplaceImg(urls));
    }
    private IEnumerator ReplaceImg(string url)
    {
        // A cached texture is applied at once, without waiting a frame.
        if (ObjectPool.Instance.DicAllDownloadTextures.ContainsKey(url))
        {
            imgMoment.texture = ObjectPool.Instance.DicAllDownloadTextures[url];
        }
        else
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                imgMoment.texture = www.texture;
                // Only successful downloads are cached, so a failed URL is fetched again on the
                // next call.
                ObjectPool.Instance.DicAllDownloadTextures[url] = www.texture;
            }
            else {
                Debug.Log(www.error);
            }
            www.Dispose();
        }
    }
}
