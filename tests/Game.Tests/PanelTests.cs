// Main's panels as the phone app shows and hides them, the test canvas's buttons, and the GetString labels.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins with its own fresh Start of
    /// Launch.
    /// </summary>
    public PanelTests() => Start("Launch", 1.5f);

    static Vector3 Scale(string name) => Find(name).transform.localScale;
    /// <summary>
    /// All tools count as open when their panel sits at the anchored origin and as closed anywhere
    /// else.
    /// </summary>
    static bool AllToolsOpen => ((RectTransform)Find("AllToolsPanel").transform).anchoredPosition == Vector2.zero;

    [Fact]
    public void AppShowsAndHidesThePanels()
    {
        // Hiding the kit panel shrinks it to zero and stops ghost choosing; showing it restores
        // both.
        Type("AndroidManager hideKitPanel");
        Assert.Equal(Vector3.zero, Scale("ToolsPanel"));
        Assert.False(ClickGhost.Instance.NeedChooseGhost);
        Type("AndroidManager showKitPanel");
        Assert.Equal(Vector3.one, Scale("ToolsPanel"));
        Assert.True(ClickGhost.Instance.NeedChooseGhost);

        // Showing navigation also shows the compass and hides the tools panel; hiding navigation
        // stops the compass.
        Type("AndroidManager showNavPanel");
        Assert.Equal(Vector3.one, Scale("NavigationPanel"));
        Assert.Equal(Vector3.one, Scale("Compass"));
        Assert.Equal(Vector3.zero, Scale("ToolsPanel"));
        Type("AndroidManager hideNavPanel");
        Assert.Equal(Vector3.zero, Scale("NavigationPanel"));
        Assert.False(CompassControl.Instance.IsInvoke);

        // The banana button opens all tools and stops empty taps from counting; hiding it undoes
        // both.
        Type("AndroidManager showBananaButton");
        Assert.True(AllToolsOpen);
        Assert.False(ClickGhost.Instance.IsCanClickNull);
        Type("AndroidManager hideBananaButton");
        Assert.False(AllToolsOpen);
        Assert.True(ClickGhost.Instance.IsCanClickNull);
        Assert.Equal(Vector3.one, Scale("ToolsPanel"));     // closing all tools brings the small ones back
        Assert.Contains("来自IOS/Android的消息：隐藏香蕉按钮", Log);
    }

    // The inspector's switches: each flips its panel on the next frame.
    [Fact]
    public void SwitchesFlipTheirPanels()
    {
        AndroidManager manager = AndroidManager.getInstance();
        // Sets all three change flags at once, and one short wait lets them act together.
        manager.ToolPanelChange = true;
        manager.AllToosChange = true;
        manager.NavigationChange = true;
        Type("wait 0.05");
        // Tools ends off with its flag cleared, while all tools and navigation end on.
        Assert.False(manager.Tools || manager.ToolPanelChange);
        Assert.True(manager.AllTools && manager.Navigation);
        Assert.True(AllToolsOpen);
        Assert.Equal(Vector3.one, Scale("NavigationPanel"));
        // A second request flips navigation back off.
        manager.NavigationChange = true;
        Type("wait 0.05");
        Assert.False(manager.Navigation);
        Assert.Equal(Vector3.zero, Scale("NavigationPanel"));
    }

    [Fact]
    public void TestCanvasButtonsSendTheirMessages()
    {
        Assert.False(Find("TestCanvas").activeInHierarchy);
        Type("AndroidManager openTestCanvas");
        Assert.True(Find("TestCanvas").activeInHierarchy);
        // Each test button needs time for the ghosts it adds to be born: three come with 1002 and
        // a fourth with 1004.
        Type("tap Button_TestRefresh", "wait 3");
        Assert.Contains("当前接收到3个小鬼，来自方法1002。", Log);
        Type("tap Button_TestOnline", "wait 3");
        Assert.Contains("已经上线的小鬼的此刻ID：2531，来自方法1004。", Log);
        Assert.Equal(4, ObjectPool.Instance.InGameGhost.Count);
        // Exit removes user 250's ghost.
        Type("tap Button_TestExit", "wait 0.1");
        Assert.Contains("删除成功；", Log);
        Assert.DoesNotContain(ObjectPool.Instance.InGameGhost, g => g.UserID == "250");
        Type("tap Button_TestPause");                       // PauseOrStart: the first pauses
        Assert.Equal(0f, Time.timeScale);
        Type("AndroidManager closeTestCanvas");
        Assert.False(Find("TestCanvas").activeInHierarchy);
    }

    [Fact]
    public void LabelsShowGameDataAndFollowIt()
    {
        Text energy = Find("EnergyPoint").GetComponent<Text>(), charm = Find("CharmPoint").GetComponent<Text>(),
            bananas = Find("BananaCount").GetComponent<Text>();
        // The starting values are 10 energy, 0 charm and 0 bananas.
        Assert.Equal(new[] { "10", "0", "0" }, new[] { energy.text, charm.text, bananas.text });
        // 2014#3 adds three energy (10 + 3 = 13). The other two values are set directly, and the
        // labels must follow without any further step.
        App("2014#3");
        GameData.Instance.SetStringDic("CharmPoint", "2");
        GameData.Instance.SetStringDic("BananaCount", "5");
        Assert.Equal(new[] { "13", "2", "5" }, new[] { energy.text, charm.text, bananas.text });
    }
}
