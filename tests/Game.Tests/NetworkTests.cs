// The jobs that reach the game's server (through http_proxy, on the server stand-in) or download: banana count,
// using a banana, 3001's wild bananas, Send1001, 2018's music and the ghosts' moment pictures.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact starts its own server and temporary folder, and Dispose removes both afterwards.
/// </summary>
public class NetworkTests : GameTest, IDisposable
{
    /// <summary>
    /// Field initialisers run before the test body, so http_proxy already points at the server when
    /// Start loads the scene.
    /// </summary>
    readonly GameServerFixture Server = new GameServerFixture();   // one server per test: used-up bananas stay in its memory
    /// <summary>
    /// CreateTempSubdirectory gives each test its own folder, so fixed file names such as
    /// "music.wav" never clash between tests.
    /// </summary>
    readonly string Dir = Directory.CreateTempSubdirectory("net-tests-").FullName;

    public void Dispose()
    {
        Server.Dispose();
        Directory.Delete(Dir, true);
    }

    // Downloads take real time: run frames until it holds (at most 10 s).
    void Until(Func<bool> holds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Frames run with 5 ms sleeps; after 10 seconds the loop stops and the condition is
        // checked once more, so a late success still passes.
        while (!holds() && clock.ElapsedMilliseconds < 10000) { Player.Frame(); Thread.Sleep(5); }
        Assert.True(holds());
    }

    static string Bananas => Find("BananaCount").GetComponent<Text>().text;
    static bool Usable => BananaCountManager.Instance.IsBananaCanUse;

    string FileUrl(string name, byte[] bytes)
    {
        string path = Path.Combine(Dir, name);
        File.WriteAllBytes(path, bytes);
        // A file URI lets the game download the bytes from disk, without the server.
        return new Uri(path).AbsoluteUri;
    }

    [Fact]
    public void MainStartAndSetUserIdShowTheUsersBananaCount()
    {
        Start("Launch", 1);
        // Launch fetches the count for user 9, set in GameTest, which is 3.
        Until(() => Bananas == "3");
        Assert.True(Usable);
        Type("AndroidManager SetUserIdString 3");
        Until(() => Bananas == "0");
        Assert.False(Usable);
        Type("AndroidManager SetUserIdString 1");
        Until(() => Bananas == "5");
        Assert.True(Usable);
        Server.Stop();
        Type("AndroidManager SetUserIdString 2");
        // With the server stopped, the fetch for user 2 logs a connection error and the label
        // keeps 5.
        Until(() => Log.Any(l => l.StartsWith("获取香蕉出错：Cannot connect")));
        Assert.Equal("5", Bananas);
    }

    [Fact]
    public void ThrowingUsesABananaUpOnTheServerUntilNoneIsLeft()
    {
        Start("Launch", 1);
        Until(() => Bananas == "3");
        Type("AndroidManager SetUserIdString 2");   // one banana
        Until(() => Bananas == "1");
        Type("AndroidManager ThrowOneBanana");
        Until(() => RentalixGoble.bananaCount == 0);
        // The one throw spent user 2's only banana, and the app received "7" once.
        Assert.Single(Sent, "7");
        Assert.False(Usable);
        Type("AndroidManager ThrowOneBanana");
        // A throw with no banana left gets result "0" from the server.
        Until(() => Log.Contains("服务器返回丢香蕉失败：{\"result\":\"0\"}"));

        Type("AndroidManager SetUserIdString 9");
        Until(() => Bananas == "3");
        Type("AndroidManager ThrowOneBanana");
        Until(() => Bananas == "2");                        // the label follows the throw
        Assert.True(Usable);
        Type("AndroidManager retudceaBanana 9003");         // the app's message starts the coroutine
        Until(() => Log.Contains("服务器减少一个香蕉的方法执行成功"));
        Assert.Contains(Server.Lines, l => l.Contains("userUseTools.do [userId=9&itemId=9001&skillRange=3] -> 200 {\"result\":\"1\"}"));
        Assert.Contains(Server.Lines, l => l.Contains("modifyToolsCount.do [userId=9&itemId=9003] -> 200 {\"result\":\"1\"}"));
        // A fresh fetch shows 1: user 9's 3, minus one throw, minus the banana spent by
        // retudceaBanana.
        Type("AndroidManager SetUserIdString 9");
        Until(() => Bananas == "1");
        // Three "7" messages were sent in all, across the test's three throws.
        Assert.Equal(3, Sent.Count(s => s == "7"));
    }

    [Fact]
    public void App3001PlacesSixOfTheNearBananasFiveMetresOutInTheirMapDirection()
    {
        Start("Launch", 1);
        App("2007#113.95*22.54");
        for (int round = 1; round <= 2; round++)   // the second round sends the first one's bananas back
        {
            App("3001");
            Assert.Equal(round, Log.Count(l => l == "开始读香蕉"));
            // The server reports 10 bananas nearby, but only six are placed.
            Until(() => Log.Count(l => l == "香蕉读取完毕，周围香蕉数量为10") == round);
            Assert.Equal(6, ObjectPool.Instance.InGameBanana.Count);
            foreach (BananaControl b in ObjectPool.Instance.InGameBanana)
            {
                Vector3 way = GetGPS.Instance.GetUnityWorldPositionByTrapeze(b.Longitude, b.Latitude).normalized;
                Assert.True(b.IsInvoke && !b.IsUserBanana && b.ID.StartsWith("50"));
                // Each banana lies within 2.6 units of the point 5 units from the camera along its
                // map direction.
                Assert.InRange(Vector3.Distance(b.transform.position, Camera.main.transform.position + way * 5), 0f, 2.6f);
            }
        }
        // After two rounds there are still six distinct ids, so the second round replaced the
        // first round's bananas instead of adding to them.
        Assert.Equal(6, ObjectPool.Instance.InGameBanana.Select(b => b.ID).Distinct().Count());
    }

