/*
 * Central bridge between the native mobile host and the game. Incoming commands are routed by
 * number to public methods whose names begin with "Recive", and replies go back through
 * AndroidManager as 'code#payload'. Awake stores the singleton and builds a name-to-method table
 * by reflection, so a new handler only needs a public method named Recive plus its code. Handlers
 * act on other singletons such as ObjectPool, OpenCamera, GetGPS, GameData and MyGhostUIControl.
 * Several of them start coroutines that either request data from the server with WWW or spread
 * object setup over time. ServerUrl is static and shared, and switching environments changes it
 * together with BananaCountManager's copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
//总管

/// <summary>
/// 后20：外部发送的信息
/// 2001：重启摄像头(内存溢出时)
/// 2002：设置是否获取GPS并移动角色，如果为向Unity发送2002#0，则需要客户端另开线程去传递经纬度；发1则Unity获取
/// 2003：暂停游戏(防止游戏闪退异常)
/// 2004：恢复游戏
/// 2005：设置游戏内游戏时间倍率()
/// 2006：横竖屏转换(只需传递宽和高)(而且会自动检测调整小鬼ui显示效果和截屏大小)
/// 2007：传递经纬度（需要经纬度参数）
/// 2008：设置服务器(测试环境还是生产环境)
/// 2009：转换平面的方向(有时候进入游戏会发生平面朝向不对的情况)
/// 2010：设置 是否开启镜头画面(第一次开启后，以后开启将会很快)
/// 2011：设置 是否需要角色在真实世界移动(网络游戏取消)
/// 2012：发送一个延迟激活的方法（目前Time参数必须是float）
/// 2013：供给外部获取服务器环境配置的方法
/// 2014：增加能量点
/// 2015：获取当前的能量点
/// 2016：设置帧数[不要超过20](较好的帧数是20)
/// 2017：设置说话音量
/// 2018：更换背景音乐
/// 2019：设置窗口失去焦点后是否下降目标帧率
/// 2020：设置窗口失去焦点后目标帧率
/// 2021：获取屏幕的高&宽
/// 2022：设置画面开启大小
/// 2023: 控制“网络UI”。(后接一个字符串)
/// 2026: 进入空场景
/// 2027：回到小鬼场景
/// 2028：手动给游戏对象添加NetWorkControl_UI组件
/// 
/// 3001：请求重新拉取周围香蕉资源
/// 3002：关联香蕉，可按照香蕉数值进行设置
/// 
/// 4001：进行一次吹气操作
/// 4002：进行一次状态切换
/// 4003：进行一次状态切换，需要切换的状态为后面需要传递的参数（”0：平静，1：生气，2：调情1，3：调情2，4：调情3，5：下雨“）
/// 4004：进行一次UI显示（最大限度显示，调用有Input的方法）
/// 4005：进行一次UI显示（需要切换的状态为后面需要传递的参数（”0：平静，1：生气，2：调情1，3：调情2，4：调情3，5：下雨“），调用有Input的方法）
/// 4006：进行一次对话更换（调用没有参数的ShowMessage）
/// 4007：进行一次对话更换（调用没有参数的ShowMessage，并且天空画面的UI显示回答的文字框）
/// 4008：强制退出游戏进程
/// </summary>
public class RentalixNetWork : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component's Awake has run.
    /// </summary>
    public static RentalixNetWork Instance;
    //实例化
    //Awake
    void Awake()
    {
        Instance = this;//实例化
        SetAllMethod();//初始化方法
    }

    /// <summary>
    /// Every request in this class builds its URL from the current value, and Recive2008 can
    /// replace it at run time.
    /// </summary>
    public static string ServerUrl = "http://server.example/LEVEMC";

    /// <summary>
    /// The string differs only by platform: iPhone gets its own label, and every other platform,
    /// the editor included, is labelled Android.
    /// </summary>
    public string GetWWWFormHead
    {
        get
        {
            string NewHead = @"RENTALIX/2.2.0(";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                NewHead += "iPhone; ";
            }
            else
            {
                NewHead += @"Android;";
            }
            NewHead += @"Unity3D";
            NewHead += @"; Scale/2.00)";
            return NewHead;
        }
    }

    /// <summary>
    /// Filled once in Awake. Keys are full method names such as Recive2006, and GetMethods returns
    /// public methods only, so private helpers never appear.
    /// </summary>
    private Dictionary<string, System.Reflection.MethodInfo> DicAllReciveMethod = new Dictionary<string, System.Reflection.MethodInfo>();
    void SetAllMethod()
    {
        Type MyType = typeof(RentalixNetWork);
        System.Reflection.MethodInfo[] AllMethod = MyType.GetMethods();
        for (int i = 0; i < AllMethod.Length; i++)
        {
            if (AllMethod[i].Name.StartsWith("Recive"))
            {
                DicAllReciveMethod.Add(AllMethod[i].Name, AllMethod[i]);
            }
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// MethodType is the bare code, e.g. '2006' becomes Recive2006; unknown codes are dropped
    /// without a log. With Parms the method is invoked at once with one string argument, so a
    /// parameterless handler would throw a parameter-count error. Without Parms,
    /// MonoBehaviour.Invoke schedules it by name with zero delay, which only works for methods
    /// without parameters.
    /// </summary>
    public void InvokeTheMethod(string MethodType, string Parms = null)
    {
        string NewMethod = @"Recive" + MethodType;
        if (DicAllReciveMethod.ContainsKey(NewMethod))
        {
            if (Parms != null)
            {
                DicAllReciveMethod[NewMethod].Invoke(this, new object[] { Parms });
            }
            else
            {
                base.Invoke(NewMethod, 0);
            }
        }
    }

    //1001向服务器发送：用户道具数量列表
    public void Send1001()
    {
        StartCoroutine(ForSend1001());
    }

    IEnumerator ForSend1001()
    {
        Debug.Log("开始获取香蕉数量");
        string url = ServerUrl + @"/rentalixWorld/getUserToolList.do";
        WWWForm wform = new WWWForm();
        wform.AddField(@"userId", RentalixGoble.userId);
        // Adding a form makes WWW send a POST; yielding the WWW suspends the coroutine until the
        // request completes.
        WWW MyWWW = new WWW(url, wform);
        yield return MyWWW;
        if (MyWWW.error == null)
        {
        }
        else
        {
            Debug.Log(MyWWW.error);
        }
    }
    //1002a向服务器发送：点击道具使用
    public void Send1002()
    {
    }

    //1002b向服务器发送：点击道具使用,后接一个道具的ID
    private IEnumerator ForSend1002(string itemID)
    {
        string url = ServerUrl + @"/rentalixWorld/modifyToolsCount.do";
        WWWForm wform = new WWWForm();
        wform.AddField(@"userId", RentalixGoble.userId);
        wform.AddField(@"itemId", itemID);
        WWW wwf = new WWW(url, wform);
        yield return wwf;
    }
    //1003向IOS和Android发送：摄像头跳转页面
    public void Send1003(string message)
    {
        // Every reply this class sends to the host passes through here.
        AndroidManager.getInstance().sendMobileJumpPage(message);
    }
    public void Send1004(int PositionsKey)
    {

    }

    private IEnumerator ForSend1004(string Path)
    {
        // GameData.Version is the cache version, so the bundle is downloaded again only when that
        // number changes.
        WWW w = WWW.LoadFromCacheOrDownload(Path, GameData.Version);
        yield return w;
    }

    //-----------------------------------------------------------
    //1002a框架方法，输出周围地图小鬼的坐标（被异步2的接收事件调用）
    public void Recive1002(string NearMessage)
    {
        // Expects an object with a nearByUser array; each entry needs at least one userMomentList
        // item, and the first item supplies the image URL and moment id.
        JsonData jd = JsonMapper.ToObject(NearMessage)["nearByUser"];
        Debug.Log("当前接收到" + jd.Count + "个小鬼，来自方法1002。");
        // Seven columns per ghost: distance, latitude, longitude, image URL, moment id, user id,
        // and the entry's raw JSON; the coroutines read them back by these fixed indexes.
        string[,] Ghosts = new string[jd.Count, 7];

        for (int i = 0; i < jd.Count; i++)
        {
            String distance = jd[i]["distance"].ToString();
            String latitude = jd[i]["latitude"].ToString();
            String longitude = jd[i]["longitude"].ToString();
            String imageUrl = jd[i]["userMomentList"][0]["smallImageUrl"].ToString();
            String momentId = jd[i]["userMomentList"][0]["momentId"].ToString();
            String userId = jd[i]["userId"].ToString();
            Ghosts[i, 0] = distance;
            Ghosts[i, 1] = latitude;
            Ghosts[i, 2] = longitude;
            Ghosts[i, 3] = imageUrl;
            Ghosts[i, 4] = momentId;
            Ghosts[i, 5] = userId;
            Ghosts[i, 6] = jd[i].ToJson();
        }
        StartCoroutine(ForRecive1002(Ghosts));
    }

    private IEnumerator ForRecive1002(string[,] Ghosts)
    {
        // Waits in one-second steps, since a message can arrive before the scene's pool exists.
        while (ObjectPool.Instance == null)
        {
            Debug.Log("有未创建的对象。");
            yield return new WaitForSeconds(1);
        }
        //调整现在的小鬼数量

        int n = ObjectPool.Instance.InGameGhost.Count - Ghosts.GetLength(0);
        // Shrinks the active list to the new count first, e.g. 8 active and 5 received releases 3,
        // so the loop below can reuse the rest slot by slot.
        if (n > 0)
        {
            ObjectPool.Instance.DownGhostByInt(n);
        }

        for (int i = 0; i < Ghosts.GetLength(0); i++)
        {
            GhostControl NewGC;

            // Slots that exist are reused in order; extra users beyond the current count each take
            // a fresh ghost from the pool.
            if (i < ObjectPool.Instance.InGameGhost.Count)
            {
                if (ObjectPool.Instance.InGameGhost[i].ThisMomentID != ClickGhost.Instance.ThisMomentID)
                {
                    NewGC = ObjectPool.Instance.InGameGhost[i];
                }
                else
                {
                    NewGC = ObjectPool.Instance.GetAGhost;      //被点击的小鬼留着，此用户换一个新的小鬼
                }
            }
            else
            {
                NewGC = ObjectPool.Instance.GetAGhost;
            }

            // A non-integer distance or bad coordinate throws here and ends the coroutine, so
            // ghosts already processed keep their new data.
            NewGC.Distance = Int32.Parse(Ghosts[i, 0]);
            NewGC.Latitude = Double.Parse(Ghosts[i, 1]);
            NewGC.Longtitude = Double.Parse(Ghosts[i, 2]);
            NewGC.ImageURL = Ghosts[i, 3];
            NewGC.ThisMomentID = Ghosts[i, 4];
            NewGC.UserID = Ghosts[i, 5];
            NewGC.ThisJson = Ghosts[i, 6];
            NewGC.CharmPoint = 0;
            // Each ghost starts from the camera's current position with a random texture before
            // RandomAPosition places it.
            NewGC.StartPosition = Camera.main.transform.position;
            NewGC.Texture = ObjectPool.Instance.GetGhostTexture("Random");//先设置随机贴图
            if (NewGC.IsInvoke != true)
            {
                NewGC.IsInvoke = true;
            }
            NewGC.RandomAPosition();
            //与图片相关的在控制服务器获取小鬼图片（不在此进行）

            Debug.Log("生产小鬼完毕，ID：" + NewGC.UserID);
            // The 0.2-second gap spreads the setup of many ghosts over time instead of one frame.
            yield return new WaitForSeconds(0.2f);
        }

    }

    //1003框架方法，删除某个地图小鬼（被异步2的接收事件调用）
    public void Recive1003(string id)
    {
        Debug.Log("需要删除的小鬼的ID" + id);
        //找到那个ID，然后删除那个GameObject.

        bool found = false;
        for (int i = ObjectPool.Instance.InGameGhost.Count - 1; i >= 0; i--)   //回收时会从列表中移除，所以倒着遍历
        {
            // Every ghost with this user id is released, not just the first match.
            if (ObjectPool.Instance.InGameGhost[i].UserID == id)
            {
                ObjectPool.Instance.InGameGhost[i].IsInvoke = false;
                found = true;
                Debug.Log("删除成功；");
            }
        }
        if (!found)
        {
            Debug.Log("无此小鬼");
        }
    }

    //1004框架方法，生成某个地图小鬼（被异步2的接收事件调用）
    public void Recive1004(string NearMessage)
    {
        // Builds the same seven-column table as Recive1002 from the single userLoginNotice object,
        // and the coroutine always takes a fresh pooled ghost for it rather than reusing one.
        string[,] Ghosts = new string[1, 7];
        JsonData jd = JsonMapper.ToObject(NearMessage)["userLoginNotice"];
        String distance = jd["distance"].ToString();
        String latitude = jd["latitude"].ToString();
        String longitude = jd["longitude"].ToString();
        String imageUrl = jd["userMomentList"][0]["smallImageUrl"].ToString();
        String momentId = jd["userMomentList"][0]["momentId"].ToString();
        String userId = jd["userId"].ToString();
        Ghosts[0, 0] = distance;
        Ghosts[0, 1] = latitude;
        Ghosts[0, 2] = longitude;
        Ghosts[0, 3] = imageUrl;
        Ghosts[0, 4] = momentId;
        Ghosts[0, 5] = userId;
        Ghosts[0, 6] = jd.ToJson();
        StartCoroutine(ForRecive1004(Ghosts));
    }

    private IEnumerator ForRecive1004(string[,] Ghosts)
    {
        for (int i = 0; i < Ghosts.GetLength(0); i++)
        {
            GhostControl NewGC = ObjectPool.Instance.GetAGhost;
            NewGC.Distance = Int32.Parse(Ghosts[i, 0]);
            NewGC.Latitude = Double.Parse(Ghosts[i, 1]);
            NewGC.Longtitude = Double.Parse(Ghosts[i, 2]);
            NewGC.ImageURL = Ghosts[i, 3];
            NewGC.ThisMomentID = Ghosts[i, 4];
            NewGC.UserID = Ghosts[i, 5];
            NewGC.ThisJson = Ghosts[i, 6];
            NewGC.CharmPoint = 0;
            Debug.Log("已经上线的小鬼的此刻ID：" + NewGC.ThisMomentID + "，来自方法1004。");
            NewGC.StartPosition = Camera.main.transform.position;
            NewGC.Texture = ObjectPool.Instance.GetGhostTexture("Random");//先设置随机贴图
            if (NewGC.IsInvoke != true)
            {
                NewGC.IsInvoke = true;
            }
            NewGC.RandomAPosition();
            //与图片相关的在控制服务器获取小鬼图片（不在此进行）
            yield return new WaitForSeconds(1);
        }
    }

    //1005框架方法，全部删除地图小鬼（被异步2的接收事件调用，不懂为啥没有参数）
    public void Recive1005()
    {
        // Passing the current count releases every active ghost.
        ObjectPool.Instance.DownGhostByInt(ObjectPool.Instance.InGameGhost.Count);
    }

    //1006框架方法，选中某个小鬼（被异步2的接收事件调用）
    public void Recive1006(string str)
    {
        //接收小鬼的ID后查找是否有这个小鬼,有就给ClickGhost赋值，没有就空
        try
        {
            // Linear search by user id: the first match becomes the chosen ghost, and no match
            // clears the choice. Failures, such as a missing pool, are only logged.
            for (int i = 0; i < ObjectPool.Instance.InGameGhost.Count; i++)
            {
                if (ObjectPool.Instance.InGameGhost[i].UserID == str)
                {
                    ClickGhost.Instance.ChoseGhost = ObjectPool.Instance.InGameGhost[i];
                    return;
                }
            }
            ClickGhost.Instance.ChoseGhost = null;
        }
        catch (Exception ex)
        {
            Debug.Log("执行1006方法出错：" + ex.Message);
        }
    }

    //1007方法：由C#向Unity发送：查询当前活跃的小鬼数量
    public void Recive1007()
    {
        // Replies with the active count, e.g. '1007#4' when four ghosts are active.
        Send1003(@"1007#" + ObjectPool.Instance.InGameGhost.Count);
    }

    //1008方法：由C#像Unity发送：删除/添加数量为“Count”的小鬼
    public void Recive1008(string Count)
    {
        try
        {
            int Number = int.Parse(Count);
            // Releases the first Number ghosts, capped at the list size: '3' with 5 active
            // releases indexes 2, 1 and 0, while zero or a negative value releases none.
            for (int i = Math.Min(ObjectPool.Instance.InGameGhost.Count, Number) - 1; i >= 0; i--)   //回收时会从列表中移除，所以倒着遍历
            {
                ObjectPool.Instance.InGameGhost[i].IsInvoke = false;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法1008出错：" + ex.Message);
        }
    }

    //1011方法：由C#向Unity发送：是否需要点击小鬼
    public void Recive1011(string juge)
    {
        // Only the exact text '0' turns ghost choosing off; any other value turns it on.
        bool isNotNeed = juge == "0";
        ClickGhost.Instance.NeedChooseGhost = !isNotNeed;
    }

    //2001方法：重启摄像头(内存溢出时候)
    public void Recive2001()
    {
        OpenCamera.Instance.RestartCamera();
    }

    //2002方法：设置是否获取GPS并移动角色，如果为向Unity发送2002#0，则需要客户端另开线程去传递经纬度
    public void Recive2002(string juge)
    {
        // Only '1' lets Unity read GPS itself; any other value leaves location updates to
        // Recive2007.
        if (juge == "1")
        {
            GetGPS.Instance.IsGetGPSByUnity = true;
        }
        else
        {
            GetGPS.Instance.IsGetGPSByUnity = false;
        }
    }

    //2003方法：暂停游戏(防止游戏闪退异常)
    public void Recive2003()
    {
        // A zero time scale also freezes every WaitForSeconds delay in this class, including
        // pending Recive2012 calls, until 2004 or 2005 sets it again.
        Time.timeScale = 0.0f;
    }

    //2004方法：恢复游戏
    public void Recive2004()
    {
        Time.timeScale = 1.0f;
    }

    //2005方法：设置游戏内游戏时间倍率
    public void Recive2005(string v)
    {
        // Any float is accepted, e.g. '0.5' runs game time at half speed; a non-number throws, and
        // nothing here catches it.
        Time.timeScale = float.Parse(v);
    }

    //2006方法：横竖屏转换(只需传递宽和高)(会自动检测调整小忘ui显示效果和截屏大小)
    public void Recive2006(string XandY)
    {
        try
        {
            // Format 'width*height' or 'width*height*scale', e.g. '1080*1920*1'. Other field
            // counts are parsed but then ignored, and a single field throws into the catch below.
            string[] Points = XandY.Split('*');
            int x = int.Parse(Points[0]);
            int y = int.Parse(Points[1]);

            if (Points.Length == 2)
            {
                OpenCamera.Instance.SetScreenAndPlane(x, y);
            }
            else if (Points.Length == 3)
            {
                int needScale = int.Parse(Points[2]);
                OpenCamera.Instance.SetScreenAndPlane(x, y, needScale);
            }
        }
        catch (Exception ex)
        {
            Debug.Log("指令2006出错：" + ex.Message);
        }
    }

    //2007方法：发给Unity经纬度(在不获取GPS的情况而且的时候)(需要参数Double)
    public void Recive2007(string message)
    {
        // Format 'latitude*longitude', latitude first.
        double LA = double.Parse(message.Split('*')[0]);
        double LO = double.Parse(message.Split('*')[1]);
        Debug.Log("获得经纬度：【" + LA + "," + LO + "】");
        GetGPS.Instance.ReciveLocation(LA, LO);
    }
    //2008方法：设置服务器
    public void Recive2008(string TorP)
    {
        // Only '0' selects the test server; any other value selects production. Both addresses
        // change together so this class and the banana manager use the same environment.
        if (TorP == "0")
        {
            Debug.Log("已更改为测试环境！");
            ServerUrl = @"http://192.168.1.177:8001/LEVEMC";
            BananaCountManager.Instance.ServerUrl = @"http://192.168.1.177:8001/LEVEMC/";
        }
        else
        {
            Debug.Log("已更改为生产环境！");
            ServerUrl = @"http://server.example/LEVEMC";
            BananaCountManager.Instance.ServerUrl = @"http://server.example/LEVEMC/";
        }
    }
    //2009方法：转换平面的方向(有时候会发生平面方向不对的情况)
    public void Recive2009()
    {
        OpenCamera.Instance.TwistPlane();
    }

    //2010方法：设置 是否开启镜头画面(第一次开启后，以后开启将会很快)
    public void Recive2010(string juge)
    {
        // Only '0' closes the camera image; any other value opens it.
        if (juge == "0")
        {
            OpenCamera.Instance.IsOpen = false;
        }
        else
        {
            OpenCamera.Instance.IsOpen = true;
        }
    }

    //2011方法：设置 是否需要角色在位置移动
    public void Recive2011(string juge)
    {
        // Only '0' stops GPS-driven movement; any other value enables it.
        if (juge == "0")
        {
            GetGPS.Instance.NeedMoveByGPS = false;
        }
        else
        {
            GetGPS.Instance.NeedMoveByGPS = true;
        }
    }

    //2012方法：发送一个延迟激活的方法
    public void Recive2012(string str)
    {
        try
        {
            // Format 'code*seconds' or 'code*seconds*args', e.g. '2006*1.5*1080*1920' calls
            // Recive2006 with '1080*1920' after 1.5 seconds. Argument fields are rejoined with '*'
            // and the trailing separator removed, so a nested command keeps its own separators.
            string[] Values = str.Split('*');
            float time = float.Parse(Values[1]);
            string message = string.Empty;
            if (Values.Length >= 3)
            {
                for (int i = 2; i < Values.Length; i++)
                {
                    message += Values[i] + "*";
                }
                message = message.Remove(message.Length - 1);
                StartCoroutine(ForRecive2012(Values[0], time, message));
            }
            else
            {
                StartCoroutine(ForRecive2012(Values[0], time));
            }
           
            Debug.Log("延迟" + time + "秒激活方法：" + Values[0] + "，参数：" + message);
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法2012出错：" + ex.Message);
        }
    }

    private IEnumerator ForRecive2012(string type, float time,string parms = null)
    {
        // This delay follows scaled time, so pausing with 2003 also holds back the delayed call.
        yield return new WaitForSeconds(time);
        Debug.Log("延迟激活方法" + type + "成功！");
        // Runs through the normal dispatcher, so an unknown code is dropped and a call without
        // arguments goes through Invoke.
        InvokeTheMethod(type, parms);
    }

    //2013：供给外部获取服务器环境配置的接口
    public void Recive2013()
    {
        Send1003(@"2013#" + RentalixNetWork.ServerUrl);
    }

    //2014：外部给内部增加能力,后续接受一个参数，数值为增加点能力值（需要把这些数据放到游戏数据类上GameData）
    public void Recive2014(string n)
    {
        try
        {
            // Reads the stored energy as an integer, adds n and stores the sum as a string, e.g.
            // 10 plus '5' stores '15'; a non-integer n throws before anything is written.
            GameData.Instance.SetStringDic("EnergyPoint", (GameData.Instance.GetIntFromDic("EnergyPoint") + int.Parse(n)).ToString());
        }
        catch (Exception ex)
        {
            Debug.Log("执行2014方法出错：" + ex.Message);
        }
    }

    //2015：外部获取当前能量（并向外部发送信息）（需要把这些数据放到游戏数据类上GameData）
    public void Recive2015()
    {
        Send1003(@"2015#" + GameData.Instance.GetString("EnergyPoint"));
    }

    //2016：设置帧数[不要超过20](较好的帧数是20)
    public void Recive2016(string Fps)
    {
        try
        {
            GameData.Instance.TargetFPS = int.Parse(Fps);
            Debug.Log("成功设置目标刷新率为：" + Fps);
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法2016出错：" + ex.Message);
        }

    }

    //2017：设置说话音量
    public void Recive2017(string Vol)
    {
        try
        {
            // The input is a percentage, e.g. '80' becomes a volume of 0.8.
            GhostSpeak.Instance.Volume = float.Parse(Vol) / 100.0f;
        }
        catch (Exception ex)
        {
            Debug.Log("执行2017方法出错：" + ex.Message);
        }
    }

    //2018：更换背景音乐
    public void Recive2018(string Url)
    {
        try
        {
            GhostSpeak.Instance.PlayAudio(Url);
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法2018出错：" + ex.Message);
        }
    }
    //2019：设置窗口失去焦点后是否下降目标帧率
    public void Recive2019(string juge)
    {
        // Only '0' turns the lower frame rate on focus loss off; any other value turns it on.
        if (juge == "0")
        {
            GameData.Instance.IsNeedScaleTargetFrameRoteWhenLoseFocus = false;
        }
        else
        {
            GameData.Instance.IsNeedScaleTargetFrameRoteWhenLoseFocus = true;
        }
    }

    //2020：设置窗口失去焦点后目标帧率
    public void Recive2020(string Rote)
    {
        try
        {
            GameData.Instance.LowTargetFrameRote = int.Parse(Rote);
        }
        catch (Exception ex)
        {
            Debug.Log("执行2020方法出错：" + ex.Message);
        }
    }

    //2021：视图大小发生变化时候向客户端发送当前长宽
    public void Recive2021()
    {
        // Height comes first, e.g. '2021#1920*1080' on a portrait screen 1080 pixels wide.
        Send1003(@"2021#" + Screen.height + @"*" + Screen.width);
    }

    //2022：设置画面开启关闭
    public void Recive2022(string juge)
    {
        try
        {
            // Only '0' hides. Besides the camera flag, the plane's parent is scaled to zero to
            // hide it or to one to show it.
            OpenCamera.Instance.IsOpen = (juge == "0" ? false : true);
            OpenCamera.Instance.CameraPlane.transform.parent.localScale = (juge == "0" ? Vector3.zero : Vector3.one);
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法2022出错：" + ex.Message);
        }
    }

    //2023方法：控制“网络UI”。(后接一个字符串)
    public void Recive2023(string mes)
    {
        string[] Values = mes.Split('*');
        // The whole string is passed on so the UI can read its own arguments, e.g.
        // 'Panel*Resize*300*200' finds 'Panel' and resizes it to 300 by 200. An unregistered name
        // throws KeyNotFoundException, and nothing here catches it.
        NetworkControl_UI.DicAllNetworkUI[Values[0]].DoMethod(Values[1], mes);
    }

    //2026方法：切换至空白场景
    public void Recive2026()
    {
        // LoadScene completes in the next frame, so the '22' reply goes out before the empty scene
        // is active.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
        Send1003(@"22");
        Debug.Log("进入空场景");
    }

    //2027方法：回到小鬼场景
    public void Recive2027()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        Debug.Log("回到小鬼场景");
    }

    /// <summary>
    /// 2028：添加一个控制网络UI的组件
    /// </summary>
    /// <param name="goName">游戏对象名</param>
    public void Recive2028(string goName)
    {
        // GameObject.Find only returns active objects, so a hidden object can't be given the
        // component this way.
        GameObject NewGO = GameObject.Find(goName);
        if (NewGO == null)
        {
            Debug.Log("没有此游戏对象：" + goName);
        }
        else
        {
            NetworkControl_UI NC = NewGO.GetComponent<NetworkControl_UI>();
            if (NC == null)
            {
                NC = NewGO.AddComponent<NetworkControl_UI>();
                // Calling Init here puts the object in the dictionary before its own Start runs,
                // so a 2023 command right after can reach it.
                NC.Init();
                Debug.Log(goName + "已经成功添加控制！");
            }
            else
            {
                Debug.Log(goName + "已经被添加了控制！");
            }
        }
        
    }


    //3001：请求重新拉取周围香蕉资源
    public void Recive3001()
    {
        // The old bananas are released at once while the request runs, and new ones appear only
        // when the response arrives without error.
        StartCoroutine(ForRecive3001());
        for (int i = ObjectPool.Instance.InGameBanana.Count - 1; i >= 0; i--)   //回收时会从列表中移除，所以倒着遍历
        {
            ObjectPool.Instance.InGameBanana[i].IsInvoke = false;
        }
    }

    private IEnumerator ForRecive3001()
    {
        string url = ServerUrl + @"/rentalixWorld/getUserNearToolList.do";
        WWWForm wform = new WWWForm();
        wform.AddField(@"userId", RentalixGoble.userId);
        wform.AddField(@"latitude", GetGPS.Instance.Latitude + "");
        wform.AddField(@"longitude", GetGPS.Instance.Longitude + "");
        Debug.Log("开始读香蕉");

        WWW www = new WWW(url, wform);

        yield return www;

        if (www.error == null)
        {
            //开始解析
            JsonData jd = JsonMapper.ToObject(www.text)["data"];
            //取出内容，随机取
            JsonData babanaArry = jd;
            Debug.Log("香蕉读取完毕，周围香蕉数量为" + jd.Count);
            // At most six bananas are shown: with more than six, six distinct entries are drawn at
            // random, each pick removed from the working list so it can't be drawn twice.
            if (jd.Count > 6)
            {
                JsonData NewJD = new JsonData();
                List<JsonData> Listj = new List<JsonData>();

                for (int i = 0; i < jd.Count; i++)
                {
                    Listj.Add(jd[i]);
                }

                for (int i = 0; i < 6; i++)
                {
                    int n = UnityEngine.Random.Range(0, Listj.Count);
                    NewJD.Add(Listj[n]);
                    Listj.RemoveAt(n);
                }
                babanaArry = NewJD;
            }


            //随机取出来之后，拿到物体池实例化
            //随机出现的位置，是在当前位置点，向着香蕉ID为0摄像机(真实世界的香蕉)的方向上，沿前方5个单位，加上一个1.5范围内随机矩阵。
            for (int i = 0; i < Mathf.Min(babanaArry.Count,6); i++)
            {
                BananaControl NewBC = ObjectPool.Instance.GetABanana;
                NewBC.ID = babanaArry[i]["itemId"].ToString();
                NewBC.name = babanaArry[i]["itemName"].ToString();
                NewBC.Longitude = babanaArry[i]["longitude"].ValueAsDouble();
                NewBC.Latitude = babanaArry[i]["latitude"].ValueAsDouble();
                NewBC.Distance = (float)babanaArry[i]["distance"].ValueAsDouble();
                NewBC.SkillRange = (float)babanaArry[i]["skillRange"].ValueAsDouble();
                //向量的方向=[(被测向量的经纬=>unity世界系统中的向量坐标)-(中心点的向量坐标)].normalized;
                Vector3 dri = (GetGPS.Instance.GetUnityWorldPositionByTrapeze(NewBC.Longitude, NewBC.Latitude) - GetGPS.Instance.GetUnityWorldPositionByTrapeze(GetGPS.Instance.WebLongtitude, GetGPS.Instance.WebLatitude)).normalized;
                // Only the direction is kept from the coordinates, so a banana 10 m away and one 2
                // km away in the same direction get the same spot before the random offset.
                NewBC.transform.position = Camera.main.transform.position + dri * 5;
                //增加一些随机位移
                NewBC.transform.position += new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-1.5f, 1.5f));
                NewBC.IsInvoke = true;
                NewBC.IsUserBanana = false;
                // Listing it in InGameBanana lets the next 3001 release it.
                ObjectPool.Instance.InGameBanana.Add(NewBC);
            }
        }
        else
        {
            Debug.Log("获取周围香蕉出现错误：" + www.error);
        }
    }

    //随机返回Number数量的JsonData数组
    private JsonData RandomInRange(JsonData JD, int Number)
    {
        // Returns the input itself when it has Number entries or fewer; otherwise a new array of
        // Number distinct random entries.
        if (JD.Count <= Number)
        {
            return JD;
        }
        else
        {
            JsonData NewJD = new JsonData();
            List<JsonData> Listj = new List<JsonData>();
            for (int i = 0; i < JD.Count; i++)
            {
                Listj.Add(JD[i]);
            }

            for (int i = 0; i < Number; i++)
            {
                int n = UnityEngine.Random.Range(0, Listj.Count);
                NewJD.Add(Listj[n]);
                Listj.RemoveAt(n);
            }

            return NewJD;
        }
    }
    //3002：关联香蕉，可按照香蕉数值进行设置
    public void Recive3002(string Number)
    {
        // Number is how many thrown bananas to keep; the excess is released from the front, e.g. 5
        // thrown and '2' releases 3. Each pass reads index 0, so releasing a banana must remove it
        // from BananThrow.
        int DeleteCount = ObjectPool.Instance.BananThrow.Count - int.Parse(Number);
        Debug.Log("回收" + DeleteCount + "个香蕉");
        for (; DeleteCount > 0; DeleteCount--)
        {
            ObjectPool.Instance.BananThrow[0].IsInvoke = false;
        }
    }

    //3003：关闭/ 开启道具框
    public void Recive3003(string mes)
    {
        if (mes == "1")
        {
            UIControl.Instance.ControlAllToolsPanel(true);
            // The tool exit button follows the panel through a 2023 command sent down the normal
            // incoming-message path rather than by touching the UI directly.
            AndroidManager.getInstance().GetMessageFromIOSorAndroid("2023#Button_ToolExit*IsInvoke*1");
        }
        else
        {
            UIControl.Instance.ControlAllToolsPanel(false);
            AndroidManager.getInstance().GetMessageFromIOSorAndroid("2023#Button_ToolExit*IsInvoke*0");
        }
    }

    //4001：进行一次吹气操作
    public void Recive4001()
    {
        //是否已经启动魔法师的
        if (MyGhostControl.Instance.IsInvoke == true)
        {
            return;
        }
        else
        {
            // The magic plane starts only if it is not already running, and Appear is handed over
            // as its AfterScaled callback before it starts.
            if (MagicPlaneControl.Instance.IsInvoke == false)
            {
                MagicPlaneControl.Instance.AfterScaled = MyGhostControl.Instance.Appear;
                MagicPlaneControl.Instance.IsInvoke = true;
            }
        }
    }

    //4002：进行一次状态切换
    public void Recive4002(string StateType)
    {
        try
        {
            // 4002 and 4004 parse a number and call the integer overloads, while 4003 and 4005
            // pass the text to the string overloads.
            MyGhostUIControl.Instance.SwitchTheState(int.Parse(StateType));
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法4002出错：" + ex.Message);
        }
    }

    //4003：进行一次状态切换，需要切换的状态为后面需要传递的参数（”0：平静，1：开心，2：调情，3：生气，4：下雨“
    public void Recive4003(string StateMessage)
    {
        try
        {
            MyGhostUIControl.Instance.SwitchTheState(StateMessage);
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法4003出错：" + ex.Message);
        }
    }

    //4004：进行一次UI显示（最大限度显示，调用有Input的方法）
    public void Recive4004(string InputType)
    {
        try
        {
            MyGhostUIControl.Instance.ShowWithInput(int.Parse(InputType));
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法4004出错：" + ex.Message);
        }
    }

    //4005：进行一次UI显示（需要切换的状态为后面需要传递的参数（”0：平静，1：开心，2：调情，3：生气，4：下雨“，调用有Input的方法）
    public void Recive4005(string InputMessage)
    {
        try
        {
            MyGhostUIControl.Instance.ShowWithInput(InputMessage);
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法4005出错：" + ex.Message);
        }
    }

    //4006：进行一次对话更换（调用没有参数的ShowMessage）
    public void Recive4006(string ShowType)
    {
        try
        {
            MyGhostUIControl.Instance.ShowMessage(int.Parse(ShowType));
            MyGhostUIControl.Instance.IsZeroToOne = true;
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法4006出错：" + ex.Message);
        }
    }

    //4007：进行一次对话更换（调用没有参数的ShowMessage，并且天空画面的UI显示回答的文字框）
    public void Recive4007(string ShowMessage)
    {
        try
        {
            MyGhostUIControl.Instance.ShowMessage(ShowMessage, () =>
            {
                // The host receives '4007' when the message display invokes this callback.
                Send1003(@"4007");
            });
            MyGhostUIControl.Instance.IsZeroToOne = true;
        }
        catch (Exception ex)
        {
            Debug.Log("执行方法4007出错：" + ex.Message);
        }
    }

    //4008：强制退出游戏进程
    public void Recive4008()
    {
        try
        {
            // Same effect as sending 4006 with '10'.
            MyGhostUIControl.Instance.ShowMessage(10);
            MyGhostUIControl.Instance.IsZeroToOne = true;
        }
        catch (Exception ex)
        {
            Debug.Log("执行4008方法出错：" + ex.Message);
        }
    }
}
