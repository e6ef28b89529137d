/*
 * Tests GameData in the Launch scene. They check how it splits marked text, the texts it reads at
 * launch, the fallback for a missing key, the high score kept in PlayerPrefs, and a label that
 * refreshes when its key changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameDataTests : GameTest
{
    [Fact]
    public void SplitByStringCutsTheTextBeforeEachStartAtItsEnd()
    {
        Start("Launch");
        string[] parts = GameData.Instance.SplitByString("head<END>x<START>a#1<END>\n<START>b#2<END>", "<START>");
        // The part before the first "<START>" also ends at its "<END>", and text between an
        // "<END>" and the next "<START>" ("x", "\n") is dropped.
        Assert.Equal(new[] { "head", "a#1", "b#2" }, parts);
        Assert.Equal(new[] { "", "a#1" }, GameData.Instance.SplitByString("<START>a#1<END>", "<START>"));   // no head: an empty one
        // A start marker with no "<END>" after it throws.
        Assert.Throws<System.ArgumentOutOfRangeException>(() => GameData.Instance.SplitByString("no end<START>a", "<START>"));
    }

    [Fact]
    public void LaunchReadsTheGeniesTextsFromTheApk()
    {
        Start("Launch", 1);
        Assert.Equal("再见啦，下次再来找我玩！", GameData.Instance.GetString("MyGhostUIMessage10"));
        Assert.Equal("4", GameData.Instance.GetString("NearByFoodShopCount"));
        Assert.Equal("老街牛肉面", GameData.Instance.GetString("NearbyFoodShop1Name"));
        Assert.Equal("10", GameData.Instance.GetString("EnergyPoint"));
        // A missing key gives 0 and logs the missing key's name.
        Assert.Equal(0, GameData.Instance.GetIntFromDic("NoSuchKey"));
        Assert.Contains("无此键值：NoSuchKey", Log);
    }

    [Fact]
    public void SaveDataAndLoadDataKeepTheHighScoreInPlayerPrefs()
    {
        Start("Launch");
        GameData.Instance.HightestScoreInShootGame = 40;
        Type("AndroidManager SaveData");
        // SaveData writes the score into PlayerPrefs, and LoadData then reads a changed value back
        // into GameData.
        Assert.Equal(40, PlayerPrefs.GetInt("HightestScoreInShootGame"));
        PlayerPrefs.SetInt("HightestScoreInShootGame", 70);
        Type("AndroidManager LoadData");
        Assert.Equal(70, GameData.Instance.HightestScoreInShootGame);
    }

    [Fact]
    public void SetStringDicUpdatesTheLabelThatAskedForTheKey()
    {
        Start("Launch");
        // The label's GameObject name is the key, so GetString(label) looks up "EnergyPoint", and
        // SetStringDic later rewrites this same label.
        Text label = new GameObject("EnergyPoint").AddComponent<Text>();
        Assert.Equal("10", GameData.Instance.GetString(label));
        GameData.Instance.SetStringDic("EnergyPoint", "7");
        Assert.Equal("7", label.text);
        Assert.Equal(7, GameData.Instance.GetIntFromDic("EnergyPoint"));
    }
}
