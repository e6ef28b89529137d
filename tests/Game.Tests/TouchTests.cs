// Touch in Main: tapping the ghosts, the moment button, the flower and the shooting game.
// The phone is turned with `tilt` lines so that a ghost shows where the finger taps.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static System.FormattableString;

// Helpers shared by the touch tests: ghosts of nearby users, turning the phone toward a point, tapping a point.
public abstract class TouchTest : GameTest
{
    /// <summary>
    /// Builds one nearby-user JSON entry. The moment id is the user id with a 1 appended, so
    /// User(250) carries momentId 2501, and the distance defaults to 60.
    /// </summary>
    protected static string User(int id, int distance = 60) => "{\"userId\":" + id + ",\"distance\":" + distance
        + ",\"latitude\":39.9096,\"longitude\":116.3988,\"userMomentList\":[{\"momentId\":" + id + "1,\"smallImageUrl\":\"http://server.example/m/" + id + ".jpg\"}]}";

    /// <summary>
    /// Ghosts are indexed in the order of the game's list.
    /// </summary>
    protected static GhostControl Ghost(int i) => ObjectPool.Instance.InGameGhost[i];

    // Main at the app's location, with these users' ghosts born and wandering.
    protected void StartWithGhosts(params string[] users)
    {
        Start("Launch", 1.5f);
        // 2007 passes longitude*latitude and 1002 passes the users. Each user's position (39.9096,
        // 116.3988) is slightly north and east of (39.9087, 116.3975).
        App("2007#116.3975*39.9087");
        App("1002#{\"nearByUser\":[" + string.Join(",", users) + "]}");
        // Three seconds let every ghost be born.
        Type("wait 3");
    }

    // Turns the phone (the `tilt` line) so that the world point shows at that screen point.
    protected void Aim(Vector3 target, float x = 540, float y = 960)
    {
        Camera cam = Camera.main;
        // t is the tangent of half the vertical field of view, so d is the camera-space ray
        // through screen point (x, y) at depth 1; at the screen centre, d = (0, 0, 1).
        float t = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
        Vector3 d = new Vector3((2 * x / Screen.width - 1) * t * cam.aspect, (2 * y / Screen.height - 1) * t, 1);
        Vector3 v = (target - cam.transform.position).normalized;
        // Pitch tips the ray so its height matches v.y. With d.y = r·cos φ and d.z = r·sin φ, the
        // tipped height is r·cos(φ + pitch) = |d|·v.y. For the centre and a target 30° below
        // level, pitch = acos(-0.5) - 90° = 30°. The clamp keeps rounding within acos's range.
        float pitch = Mathf.Acos(Mathf.Clamp(d.magnitude * v.y / new Vector2(d.y, d.z).magnitude, -1, 1)) - Mathf.Atan2(d.z, d.y);
        // Yaw is the target's horizontal heading minus the heading of the tipped ray inside the
        // camera; at the centre d.x = 0, so yaw is just the target's heading.
        float yaw = Mathf.Atan2(v.x, v.z) - Mathf.Atan2(d.x, d.y * Mathf.Sin(pitch) + d.z * Mathf.Cos(pitch));
        // the phone upright (90° from lying flat), turned about the vertical by yaw and tipped by pitch
        Vector3 e = (Quaternion.AngleAxis(-yaw * Mathf.Rad2Deg, Vector3.forward) * Quaternion.Euler(90 - pitch * Mathf.Rad2Deg, 0, 0)).eulerAngles;
        // Invariant writes the numbers with '.' as the decimal mark whatever the current culture.
        Type(Invariant($"tilt {e.x} {e.y} {e.z}"));
    }

    protected void TapAt(Vector3 world)
    {
        // WorldToScreenPoint gives pixels; only x and y go into the tap.
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        Type(Invariant($"tap {p.x} {p.y}"));
    }

    protected void TapGhost(GhostControl g)
    {
        // Aims first so the ghost is on screen where the tap lands.
        Aim(g.transform.position);
        TapAt(g.transform.position);
    }

