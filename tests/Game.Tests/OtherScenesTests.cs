// The other scenes: ghost editing, the block builder, the my-ghost map, scene switching, and the iOS bridge on an iPhone.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The tests drive scenes outside Main through Start, typed input lines and a few direct calls,
/// then check the animator states, the scene objects, the messages sent out and the log.
/// </summary>
public class OtherScenesTests : GameTest
{
    /// <summary>
    /// Map input for ShowGhostFormJson with two nearby users, 31 and 32, each with one moment. The
    /// map tests expect them as pooled ghosts named "0" and "1", with user 32's image URL answered
    /// under ghost "1".
    /// </summary>
    const string TwoUsers = "{\"nearByUser\":[" +
        "{\"distance\":\"12\",\"userId\":\"31\",\"latitude\":\"30.1\",\"longitude\":\"120.2\",\"userMomentList\":[{\"imageUrl\":\"http://img.example/31.jpg\",\"momentId\":\"m31\"}]}," +
        "{\"distance\":\"40\",\"userId\":\"32\",\"latitude\":\"30.2\",\"longitude\":\"120.3\",\"userMomentList\":[{\"imageUrl\":\"http://img.example/32.jpg\",\"momentId\":\"m32\"}]}]}";
    /// <summary>
    /// The same message with user 32 dropped, used to take the second ghost offline.
    /// </summary>
    const string OneUser = "{\"nearByUser\":[" +
        "{\"distance\":\"12\",\"userId\":\"31\",\"latitude\":\"30.1\",\"longitude\":\"120.2\",\"userMomentList\":[{\"imageUrl\":\"http://img.example/31.jpg\",\"momentId\":\"m31\"}]}]}";

    /// <summary>
    /// Reads the name of the animator state the named object is in at the moment of the call.
    /// </summary>
    static string State(string name) => Find(name).GetComponent<Animator>().currentStateName;

    [Fact]
    public void TappingTheEditedGhostPlaysRandomAnimations()
    {
        Start("GhostEdit");
        Assert.Equal("floatfly", State("EditorGhost"));
        // Taps four times and reads the state right after each tap.
        var played = Enumerable.Range(0, 4).Select(_ => { Type("tap EditorGhost"); return State("EditorGhost"); }).ToList();
        // Each state must be a GhostAction member name, and at least two differing states show
        // that the choice varies between taps.
        Assert.All(played, s => Assert.True(Enum.IsDefined(typeof(GhostAction), s), s));
        Assert.True(played.Distinct().Count() > 1);
        // Each of the four taps must log exactly one hit line ending in True.
        Assert.Equal(4, Log.Count(l => l == "点击到小鬼；True"));
    }

    [Fact]
    public void BackButtonAsksAndOnYesSends17AndLoadsMain()
    {
        Start("GhostEdit");
        // Back opens the confirmation box; No must close it without sending anything or leaving
        // the scene.
        Type("tap Button_Back");
        Assert.Equal("你要结束编辑了吗？", Find("MessageText").GetComponent<UnityEngine.UI.Text>().text);
        Type("tap Button_No");
        Assert.Empty(Sent);
        Assert.Equal("GhostEdit", SceneManager.GetActiveScene().name);
        string chained = null;                              // a box opened from a box's answer stays open with its own answers
        // No on box "1" opens box "2" from inside its own answer, and the box must still be shown
        // afterwards rather than be hidden by the first answer's handling.
        MessageBoxControl.Instance.OpenMessageBox("1", null, () => MessageBoxControl.Instance.OpenMessageBox("2", null, () => chained = "no"));
        Type("tap Button_No");
        Assert.Equal(Vector3.one, Find("MessageBox").transform.localScale);
        // This No answers box "2", so chained becomes "no".
        Type("tap Button_No");
        MessageBoxControl.Instance.OpenMessageBox("3", () => MessageBoxControl.Instance.OpenMessageBox("4", () => chained += " yes"));
        // Yes on "3" opens "4", and Yes on "4" appends " yes". With both answered, the box is
        // hidden at scale zero.
        Type("tap Button_Yes", "tap Button_Yes");
        Assert.Equal("no yes", chained);
        Assert.Equal(Vector3.zero, Find("MessageBox").transform.localScale);
        // Confirming Back must send "17" first and load Main, and the scene change must not leave
        // a second AndroidManager behind.
        Type("tap Button_Back", "tap Button_Yes", "wait 0.2");
        Assert.Equal("17", Sent.First());
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Single(Host.SceneObjects(), g => g.name == "AndroidManager");
    }

