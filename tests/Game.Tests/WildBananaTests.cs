// Touch in Main: the wild bananas 3001 places (from the game-server stand-in): they attack while the bow is
// chosen, an arrow kills them, and every one sits down and goes after 120 s.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class WildBananaTests : TouchTest, IDisposable
{
    readonly GameServerFixture Server = new GameServerFixture();

    public void Dispose() => Server.Dispose();

    static BananaControl[] Wild => ObjectPool.Instance.InGameBanana.ToArray();

    // Main with the six wild bananas 3001 places (the download takes real time), then the seed pinned again.
    void StartWithWildBananas()
    {
        Start("Launch", 1);
        App("2007#113.95*22.54");
        App("3001");
        Stopwatch clock = Stopwatch.StartNew();
        // Placing is asynchronous, so frames are pumped until all six are in the pool; the 10 s
        // cap stops a failed download from hanging, and the assert then reports the shortfall.
        while (Wild.Length < 6 && clock.ElapsedMilliseconds < 10000) { Player.Frame(); Thread.Sleep(5); }
        Assert.Equal(6, Wild.Length);
        // The number of frames pumped above varies, so the seed is pinned only after the wait to
        // keep what follows repeatable.
        UnityEngine.Random.InitState(1);
        Type("tilt 90 0 0");
    }

    void ChooseTheBow() => Type("tap Button_Tools", "drag Bow -250 0", "tap ChooseAndDrag");

    [Fact]
    public void WhileTheBowIsChosenWildBananasAttackAndOneReachingTheCameraFlashesTheBloodFrame()
    {
        StartWithWildBananas();
        Type("wait 20");
        Assert.DoesNotContain(Wild, b => b.IsAttacking);
        // Snapshot taken before the attack, so the banana that leaves the pool can be found
        // afterwards by difference.
        BananaControl[] all = Wild;
        ChooseTheBow();
        // Polls in half-second steps for at most 30 s of game time.
        for (int s = 0; s < 60 && !Sent.Contains("11"); s++) Type("wait 0.5");
        Assert.Equal("11", Sent.Last());
        Assert.True(BloodFrameControl.Instance.IsHitted);
        Assert.Equal(Vector3.one, Scale("BloodFrame"));
        Assert.Equal(5, Wild.Length);
        // Single also checks that exactly one banana left the pool.
        Assert.False(all.Except(Wild).Single().IsAttacking);  // back in the pool, it attacks no more
        Assert.Contains(Wild, b => b.IsAttacking && b.skinnedMeshRenderer.material.mainTexture.name == "attack");
        Type("wait 1.1");
        Assert.False(BloodFrameControl.Instance.IsHitted);
        Assert.Equal(Vector3.zero, Scale("BloodFrame"));
    }

    [Fact]
    public void AnArrowKillsAWildBanana()
    {
        StartWithWildBananas();
        ChooseTheBow();
        BananaControl aim = Wild[0];
        for (int shot = 0; shot < 10 && !aim.IsDeath; shot++)   // it bobs up and down: shoot until one hits
        {
            Aim(aim.transform.position);
            Type("tap 540 960", "wait 1");
        }
        Assert.Contains("执行香蕉死亡程序", Log);
        Assert.Equal("12", Sent.Last());
        Assert.Equal("idle01", aim.animator.currentStateName);
        Type("wait 2.1");
        Assert.DoesNotContain(aim, Wild);
        Assert.Equal(Vector3.zero, aim.transform.localScale);
    }

    [Fact]
    public void EveryBananaSitsDownAndGoesAfter120Seconds()
    {
        StartWithWildBananas();
        BananaControl[] all = Wild;
        // Just under the 120 s limit, so all six must still be present and alive.
        Type("wait 119");
        Assert.Equal(6, Wild.Length);
        Assert.DoesNotContain(all, b => b.IsDeath);
        Type("wait 1.5");
        Assert.All(all, b => Assert.Equal("idle01", b.animator.currentStateName));
        Type("wait 2.1");
        Assert.Empty(Wild);
        Assert.All(all, b => Assert.False(b.IsInvoke));
    }
}