    [Fact]
    public void Send1001AsksTheServerForTheToolList()
    {
        Start("Launch", 1);
        // The URL is changed after Launch has started, so the request line proves that Send1001
        // reads ServerUrl at the time it is called.
        RentalixNetWork.ServerUrl = "http://tools.example/LEVEMC";   // the server set now, not the one the banana count asks
        Type("AndroidManager Send1001");
        Assert.Contains("开始获取香蕉数量", Log);
        // Requests go through http_proxy, so the server line shows the full URL, host included.
        Until(() => Server.Lines.Any(l => l.Contains(" http://tools.example/LEVEMC/rentalixWorld/getUserToolList.do [userId=9] -> 200")));
    }

    [Fact]
    public void App2018PlaysTheMusicOnTheGeniesVoiceAndKeepsItsClip()
    {
        byte[] wav = new byte[44 + 2000];   // 2 s of 8-bit mono at 1000 Hz
        void Put(int at, string s) => System.Text.Encoding.ASCII.GetBytes(s).CopyTo(wav, at);
        void Int(int at, int v) => BitConverter.GetBytes(v).CopyTo(wav, at);
        // The WAV header: the RIFF size is the total minus 8; the fmt chunk is 16 bytes; format 1
        // and 1 channel share one int.
        Put(0, "RIFF"); Int(4, wav.Length - 8); Put(8, "WAVEfmt "); Int(16, 16); Int(20, 1 | 1 << 16);
        // The sample rate and byte rate are both 1000, block align is 1 at 8 bits, and 2000 data
        // bytes at 1000 bytes a second make the 2-second length checked below.
        Int(24, 1000); Int(28, 1000); Int(32, 1 | 8 << 16); Put(36, "data"); Int(40, 2000);
        string url = FileUrl("music.wav", wav);
        Start("Launch", 1);
        AudioSource voice = GhostSpeak.Instance.audioSource;
        App("2018#" + url);
        Until(() => voice.clip != null);
        AudioClip clip = voice.clip;
        Assert.Equal(2f, clip.length, 3);
        Assert.True(voice.isPlaying);
        voice.Stop();
        // With the file deleted, no new download can succeed, so the immediate check proves the
        // second 2018 reuses the clip it kept.
        File.Delete(new Uri(url).LocalPath);
        App("2018#" + url);
        Assert.Same(clip, voice.clip);
        Assert.True(voice.isPlaying);
    }

    [Fact]
    public void TheSampleUsersMomentPictureComesFromTheServer()
    {
        Start("Launch", 1);
        // The test canvas's refresh loads the sample users, and after 3 seconds 1006#250 picks
        // user 250, whose picture the server serves from upload/moment.
        Type("AndroidManager openTestCanvas", "tap Button_TestRefresh", "wait 3");
        App("1006#250");
        Until(() => Player.Show("MomentImage").EndsWith(" texture=2501_small.jpg"));
        Assert.Contains(Server.Lines, l => l.Contains("GET http://server.example/LEVEMC/upload/moment/2501_small.jpg [] -> 200"));
    }

    [Fact]
    public void SelectingAGhostLoadsItsMomentPictureOnce()
    {
        string url = FileUrl("moment.png", Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
        // Ghost builds one nearby-user JSON entry with a single moment using the given picture
        // URL.
        string Ghost(string id, string picture) => "{\"distance\":50,\"latitude\":22.5401,\"longitude\":113.9501,\"userId\":\"" + id
            + "\",\"userMomentList\":[{\"smallImageUrl\":\"" + picture + "\",\"momentId\":\"m" + id + "\"}]}";
        Start("Launch", 1);
        App("2007#113.95*22.54");
        // Users 71 and 72 share the file URL, while 73 points at a server path that answers 404.
        App("1002#{\"nearByUser\":[" + Ghost("71", url) + "," + Ghost("72", url) + "," + Ghost("73", "http://server.example/moment/73.png") + "]}");
        Until(() => ObjectPool.Instance.InGameGhost.Count == 3);
        RawImage picture = ChangMoment.getInstance().imgMoment;
        App("1006#71");
        // The finished download is kept in DicAllDownloadTextures under its URL.
        Until(() => ObjectPool.Instance.DicAllDownloadTextures.ContainsKey(url));
        Assert.Equal(1, picture.texture.width);
        // With the file deleted, 72's picture can only come from the kept texture.
        File.Delete(new Uri(url).LocalPath);
        App("1006#72");   // the same picture: from the kept textures
        Assert.Same(ObjectPool.Instance.DicAllDownloadTextures[url], picture.texture);
        App("1006#73");
        Until(() => Log.Contains("HTTP/1.1 404 Not Found"));
        // 73's failed download logs the status line and leaves the previous picture on show.
        Assert.Same(ObjectPool.Instance.DicAllDownloadTextures[url], picture.texture);
        Assert.Contains(Server.Lines, l => l.Contains("GET http://server.example/moment/73.png [] -> 404"));
    }
}
