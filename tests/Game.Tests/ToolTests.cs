// Touch in Main: the tools panel, the tool strip and its tools (bow, ghost home, genie caller, banana),
// Press2dBanana's throw, 3002, the phone's tilt with the motion log, and the screen effects.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ToolTests : TouchTest
{
    /// <summary>
    /// The tool the strip currently has over the selector.
    /// </summary>
    static string Tool => ChooseAndDrag.Instance.NowChooseTool;
    /// <summary>
    /// Anchored position of a UI element, used to tell a panel's open place from its closed one.
    /// </summary>
    static Vector2 At(string name) => ((RectTransform)Find(name).transform).anchoredPosition;

    void StartWithAllTools()
    {
        Start("Launch", 1.5f);
        // Tilt 90 holds the phone upright so the camera looks level; tapping Tools then opens all
        // tools.
        Type("tilt 90 0 0", "tap Button_Tools");
    }

    [Fact]
    public void ToolsButtonOpensAllToolsAndItsCloseButtonClosesThem()
    {
        StartWithAllTools();
        // Opening sends "1", moves the panel to the origin and shrinks the small tools panel;
        // closing sends "2" and reverses both.
        Assert.Equal("1", Sent.Last());
        Assert.Equal(Vector2.zero, At("AllToolsPanel"));
        Assert.Equal(Vector3.zero, Scale("ToolsPanel"));
        Type("tap Button_CloseTools");
        Assert.Equal("2", Sent.Last());
        Assert.NotEqual(Vector2.zero, At("AllToolsPanel"));
        Assert.Equal(Vector3.one, Scale("ToolsPanel"));
    }

    [Fact]
    public void DraggingTheStripChoosesTheToolOverTheSelectorAndTheBowOpensAndCloses()
    {
        StartWithAllTools();
        // Banana is the tool over the selector at first.
        Assert.Equal("Banana", Tool);
        Type("drag Bow -250 0");                            // the strip follows from the drag's start (10 px on)
        Assert.Equal("Bow", Tool);
        Type("tap ChooseAndDrag");
        // Skips the first two messages, which end with the "1" from opening all tools. Choosing
        // the bow then sends "9" and "10".
        Assert.Equal(new[] { "9", "10" }, Sent.Skip(2));
        Assert.Equal(Vector3.one, Scale("BowArrow"));
        Assert.Equal(Vector3.one, Scale("Button_CloseChosenTool"));
        // While the bow is open, BananaControl's static attack flag is on; closing the tool clears
        // it.
        Assert.True(BananaControl.IsStartAttack);
        Type("tap Button_CloseChosenTool");
        Assert.Equal(Vector3.zero, Scale("BowArrow"));
        Assert.Equal(Vector3.zero, Scale("Button_CloseChosenTool"));
        Assert.False(BananaControl.IsStartAttack);
        // Closing also puts the strip back at (0, 232).
        Assert.Equal(new Vector2(0, 232), At("ToolStrip"));

        Type("drag Banana 140 0");                          // no icon over the selector
        // An empty selector reads as "None", yet tapping it still sends "10".
        Assert.Equal("None", Tool);
        Type("tap ChooseAndDrag");
        Assert.Equal(new[] { "9", "10", "10" }, Sent.Skip(2));
    }

    [Fact]
    public void MyGhostCallerCallsTheGenie()
    {
        StartWithAllTools();
        // Two drags move the strip far enough for MyGhostCaller to sit over the selector.
        Type("drag GhostHome -500 0", "drag MyGhostCaller -250 0");
        Assert.Equal("MyGhostCaller", Tool);
        Type("tap ChooseAndDrag");
        Assert.True(MagicPlaneControl.Instance.IsInvoke);
    }

    [Fact]
    public void GhostHomeAsksToEditTheGhostAndOnYesSends18AndLoadsGhostEdit()
    {
        StartWithAllTools();
        // One long drag brings GhostHome over the selector, and the tap asks through the message
        // box.
        Type("drag GhostHome -500 0", "tap ChooseAndDrag");
        Assert.Equal(Vector3.one, Scale("MessageBox"));
        Assert.Equal("是否开始编辑小鬼？", Find("MessageBoxText").GetComponent<Text>().text);
        Type("tap Button_MessageYes", "wait 0.1");
        Assert.Equal("18", Sent.Last());
        Assert.Equal("GhostEdit", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PressingTheToolAreaShowsTheBananaAndDraggingThrowsItAlongTheDrag()
    {
        StartWithAllTools();
        Type("hold ChooseAndDrag 0.5");
        // After half a second of holding, the 3D banana shows at scale 0.3.
        Assert.Equal(0.3f, Scale("Banana3D").x, 3);
        Assert.Equal(new[] { "9", "10" }, Sent.Skip(2));
        // After a pause the drag is a second press: it sends "9" and "10" again, then "7" for the
        // throw, so the entries from the fifth on read 9, 10, 7.
        Type("wait 1", "drag ChooseAndDrag 300 0");
        Assert.Equal(new[] { "9", "10", "7" }, Sent.Skip(4));
        BananaControl banana = Assert.Single(ObjectPool.Instance.BananThrow);
        Assert.False(banana.IsInvoke);                      // in flight
        // Within 2.6 s the banana has landed: active, counted as the player's, unparented, and
        // ahead and to the right after a rightward drag.
        Type("wait 2.6");
        Assert.True(banana.IsInvoke && banana.IsUserBanana);
        Assert.Null(banana.transform.parent);
        Assert.True(banana.transform.position.z > 5 && banana.transform.position.x > 1);   // ahead, to the right
        Assert.Equal(Vector3.zero, Scale("Banana3D"));
        // After the throw, the press area returns to (0, -728) and the held banana is hidden.
        Assert.Equal(new Vector2(0, -728), At("ChooseAndDrag"));
    }

    [Fact]
    public void AShortDragThrowsNothingAnd3002KeepsThatManyThrownBananas()
    {
        StartWithAllTools();
        // A 50 px drag is too short to throw.
        Type("drag ChooseAndDrag 0 50", "wait 1");
        Assert.DoesNotContain("7", Sent);
        // Two 300 px upward drags a second apart throw two bananas, which enter the list in throw
        // order.
        Type("drag ChooseAndDrag 0 300", "wait 1", "drag ChooseAndDrag 0 300", "wait 3");
        BananaControl first = ObjectPool.Instance.BananThrow[0], second = ObjectPool.Instance.BananThrow[1];
        Assert.Equal(0f, first.transform.position.x, 3);    // a straight-up drag throws straight ahead
        // 3002#1 keeps one thrown banana: the older one leaves the list, stops and goes back under
        // the pool.
        App("3002#1");
        Assert.Equal(new[] { second }, ObjectPool.Instance.BananThrow);
        Assert.False(first.IsInvoke);
        Assert.Same(ObjectPool.Instance.transform, first.transform.parent);
        // With only one left, 3002#5 removes nothing.
        App("3002#5");
        Assert.Single(ObjectPool.Instance.BananThrow);
    }

    [Fact]
    public void Press2dBananaThrowsByDraggingItsPictureAndReopensAllToolsTwoSecondsLater()
    {
        Start("Launch", 1.5f);
        // Half a second after the tap, the picture is scaled up past 5.
        Type("tap Press2dBanana", "wait 0.5");
        Assert.True(Scale("ThrowBananaImage").x > 5);
        Type("drag ThrowBananaImage 0 50");                 // too short: back in the middle, shown a while longer
        Assert.Equal(new Vector2(0, 250), At("ThrowBananaImage"));
        Assert.DoesNotContain("7", Sent);
        // A 400 px drag throws: "7" is sent and the picture hides.
        Type("drag ThrowBananaImage 0 400");
        Assert.Equal("7", Sent.Last());
        Assert.Equal(Vector3.zero, Scale("ThrowBananaImage"));
        // The straight-up drag logs its added direction as (0, 1, 0).
        Assert.Contains(Log, l => l.StartsWith("香蕉的的附加方向：(0.0, 1.0, 0.0)"));
        Assert.True(ObjectPool.Instance.BananThrow.Single().IsUserBanana);   // thrown as the player's banana, as the strip's throw
        // All tools reopen between 1.8 s and 2.1 s after the throw, sending "1" after "7".
        Type("wait 1.8");
        Assert.NotEqual(Vector2.zero, At("AllToolsPanel"));
        Type("wait 0.3");
        Assert.Equal(Vector2.zero, At("AllToolsPanel"));
        Assert.Equal(new[] { "7", "1" }, Sent.Skip(1));
    }

    [Fact]
    public void TiltTurnsTheCameraAndTheCopyButtonPutsTheMotionLogOnTheClipboard()
    {
        Start("Launch", 0.1f);
        Type("tilt 0 0 0");                                 // lying flat: the camera looks down
        // Lying flat, the camera's forward is straight down (y = -1).
        Assert.Equal(-1f, Camera.main.transform.forward.y, 3);
        Type("tilt 60 0 0");                                // raised 60°: 30° below the horizon
        // Raised 60°, the camera looks 30° below level: forward.y = -sin 30° = -0.5 and forward.z
        // = cos 30° ≈ 0.866.
        Assert.Equal(-0.5f, Camera.main.transform.forward.y, 3);
        Assert.Equal(0.866f, Camera.main.transform.forward.z, 3);
        Type("wait 0.5", "tap Button_CopyMotion");
        // The copied log is lines of #-joined values.
        Assert.StartsWith("0#0#0\n", GUIUtility.systemCopyBuffer);   // a phone held still moves nowhere
    }

    [Fact]
    public void ScreenEffectsShowAndFade()
    {
        Start("Launch", 1);
        // A center message shows its text and is hidden again within a second.
        Type("CenterMessage ShowCenterMessage 你好");
        Assert.Equal("你好", CenterText);
        Assert.Equal(Vector3.one, Scale("CenterMessage"));
        Type("wait 1");
        Assert.Equal(Vector3.zero, Scale("CenterMessage"));

        bool closed = false;
        EyeMaskControl.Instance.AfterClosedEyes = () => closed = true;
        // CloseEye takes between 3.7 s and 3.9 s before AfterClosedEyes runs.
        Type("EyeMask CloseEye", "wait 3.7");
        Assert.False(closed);
        Type("wait 0.2");
        Assert.True(closed);
        // Closed, the upper lid is 1920 px tall and nearly opaque.
        Assert.Equal(1920, ((RectTransform)Find("UpEye").transform).sizeDelta.y);
        Assert.InRange(Find("UpEye").GetComponent<Image>().color.a, 0.9f, 1f);
        // OpenEye shrinks the lower lid to zero height within 4 s.
        Type("EyeMask OpenEye", "wait 4");
        Assert.Equal(0, ((RectTransform)Find("DownEye").transform).sizeDelta.y);

        DarkScreenMask dark = Find("DarkScreenMask").GetComponent<DarkScreenMask>();   // its Instance is never set
        bool darked = false;
        dark.AfterDarked = () => darked = true;
        // Going dark takes about a second; then AfterDarked runs and the image reaches full alpha.
        dark.IsGoDark = true;
        Type("wait 1.1");
        Assert.True(darked);
        Assert.True(dark.DarkImage.color.a >= 1);
        // Going light clears its own flag when done and leaves the image's alpha near zero.
        dark.IsGoLight = true;
        Type("wait 1.1");
        Assert.False(dark.IsGoLight);
        Assert.Equal(0, dark.DarkImage.color.a, 1);
    }
}
