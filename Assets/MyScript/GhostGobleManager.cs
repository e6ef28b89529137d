/*
 * Parses a JSON list of nearby users into a 26-slot array and tells the ghost pool to show or hide
 * the difference between the new and previous user counts. It also returns a stored moment image
 * URL by index string and passes single add or remove notices to RentalixNetWork. The static
 * instance is set in Start, so _instance() returns null before then.
 */
using System;

using LitJson;

using UnityEngine;
using UnityEngine.UI;
public  class GhostGobleManager:MonoBehaviour
{
    public GameObject ghostPrefabs;
    public nearByUser[] nearByUserInfo;
    private static GhostGobleManager _ggManager;
    public int ghostCount=0;
   private void Start()
    {
        _ggManager =this;
        nearByUserInfo = null;
        nearByUserInfo = new nearByUser[26];
    }
    public static GhostGobleManager _instance()
    {
        return _ggManager;
    }

    //获得此刻图片连接
    /// <summary>
    /// 获取此刻url
    /// </summary>
    /// <param name="index">ghost的ID</param>
    /// <returns></returns>
    public string getmomentUrl(string index)
    {
        // int.Parse runs outside the try, so a non-numeric index throws; an out-of-range index,
        // empty slot or null URL is only logged, and an empty string is returned.
        int tpIndex = int.Parse(index);
        string tpUrl = string.Empty;
        try
        {
            tpUrl = nearByUserInfo[tpIndex].userMomentURL.ToString();
        }
        catch(Exception e)
        {
            Debug.Log("获取此刻链接出错："+e.Message);
        }
        return tpUrl;     
    }
    public void ShowGhostFormJson(string strJson) 
    {
        nearByUserInfo = null;
        // A new array on every message leaves every slot past the new user count null.
        nearByUserInfo = new nearByUser[26];
        JsonData jd = JsonMapper.ToObject(strJson);
        Debug.Log(jd["nearByUser"].Count+ "当前收到幽灵消息的数量");
        int index = jd["nearByUser"].Count;    
        // With ghostCount 3, five users call showGhost(2), one user calls hideGhost(2), and three
        // users call showGhost(0).
        if (index>=ghostCount)
        {
            ghostPoolManager.getInstance().showGhost(index-ghostCount);
        }else if(index<ghostCount)
        {
            ghostPoolManager.getInstance().hideGhost(ghostCount-index);
        }
        ghostCount = index;
        Debug.Log(jd["nearByUser"].Count);
        try
        {
            for (int i = 0; i < jd["nearByUser"].Count; i++)
            {

                nearByUser un = new nearByUser();
                un.distance = jd["nearByUser"][i]["distance"].ToString();


                // A missing field or empty userMomentList is only logged, and the partly filled
                // entry is still stored; distance is read before this try, so a missing distance
                // ends the whole loop in the outer catch.
                try
                {
                    un.userId = jd["nearByUser"][i]["userId"].ToString();
                    un.latitude = jd["nearByUser"][i]["latitude"].ToString();
                    un.longitude = jd["nearByUser"][i]["longitude"].ToString();
                    un.userMomentURL = jd["nearByUser"][i]["userMomentList"][0]["imageUrl"].ToString();
                    un.momentId = jd["nearByUser"][i]["userMomentList"][0]["momentId"].ToString();
                }catch(Exception e)
                {
                    Debug.Log("for循环内异常"+e.Message);
                }
               
                // A 27th user throws at index 26, which ends the loop through the outer catch.
                nearByUserInfo.SetValue(un, i);
            }
        }catch(Exception e)
        {
           
            Debug.Log("for循环外异常"+e.Message);
        }
      
       
    }

    public void addOneGhost(string strInfo)
    {
        RentalixNetWork.Instance.Recive1004(strInfo);

    }

    public void reduceOneGhost(string strInfo2)
    {
        // The message must hold a userLoginOutNotice object with a userId field.
        JsonData jd = JsonMapper.ToObject(strInfo2);
        string userId=jd["userLoginOutNotice"]["userId"].ToString();
        RentalixNetWork.Instance.Recive1003(userId);
    }
}
