// The genie (MyGhostControl, MagicPlaneControl, MyGhostUIControl): the app's 4001–4008 and the talk's branches,
// answered with the genie's buttons and its input field.
using UnityEngine;
using Xunit;

public class GenieTests : GameTest
{
    static MyGhostUIControl Ui => MyGhostUIControl.Instance;
    static string Message(int n) => GameData.Instance.GetString("MyGhostUIMessage" + n);
    static string Said => Ui.MessageText.text;
    /// <summary>
    /// lossyScale includes the parents' scale, so a control hidden by scaling any parent to zero
    /// also counts as hidden.
    /// </summary>
    static bool Shown(string name) => Find(name).transform.lossyScale != Vector3.zero;
    static bool GenieGone => MyGhostControl.Instance.transform.localScale == Vector3.zero;

    /// <summary>
    /// Waiting 1.5 seconds lets Launch finish starting before the first message arrives.
    /// </summary>
    public GenieTests() => Start("Launch", 1.5f);

    [Fact]
    public void GenieRisesGreetsAndIsSentAwayOnCancel()
    {
        App("4001");
        Type("wait 1.2");
        // 1.2 seconds after 4001 the plane has risen to scale 1.5 and the genie is out, playing
        // "appear".
        Assert.Equal(Vector3.one * 1.5f, Find("MagicPlane").transform.localScale);
        Assert.True(MyGhostControl.Instance.IsInvoke);
        Assert.Equal("appear", MyGhostControl.Instance.animator.currentStateName);
        Type("wait 3");
        Assert.Equal(Message(1), Said);
        Assert.Equal(GameData.Instance.GetString("MyGhostBtnText1"), Ui.ButtonText.text);
        Type("wait 1.5");
        Assert.Equal(Vector3.zero, Find("MagicPlane").transform.localScale);   // the plane goes down again
        App("4001");                                        // while the genie is out: nothing
        Assert.Equal(Vector3.zero, Find("MagicPlane").transform.localScale);

        // Cancel leads to message 10; 4.5 seconds later the genie plays "hula", and 2.5 seconds
        // after that it is gone.
        Type("tap Button_MyGhostCancel", "wait 1");
        Assert.Equal(Message(10), Said);
        Type("wait 4.5");
        Assert.Equal("hula", MyGhostControl.Instance.animator.currentStateName);
        Type("wait 2.5");
        Assert.True(GenieGone);
        Assert.False(MyGhostControl.Instance.IsInvoke);
    }

    [Fact]
    public void PlanePutAwayWhileRisingGoesDownAndRisesAgainForTheNextCall()
    {
        App("4001");
        // The plane is closed while it is still rising; it ends down and inactive, yet the next
        // 4001 still brings the genie out.
        Type("wait 0.5", "MyGhost CloserMagicPlane", "wait 1.5");
        Assert.Equal(Vector3.zero, Find("MagicPlane").transform.localScale);
        Assert.False(MagicPlaneControl.Instance.IsInvoke);
        App("4001");
        Type("wait 1.2");
        Assert.True(MyGhostControl.Instance.IsInvoke);
    }

    [Fact]
    public void AskingWhatToEatNamesAShopThenSaysGoodbye()
    {
        // 4002#1 followed by OK leads to message 4, and 5 seconds later to message 5.
        App("4002#1");
        Type("wait 1", "tap Button_MyGhostOK", "wait 1");
        Assert.Equal(Message(4), Said);
        Type("wait 5");
        Assert.Equal(Message(5), Said);                     // AfterClick4: 4004#5 asks for input
        Assert.True(Shown("MineInput"));
        Assert.False(Shown("Button_MyGhostCancel"));

        Type("type MineInput 今天吃什么", "tap Button_MyGhostOK", "wait 1");
        // The answer must name one of the three shops or say to skip eating; anything else fails
        // the match.
        Assert.Matches("^(不如去“(老街牛肉面|阿婆糖水铺|渔港海鲜大排档)”吃吧！就在.+。|干脆不吃了吧！)$", Said);
        Assert.DoesNotContain("header", Said);
        Type("tap Button_MyGhostOK", "wait 1");
        Assert.Equal(Message(7), Said);
        Type("wait 5");
        Assert.Equal(Message(10), Said);
        Type("wait 8");
        Assert.True(GenieGone);
    }

    [Fact]
    public void DislikingTheShopAsksAgain()
    {
        // 4004#5 opens the talk straight at the step that asks for input.
        App("4004#5");
        // Rejecting the named shop with Cancel leads to message 6.
        Type("wait 1", "type MineInput 吃什么好", "tap Button_MyGhostOK", "wait 1", "tap Button_MyGhostCancel", "wait 1");
        Assert.Equal(Message(6), Said);
        Type("tap Button_MyGhostOK", "wait 1");             // AfterClick6 asks AfterClick5 again
        Assert.Matches("吃吧！|干脆不吃了吧！", Said);
        // Two Cancels in a row end at the goodbye.
        Type("tap Button_MyGhostCancel", "wait 1", "tap Button_MyGhostCancel", "wait 1");
        Assert.Equal(Message(10), Said);
    }

