// The phone app's messages (AndroidManager GetMessageFromIOSorAndroid code#params) and what the game does with them.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts the game from the Launch scene and feeds it app messages through App in the
/// code#params form, where several parameters in one message are separated by '*'. It then checks
/// the replies gathered in Sent, the lines in Log, or the game objects' state.
/// </summary>
public class AppMessageTests : GameTest
{
    [Fact]
    public void ServerSettingStartsOnTheTestServerAnd2008Switches()
    {
        Start("Launch");
        App("2013");
        // 2008#1 switches the server setting, so the second 2013 reply is expected to carry the
        // other base address and a log line is expected too.
        App("2008#1");
        App("2013");
        Assert.Equal(new[] { "2013#http://192.168.1.177:8001/LEVEMC", "2013#http://server.example/LEVEMC" }, Sent.Where(s => s.StartsWith("2013")));
        Assert.Contains("已更改为生产环境！", Log);
    }

    [Fact]
    public void EnergyStartsAtTenAnd2014AddsToIt()
    {
        Start("Launch");
        App("2015");
        // Worked numbers: energy starts at 10 and 2014#5 adds 5, so the second 2015 reply is
        // expected as 2015#15.
        App("2014#5");
        App("2015");
        Assert.Equal(new[] { "2015#10", "2015#15" }, Sent.Where(s => s.StartsWith("2015")));
    }

    [Fact]
    public void DelayedMessageRunsLaterWithItsParameters()
    {
        Start("Launch");
        // The parameters read as target code 2014, a delay of 1 second and the parameter 5. Energy
        // is still 10 right after the message, so only the 1.1-second wait lets it reach 15.
        App("2012#2014*1*5");
        Assert.Contains("延迟1秒激活方法：2014，参数：5", Log);
        Assert.Equal(10, GameData.Instance.GetIntFromDic("EnergyPoint"));
        Type("wait 1.1");
        Assert.Contains("延迟激活方法2014成功！", Log);
        Assert.Equal(15, GameData.Instance.GetIntFromDic("EnergyPoint"));
        // A delayed message with no parameter field still runs once its 0.5 seconds pass, and it
        // replies with the energy, which is still 15.
        App("2012#2015*0.5");
        Type("wait 0.6");
        Assert.Equal("2015#15", Sent.Last());
    }

    [Fact]
    public void FrameRateFollowsTheAppFocusAndPause()
    {
        Start("Launch");
        Assert.Equal(60, Application.targetFrameRate);
        App("2016#20");
        Assert.Equal(20, Application.targetFrameRate);
        Type("focus 0");
        Assert.Equal(20, Application.targetFrameRate);      // 2019 starts off
        // 2019#1 turns on lowering the rate when focus is lost, and 2020#5 sets the lowered rate
        // that focus loss then applies.
        App("2019#1");
        App("2020#5");
        Type("focus 0");
        Assert.Equal(5, Application.targetFrameRate);
        Type("focus 1");
        Assert.Equal(20, Application.targetFrameRate);
        App("2019#0");
        // 2019 was just switched off, yet pausing still drops the rate to the 2020 value, and
        // unpausing restores 20.
        Type("pause 1");
        Assert.Equal(5, Application.targetFrameRate);       // pausing lowers it whatever 2019 says
        Type("pause 0");
        Assert.Equal(20, Application.targetFrameRate);
    }

    [Fact]
    public void VolumeAndScreenSize()
    {
        Start("Launch");
        // The parameter is taken as a percentage: 35 becomes a volume of 0.35, compared to three
        // decimals and also expected in the manager's show output.
        App("2017#35");
        Assert.Equal(0.35f, GhostSpeak.Instance.Volume, 3);
        Assert.Contains(" volume=0.35", Player.Show("AndroidManager"));
        App("2021");
        // 2021 is expected to reply with the screen width and height joined by '*'.
        Assert.Equal("2021#1920*1080", Sent.Last());
    }