    [Fact]
    public void BuilderMovesAndPutsOneCubePerSpotAndDeletesIt()
    {
        Start("Builder");
        Transform builder = Find("CubeBulider").transform;
        // Net moves: left twice and right once give x = -1, while up/down and forward/back cancel,
        // so the builder ends at (-1, 0, 0).
        Type("tap Button_GoLeft", "tap Button_GoUp", "tap Button_GoForward", "tap Button_GoRight", "tap Button_GoDown", "tap Button_GoBack", "tap Button_GoLeft");
        Assert.Equal(new Vector3(-1, 0, 0), builder.position);
        // An empty spot shows the guide lines with the Creatable texture.
        Assert.Equal("Creatable", Find("Line1").GetComponent<LineRenderer>().sharedMaterial.mainTexture.name);
        // The second create at the same spot must add nothing, so exactly one cube exists.
        Type("tap Button_CreateCube", "tap Button_CreateCube");
        CubeControler cube = Assert.Single(UnityEngine.Object.FindObjectsOfType<CubeControler>());
        // The cube sits half a unit off the builder on each axis: (-1, 0, 0) + (0.5, 0.5, 0.5) =
        // (-0.5, 0.5, 0.5).
        Assert.Equal(new Vector3(-0.5f, 0.5f, 0.5f), cube.transform.position);
        Assert.All(builder.GetComponentsInChildren<LineRenderer>(), l => Assert.Equal("UnCreatable", l.sharedMaterial.mainTexture.name));
        // Stepping away and back must still find the spot taken.
        Type("tap Button_GoRight", "tap Button_GoLeft");
        Assert.False(CubeBulider.Instance.IsCreatable);
        // Deleting needs a short wait before the cube is gone and the spot is creatable again.
        Type("tap Button_DeleteCube", "wait 0.1");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<CubeControler>());
        Assert.True(CubeBulider.Instance.IsCreatable);
    }

    [Fact]
    public void CameraButtonsMoveTurnAndZoomTheRigAndTheBuilderFollowsItsHeading()
    {
        Start("Builder");
        Transform rig = Find("CameraRig").transform, cam = Find("Main Camera").transform;
        // Holding the left turn for 3 s swings the camera about a quarter turn, so its y angle
        // lands near 90°.
        Type("hold Camera_LeftRotate 3");
        Assert.InRange(cam.eulerAngles.y, 80f, 100f);
        // The builder's moves follow the camera's heading: forward becomes +x and right becomes
        // -z.
        Assert.Equal(Vector3.right, CubeBulider.Instance.NowForward);
        Assert.Equal(-Vector3.forward, CubeBulider.Instance.NowRight);
        Type("tap Button_GoForward", "tap Button_GoRight");
        // Forward then right from the origin gives (0, 0, 0) + (1, 0, 0) + (0, 0, -1) = (1, 0,
        // -1).
        Assert.Equal(new Vector3(1, 0, -1), Find("CubeBulider").transform.position);
        Vector3 before = rig.position;
        Type("hold Camera_Up 1");
        // Up, zoom and forward each move the rig about 2 units for a 1 s hold.
        Assert.InRange(rig.position.y - before.y, 1.9f, 2.3f);
        before = rig.position;
        Type("hold Camera_ZoomIn 1");
        // Zoom is measured along the camera's view direction, not along a world axis.
        Assert.InRange(Vector3.Dot(rig.position - before, cam.forward), 1.9f, 2.3f);
        before = rig.position;
        Type("hold Camera_Forward 1");
        Assert.InRange(rig.position.x - before.x, 1.9f, 2.3f);          // along the builder's forward, now +x
    }

    [Fact]
    public void MyGhostMapShowsAPooledGhostPerUserAndAnswersMomentUrls()
    {
        Start("MyGhost");
        GhostGobleManager map = GhostGobleManager._instance();
        // Feeds the map two users; the ghosts come from a pool and are named by their place in the
        // list.
        Type("GhostGobleManager ShowGhostFormJson " + TwoUsers);
        Assert.Equal(new[] { "0", "1" }, Host.SceneObjects().Where(g => g.CompareTag("ghost") && g.activeSelf).Select(g => g.name));
        // With one user left, ghost "1" goes offline and the log names it.
        Type("GhostGobleManager ShowGhostFormJson " + OneUser);
        Assert.Contains("下线一个：1", Log);
        // User 32 returns, and the ghost brought back is moved into view.
        Type("GhostGobleManager ShowGhostFormJson " + TwoUsers);
        Assert.Contains("新生成的移动到视野中", Log);
        Assert.Equal(new Vector3(0, 0, 3), Find("1").transform.position);   // in front of the camera, facing it
        Assert.Equal("http://img.example/32.jpg", map.getmomentUrl("1"));
        // An unknown ghost name gives an empty string plus an error log line rather than a URL.
        Assert.Equal("", map.getmomentUrl("30"));
        Assert.Contains(Log, l => l.StartsWith("获取此刻链接出错："));
        // Hiding by name deactivates just that pooled ghost.
        Type("GhostPoolManager hideGhostByName 0");
        Assert.False(Find("0").activeSelf);
    }

    [Fact]
    public void DoubleTapOpensMyGhostPanelAndExitFliesOutAndClosesIt()
    {
        Start("MyGhost");
        // One tap opens nothing. The second tap at the same point opens the panel, hides the main
        // panel and sends "3".
        Type("tap 540 1800");
        Assert.False(Find("MyGhostPanel").activeSelf);
        Type("tap 540 1800");
        Assert.True(Find("MyGhostPanel").activeSelf);
        Assert.False(Find("MainPanel").activeSelf);
        Assert.Equal(new[] { "3" }, Sent);
        // Exit plays flyOut first. The panel is still open at 2.3 s and closed by 2.6 s, when "4"
        // follows "3".
        Type("tap Button_ExitGhost");
        Assert.Equal("flyOut", State("MyGhost"));
        Type("wait 2.3");
        Assert.True(Find("MyGhostPanel").activeSelf);
        Type("wait 0.3");
        Assert.False(Find("MyGhostPanel").activeSelf);
        Assert.True(Find("MainPanel").activeSelf);
        Assert.Equal(new[] { "3", "4" }, Sent);
    }

    [Fact]
    public void RayMyGhostLogsWhatATapHitsAndMoveByMouseDragsMyGhost()
    {
        Start("MyGhost");
        // A tap on the ghost logs the name of what it hit; a tap beside it logs that it was not a
        // ghost.
        Type("tap MyGhost");
        Assert.Equal("MyGhost", Log.Last());
        Type("wait 0.5", "tap 100 1800");
        Assert.Equal("点击的不是幽灵", Log.Last());
        Vector3 before = Find("MyGhost").transform.position;
        Type("wait 0.5", "drag MyGhost 300 0");
        Vector3 moved = Find("MyGhost").transform.position - before;
        Assert.InRange(moved.x, 0.5f, 1f);                              // 270 px after the drag threshold, at 5 m
        // The drag is horizontal, so the ghost must not rise or fall.
        Assert.Equal(0f, moved.y, 3);
    }

    [Fact]
    public void AddAndReduceOneGhostPassOnTo1004And1003()
    {
        // Launch reaches Main, and the JSON follows the userLoginNotice shape with a single
        // moment.
        Start("Launch", 1);
        Type("GhostGobleManager addOneGhost {\"userLoginNotice\":{\"distance\":\"12\",\"userId\":\"31\",\"latitude\":\"30.1\",\"longitude\":\"120.2\",\"userMomentList\":[{\"smallImageUrl\":\"http://img.example/31.jpg\",\"momentId\":\"m31\"}]}}");
        // The log must name moment id m31 and message 1004.
        Assert.Contains("已经上线的小鬼的此刻ID：m31，来自方法1004。", Log);
        Type("wait 3");                                                // born (then it is in the game's list)
        Assert.Contains(ObjectPool.Instance.InGameGhost, g => g.UserID == "31");
        // A userLoginOutNotice for user 31 removes that ghost from the game's list.
        Type("GhostGobleManager reduceOneGhost {\"userLoginOutNotice\":{\"userId\":\"31\"}}");
        Assert.Contains("需要删除的小鬼的ID31", Log);
        Assert.Contains("删除成功；", Log);
        Assert.DoesNotContain(ObjectPool.Instance.InGameGhost, g => g.UserID == "31");
        // A user with no ghost only logs that there is none.
        Type("GhostGobleManager reduceOneGhost {\"userLoginOutNotice\":{\"userId\":\"32\"}}");
        Assert.Equal("无此小鬼", Log.Last());
    }

    [Fact]
    public void Main01AndMain02SwitchEveryFiveSecondsUnderOneSurvivingController()
    {
        Start("main01");
        // Kept so the test can check that the same controller survives both scene loads.
        SceneController controller = UnityEngine.Object.FindObjectOfType<SceneController>();
        Type("wait 4.3");                                             // 4.8 s after the start
        Assert.Equal("main01", SceneManager.GetActiveScene().name);
        Type("wait 0.4");
        // Together with the previous wait, the switch must fall between 4.8 s and 5.2 s after the
        // start.
        Assert.Equal("main02", SceneManager.GetActiveScene().name);
        // Unity's bool conversion of an Object is false once it is destroyed, so this asserts the
        // controller lives on in main02.
        Assert.True(controller);
        // Five seconds later the scenes switch back.
        Type("wait 5");
        Assert.Equal("main01", SceneManager.GetActiveScene().name);
        Assert.True(controller);
    }

    [Fact]
    public void LaunchLoadsMainKeepingTheAndroidManager()
    {
        // Launch must end in Main with a single AndroidManager carried over.
        Start("Launch");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Single(Host.SceneObjects(), g => g.name == "AndroidManager");
    }

    [Fact]
    public void ScenceControlersLoadsAnySceneOfTheBuildThenCallsBack()
    {
        Start("GhostEdit");
        // A name not in the build logs an error and leaves the active scene as it was.
        Type("AndroidManager LoadScene NoSuchScene", "wait 0.1");
        Assert.Contains("无此场景：NoSuchScene", Log);
        Assert.Equal("GhostEdit", SceneManager.GetActiveScene().name);
        bool called = false;
        // The callback records whether Main is already active at the moment it runs.
        ScenceControlers.Instance.LoadScene("Main", () => called = SceneManager.GetActiveScene().name == "Main");   // not loaded when the game started
        Type("wait 0.1");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.True(called);
    }

    [Fact]
    public void ToolsManagerSwapsTheThrowButtonAndTheBanana()
    {
        Start("main01");
        // The two calls are opposites: each shows one of the button and the banana image and hides
        // the other.
        Type("ToolsManager ShowBananaHideButton");
        Assert.False(Find("Button_ThrowBanana").activeSelf);
        Assert.True(Find("BananaImage").activeSelf);
        Type("ToolsManager ShowButtonImgThowBanana");
        Assert.True(Find("Button_ThrowBanana").activeSelf);
        Assert.False(Find("BananaImage").activeSelf);
    }

    [Fact]
    public void OnAnIPhoneTheGameSpeaksThroughTheIosBridgeOnly()
    {
        // Marks the run as an iPhone for this test only; the finally block clears the variable
        // even when an assertion fails, so later tests don't inherit it.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
        try
        {
            // Both the start and the app's message run while fd 1 is redirected, so every native
            // line they print lands in printed.
            string printed = NativeStdout(() => { Start("Launch", 1.5f); Type("AndroidManager sendMobileMoment m31"); });
            // Only lines starting with "ios " count. Startup must pass _unityProps 8 and the
            // message must pass its moment id m31, in that order.
            Assert.Equal(new[] { "ios _unityProps 8", "ios _unityMomentId m31" }, printed.Split('\n').Where(l => l.StartsWith("ios ")));
            // Nothing may go through the Android side.
            Assert.Empty(AndroidJavaObject.Calls);
            Assert.Contains("已经发送，检查ios!m31", Log);
        }
        finally { Environment.SetEnvironmentVariable("UNITY_PLATFORM", null); }
    }

    /// <summary>
    /// Raw libc calls that NativeStdout uses to swap file descriptor 1.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);
    [DllImport("libc")] static extern int close(int fd);
    [DllImport("libc")] static extern int open(string path, int flags);

    // What native code printed on the process's standard output (fd 1), which Console.SetOut can't catch.
    static string NativeStdout(Action action)
    {
        // A temporary file receives fd 1 while the action runs.
        string path = Path.GetTempFileName();
        Console.Out.Flush();                                            // Console keeps its own copy of fd 1
        int saved = dup(1), file = open(path, 1 | 0x200);               // O_WRONLY | O_TRUNC
        // After dup2, fd 1 itself refers to the file, so the separate descriptor for the file can
        // be closed.
        dup2(file, 1);
        close(file);
        // The finally block restores the original stdout from saved even if the action throws,
        // then frees that copy.
        try { action(); }
        finally { dup2(saved, 1); close(saved); }
        // The file is read only after fd 1 is restored, so no further output reaches it.
        string text = File.ReadAllText(path);
        File.Delete(path);
        return text;
    }
}
