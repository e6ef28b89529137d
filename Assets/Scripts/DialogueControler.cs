/*
 * This is a single-instance dialogue panel that shows a speaker name and a text body chosen by an
 * integer key. It shows and hides itself by scale, so the object stays active. Lines of the form
 * "key#speaker#body" are parsed into two dictionaries sharing the same keys. The speaker's display
 * name is looked up in GameData under the speaker field plus "Name". A click on the panel runs
 * whatever callback SetAfterClick last stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class DialogueControler : MonoBehaviour, IPointerClickHandler
{
    public static DialogueControler Instance;
    bool _IsInvoke;
    public Text SpeakerName;
    public Text DialogueBody;
    public Image SpeakerHeadImage;
    /// <summary>
    /// Scale zero hides the panel visually, while its components keep running and Instance stays
    /// valid.
    /// </summary>
    public bool IsInvoke { get { return _IsInvoke; } 
        set { 
            if (value)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
            _IsInvoke = value;
        
        } }
    #region 按键,IPointerClickHandler
    CallBack AfterClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (AfterClick!=null)
        {
            AfterClick();
        }
    }

    /// <summary>
    /// A null argument is ignored, so the previous callback stays registered and there is no way to
    /// clear it.
    /// </summary>
    public void SetAfterClick(CallBack CB)
    {
        if (CB != null)
        {
            AfterClick = CB;
        }
    }
    #endregion



    void Awake()
    {
        Instance = this;
        
    }

    void Start()
    {
    }
    Dictionary<int, string> DicDialogueHeadName = new Dictionary<int, string>();
    Dictionary<int, string> DicDialogueString = new Dictionary<int, string>();
    void Update() 
    {
    }

    public void JumpToDialogueByKey(int DK)
    {
        // DK must exist in both dictionaries, or the indexers throw KeyNotFoundException. A
        // speaker name missing from GameData displays as "0".
        SpeakerName.text = GameData.Instance.GetString(DicDialogueHeadName[DK]+"Name");
        DialogueBody.text = DicDialogueString[DK];
        IsInvoke = true;
    }

    /// <summary>
    /// 获取了对话文件的列表
    /// </summary>
    private void GetDialogueList(string[] DL)
    {
        // Both dictionaries are rebuilt from scratch. A repeated key makes Add throw, and a first
        // field that is not an integer makes int.Parse throw.
        ClearDic();
        string[] DLK=new string[3];
        for (int i = 0; i < DL.Length; i++)
        {
            DLK= SplitDialogue(DL[i]);
            int tempKey = int.Parse(DLK[0]);
            DicDialogueHeadName.Add(tempKey, DLK[1]);
            DicDialogueString.Add(tempKey, DLK[2]);

        }
    }

    private void ClearDic()
    {
        DicDialogueHeadName.Clear();
        DicDialogueString.Clear();
    }

    /// <summary>
    /// 对话文本读取
    /// </summary>
    public string[] SplitDialogue(string str) 
    {
        // Only the first two '#' split the line, so "3#Ghost#Hi#there" gives
        // ["3","Ghost","Hi#there"]. With fewer than two '#', the unfilled fields stay null.
        string[] DLK = new string[3];
        string TempStr = string.Empty;
        int SplitTime = 0;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].Equals('#'))
            {
                if (SplitTime == 0)
                {
                    DLK[0] = TempStr;
                    TempStr = string.Empty;
                    SplitTime++;
                }
                else
                {
                    DLK[1] = TempStr;
                    DLK[2] = str.Substring(i + 1);
                    break;
                }
            }
            else
            {
                TempStr += str[i];
            }
        }

        return DLK;
    }

}
