/*
 * Keeps the player's banana supply in step with the game server. getBananaCount fetches the user's
 * tool list, fills bananaArry from its data array and stores the count in
 * RentalixGoble.bananaCount and in GameData under BananaCount. It then enables or disables bananas
 * by whether that count is above zero. Each throw goes through ThrowOneBanana, which posts the
 * current item of bananaArry. Only when the server answers result 1 does it advance the index and
 * lower the local count. Bananas start disabled until a fetch reports some.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 这是一个全局管理类，管理当前玩家关于香蕉的数量
/// </summary>
public class BananaCountManager : MonoBehaviour {
    public static BananaCountManager Instance;                    //单例模式
    private bool _IsBananaCanUse=true;                            //表示香蕉是否可用
    public Text bananCountText;                                   //界面香蕉的数量
    public BananaTools[] bananaArry;                              //表示当前玩家拥有香蕉的数组，通过里面获取参数，再提交给服务器
    public Image bananImg;                                        //图片
    public Image bgImg;                                           //背景图片
    internal string ServerUrl = "http://game-server.example/app/";
    /// <summary>
    /// Index of the next item in bananaArry to post on a throw; throwBanana wraps it back to 0 when
    /// it runs past the end.
    /// </summary>
    private  int BananaIndex;

    public bool IsBananaCanUse {                                 //表示香蕉是否可用
        get {
            return _IsBananaCanUse;
        }

        set {
            _IsBananaCanUse = value;
                  
        }
    }

    void Awake() {                                               //初始化单例
        Instance = this;
    }

    void Start () {                                              //初始设置香蕉不可用
        // Bananas are unusable until getBananaCount reports a positive count.
        BananaDisable();
	}

    public void BananaDisable() {                                //不可用
        IsBananaCanUse = false;  
    }

    public void BananaEnable() {                                 //可用   
        IsBananaCanUse = true;
    }

    /// <summary>
    /// 开启协程获取香蕉
    /// </summary>
    public void getBanaCount() {                                  //获取初始的香蕉
        StartCoroutine(getBananaCount());        
    }

    /// <summary>
    /// 执行的协程方法
    /// </summary>
    /// <returns></returns>
    public IEnumerator getBananaCount() {
        string url = ServerUrl + "rentalixWorld/getUserToolList.do";  //发送请求
        WWWForm wform = new WWWForm();                            //发送请求
        wform.headers.Add("user-agent", RentalixNetWork.Instance.GetWWWFormHead);
        wform.AddField("userId", RentalixGoble.userId);
        WWW www = new WWW(url, wform);                            //等待
        yield return www;                                         
        // On a request error only a log is written; the array, count and IsBananaCanUse keep their
        // earlier values.
        if (www.error==null) {                                    //请求成功
            JsonData jsData = JsonMapper.ToObject(www.text);      //字符串转为解析到对象
            // The array is rebuilt to the length of data. For example, three entries give three
            // BananaTools, a count of 3 and "3" stored under BananaCount.
            bananaArry = new BananaTools[jsData["data"].Count];   //data 为所有的的香蕉，创建与数量想等的新的香蕉对象
            JsonData babanaArry = jsData["data"];                 
            for (int i = 0; i < babanaArry.Count; i++) {          //将每一个香蕉属性赋值 进行解析
                BananaTools bananaTool = new BananaTools();
                bananaTool.itemid = babanaArry[i]["itemId"].ToString();
                bananaTool.itemName = babanaArry[i]["itemName"].ToString();
                bananaTool.skillRange = babanaArry[i]["skillRange"].ToString();
                bananaArry[i] = bananaTool; 
            }
            RentalixGoble.bananaCount = babanaArry.Count;             //将香蕉的数量进行保存
            GameData.Instance.SetStringDic("BananaCount", RentalixGoble.bananaCount.ToString());
            if (RentalixGoble.bananaCount <= 0) {                     //对是否可用进行判断
                BananaDisable();
            } else {
                BananaEnable();
            }
        } else {                                                  
            Debug.Log("获取香蕉出错：" + www.error);
        }
    }
    
    public void ThrowOneBanana() {                                //启动协程 扔下了一个香蕉
        // Page code "7" is sent before the request, so it goes out even if the server later
        // refuses the throw.
        AndroidManager.getInstance().sendMobileJumpPage("7");
        StartCoroutine(throwBanana());
    }

    /// <summary>
    /// 协程的具体实现方法
    /// </summary>
    /// <returns></returns>
    public IEnumerator throwBanana() {                           //当触发扔下一个香蕉的时候
        // An empty array sends nothing and leaves the count unchanged. With three items and
        // BananaIndex at 3, the index wraps to 0 and the first item is posted again.
        if (bananaArry.Length>0) {                               //这个定义了，当扔下一个香蕉就会重新从新的数组中重头开始扔
          if (BananaIndex >= bananaArry.Length)
                BananaIndex = 0;
        
            string url =ServerUrl+"rentalixWorld/userUseTools.do";   //发送请求 对服务器保存的香蕉的数量进行减少 
            WWWForm wform = new WWWForm();
            wform.headers.Add("user-agent", RentalixNetWork.Instance.GetWWWFormHead);
            wform.AddField("userId",RentalixGoble.userId);
            wform.AddField("itemId", bananaArry[BananaIndex].itemid.ToString());
            // skillRange must be an integer string. Otherwise int.Parse throws and the coroutine
            // stops before any request is made.
            wform.AddField("skillRange", int.Parse(bananaArry[BananaIndex].skillRange));
            WWW www = new WWW(url, wform);
            yield return www;
            if (www.error==null) {
                JsonData jsData = JsonMapper.ToObject(www.text);//解析
                // Only a result of "1" counts as success; any other answer is logged, and neither
                // the index nor the count changes.
                if (jsData["result"].ToString() == "1") {
                    BananaIndex++;
           
                    // Clamped at zero: a count of 1 becomes 0 and disables bananas, while a count
                    // of 0 stays 0.
                    RentalixGoble.bananaCount =Mathf.Max( 0,RentalixGoble.bananaCount-1);//自己本地也同样减少 扔下了一个香蕉
                    GameData.Instance.SetStringDic("BananaCount", RentalixGoble.bananaCount.ToString());
                    if (RentalixGoble.bananaCount <= 0) {
                        IsBananaCanUse = false;
                    }
                } else {
                    Debug.Log("服务器返回丢香蕉失败：" + jsData.ToJson());
                }
            }else {
                Debug.Log("扔香蕉到服务器失败" + www.error);
            }
        }
    }
    
    /// <summary>
    /// Posts the item id to modifyToolsCount. After success it only checks the existing local count
    /// and does not lower it itself.
    /// </summary>
    public IEnumerator retudceaBanana(string itemId) {           //服务器中减少一个香蕉
       string url = ServerUrl + "rentalixWorld/modifyToolsCount.do";  //发送请求
       WWWForm wform = new WWWForm();
       wform.headers.Add("user-agent", RentalixNetWork.Instance.GetWWWFormHead);
       wform.AddField("userId", RentalixGoble.userId);
       wform.AddField("itemId", itemId);
       WWW www = new WWW(url, wform);
       yield return www;
        if (www.error == null) {
            Debug.Log("服务器减少一个香蕉的方法执行成功");
            Debug.Log(www.text);
            if (RentalixGoble.bananaCount <= 0) {
                BananaDisable();
        }
    }else {
            Debug.Log("扔香蕉到服务器失败" + www.error);
    }
  }
}

/// <summary>
/// 一层封装
/// </summary>
public class BananaTools {                                     
    /// <summary>
    /// Fields hold the server values as strings; skillRange is parsed to int only when a throw is
    /// posted.
    /// </summary>
    public string itemid;
    public string itemName;
    public string skillRange;
}