    [Fact]
    public void RestartGoesBackToTheGreeting()
    {
        App("4004#5");
        // Typing this text makes the genie announce a restart and show the greeting again 5
        // seconds later.
        Type("wait 1", "type MineInput 重来", "tap Button_MyGhostOK", "wait 1");
        Assert.Equal("你即将重新开始！", Said);
        Type("wait 5");
        Assert.Equal(Message(1), Said);
    }

    [Fact]
    public void AnyOtherTextIsSaidBackThenRemembered()
    {
        App("4004#5");
        Type("wait 1", "type MineInput 讲个笑话", "tap Button_MyGhostOK", "wait 1");
        // Any other text is first said back as typed.
        Assert.Equal("讲个笑话", Said);
        Type("wait 5");
        Assert.Equal(Message(9), Said);
        Type("tap Button_MyGhostOK", "wait 1");
        Assert.Equal(Message(10), Said);
    }

    [Fact]
    public void AppSwitchesStatesAndAsksYesOrNo()
    {
        App("4002#2");
        Type("wait 1");
        Assert.Equal(Message(2), Said);
        Assert.Equal(GameData.Instance.GetString("MyGhostBtnText2"), Ui.ButtonText.text);
        // With 4002#2 the Cancel button shows and the input field stays hidden.
        Assert.True(Shown("Button_MyGhostCancel") && !Shown("MineInput"));

        App("4003#要出发吗？");
        Type("wait 1");
        Assert.Equal("要出发吗？", Said);
        Assert.Equal("确定", Ui.ButtonText.text);
        Type("tap Button_MyGhostOK", "wait 1");
        // OK answers a 4003 question with "4003#1", and Cancel answers with "4003#0".
        Assert.Equal("4003#1", Sent[^1]);
        App("4003#真的吗？");
        Type("wait 1", "tap Button_MyGhostCancel");
        Assert.Equal("4003#0", Sent[^1]);
    }

    [Fact]
    public void AppAsksForTypedText()
    {
        App("4005#你叫什么名字？");
        Type("wait 1");
        Assert.Equal("你叫什么名字？", Said);
        Type("type MineInput 小明", "tap Button_MyGhostOK");
        // The typed text goes back to the app as "4005#<text>".
        Assert.Equal("4005#小明", Sent[^1]);
    }

    [Fact]
    public void AppShowsATextAndHearsWhenItIsDone()
    {
        App("4007#明天见");
        Type("wait 4");
        Assert.Equal("明天见", Said);
        // 4007 shows its text with no OK button; "4007" is not sent at 4 seconds but has been sent
        // by 5.
        Assert.False(Shown("Button_MyGhostOK"));
        Assert.DoesNotContain("4007", Sent);
        Type("wait 1");
        Assert.Equal("4007", Sent[^1]);
        App("4006#3");
        Type("wait 1");
        Assert.Equal(Message(3), Said);

        App("4002#2");                                      // the box fully shown: 4007 still shows its text and answers
        Type("wait 1.5");
        App("4007#明天会下雨");
        Type("wait 1.5");
        Assert.Equal("明天会下雨", Said);
        Type("wait 4");
        // The second 4007, sent while the 4002 box was fully shown, also answers, so "4007" is
        // sent twice in all.
        Assert.Equal(2, Sent.FindAll(s => s == "4007").Count);
    }

    [Fact]
    public void ForcedEndShowsTheGoodbyeAndSendsTheGenieAway()
    {
        App("4003#你要走了吗？");                           // even while a question is fully shown
        Type("wait 1.5");
        App("4008");
        Type("wait 1.5");
        Assert.Equal(Message(10), Said);
        Type("wait 4");
        Assert.Equal("hula", MyGhostControl.Instance.animator.currentStateName);
        Type("wait 3");
        // The forced end sinks the genie to a local y of -2 or lower before it is hidden.
        Assert.True(MyGhostControl.Instance.transform.localPosition.y <= -2);   // it sank
        Assert.True(GenieGone);
    }

    [Fact]
    public void MalformedGenieParametersLogTheirErrors()
    {
        App("4002#x");
        App("4004#x");
        App("4006#x");
        // Each code whose parameter is not a number logs its own error line, starting with the
        // code.
        Assert.Contains(Log, l => l.StartsWith("执行方法4002出错："));
        Assert.Contains(Log, l => l.StartsWith("执行方法4004出错："));
        Assert.Contains(Log, l => l.StartsWith("执行方法4006出错："));
        App("4006#99");                                     // no such message: GameData's fallback
        Type("wait 1");
        Assert.Contains("无此键值：MyGhostUIMessage99", Log);
        // 4006 with a number that has no message falls back to GameData's missing-key handling:
        // the key is logged and the genie says "0".
        Assert.Equal("0", Said);
    }
}
