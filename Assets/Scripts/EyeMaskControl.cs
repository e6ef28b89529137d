/*
 * Eyelid overlay made of two images whose heights animate between 0 (open) and the screen height
 * (closed) at 500 pixels per second. OpenEye and CloseEye snap to the opposite end through IsOpen
 * and set flags that Update steps each frame. AfterClosedEyes runs once when closing finishes and
 * is then cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class EyeMaskControl : MonoBehaviour {

    public static float ScreenH = 1080;
    public static float ScreenW = 1920;

    public static EyeMaskControl Instance;

    public Image UpEye;
    public RectTransform UpEyeRect;
    public Image DownEye;
    public RectTransform DownEyeRect;

    private float TempHigh;

    private float TempAlpha = 1;

    private bool IsStartOpenEye = false;
    private bool IsStartCloseEye = false;

    private bool _IsOpen = false;

    public CallBack AfterClosedEyes;

    public bool IsOpen  //如果是Open状态
    {
        get
        {
            return _IsOpen;
        }
        set
        {
            if (value == true)  //直接改为Open状态；
            {
                SetHeight(0);
            }
            else
            {
                SetHeight(ScreenH);   //直接改为Close状态
                SetAlpha(1);
            }
            _IsOpen = value;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        ScreenH = Screen.height;
        ScreenW = Screen.width;
	}
	
	// Update is called once per frame
	void Update () {
        if (IsStartOpenEye)
        {
            OpenEyeMethod();
        }
        else if (IsStartCloseEye)
        {
            CloseEyeMethod();
        }
	}

    void OpenEyeMethod()
    {
        if (TempHigh < ScreenH/2)
        {
            TempAlpha = Mathf.Max(0, TempAlpha - Time.deltaTime * 0.5f);
            SetAlpha(TempAlpha);
        }
		// With ScreenH at 1080, opening takes 2.16 s: 1.08 s down to 540 with no fade, then 1.08 s
		// fading alpha from 1 to about 0.46. Max clamps to exactly 0, so the equality check below
		// ends the animation.
		TempHigh = Mathf.Max(0,TempHigh-Time.deltaTime * 500);
        SetHeight(TempHigh);
        if (TempHigh == 0)
        {
            IsStartOpenEye = false;
            _IsOpen = true;
        }
    }

    void CloseEyeMethod()
    {
        if (TempHigh < ScreenH / 2)
        {
            // Closing from 0 raises alpha only over the first half, so for a height of 1080 alpha
            // stops near 0.54.
            TempAlpha = Mathf.Min(1, TempAlpha + Time.deltaTime * 0.5f);
            SetAlpha(TempAlpha);
        }
		TempHigh = Mathf.Min(ScreenH,TempHigh + Time.deltaTime * 500);
        SetHeight(TempHigh);
        if (TempHigh == ScreenH)
        {
            IsStartCloseEye = false;
            _IsOpen = false;
            if (AfterClosedEyes != null)
            {
                AfterClosedEyes.Invoke();
                AfterClosedEyes = null;
            }
        }
    }

    public void OpenEye()
    {
        IsStartOpenEye = true;
        IsStartCloseEye = false;
        TempAlpha = 1;
        TempHigh = ScreenH;
        IsOpen = false;
    }

    public void CloseEye()
    {
        IsStartCloseEye = true;
        TempAlpha = 0;
        TempHigh = 0;
        // This does not clear IsStartOpenEye, and Update checks opening first; with TempHigh at 0,
        // an open in progress ends on the next frame and closing starts after it.
        IsOpen = true;
    }

    void SetHeight(float h)
    {
        UpEyeRect.sizeDelta = new Vector2(UpEyeRect.sizeDelta.x, h);
        DownEyeRect.sizeDelta = new Vector2(DownEyeRect.sizeDelta.x, h);
		// When h equals ScreenH the lower image sits at +ScreenH/2 and the upper at −ScreenH/2; at
		// 0 these positions swap.
		DownEyeRect.anchoredPosition = new Vector2 (0, h- ScreenH / 2);
		UpEyeRect.anchoredPosition = new Vector2 (0, ScreenH / 2-h);
    }
    void SetAlpha(float a)
    {
        UpEye.color = new Color(1, 1, 1, a);
        DownEye.color = new Color(1, 1, 1, a);
    }
}
