/*
 * Bridges the Unity scene and the native Android or iOS host. Its single-string public methods
 * turn incoming messages into scene actions: toggling tool, banana and navigation panels, passing
 * GPS coordinates, setting the user id, forwarding JSON, or routing a "code#argument" message to
 * RentalixNetWork. Outbound, it sends page-jump and moment ids to iOS through IOS_Test, or
 * otherwise to the current Android activity. Three public flags let the panel toggles be flipped
 * by hand, since Update inverts the matching property once and clears the flag. At startup it
 * routes "2008#0" through the same dispatcher.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; getInstance returns null before then.
    /// </summary>
    private static AndroidManager _instance;
    public static AndroidManager getInstance() {
        return _instance;
    }

    private bool _Tools = true;
    /// <summary>
    /// The backing field starts true without showKitPanel ever running, so the first toggle through
    /// ToolPanelChange hides the panel. Every assignment calls the panel method, even when the
    /// value does not change.
    /// </summary>
    public bool Tools
    {
        get { return _Tools; }
        set
        {
            if (value)
            {
                showKitPanel();
            }
            else
            {
                hideKitPanel();
            }
            _Tools = value;
        }
    }
    public bool ToolPanelChange;


    private bool _AllTools;
    /// <summary>
    /// Maps to the banana button through ControlAllToolsPanel; it starts false, so the first toggle
    /// shows it.
    /// </summary>
    public bool AllTools
    {
        get { return _AllTools; }
        set
        {
            if(value)
            {
                showBananaButton();
            }
            else
            {
                hideBananaButton();
            }
            _AllTools = value;
        }
    }
    public bool AllToosChange;

    private bool _Navigation;
    /// <summary>
    /// Hiding also clears ClickGhost's current choice, not just the compass.
    /// </summary>
    public bool Navigation
    {
        get { return _Navigation; }
        set
        {
            if (value)
            {
                showNavPanel();
            }
            else
            {
                hideNavPanel();
            }
            _Navigation = value;

        }
    }
    public bool NavigationChange;
    
    public string strFormAndroid = string.Empty;
    public GameObject TestCanvas;

    void Awake() 
    {
        _instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        GetMessageFromIOSorAndroid("2008#0");
    }

    // Update is called once per frame
    void Update ()
    {
        // Each flag is consumed in the same frame it is seen, so setting it once produces exactly
        // one toggle.
        if(NavigationChange)
        {
            Navigation = !Navigation;
            NavigationChange = false;
        }
        if(AllToosChange)
        {
            AllTools = !AllTools;
            AllToosChange = false;
        }
        if(ToolPanelChange)
        {
            this.Tools = !this.Tools;
            ToolPanelChange = false;
        }
    }

    public void sendMobileMoment(string momentId) {
        SetAndroidMoment(momentId);
    }

    //通知安卓
    public void GameIsStart() {
        SetAndroidPageJump("8");
        
    }

    //接收信息并跳转页面，安卓
    public void sendMobileJumpPage(string info) {
        SetAndroidPageJump(info);
    }

    private bool IsPause;
    /// <summary>
    /// IsPause starts false, so the first call sets timeScale to 0 and the next to 1, overwriting
    /// any other timeScale value set elsewhere.
    /// </summary>
    public void PauseOrStart()
    {
        if(!IsPause)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        IsPause = !IsPause;
    }

    #region 经纬度相关的接收信息
    /// <summary>
    /// 接收经纬度
    /// </summary>
    public void ReciveLocation(string message)
    {
        // Coordinates are used only while GetGPS is both getting and needing GPS; otherwise the
        // message is dropped.
        if (GetGPS.Instance.IsGetGPS && GetGPS.Instance.NeedGPS)
        {
            // Expects "longitude*latitude" parsed with invariant culture, so a dot is the decimal
            // mark on any device locale; "116.39*39.9" gives 116.39 and 39.9. Non-numeric text
            // throws FormatException, and a missing '*' throws IndexOutOfRangeException.
            double longitude = double.Parse(message.Split('*')[0], System.Globalization.CultureInfo.InvariantCulture);
            double latitude = double.Parse(message.Split('*')[1], System.Globalization.CultureInfo.InvariantCulture);
            Debug.Log("获得经纬度：【" + longitude + "," + latitude + "】");
            GetGPS.Instance.ReciveLocation(longitude, latitude);
        }
    }
    #endregion


    #region 双平台接收信息
    /// <summary>
    /// 双平台接收信息
    /// </summary>

    public void GetMessageFromIOSorAndroid(string Message)
    {
        // "2008#0" becomes method "2008" with argument "0". Text with no '#' passes null as the
        // argument, and anything after a second '#' is ignored.
        string[] Arr = Message.Split('#');
        if (Arr.Length > 1)
            RentalixNetWork.Instance.InvokeTheMethod(Arr[0], Arr[1]);
        else
            RentalixNetWork.Instance.InvokeTheMethod(Arr[0], null);
    }
    #endregion
    #region 开关相机

    public void PauseCamera()
    {
        OpenCamera.Instance.IsOpen = false;
    }

    public void PlayCamera()
    {
        OpenCamera.Instance.IsOpen = true;
    }

    public void ReStartCamera()
    {
        OpenCamera.Instance.RestartCamera();
    }
    #endregion

    public void SetUserIdString(string abc) {
        // int.Parse throws on non-numeric input before the coroutine starts. The coroutine runs on
        // this MonoBehaviour, so deactivating this object stops the banana-count fetch.
        RentalixGoble.userId = int.Parse(abc);
        //在当前代码中获取香蕉数量
        StartCoroutine(BananaCountManager.Instance.getBananaCount());
    }

    public void SetJsonFromAndroid(string jsonStr) {        
        // The raw JSON is kept in strFormAndroid before it is handed to Recive1002.
        strFormAndroid =jsonStr;
        RentalixNetWork.Instance.Recive1002(jsonStr);
        
    }

    private void SetAndroidMoment(string momentId) {
        try
        {
            // iPhone builds send through IOS_Test and return; every other platform takes the
            // Android path. Any exception is caught and logged, so a failed send does not break
            // the caller.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOS_Test.SendiOSMomentId(momentId);
                return;
            }
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // currentActivity on UnityPlayer is the Android activity hosting the player; the id is
            // delivered by calling its receiveUnityMomentId method.
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("receiveUnityMomentId",momentId);
        }
        catch (System.Exception e)
        {
            Debug.Log("向安卓发送信息出错："+ e.Message);

        }
       
    }

    /// <summary>
    /// Same platform split and exception handling as SetAndroidMoment, calling receiveUnityJumpPage
    /// on Android.
    /// </summary>
    private void SetAndroidPageJump(string info) {

        try
        {
            Debug.Log("===============向安卓/IOS发送了页面跳转信息：" + info + "====================");
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOS_Test.SendiOSPageInfo(info);
                return;
            }
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("receiveUnityJumpPage", info);
        }
        catch (System.Exception e)
        {
            Debug.Log("向安卓/IOS发送信息出错:"+ e.Message);
        }

    }

    /// <summary>
    /// Calling these panel methods directly leaves the matching property's backing field unchanged,
    /// so a later flag toggle inverts the stored value and not the panel's actual state.
    /// </summary>
    public void showKitPanel() {
        Debug.Log("来自IOS/Android的消息：显示道具小按钮");
        UIControl.Instance.ControlToolsPanel(true);
    }

    public void hideKitPanel() {
        Debug.Log("来自IOS/Android的消息：隐藏道具小按钮");
        UIControl.Instance.ControlToolsPanel(false);
    }

    public void showNavPanel() {
        Debug.Log("来自IOS/Android的消息：展示导航面板");
        UIControl.Instance.ControlCompassPanel(true);
    }

    public void hideNavPanel() {
        Debug.Log("来自IOS/Android的消息：隐藏导航面板");
        UIControl.Instance.ControlCompassPanel(false);
        ClickGhost.Instance.ClearChoose();
    }

    public void hideBananaButton() {
        Debug.Log("来自IOS/Android的消息：隐藏香蕉按钮");
        UIControl.Instance.ControlAllToolsPanel(false);
    }

    public void showBananaButton() {
        Debug.Log("来自IOS/Android的消息：展示香蕉按钮");
        UIControl.Instance.ControlAllToolsPanel(true);
    }

    public void openTestCanvas() {
        // TestCanvas must be assigned in the inspector, or both methods throw.
        TestCanvas.SetActive(true);
    }

    public void closeTestCanvas() {
        TestCanvas.SetActive(false);
    }
}
