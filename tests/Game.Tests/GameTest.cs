// Base for the game's tests: a fresh stand-in engine per test, the player's scenes, and the player's own input
// lines, stepped frame by frame (not in real time).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    /// <summary>
    /// Frames are stepped, so a wait takes no wall time.
    /// </summary>
    protected readonly Player Player = new Player { RealTime = false };

    protected GameTest()
    {
        // These statics outlive a test in the shared process, so each test resets them; this is
        // also why tests run one at a time.
        Host.Reset();
        Application.targetFrameRate = -1;
        NetworkControl_UI.DicAllNetworkUI.Clear();
        RentalixGoble.userId = 9;
        RentalixGoble.bananaCount = 0;
        RentalixNetWork.ServerUrl = "http://server.example/LEVEMC";
        BananaControl.IsStartAttack = false;
        // A fixed seed makes random choices, such as the ghost's animations, the same in every
        // run.
        Random.InitState(1);
    }

    // Loads the scene as the player does, and lets it start.
    protected void Start(string scene, float seconds = 0.5f)
    {
        // The default half second lets the scene's start code run.
        Player.Start(scene);
        Player.Wait(seconds);
    }

    // Lines typed into the player.
    protected void Type(params string[] lines)
    {
        foreach (string line in lines) Player.Run(line);
    }

    /// <summary>
    /// Passes a message in the way the phone app does, for example "4003#text".
    /// </summary>
    protected void App(string message) => Player.Run("AndroidManager GetMessageFromIOSorAndroid " + message);

    // What the game sent to the phone app with receiveUnityJumpPage, in order.
    protected static List<string> Sent => AndroidJavaObject.Calls.Where(c => c.method == "receiveUnityJumpPage").Select(c => (string)c.args[0]).ToList();

    protected static List<string> Log => Host.Log;

    protected static GameObject Find(string name) => Player.Named(name);
}