    [Fact]
    public void GameClockPausesResumesAndScales()
    {
        Start("Launch");
        // 2003 stops the game clock (timeScale 0), 2004 restarts it at 1, and 2005 sets the scale
        // from its parameter.
        App("2003");
        Assert.Equal(0f, Time.timeScale);
        App("2004");
        Assert.Equal(1f, Time.timeScale);
        App("2005#3");
        Assert.Equal(3f, Time.timeScale);
        Type("AndroidManager PauseOrStart");                // the first call pauses, the next resumes
        Assert.Equal(0f, Time.timeScale);
        Type("AndroidManager PauseOrStart");
        // The resume brings timeScale back to 1, not to the 3 that 2005 set earlier.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void UnknownCodesDoNothingAndMalformedParametersLogTheCodesError()
    {
        Start("Launch");
        int logged = Log.Count, sent = Sent.Count;
        // An unknown code, with or without parameters, must leave both the log count and the sent
        // count unchanged.
        App("9999#1");
        App("9999");
        Assert.Equal(logged, Log.Count);
        Assert.Equal(sent, Sent.Count);

        // 2016 catches the parse failure itself and logs its own error line followed by the
        // exception's message.
        App("2016#abc");
        Assert.Contains("执行方法2016出错：The input string 'abc' was not in a correct format.", Log);
        App("2005#abc");                                    // no catch of its own: Unity logs the exception
        Assert.Contains(Log, l => l.StartsWith("TargetInvocationException"));
        App("2016");                                        // no parameter: Invoke can't call a method that takes one
        Assert.Contains("Trying to Invoke method: RentalixNetWork.Recive2016 couldn't be called.", Log);
        // After all the failed messages the game still answers 2015 with the starting energy of
        // 10.
        App("2015");
        Assert.Equal("2015#10", Sent.Last());               // the game goes on
    }

    [Fact]
    public void EmptySceneAndBackKeepTheAndroidManager()
    {
        Start("Launch", 1);
        GameObject manager = GameObject.Find("AndroidManager");
        // 2026 is expected to reply "22" and, after a short wait, to make Empty the active scene.
        // 2027 later returns to Main.
        App("2026");
        Assert.Equal("22", Sent.Last());
        Type("wait 0.1");
        Assert.Equal("Empty", SceneManager.GetActiveScene().name);
        App("2027");
        Type("wait 0.1");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        // The manager found before the two scene loads is the same object afterwards, so it
        // survived both loads.
        Assert.True(manager == GameObject.Find("AndroidManager"));
    }

    // ---- nearby users' ghosts ----
    static string User(int id) => "{\"userId\":" + id + ",\"distance\":60"
        + ",\"latitude\":39.9087,\"longitude\":116.3975,\"userMomentList\":[{\"momentId\":" + id + "1,\"smallImageUrl\":\"http://server.example/m/" + id + ".jpg\"}]}";
    /// <summary>
    /// Each user gets a single moment whose momentId is the user id followed by 1. For example,
    /// user 253 gets 2531, which is the ID the 1004 log line reports.
    /// </summary>
    static string Users(params int[] ids) => "{\"nearByUser\":[" + string.Join(",", ids.Select(i => User(i))) + "]}";

    /// <summary>
    /// ToArray takes a snapshot of the pool's in-game ghosts in list order, so indexes and
    /// sequences in the asserts follow that order.
    /// </summary>
    static GhostControl[] Ghosts => ObjectPool.Instance.InGameGhost.ToArray();

    // Main with the ghosts of these users born and wandering.
    void StartWithGhosts(params int[] ids)
    {
        Start("Launch", 1.5f);
        App("1002#" + Users(ids));
        // The three-second wait gives the ghosts time to be born and start flying before a test
        // looks at them.
        Type("wait 3");
    }

    [Fact]
    public void NearbyUsersGhostsAreBornThenWander()
    {
        StartWithGhosts(250, 251);
        Assert.Contains("当前接收到2个小鬼，来自方法1002。", Log);
        Assert.Contains("生产小鬼完毕，ID：250", Log);
        Assert.Contains("生产小鬼完毕，ID：251", Log);
        Assert.Equal(new[] { "250", "251" }, Ghosts.Select(g => g.UserID));
        Assert.All(Ghosts, g => { Assert.True(g.IsMove); Assert.Equal("fly", g.animator.currentStateName); });
        // 1004 wraps a single user in userLoginNotice and adds that user's ghost, so 1007 then
        // counts three.
        App("1004#{\"userLoginNotice\":" + User(253) + "}");
        Type("wait 3");
        Assert.Contains("已经上线的小鬼的此刻ID：2531，来自方法1004。", Log);
        App("1007");
        Assert.Equal("1007#3", Sent.Last());
        // SetJsonFromAndroid called directly with a user list behaves like 1002: the ghost set is
        // replaced, and users not in the list lose their ghosts.
        Type("AndroidManager SetJsonFromAndroid " + Users(260));
        Type("wait 3");
        Assert.Equal(new[] { "260" }, Ghosts.Select(g => g.UserID));      // as 1002: the others go
    }

    [Fact]
    public void RemovingGhostsByIdCountOrAll()
    {
        StartWithGhosts(250, 251, 252, 253);
        App("1004#{\"userLoginNotice\":" + User(253) + "}");  // 253 logs in again: a second ghost next to the first
        Type("wait 3");
        // 1003 with an id that has no ghost only logs the not-found line.
        App("1003#999");
        Assert.Contains("无此小鬼", Log);
        App("1003#253");
        Assert.Equal(2, Log.Count(l => l == "删除成功；"));     // both of 253's ghosts go
        Assert.Equal(new[] { "250", "251", "252" }, Ghosts.Select(g => g.UserID));
        // "21" is not sent while any ghost remains.
        Assert.DoesNotContain("21", Sent);
        // 1008 removes the given number of ghosts. Three here are all that are left, so "21"
        // follows.
        App("1008#3");
        Assert.Empty(Ghosts);
        Assert.Equal("21", Sent.Last());                    // the last one gone
        App("1002#" + Users(260, 261, 262));
        Type("wait 3");
        // 1008#1 on three ghosts leaves two. 1005 then removes all of them.
        App("1008#1");
        Assert.Equal(2, Ghosts.Length);
        App("1005");
        Assert.Empty(Ghosts);
    }

    [Fact]
    public void TheTwentySeventhUserReusesTheOldestGhostAndIsCounted()
    {
        // Users 400 to 425 make 26 ghosts, which is the number the pool keeps in play.
        StartWithGhosts(Enumerable.Range(400, 26).ToArray());
        Type("wait 5");                                     // all 26 born
        Assert.Equal(26, Ghosts.Length);
        // User 700 is the 27th. The count stays 26, the ghost list now starts at 401, and 700 sits
        // last, so 400's ghost was taken and re-used.
        App("1004#{\"userLoginNotice\":" + User(700) + "}");
        Type("wait 1");
        App("1007");
        Assert.Equal("1007#26", Sent.Last());
        Assert.Equal(new[] { "401", "700" }, new[] { Ghosts[0].UserID, Ghosts[25].UserID });   // 400's ghost, now 700's
        App("1003#700");
        Assert.Contains("删除成功；", Log);
        App("1007");
        Assert.Equal("1007#25", Sent.Last());
    }

    [Fact]
    public void SelectingAGhostFromTheApp()
    {
        StartWithGhosts(250, 251);
        // 1006 selects user 251's ghost, the second in the list. The game is expected to send "2"
        // then "5", show NavigationPanel at scale one, and set both compass flags.
        App("1006#251");
        Assert.Same(Ghosts[1], ClickGhost.Instance.ChoseGhost);
        Assert.Equal(new[] { "2", "5" }, Sent.Skip(Sent.Count - 2));
        Assert.Equal(Vector3.one, Find("NavigationPanel").transform.localScale);
        Assert.True(CompassControl.Instance.IsInvoke && CompassControl.Instance.IsNearBy);
        App("1002#" + Users(260, 261));                     // the chosen ghost stays; 261 gets a new one
        Type("wait 3");
        // The chosen ghost keeps its place as the second entry, with the new users' ghosts on
        // either side.
        Assert.Equal(new[] { "260", "251", "261" }, Ghosts.Select(g => g.UserID));
        Assert.Same(Ghosts[1], ClickGhost.Instance.ChoseGhost);
        // An id with no ghost clears the choice, sends "6" and hides NavigationPanel by scaling it
        // to zero.
        App("1006#999");
        Assert.Null(ClickGhost.Instance.ChoseGhost);
        Assert.Equal("6", Sent.Last());
        Assert.Equal(Vector3.zero, Find("NavigationPanel").transform.localScale);
        // 1011 sets NeedChooseGhost from its 0 or 1 parameter.
        App("1011#0");
        Assert.False(ClickGhost.Instance.NeedChooseGhost);
        App("1011#1");
        Assert.True(ClickGhost.Instance.NeedChooseGhost);
    }

    [Fact]
    public void PausedGameStopsTheGhosts()
    {
        StartWithGhosts(250);
        App("2003");
        // While timeScale is 0 a wandering ghost must not move over a one-second wait, and it
        // moves again once 2004 restores the clock.
        Vector3 at = Ghosts[0].transform.position;
        Type("wait 1");
        Assert.Equal(at, Ghosts[0].transform.position);
        App("2004");
        Type("wait 0.5");
        Assert.NotEqual(at, Ghosts[0].transform.position);
    }

    // ---- camera picture ----
    static WebCamTexture Picture => (WebCamTexture)Find("CameraPlane").GetComponent<MeshRenderer>().sharedMaterial.mainTexture;

    [Fact]
    public void CameraPictureStartsStopsAndResizes()
    {
        Start("Launch", 1.5f);
        // The first message the game sends after launch is expected to be "8".
        Assert.Equal("8", Sent[0]);
        App("2006#800*600*15");                            // no camera yet to set the rate of
        Assert.Contains(Log, l => l.StartsWith("指令2006出错："));
        // 2001 starts the camera picture, and "20" is sent within 0.1 seconds.
        App("2001");
        Type("wait 0.1");
        Assert.Equal("20", Sent.Last());
        Assert.True(Picture.isPlaying);
        Type("wait 3");
        Assert.Equal("21", Sent.Last());                    // no ghost about
        // 2010 stops (0) or plays (1) the picture, as do the direct PauseCamera and PlayCamera
        // calls.
        App("2010#0");
        Assert.False(Picture.isPlaying);
        Assert.EndsWith(" camera=stopped", Player.Show("CameraPlane"));
        Type("AndroidManager PlayCamera");
        Assert.True(Picture.isPlaying);
        Type("AndroidManager PauseCamera");
        Assert.False(Picture.isPlaying);
        App("2010#1");
        Assert.True(Picture.isPlaying);
        Assert.EndsWith(" camera=playing", Player.Show("CameraPlane"));
        // The parameters are width, height and frames per second. The plane's x:z scale of 24:18
        // keeps the 800:600 ratio.
        App("2006#800*600*15");
        Assert.Equal(15f, Picture.requestedFPS);
        Assert.Equal(new Vector3(24, 1, 18), Find("CameraPlane").transform.localScale);
        // 2022#0 stops the picture and hides CameraPlaneRoot by scaling it to zero, and 2022#1
        // reverses both.
        App("2022#0");
        Assert.False(Picture.isPlaying);
        Assert.Equal(Vector3.zero, Find("CameraPlaneRoot").transform.localScale);
        App("2022#1");
        Assert.True(Picture.isPlaying);
        Assert.Equal(Vector3.one, Find("CameraPlaneRoot").transform.localScale);
        WebCamTexture before = Picture;
        // ReStartCamera replaces the texture on the plane's material with a new one that plays,
        // leaving the old one stopped.
        Type("AndroidManager ReStartCamera", "wait 0.1");
        Assert.NotSame(before, Picture);
        Assert.False(before.isPlaying);
        Assert.True(Picture.isPlaying);
    }

    [Fact]
    public void PlaneTurnsBackAndForth()
    {
        Start("Launch", 1.5f);
        Transform plane = Find("CameraPlane").transform;
        Assert.True(plane.localRotation == Quaternion.Euler(-180, 90, -90));
        // Each 2009 swaps the plane's local y angle between 90 and 270 degrees, so two calls
        // restore the start.
        App("2009");
        Assert.True(plane.localRotation == Quaternion.Euler(-180, 270, -90));
        Assert.Contains(" rotation=(0.0, 90.0, 90.0) ", Player.Show("CameraPlane"));
        App("2009");
        Assert.True(plane.localRotation == Quaternion.Euler(-180, 90, -90));
    }

    // ---- location ----
    [Fact]
    public void LocationFromTheAppOrThePhonesGps()
    {
        Start("Launch", 1.5f);
        // 2007 carries longitude then latitude, and the game logs the pair it got.
        App("2007#116.39*39.9");
        Assert.Contains("获得经纬度：【116.39,39.9】", Log);
        Assert.Equal(116.39, GetGPS.Instance.Longitude);
        Type("AndroidManager ReciveLocation 116.391*39.9");
        Assert.Equal(116.391, GetGPS.Instance.WebLongtitude);
        // Worked number: moving 0.001 degrees east at latitude 39.9 is about 111320 × cos(39.9°) ×
        // 0.001 ≈ 85.4 metres, checked to whole metres.
        Assert.Equal(85.4f, Find("GetGPS").transform.position.x, 0);   // follows the location, metres east
        GetGPS.Instance.NeedGPS = false;
        Type("AndroidManager ReciveLocation 116.5*39.9");
        Assert.Equal(116.391, GetGPS.Instance.WebLongtitude);       // not while the game needs no location
        // 2002#1 has the game read the phone's GPS, so later 2007 messages change only
        // WebLongtitude and not Longitude.
        App("2002#1");
        Type("gps 116.392 39.9", "wait 0.1");
        Assert.Equal(116.392, GetGPS.Instance.Longitude, 3);
        App("2007#116.3*39.9");
        Assert.Equal(116.3, GetGPS.Instance.WebLongtitude);
        Assert.Equal(116.392, GetGPS.Instance.Longitude, 3);         // Unity reads the GPS itself
        // With 2002#0 the app's 2007 location sets Longitude again.
        App("2002#0");
        App("2007#116.3*39.9");
        Assert.Equal(116.3, GetGPS.Instance.Longitude);
    }

    [Fact]
    public void MovingByGpsStopsAndStarts()
    {
        Start("Launch", 1.5f);
        Transform rig = Find("GetGPS").transform;
        App("2007#116.39*39.9");
        // With 2011#0 a new location leaves the rig at x 0, and 2011#1 moves it to the latest
        // location at once.
        App("2011#0");
        App("2007#116.391*39.9");
        Assert.Equal(0f, rig.position.x);
        App("2011#1");
        Assert.Equal(85.4f, rig.position.x, 0);
    }

    // ---- UI from the app ----
    [Fact]
    public void AppControlsARegisteredUi()
    {
        Start("Launch", 1.5f);
        RectTransform exit = (RectTransform)Find("Button_ToolExit").transform;
        // 2023 is the registered object's name, a command, then the command's values. IsInvoke 1
        // scales the object to one, Resize sets sizeDelta, and Reput sets localPosition with z 0
        // when only two values come.
        App("2023#Button_ToolExit*IsInvoke*1");
        Assert.Equal(Vector3.one, exit.localScale);
        App("2023#Button_ToolExit*Resize*300*120");
        Assert.Equal(new Vector2(300, 120), exit.sizeDelta);
        App("2023#Button_ToolExit*Reput*10*20");
        Assert.Equal(new Vector3(10, 20, 0), exit.localPosition);
        App("2023#Button_ToolExit*Reput*1*2*3");
        Assert.Equal(new Vector3(1, 2, 3), exit.localPosition);
        App("2023#Button_ToolExit*SetScale*2*2*1");
        Assert.Equal(new Vector3(2, 2, 1), exit.localScale);
        // Reput with a single value and the unknown command Spin each log one wrong-command line,
        // two in all.
        App("2023#Button_ToolExit*Reput*1");
        App("2023#Button_ToolExit*Spin*1");
        Assert.Equal(2, Log.Count(l => l.StartsWith("Button_ToolExit收到了错误的指令：")));
        App("2023#IsInvoke*1");                             // not registered
        Assert.Contains(Log, l => l.Contains("KeyNotFoundException") || l.StartsWith("TargetInvocationException"));
    }

    [Fact]
    public void AppAddsUiControlToAnObject()
    {
        Start("Launch", 1.5f);
        // 2028 adds control once. A second 2028 for the same object and a name with no game object
        // each log their own line.
        App("2028#StatusBar");
        Assert.Contains("StatusBar已经成功添加控制！", Log);
        App("2028#StatusBar");
        Assert.Contains("StatusBar已经被添加了控制！", Log);
        App("2028#Nothing");
        Assert.Contains("没有此游戏对象：Nothing", Log);
        // An object given control by 2028 then answers 2023 like a registered one.
        App("2023#StatusBar*IsInvoke*0");
        Assert.Equal(Vector3.zero, Find("StatusBar").transform.localScale);
        Assert.DoesNotContain(Log, l => l.StartsWith("ArgumentException"));   // its Start registers it again
    }

    [Fact]
    public void ToolsPanelOpensAndClosesWithItsExitButton()
    {
        Start("Launch", 1.5f);
        RectTransform all = (RectTransform)Find("AllToolsPanel").transform;
        // 3003#1 brings AllToolsPanel to anchored position zero and shows the exit button. 3003#0
        // moves the panel away and hides the button.
        App("3003#1");
        Assert.Equal(Vector2.zero, all.anchoredPosition);
        Assert.Equal(Vector3.one, Find("Button_ToolExit").transform.localScale);
        App("3003#0");
        Assert.NotEqual(Vector2.zero, all.anchoredPosition);
        Assert.Equal(Vector3.zero, Find("Button_ToolExit").transform.localScale);
    }
}
