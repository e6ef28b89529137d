/*
 * Runs a spinning plane that grows in when switched on and shrinks away when switched off. Setting
 * IsInvoke true arms the grow phase, and Update scales the plane up to 1.5, fires AfterScaled once
 * and clears it, all while spinning it about its local Y axis. Setting IsInvoke false only arms
 * the shrink phase. The backing flag stays true, so Update keeps running until the scale reaches
 * zero, and only then does the plane count as inactive.
 */
using UnityEngine;

public class MagicPlaneControl : MonoBehaviour
{
    public static MagicPlaneControl Instance;

    private bool _IsInvoke;
    /// <summary>
    /// Because the false branch leaves _IsInvoke unchanged, callers still read true for the whole
    /// shrink.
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
                IsStartScale = true;
                IsEndScale = false;
                _IsInvoke = value;
            }
            else
            {
                IsStartScale = false;
                IsEndScale = true;
            }
        }
    }

    float RotateAngle;
    bool IsStartScale;
    bool IsEndScale;
    public CallBack AfterScaled;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (IsInvoke)
        {
            if (IsStartScale)
            {
                // Grows by 1.5 per second, so from zero it reaches 1.5 in about one second; the
                // else branch clamps any overshoot to exactly 1.5.
                if (transform.localScale.x < 1.5)
                {
                    transform.localScale += Vector3.one * Time.deltaTime * 1.5f;
                }
                else
                {
                    IsStartScale = false;
                    transform.localScale = Vector3.one * 1.5f;
                    if (AfterScaled != null)
                    {
                        AfterScaled();
                        // Cleared after firing, so a new callback must be assigned before each
                        // grow.
                        AfterScaled = null;
                    }
                }
            }
            // Spins at 300 degrees per second around Y, with X fixed at 90 and Z at -180.
            RotateAngle += 300 * Time.deltaTime;
            transform.localRotation = Quaternion.Euler(90, RotateAngle, -180);
            #region 关闭该控件
            if (IsEndScale)
            {
                // From 1.5 the shrink takes about one second. The last step can dip below zero;
                // the next frame clamps the scale to zero and clears _IsInvoke.
                if (transform.localScale.x > 0)
                {
                    transform.localScale -= Vector3.one * Time.deltaTime * 1.5f;
                }
                else
                {
                    IsEndScale = false;
                    transform.localScale = Vector3.zero;
                    _IsInvoke = false;
                }
            }
            #endregion
        }
    }
}
