/*
 * Full-screen image fader driven from Update. Setting IsGoDark shows the mask at alpha 0 and
 * raises alpha by one per second until it is opaque, then runs AfterDarked once and clears it.
 * Setting IsGoLight starts at alpha 1 and lowers it to 0. Darkening is checked first, so it wins
 * when both flags are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DarkScreenMask : MonoBehaviour {

    public static DarkScreenMask Instance;

    public Image DarkImage;

    private bool _IsInvoke;
    private bool _IsGoDark;
    private bool _IsGoLight;

    Color TempColor = new Color(0, 0, 0, 1);

    public CallBack AfterDarked;
    

    #region 属性赋值
    /// <summary>
    /// Showing through IsInvoke jumps straight to alpha 1 with no fade.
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
                SetAlpha(1);
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
            _IsInvoke = value;
        }
    }

    public bool IsGoDark
    {
        get
        {
            return _IsGoDark;
        }
        set
        {
            if (value)
            {
                SetAlpha(0);
                transform.localScale = Vector3.one;
            }
            _IsGoDark = value;
        }
    }
    public bool IsGoLight
    {
        get
        {
            return _IsGoLight;
        }
        set
        {
            if (value)
            {
                SetAlpha(1);
                transform.localScale = Vector3.one;
            }
            _IsGoLight = value;
        }
    }
    #endregion
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (IsGoDark)
        {
            GoDarkMethod();
        }
        else if (IsGoLight)
        {
            GoLightMethod();
        }
    }

    void GoDarkMethod()
    {
        if (DarkImage.color.a < 1)
        {
            DarkImage.color += TempColor * Time.deltaTime;
        }
        else
        {
            // Clearing the flag stops further frames, and the mask stays shown at full alpha.
            IsGoDark = false;
            if (AfterDarked != null)
            {
                AfterDarked.Invoke();
                AfterDarked = null;
            }
        }
    }

    void GoLightMethod()
    {
        if (DarkImage.color.a > 0)
        {
            DarkImage.color -= TempColor * Time.deltaTime;
        }
        else
        {
            // The mask keeps scale one after fading out; only setting IsInvoke to false hides it.
            IsGoLight = false;
        }
    }


    /// <summary>
    /// Clamps the value to the 0–1 range and resets the tint to white, so any earlier RGB on
    /// DarkImage is replaced.
    /// </summary>
    void SetAlpha(float a)
    {
        a = Mathf.Max(0, Mathf.Min(1, a));
        DarkImage.color = new Color(1, 1, 1, a);
    }
}
