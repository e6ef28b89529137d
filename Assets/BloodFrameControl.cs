/*
 * Shows a red screen border at full opacity when IsHitted is set to true, then fades it in Update
 * until its alpha reaches zero and hides it again. Other scripts reach it through the static
 * Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 被香蕉击中时的红色屏幕边框：显示后逐渐淡出
/// </summary>
public class BloodFrameControl : MonoBehaviour {

    public static BloodFrameControl Instance;

    public Image BloodImage;                                   //红色边框图片

    /// <summary>
    /// Only alpha is non-zero, so subtracting this times deltaTime lowers alpha by one per second
    /// and leaves the red untouched: a hit fades out in about one second.
    /// </summary>
    Color TempColor = new Color(0, 0, 0, 1);

    private bool _IsHitted;
    public bool IsHitted
    {
        get
        {
            return _IsHitted;
        }
        set
        {
            if (value)
            {
                transform.localScale = Vector3.one;            //显示边框，透明度为1
                SetAlpha(1);
            }
            else
            {
                transform.localScale = Vector3.zero;
                SetAlpha(0);
            }
            _IsHitted = value;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        IsHitted = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsHitted)
        {
            BloodImage.color -= TempColor * Time.deltaTime;     //逐渐淡出
            if (BloodImage.color.a <= 0)
            {
                // The subtraction can take alpha below zero, so clearing IsHitted sets it back to
                // exactly 0 and scales the frame to zero.
                IsHitted = false;
            }
        }
    }

    void SetAlpha(float a)
    {
        Color c = BloodImage.color;
        c.a = a;
        BloodImage.color = c;
    }
}
