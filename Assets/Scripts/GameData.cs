/*
 * Shared, single-instance key/value store of strings that other scripts read and write by key. It
 * has int and float readers that parse on each read. Text components registered through
 * GetString(Text) are remembered by object name, so a later SetStringDic updates their displayed
 * text directly. Start sets the frame rate and begins two downloads from the Android package.
 * Their text is cut into sections between "<START>" and "<END>", and "key#value" sections go into
 * the store, with shop entries under indexed keys. The frame rate is lowered while the app is
 * paused and, if enabled, while it is out of focus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
//声明可能开发的游戏类型
internal enum GameType
{   //无游戏
    NoGame,//扔香蕉游戏
    ThrowBanana,//弓箭游戏
    BowAndArrow,

}

public class GameData : MonoBehaviour {

    static public int Version = 1;


    public static GameData Instance;

    /// <summary>
    /// Every value is kept as a string, and numeric getters parse it on each read.
    /// </summary>
    private Dictionary<string, string> DicAllStringData = new Dictionary<string, string>();

    /// <summary>
    /// Maps a Text object's name to its component so SetStringDic can refresh on-screen text when
    /// that key changes.
    /// </summary>
    private Dictionary<string, Text> _DicAllText=new Dictionary<string,Text>();
    Dictionary<string, Text> DicAllText { get { return _DicAllText; } set {
        _DicAllText = value;
    } }

    public bool IsStartedGame; 
    #region 全局游戏数据


    /// <summary>
    /// 打靶游戏的总分
    /// </summary>
    public int ShootGameScore 
    {   get 
        {
            // A missing key reads as "0" through GetString, so an unset score is 0.
            return GetIntFromDic("ShootGameScore");
        } 
        set 
        {
            SetStringDic("ShootGameScore", value.ToString());
        } 
    }

    public int HightestScoreInShootGame
    {
        get 
        {
            return GetIntFromDic("HightestScoreInShootGame");
        }
        set
        {
            // The value is stored only if it is higher than the current one, so this setter can
            // never lower or reset the score.
            if (value > HightestScoreInShootGame)
            {
                SetStringDic("HightestScoreInShootGame", value.ToString());
            }
        }
    }


    #endregion
    private GameType _NowGame;
    internal GameType NowGame { get { return _NowGame; } set { _NowGame = value; } }
    int _TargetFPS=60;

    /// <summary>
    /// Applies only to focus loss; pausing always lowers the rate.
    /// </summary>
    public bool IsNeedScaleTargetFrameRoteWhenLoseFocus;
    public int LowTargetFrameRote = 4;
    public int TargetFPS { get {
        return _TargetFPS;
    } 
        set {
        _TargetFPS = value;
        Application.targetFrameRate = value;
    } }
    
	void Awake(){
        Instance = this;
    }
    #region 游戏初始化以及快速调用
    void Start()
    {
        // Self-assignment runs the setter so the stored value reaches Application.targetFrameRate.
        TargetFPS = TargetFPS;
        GetTextFile();
        GetFoodShop();
        // The downloads finish in later frames, so if a text file holds an "EnergyPoint" entry, it
        // will replace this value.
        SetStringDic("EnergyPoint", "10");
    }
    void Update()
    {
    }

    void OnApplicationFocus(bool focus){
        if(focus){
           TargetFPS = TargetFPS;
        }
        else{
            if (IsNeedScaleTargetFrameRoteWhenLoseFocus)
            {
                Application.targetFrameRate = LowTargetFrameRote;
            }
        }
    }

    void OnApplicationPause(bool pause) {
        if (pause)
        {
            Application.targetFrameRate = LowTargetFrameRote;
        }
        else
        {
            TargetFPS = TargetFPS;
        }
    }
    #endregion

    public void SetStringDic(string key,string value) 
    {
        if (DicAllStringData.ContainsKey(key)) 
        {
            DicAllStringData[key] = value;
        }
        else
        {
            DicAllStringData.Add(key, value);
        }

        if (DicAllText.ContainsKey(key)) 
        {
            // A registered Text shows the new value immediately, without waiting for its own
            // refresh.
            DicAllText[key].text = value;     
        }
    }

    public string GetString(Text text) 
    {
        // The key is the Text object's name, so such objects must be named exactly as their data
        // keys. Registering the same name again replaces the stored reference.
        string TextName=text.name;

        if (!DicAllText.ContainsKey(TextName))
        {
            DicAllText.Add(TextName,text);
        }
        else
        {
            DicAllText[TextName] = text;
        }

        if (DicAllStringData.ContainsKey(TextName))
        {
           return DicAllStringData[TextName];
        }
        else 
        {
            // Unlike the string overload, a missing key returns "0" without logging.
            return "0";       
        }
    }


    /// <summary>
    /// 通过键值对得到字符串值
    /// </summary>
    public string GetString(string Str)
    {
        if (DicAllStringData.ContainsKey(Str))
        {
            return DicAllStringData[Str];
        }
        else
        {
            Debug.Log("无此键值：" + Str);
            return "0";
        }
    }

    /// <summary>
    /// 通过键值对得到整形值
    /// </summary>
    public int GetIntFromDic(string key) 
    {
        // int.Parse throws FormatException when the stored string is not an integer.
        return int.Parse(GetString(key));
    }
    /// <summary>
    /// 通过键值对得到浮点值
    /// </summary>
    public float GetFloatFromDic(string key) 
    {
        return float.Parse(GetString(key));
    }






    /// <summary>
    /// 存储数据
    /// </summary>
    public void SaveData() 
    {
        // Only the high score is written to PlayerPrefs.
        PlayerPrefs.SetInt("HightestScoreInShootGame", HightestScoreInShootGame);
    }

    /// <summary>
    /// 载入数据
    /// </summary>
    public void LoadData() 
    {
        if (PlayerPrefs.HasKey("HightestScoreInShootGame"))
        {
            // Goes through the setter, so the saved score is applied only when it is higher than
            // the current one.
            HightestScoreInShootGame = PlayerPrefs.GetInt("HightestScoreInShootGame");
        }
    }
  /// <summary>
  /// 获取文本
  /// </summary>
    private void GetTextFile()
    {
        // The jar:file URL points at an entry inside the Android package, which WWW can read
        // there.
        string JarPath = "jar:file:///" + Application.dataPath + "!/assets/Dialogue.txt";
        StartCoroutine(DownloadTextFile(JarPath, GhostDialogue));
    }
    private void GetFoodShop()
    {
        string JarPath = "jar:file:///" + Application.dataPath + "!/assets/FoodShop.txt";
        StartCoroutine(DownloadTextFile(JarPath, SetNearFoodShop));
    }
    

    IEnumerator DownloadTextFile(string FullPath,SaveDataCallBack ADCB)
    {
        WWW www = new WWW(FullPath);
        Debug.Log("加载地址：" + FullPath);
        // Waits until the download completes, so the callback runs in a later frame than Start.
        yield return www;
        if (www.error == null)
        {
            ADCB(SplitByString(www.text, "<START>"));
        }
        else
        {
            Debug.Log("加载出错：" + www.error);
        }
        www.Dispose();
    }

    

    private void GhostDialogue(string[] Strs) 
    {
        //分割看看
        for (int i = 0; i < Strs.Length; i++)
        {
            // Only sections with exactly one '#' are kept. "Title#Hello" stores Hello under Title,
            // while "a#b#c" or a section without '#' is ignored.
            string[] Info =Strs[i].Split(new char[] { '#' });
            if (Info.Length == 2)
            {
                if (DicAllStringData.ContainsKey(Info[0]))
                {
                    DicAllStringData[Info[0]] = Info[1];
                    
                }
                else 
                {
                    DicAllStringData.Add(Info[0],Info[1]);
                }
            }
        }
    }
    private void SetNearFoodShop(string[] Strs)
    {
        //分割看看
        const string NearbyFoodShop = "NearbyFoodShop";
        // The loop counter becomes both the key index and the final count. Skipped sections still
        // use up an index, so with three sections of which the second is malformed, keys 0 and 2
        // exist and the count is "3".
        int TempCount=0;
        for (TempCount= 0; TempCount < Strs.Length; TempCount++)
        {
            string[] Info = Strs[TempCount].Split(new char[] { '#' });
            if (Info.Length == 2)
            {
                // Keys look like "NearbyFoodShop0Name" and "NearbyFoodShop0Location".
                string NameKey = NearbyFoodShop + TempCount + "Name";
                string LocationKey = NearbyFoodShop + TempCount + "Location";
                if (DicAllStringData.ContainsKey(NameKey))
                {
                    DicAllStringData[NameKey] = Info[0];
                    DicAllStringData[LocationKey] = Info[1];
                }
                else
                {
                    DicAllStringData.Add(NameKey, Info[0]);
                    DicAllStringData.Add(LocationKey, Info[1]);
                }
            }
        }
        // The count is stored under "NearByFoodShopCount", with a capital B unlike the per-shop
        // prefix, and readers must use this exact spelling.
        if (DicAllStringData.ContainsKey("NearByFoodShopCount"))
        {
            DicAllStringData["NearByFoodShopCount"] = TempCount.ToString();
        }
        else
        {
            DicAllStringData.Add("NearByFoodShopCount", TempCount.ToString());
        }
    }

    public string[] SplitByString(string FullStr, string SplitStr)
    {
        // Scans one character at a time. Each occurrence of SplitStr closes the current piece and
        // cuts it at "<END>". Example: "<START>a<END>\n<START>b<END>" yields ["", "a", "b"],
        // because the leading marker closes an empty piece. That empty piece counts as a section
        // in SetNearFoodShop, so shop indices start at 1 there.
        List<string> ListStringList = new List<string>();
        string TempString = string.Empty;
        for (int i = 0; i < FullStr.Length; i++) 
        {
               if (IsStartWith(FullStr, SplitStr, i))
               {
                    //剪切后存储列表（文本以开始字符串开头时，前面是空的一段）
                   if (TempString != string.Empty)
                   {
                       // Any non-empty piece before a marker must contain "<END>"; otherwise
                       // IndexOf returns -1 and Substring throws.
                       TempString = TempString.Substring(0, TempString.IndexOf("<END>"));
                   }
                   ListStringList.Add(TempString);
                   
                   //开始下一个
                   TempString = string.Empty;
                   //将索引值跳到结束字符串位置
                   i += SplitStr.Length-1;

               }
               else 
               {
                  //逐个增   
                   TempString += FullStr[i];

               }
        }

        // The last piece is cut only if it contains "<END>" and is dropped when empty.
        if (TempString != string.Empty) 
        {
            //最后一段同样剪掉结束字符串
            if (TempString.Contains("<END>"))
            {
                TempString = TempString.Substring(0, TempString.IndexOf("<END>"));
            }
            ListStringList.Add(TempString);
        }

        return ListStringList.ToArray();
    }

    public bool IsStartWith(string FullStr, string SplitStr, int Index) 
    {

        // A marker cannot fit in the remaining text, so it cannot match here.
        if (FullStr.Length - Index < SplitStr.Length)
        {
            return false;
        }
        else 
        {
            for (int i = 0; i < SplitStr.Length; i++)
            {
                if (SplitStr[i] != FullStr[i + Index])
                {
                    return false;
                }
            }
        }
        return true;
    }
}
