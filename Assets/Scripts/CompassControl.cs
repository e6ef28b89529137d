/*
 * Shows a compass panel at full scale while IsInvoke is true, and each frame turns its needle
 * toward the world direction AimDri relative to where the main camera faces. IsNearBy switches
 * between the near and far marker objects. Other scripts reach it through the static Instance set
 * in Awake.
 */
using UnityEngine;

/// <summary>
/// 导航罗盘面板：指针指向目标方向，附近/远处显示不同的标记
/// </summary>
public class CompassControl : MonoBehaviour {

    public static CompassControl Instance;

    public Transform Needle;                     //指针
    public GameObject NearMark;                  //附近的标记
    public GameObject FarMark;                   //远处的标记

    public Vector3 AimDri;                       //目标方向(世界坐标，x向东，z向北)

    private bool _IsInvoke;
    private bool _IsNearBy;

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

    public bool IsNearBy
    {
        get
        {
            return _IsNearBy;
        }
        set
        {
            // The two markers are always set to opposite states, so exactly one of them shows.
            NearMark.SetActive(value);
            FarMark.SetActive(!value);
            _IsNearBy = value;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsInvoke)
        {
            TurnNeedle();
        }
    }

    //指针转向：目标的方位角减去摄像机的朝向(都从北方顺时针计算)
    void TurnNeedle()
    {
        // A zero AimDri would give a heading of 0, so the needle keeps its last angle instead of
        // pointing north.
        if (AimDri.x == 0 && AimDri.z == 0)      //还没有目标方向
        {
            return;
        }
        Vector3 camForward = Camera.main.transform.forward;
        // Atan2(x, z) gives degrees clockwise from +z, which is north. A forward of (1,0,0) gives
        // 90 and a forward of (0,0,-1) gives 180.
        float camHeading = Mathf.Atan2(camForward.x, camForward.z) * Mathf.Rad2Deg;
        // With a target due east (90) and the camera facing north (0), the needle gets z = -90, a
        // clockwise quarter turn on screen.
        float aimHeading = Mathf.Atan2(AimDri.x, AimDri.z) * Mathf.Rad2Deg;
        //UI上z轴正方向为逆时针，所以取负值
        Needle.localEulerAngles = new Vector3(0, 0, -(aimHeading - camHeading));
    }
}
