// 宿主示例（Unity 播放器与手机的角色）：注册场景、载入第一个场景、按 Application.targetFrameRate 实时跑帧，
// 并把标准输入的每一行当作手机 App 的消息或手指、键盘、传感器的输入。测试用同一个类，只是不按真实时间等待。
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// When false, Frame skips the sleep and steps at once, so scripted input runs as fast as the
    /// host can step. Host.Step still receives FrameTime either way.
    /// </summary>
    public bool RealTime = true;
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Clock time of the next scheduled frame, in seconds since the stopwatch started. It starts at
    /// 0, so the first frame never sleeps.
    /// </summary>
    double nextFrameAt;

    /// <summary>
    /// Falls back to 30 fps when targetFrameRate is zero or negative. A rate of 60 gives 1/60 ≈
    /// 0.0167 s, and an unset rate gives 1/30 ≈ 0.0333 s.
    /// </summary>
    public float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

    public static int Main(string[] args)
    {
        var player = new Player();
        // Without an argument the first scene is "Launch". The scene is loaded before any input
        // line runs.
        player.Start(args.Length > 0 ? args[0] : "Launch");
        var lines = new BlockingCollection<string>();
        // Standard input is read on a background thread so a blocking ReadLine never holds up
        // frames. End of input calls CompleteAdding, and the background flag keeps this thread
        // from holding the process open.
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        // IsCompleted turns true only after CompleteAdding and once the queue is empty, so every
        // line already read still runs before Main returns.
        while (!lines.IsCompleted)
        {
            string line;
            // TryTake without a timeout returns at once. A waiting line runs between two frames;
            // otherwise one frame is stepped, and its real-time sleep paces this loop.
            if (lines.TryTake(out line)) player.Run(line);
            else player.Frame();
        }
        return 0;
    }

    public void Start(string firstScene)
    {
        Scenes.RegisterAll();
        Host.LoadFirst(firstScene);
    }

    // 一帧：实时模式下等到下一帧的时刻
    public void Frame()
    {
        float dt = FrameTime;
        if (RealTime)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (nextFrameAt > now) Thread.Sleep(TimeSpan.FromSeconds(nextFrameAt - now));
            // Scheduling from the later of the old target and now makes a late frame push the
            // schedule forward rather than fire catch-up frames. At 30 fps, with target 1.000 and
            // now 1.050, the next target becomes 1.0833.
            nextFrameAt = Math.Max(nextFrameAt, now) + dt;
        }
        Host.Step(dt);
    }

    public void Wait(float seconds)
    {
        // Steps whole frames until the accumulated frame time reaches seconds. "wait 1" at 30 fps
        // runs about 30 frames, and zero or negative seconds run none.
        for (float t = 0; t < seconds; t += FrameTime) Frame();
    }

    // 执行一行输入
    public void Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // rest is the raw text after the second word and exists only with three or more words. For
        // example, "type MineInput hello  world" gives "hello  world" with its inner spacing kept.
        // The search for the second word starts after the first word.
        string rest = w.Length > 2 ? line.Trim().Substring(line.Trim().IndexOf(w[1], w[0].Length) + w[1].Length).TrimStart(' ') : null;
        try
        {
            switch (w[0])
            {
                case "wait": Wait(F(w[1])); return;
                // "tap 540 960", with exactly two numbers, taps that screen point. Otherwise the
                // target is an object name: the single word, or everything after "tap " when there
                // are more words, so "tap Main Camera" works.
                case "tap": Tap(w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? new Vector2(F(w[1]), F(w[2])) : ScreenPoint(rest == null ? w[1] : line.Trim().Substring(4))); return;
                case "drag": Drag(w[1], F(w[2]), F(w[3])); return;
                case "hold": Hold(w[1], F(w[2])); return;
                case "type": Type(w[1], rest ?? string.Empty); return;
                case "show": Console.WriteLine(Show(line.Trim().Substring(5))); return;
                // Sensor and app-state commands each step one frame, so the change is visible
                // before the next line runs.
                case "gps": Input.SetLocation(F(w[1]), F(w[2])); Frame(); return;
                case "tilt": Input.SetTilt(F(w[1]), F(w[2]), F(w[3])); Frame(); return;
                case "focus": Host.SetFocus(w[1] == "1"); Frame(); return;
                case "pause": Host.SetPause(w[1] == "1"); Frame(); return;
            }
            // 手机 App 的 UnitySendMessage(对象, 方法, 参数)
            GameObject target = GameObject.Find(w[0]);
            // An unknown object or a missing method name is only printed. Every path of this
            // branch still ends with one frame.
            if (target == null) Console.WriteLine("没有此游戏对象：" + w[0]);
            else if (w.Length == 1) Console.WriteLine("缺少方法名：" + line);
            else if (rest == null) target.SendMessage(w[1]);
            else target.SendMessage(w[1], rest);
            Frame();
        }
        catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException)
        {
            // Only parse failures, missing words and Named's lookup failures are printed here
            // before input continues. Any other exception leaves Run.
            Console.WriteLine("无法执行：" + line + "（" + ex.Message + "）");
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static GameObject Named(string name)
    {
        // Prefers the last active object with the name, in Host.SceneObjects order, and falls back
        // to an inactive one only if none is active. A hidden duplicate therefore never shadows a
        // visible object.
        GameObject go = Host.SceneObjects().Where(g => g.activeInHierarchy).LastOrDefault(g => g.name == name)
            ?? Host.SceneObjects().LastOrDefault(g => g.name == name);
        if (go == null) throw new ArgumentException("没有此游戏对象：" + name);
        return go;
    }

    // 对象在屏幕上的位置：UI 取其矩形中心，3D 物体取其投影
    public static Vector2 ScreenPoint(string name)
    {
        GameObject go = Named(name);
        RectTransform rt = go.transform as RectTransform;
        if (rt != null) return rt.ScreenRect.center;
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        return new Vector2(p.x, p.y);
    }

    public void Tap(Vector2 p)
    {
        // Press and release are both queued before any frame runs. The two frames after them let
        // both be processed before the next input line.
        Finger.Down(p);
        Finger.Up();
        Frame();
        Frame();
    }

    public void Drag(string name, float dx, float dy)
    {
        Vector2 from = ScreenPoint(name);
        Finger.Down(from);
        Frame();
        // Ten moves spread the offset evenly. With dx 100 the finger goes to +10, +20 … +100,
        // ending exactly at from + (dx, dy), with a frame after each move.
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            Finger.Move(from + new Vector2(dx, dy) * ((float)i / steps));
            Frame();
        }
        Finger.Up();
        Frame();
    }

    public void Hold(string name, float seconds)
    {
        Finger.Down(ScreenPoint(name));
        Frame();
        Wait(seconds);
        Finger.Up();
        Frame();
    }

    public void Type(string fieldName, string text)
    {
        InputField field = Named(fieldName).GetComponent<InputField>();
        // A missing InputField and a false from HostType are both printed, but the frame is
        // stepped regardless.
        if (field == null || !field.HostType(text)) Console.WriteLine("无法输入：" + fieldName);
        Frame();
    }

    // 屏幕上看到的样子
    public static string Show(string name)
    {
        GameObject go = Named(name);
        // Position and scale here are world-space, while rotation is local Euler angles.
        string s = name + ": active=" + go.activeInHierarchy + " position=" + go.transform.position + " rotation=" + go.transform.localEulerAngles + " scale=" + go.transform.lossyScale;
        Text text = go.GetComponent<Text>();
        if (text != null) s += " text=\"" + text.text + "\"";
        Graphic g = go.GetComponent<Graphic>();
        if (g != null) s += " color=" + g.color;
        // Animator and Renderer are searched in children, inactive ones included, so a hidden
        // child part is still reported.
        Animator animator = go.GetComponentInChildren<Animator>(true);
        if (animator != null) s += " animator=" + animator.currentStateName;
        RawImage raw = go.GetComponent<RawImage>();
        if (raw != null && raw.texture != null) s += " texture=" + raw.texture.name;
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) s += " sprite=" + image.sprite.name;
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null) s += " volume=" + audio.volume.ToString(CultureInfo.InvariantCulture);
        if (audio != null && audio.clip != null) s += " audio=" + audio.clip.name + (audio.isPlaying ? " playing" : " stopped");
        Renderer renderer = go.GetComponentInChildren<Renderer>(true);
        Texture shown = renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial.mainTexture : null;
        // A WebCamTexture on the renderer's material reports only whether it is playing. Any other
        // texture reports its name, which can add a second texture= after the RawImage one.
        if (shown is WebCamTexture camera) s += " camera=" + (camera.isPlaying ? "playing" : "stopped");
        else if (shown != null) s += " texture=" + shown.name;
        return s;
    }
}
