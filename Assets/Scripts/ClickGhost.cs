/*
 * Turns left mouse clicks into ghost selection. Update ignores clicks over the GraphicRaycaster's
 * UI, raycasts into the scene and assigns ChoseGhost: a clickable ghost, or null for the Plane or
 * empty space when IsCanClickNull allows it. The setter does the work: picking a different ghost
 * makes the old one fly away and clears the stored moment data, a new ghost switches to the
 * compass view and copies its moment ID and JSON, a repeat click moves or starts the ghost, and
 * null returns to the tools panel. ClickToiOSMoment later sends the stored JSON to the mobile
 * side.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class ClickGhost : MonoBehaviour {
    public static ClickGhost Instance;

    private GhostControl _ChoseGhost;
    public EventSystem eventSystem;
    public GraphicRaycaster GR;

    Ray r;
    RaycastHit h;
    private bool _NeedChooseGhost = true;
    private string _ThisMomentID = string.Empty;
    //下一个处理的消息
    internal string ThisJson = string.Empty;

    /// <summary>
    /// 是否可以点击空地
    /// </summary>
    public bool IsCanClickNull = true;

    public GhostControl ChoseGhost
    {
        get
        {
            return _ChoseGhost;
        }
        // Until the last line, ChoseGhost still holds the previous ghost, so these comparisons
        // tell a new pick from a repeat click; clicking ghost A twice runs ClickGhostFirst(A) and
        // then AfterDoubleClick.
        set
        {
            //如果之前已经选过小鬼，那么就将之前的小鬼飞走
            if (ChoseGhost != null)
            {
                if (value != ChoseGhost)
                {
                    ThisMomentID = string.Empty;
                    ThisJson = string.Empty;
                    ChoseGhost.FlyAway();
                    ChoseGhost.IsFrontOfUser = false;
                    Debug.Log("更换点击小鬼");
                }
            }

            // Choosing null after a ghost has been selected first flies that ghost away above,
            // then shows the tools panel and hides the compass.
            if (value == null)
            {
				Debug.Log ("点击到空");
				AndroidManager.getInstance ().sendMobileJumpPage ("6");
                UIControl.Instance.ControlToolsPanel(true);
                UIControl.Instance.ControlCompassPanel(false);
                UIControl.Instance.ControlAllToolsPanel(false);
            }
            else
            {
                if (value == ChoseGhost)
                {
                    Debug.Log("再次点击小鬼");
                    AfterDoubleClick();
                }
                else
                {
                    ClickGhostFirst(value);
                }
            }
            _ChoseGhost = value;
        }
    }



    /// <summary>
    /// Update handles clicks only while this is true.
    /// </summary>
    public bool NeedChooseGhost
    {
        get
        {
            return _NeedChooseGhost;
        }
        set
        {
            _NeedChooseGhost = value;
        }
    }

    public string ThisMomentID
    {
        get
        {
            return _ThisMomentID;
        }
        set
        {
            _ThisMomentID = value;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0) && NeedChooseGhost)
        {
            // Any UI hit under the pointer swallows the click before the scene raycast.
            if (CheckGuiRaycastObjects()) return;   //是否点击到UI
            r = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(r,out h))
            {
                if (h.collider.gameObject.CompareTag("ghost"))
                {
                    GhostControl Ghost = h.collider.GetComponent<GhostControl>();
                    // A ghost that cannot be clicked leaves the current selection unchanged.
                    if (Ghost.IsCouleBeClick)
                    {
                        ChoseGhost = Ghost;
                    }
                    Debug.Log("点击到小鬼；"+Ghost.IsCouleBeClick);
                }
                else if (h.collider.gameObject.name == "Plane")
                {
                    if (IsCanClickNull)
                    {
                        ChoseGhost = null;
                        Debug.Log("点击到Plane");
                    }
                    else
                    {
                        Debug.Log("点击到空Plane，但是被拦截了！");
                    }
                }
                else if (h.collider.gameObject.CompareTag("MyGhost"))
                {
                    MyGhostControl MyGhost = h.collider.gameObject.GetComponent<MyGhostControl>();
                    Debug.Log("点击到了：" + MyGhost.gameObject.tag);                        //点击到了自己的小鬼
                }
            }
            else
            {
                if (IsCanClickNull)
                {
                    Debug.Log("没点击到");
                    ChoseGhost = null;
                }
                else
                {
                    Debug.Log("点击到空，但是被拦截了！");
                }
            }
        }
	}

    /// <summary>
    /// 射线判断是否射中UI
    /// </summary>
    /// <returns></returns>
    public bool CheckGuiRaycastObjects() 
    {
        // Only GR is queried, so UI under other raycasters does not count; a single result is
        // enough to return true.
        PointerEventData eventData = new PointerEventData(eventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        GR.Raycast(eventData, list);
        return list.Count > 0;
    }

    /// <summary>
    /// Writes the field directly and bypasses the setter, so no page jump or panel change happens.
    /// </summary>
    public void ClearChoose()
    {
        if (ChoseGhost != null)
        {
            ThisMomentID = string.Empty;
            ThisJson = string.Empty;
            ChoseGhost.FlyAway();
            ChoseGhost.IsFrontOfUser = false;
        }
        _ChoseGhost = null;
    }

    public void RefreshNavigation()
    {
        if (ChoseGhost != null)
        {
            // Reloads the selected ghost's image and does nothing when no ghost is selected.
            ChangMoment.getInstance().ChangImg(ChoseGhost.ImageURL);
        }
    }

    /// <summary>
    /// 点击小鬼的第一次处理： 切换界面，刷新图片和对应的聊天内容
    /// </summary>
    /// <param name="ghost"></param>
    void ClickGhostFirst(GhostControl ghost)
    {
        //告诉能力图,附近／远处
        CompassControl.Instance.IsNearBy = ghost.Distance < 200 ? true : false;

        //切换全屏
        UIControl.Instance.ControlToolsPanel(false);
		AndroidManager.getInstance ().sendMobileJumpPage ("2");
        UIControl.Instance.ControlAllToolsPanel(false);
        UIControl.Instance.ControlCompassPanel(true);



        RentalixGoble.currentShowGhostName = null;

        // AimDri is the offset from the GetGPS object to the ghost's GPS position converted into
        // Unity world space.
        CompassControl.Instance.AimDri = GetGPS.Instance.GetUnityWorldPositionByTrapeze(ghost.Longtitude, ghost.Latitude) - GetGPS.Instance.transform.position;

        ChangMoment.getInstance().ChangImg(ghost.ImageURL);
        // Stored so that the next ClickToiOSMoment sends this ghost's moment; switching ghosts
        // clears them again.
        ThisMomentID = ghost.ThisMomentID;
        ThisJson = ghost.ThisJson;

		AndroidManager.getInstance ().sendMobileJumpPage ("5");
    }

    public void ClickToiOSMoment()
    {
        // When no JSON is stored but a ghost is selected, that ghost's current moment data is read
        // again.
        if (ThisJson == string.Empty && ChoseGhost != null)
        {
            ThisJson = ChoseGhost.ThisJson;
            ThisMomentID = ChoseGhost.ThisMomentID;
        }
        Debug.Log("发送新消息到os  当前id" + ThisMomentID);
        AndroidManager.getInstance().sendMobileMoment(ThisJson);
        ChoseGhost.IsCheckedThisMoment = true;
    }

    /// <summary>
    /// 点击到已经点击的小鬼：如果小鬼已经在摄像头前面，那么开始Playing，否则飞到摄像头前面
    /// </summary>
    void AfterDoubleClick()
    {
        // The first repeat click sends the ghost to a point 3 units ahead of the camera in Moving
        // state; once IsFrontOfUser is true, a further click switches it to Playing.
        if (ChoseGhost.IsFrontOfUser)
        {
            ChoseGhost.NowState = "Playing";
            ChoseGhost.Playing();
        }
        else
        {
            //记录位置
            ChoseGhost.MoveAim = Camera.main.transform.position + Camera.main.transform.forward * 3 + Camera.main.transform.up * 0;
            ChoseGhost.IsMove = false;

            //播放动画
            ChoseGhost.transform.up = Vector3.up;
            ChoseGhost.animator.Play("fly2");
            //切换状态
            ChoseGhost.NowState = "Moving";
            ChoseGhost.SetNaughtyAnimiFace();
        }
    }
}
