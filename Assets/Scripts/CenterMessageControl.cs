/*
 * Singleton centre-screen text: ShowCenterMessage shows it in opaque white, and Update then fades
 * it out and hides it by zero scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class CenterMessageControl : MonoBehaviour {

    public static CenterMessageControl Instance;

    public Text CenterText;

    private bool _IsInvoke;

    Color TempColor = new Color(0,0,0,1);
    /// <summary>
    /// Visibility is set by scale, not by disabling the object, so Update keeps running.
    /// </summary>
    public bool IsInvoke
    {
        get
        {
            return _IsInvoke;
        }
        set
        {
            if (value)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
            _IsInvoke = value;
        }
    }

    void Awake ()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (IsInvoke)
        {
            // TempColor has only alpha, so alpha drops by one per second; starting from 1 it falls
            // below 0.1 after about 0.9 s, which hides the panel.
            CenterText.color -= (Time.deltaTime * TempColor);
            if (CenterText.color.a <0.1f)
            {
                IsInvoke = false;
            }
        }
	}

    public void ShowCenterMessage(string m)
    {
        CenterText.text = m;
        IsInvoke = true;
        CenterText.color = Color.white;
    }
}