    // The first ghost, selected and called in front of the camera.
    protected GhostControl GhostInFront()
    {
        StartWithGhosts(User(250), User(251));
        GhostControl g = Ghost(0);
        // The first tap selects the ghost, the second calls it in, and six seconds let it arrive.
        TapGhost(g);
        TapAt(g.transform.position);
        Type("wait 6");
        Assert.True(g.IsFrontOfUser);
        return g;
    }

    protected static Vector3 Scale(string name) => Find(name).transform.localScale;
    protected static int Energy => GameData.Instance.GetIntFromDic("EnergyPoint");
    protected static string CenterText => Find("CenterMessageText").GetComponent<Text>().text;
}

public class TouchTests : TouchTest
{
    [Fact]
    public void TappingAGhostSelectsItCallsItInMakesItActAndEmptyGroundLetsItGo()
    {
        StartWithGhosts(User(250), User(251));
        GhostControl g = Ghost(0);
        TapGhost(g);
        Assert.Same(g, ClickGhost.Instance.ChoseGhost);
        // Selecting a ghost sends "8", "2" and "5" in that order.
        Assert.Equal(new[] { "8", "2", "5" }, Sent);
        Assert.True(CompassControl.Instance.IsInvoke);
        Assert.True(CompassControl.Instance.AimDri.x > 0 && CompassControl.Instance.AimDri.z > 0);   // north-east of the player
        Assert.Equal(Vector3.zero, Scale("ToolsPanel"));

        // A tap on the selected ghost calls it in with fly2.
        TapAt(g.transform.position);
        Assert.Equal("fly2", g.animator.currentStateName);
        float far = Vector3.Distance(g.transform.position, Camera.main.transform.position);
        // For example, a ghost 13 m away needs (13 - 3) / 2 = 5 s, so this wait stops 0.3 s short
        // and the next 0.5 s carries it past arrival.
        Type(Invariant($"wait {(far - 3) / 2 - 0.3f}"));                                                 // 2 m/s to 3 m in front
        Assert.False(g.IsFrontOfUser);
        Type("wait 0.5");
        Assert.True(g.IsFrontOfUser);
        Assert.Equal("floatfly", g.animator.currentStateName);
        // Once it has arrived, it floats and the feed panel shows.
        Assert.Equal(Vector3.one, Scale("FeedGhostPanel"));

        TapAt(g.transform.position);
        Type("wait 0.2");
        Assert.Equal("angry", g.animator.currentStateName);                                          // one of the ten (seed 1)
        Assert.Matches("^GhostAnimi2[1-5]$", g.skinnedMeshRenderer.material.mainTexture.name);       // its angry face
        Type("wait 1.2");                                                                             // angry lasts 1.11 s
        Assert.Equal("floatfly", g.animator.currentStateName);
        // Seeding fixes the next random act as cute.
        Random.InitState(2);
        TapAt(g.transform.position);                                                                  // at once: floatfly was shorter than cute
        Type("wait 0.2");
        Assert.Equal(("cute", "Shock01"), (g.animator.currentStateName, g.skinnedMeshRenderer.material.mainTexture.name));
        TapAt(g.transform.position);                                                                  // refused while cute plays
        Type("wait 0.2");
        Assert.Equal("cute", g.animator.currentStateName);
        Type("wait 0.8");                                                                             // cute lasts 1.06 s, then its face goes
        Assert.Equal(("floatfly", "Smile01"), (g.animator.currentStateName, g.skinnedMeshRenderer.material.mainTexture.name));

        // A tap low on the screen hits the ground plane: the choice is dropped, "6" is sent, the
        // ghost flies away and the panels return.
        Type("tap 540 300");
        Assert.Contains("点击到Plane", Log);
        Assert.Null(ClickGhost.Instance.ChoseGhost);
        Assert.Equal("6", Sent.Last());
        Assert.Equal("flyaway", g.animator.currentStateName);
        Assert.Equal(Vector3.one, Scale("ToolsPanel"));
        Assert.Equal(Vector3.zero, Scale("FeedGhostPanel"));
        Assert.Equal(Vector3.zero, Scale("NavigationPanel"));
        // After 2.1 s the ghost wanders again.
        Type("wait 2.1");
        Assert.True(g.IsMove);
        Assert.Equal("fly", g.animator.currentStateName);
    }

