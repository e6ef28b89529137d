/*
 * Static fields shared across scripts: user id, socket messages, speaker and recognition settings,
 * a counter, and the selected ghost name.
 */
using UnityEngine;
using UnityEngine.UI;
public  class RentalixGoble
{

    public static int userId=9;
    public  static string socketMsg;//页面显示的消息
    public static string recInfo;
    public static string sayPeopleName = "demoSpeaker";
    public static string XFYYAppId = "YOUR_APP_ID";
    public static string recognizeType = "00";
    public static bool isSpeak=false;
    public static int bananaCount = 0;

    public static string currentShowGhostName = string.Empty; //设置当前选中的ghost名字，在返回的的时候需要更改为空。
}
