/*
 * This is a single-instance audio player that downloads a clip from a path with WWW the first time
 * that path is requested. It caches the clip by path, so later requests for the same path play
 * without downloading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GhostSpeak : MonoBehaviour
{
    public static GhostSpeak Instance;
    public AudioSource audioSource;
    public float Volume { set { audioSource.volume = value; } get { return audioSource.volume; } }

    private Dictionary<string, AudioClip> DicDownloadAudioClip = new Dictionary<string, AudioClip>();
    void Awake()
    {
        Instance = this;
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
    public void PlayAudio(string path) 
    {
        StartCoroutine(DownloadAndPlay(path));
    }

    IEnumerator DownloadAndPlay(string path) 
    {
        AudioClip AC;
        if (DicDownloadAudioClip.ContainsKey(path))
        {
             AC = DicDownloadAudioClip[path];
        }
        else 
        {
            WWW Download = new WWW(path); 
            yield return Download;
            // A failed download is logged and not cached, so the next request for the path tries
            // again.
            if (Download.error != null)
            {
                Debug.Log(Download.error);
                yield break;
            }
            AC = Download.audioClip;
            DicDownloadAudioClip[path] = AC;
        }
        // A single AudioSource is shared, so a new clip replaces whatever is playing.
        audioSource.clip = AC;
        audioSource.Play();
    }


}