    [Fact]
    public void EmptyTapsAreHeldBackWhileAllToolsAreOpenAndTapsOnUiNeverReachAGhost()
    {
        StartWithGhosts(User(250));
        GhostControl g = Ghost(0);
        // Aims so the ghost sits exactly behind the Tools button's screen point.
        Aim(g.transform.position, Player.ScreenPoint("Button_Tools").x, Player.ScreenPoint("Button_Tools").y);
        Type("tap Button_Tools");                           // the ghost is right behind the button
        Assert.Equal("1", Sent.Last());
        // The tap reaches only the button: no ghost is chosen or logged.
        Assert.Null(ClickGhost.Instance.ChoseGhost);
        Assert.DoesNotContain(Log, l => l.StartsWith("点击到小鬼"));
        Type("tap 540 1500");                               // the sky
        // With all tools open, an empty tap is logged as held back and sends no "6".
        Assert.Contains("点击到空，但是被拦截了！", Log);
        Assert.DoesNotContain("6", Sent);
        TapGhost(g);                                        // a ghost still answers
        Assert.Same(g, ClickGhost.Instance.ChoseGhost);
    }

    [Fact]
    public void AGhostFlyingInIgnoresTapsAndTappingAnotherSwapsTheChoice()
    {
        StartWithGhosts(User(250), User(251));
        GhostControl first = Ghost(0), second = Ghost(1);
        TapGhost(first);
        // The second tap calls the first ghost in; a third tap 0.2 s later is refused while it
        // moves.
        TapAt(first.transform.position);
        Type("wait 0.2");
        TapAt(first.transform.position);
        Assert.Contains("点击到小鬼；False", Log);
        Assert.Equal("Moving", first.NowState);
        // Tapping the other ghost swaps the choice and sends the first one away.
        TapGhost(second);
        Assert.Contains("更换点击小鬼", Log);
        Assert.Same(second, ClickGhost.Instance.ChoseGhost);
        Assert.Equal("flyaway", first.animator.currentStateName);
        // After the first entry, each selection sends "2" then "5".
        Assert.Equal(new[] { "2", "5", "2", "5" }, Sent.Skip(1));
    }

    [Fact]
    public void MomentButtonSendsTheGhostsJsonAndAFarGhostWhoseMomentWasSeenLeaves()
    {
        // The second user is 420 away against the default 60.
        StartWithGhosts(User(250), User(251, 420));
        GhostControl near = Ghost(0), far = Ghost(1);
        TapGhost(near);
        Type("tap Button_Moment");
        // The moment button passes the chosen ghost's JSON to receiveUnityMomentId on the Android
        // side.
        Assert.Equal(("receiveUnityMomentId", near.ThisJson), (AndroidJavaObject.Calls.Last().method, (string)AndroidJavaObject.Calls.Last().args[0]));
        Assert.Contains("\"momentId\":2501", near.ThisJson);
        TapGhost(far);                                      // the near one flies off but stays about
        // The far ghost's moment is now seen.
        Type("tap Button_Moment");
        Aim(Camera.main.transform.position + Vector3.up);   // the sky: ghosts wander at most 5 m up, beside the camera
        // Tapping empty sky lets the far ghost go: after 2.1 s it is gone from the list, the near
        // ghost stays, and "16" is sent.
        Type("tap 540 960", "wait 2.1");
        Assert.Equal(new[] { near }, ObjectPool.Instance.InGameGhost);
        Assert.Equal("16", Sent.Last());
    }

    [Fact]
    public void FlowerRisesFromTheGhostThenCharmGoesUpAndEnergyDownAndTheButtonStaysOffAtZero()
    {
        GhostControl g = GhostInFront();
        // 2014#-9 leaves 10 - 9 = 1 energy, just enough for one flower.
        App("2014#-9");
        Type("tap Button_Flower");
        Assert.Equal("13", Sent.Last());
        Transform flower = Find("Flower(Clone)").transform;
        // The flower is parented to the ghost and rises about 1.1 in 0.6 s.
        Assert.Same(g.transform, flower.parent);
        float from = flower.position.y;
        Type("wait 0.6");
        Assert.Equal(from + 1.1f, flower.position.y, 0.1f);
        Assert.Equal("送花成功，魅力+1！", CenterText);
        Assert.Equal(1, g.CharmPoint);
        Assert.Equal("1", GameData.Instance.GetString("CharmPoint"));
        // The flower costs one energy and adds one charm both to the ghost and to the saved
        // CharmPoint.
        Assert.Equal(0, Energy);
        Type("wait 3");
        // Within three more seconds the flower shrinks away. At zero energy the button stays off,
        // so a second tap sends nothing.
        Assert.Equal(Vector3.zero, flower.localScale);
        Assert.False(FeedGhostControl.Instance.FlowerBtn.interactable);
        Type("tap Button_Flower");
        Assert.Single(Sent, "13");
    }

    /// <summary>
    /// Finds the flying arrows by their clone name among the scene objects.
    /// </summary>
    static Transform[] Arrows => Host.SceneObjects().Where(o => o.name == "FlyingArrow(Clone)").Select(o => o.transform).ToArray();

    [Fact]
    public void ShootingGameShootsArrowsWithACoolDownThatHitOrAreDodgedAndGoBackToThePool()
    {
        GhostControl g = GhostInFront();
        // Catch opens the bow and the shoot panel and stops the compass.
        Type("tap Button_Catch");
        Assert.Equal(Vector3.one, Scale("BowArrow"));
        Assert.Equal(Vector3.one, Scale("ShootGamePanel"));
        Assert.False(CompassControl.Instance.IsInvoke);
        // Tapping the ghost shoots one arrow, which leaves the pool (no parent) and costs one
        // energy: 10 to 9.
        TapAt(g.transform.position);
        Type("wait 0.1");
        Transform arrow = Assert.Single(Arrows);
        Assert.Null(arrow.parent);
        Assert.Equal(9, Energy);
        // A second shot right away is refused by the cool-down.
        Type("tap 540 1500");                               // still cooling down
        Assert.Equal(9, Energy);
        Type("wait 0.3");
        // Either outcome passes: a hit sends "14" with its message, and a dodge shows its message
        // and the dodge state.
        Assert.True(Sent.Last() == "14" && CenterText == "击中了！" || CenterText == "躲开了！" && g.animator.currentStateName == "dodge");
        Assert.Same(ObjectPool.Instance.transform, arrow.parent);   // back when it reached the ghost
        // Aims ten up and one ahead into the sky, so the next arrow hits nothing.
        Aim(Camera.main.transform.position + Vector3.up * 10 + Vector3.forward);
        Type("wait 0.6", "tap 540 960", "wait 0.1");        // the same arrow, up into the sky
        // The pooled arrow is reused: there is still only one arrow, and energy is now 8.
        Assert.Equal(8, Energy);
        Assert.Null(Assert.Single(Arrows).parent);
        // A miss returns to the pool, scaled to zero, between 4.9 s and 5.1 s after the shot.
        Type("wait 4.8");
        Assert.Null(arrow.parent);
        Type("wait 0.2");
        Assert.Same(ObjectPool.Instance.transform, arrow.parent);
        Assert.Equal(Vector3.zero, arrow.localScale);

        // AddPoint sends "19". Closing then hides the bow and panel and turns the compass back on.
        Type("tap Button_AddPoint");
        Assert.Equal("19", Sent.Last());
        Type("tap Button_ShootClose");
        Assert.Equal(Vector3.zero, Scale("BowArrow"));
        Assert.Equal(Vector3.zero, Scale("ShootGamePanel"));
        Assert.True(CompassControl.Instance.IsInvoke);
    }

    [Fact]
    public void AnExhaustedShooterGetsAMessageAndNoArrow()
    {
        GhostInFront();
        // 10 - 9 = 1 energy leaves a single shot; after it and the cool-down, energy is 0.
        App("2014#-9");
        Type("tap Button_Catch", "tap 540 1500", "wait 1.1");
        Assert.Equal(0, Energy);
        // The next tap only shows the exhausted message. No new arrow appears, and Catch is off.
        Type("tap 540 1500");
        Assert.Equal("您已经精疲力尽了！", CenterText);
        Assert.Single(Arrows);
        Assert.False(FeedGhostControl.Instance.CatchBtn.interactable);
    }
}
