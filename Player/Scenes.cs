// 宿主示例的场景：每个场景用代码搭出场景文件里的对象和组件，字段与按钮事件按检视面板的样子接好。
// 美术资源都是按代码查找的名字命名的空白占位。
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builders are passed as method groups and are not run here, so a scene's objects are made
    /// only when its registered builder is invoked.
    /// </summary>
    public static void RegisterAll()
    {
        Host.RegisterScene("Launch", BuildLaunch);
        Host.RegisterScene("Main", BuildMain);
        Host.RegisterScene("Empty", BuildEmpty);
        Host.RegisterScene("GhostEdit", BuildGhostEdit);
        Host.RegisterScene("Builder", BuildBuilder);
        Host.RegisterScene("MyGhost", BuildMyGhost);
        Host.RegisterScene("main01", BuildMain01);
        Host.RegisterScene("main02", BuildMain02);
    }

    // 启动场景：跳转主场景，以及常驻的 AndroidManager 对象
    static void BuildLaunch()
    {
        Obj("GoMainScence").AddComponent<GoMainScence>();
        Managers();
    }

    // 常驻的 AndroidManager 对象：手机 App 的消息、网络、数据、说话、场景和香蕉数量
    static void Managers()
    {
        GameObject manager = Obj("AndroidManager");
        manager.AddComponent<DoNotDestroyOnLoad>();
        manager.AddComponent<AndroidManager>();
        manager.AddComponent<RentalixNetWork>();
        manager.AddComponent<GameData>();
        // The AudioSource is added to this same object and assigned in one expression, so
        // GhostSpeak plays through the manager's own source.
        manager.AddComponent<GhostSpeak>().audioSource = manager.AddComponent<AudioSource>();
        manager.AddComponent<ScenceControlers>();
        manager.AddComponent<BananaCountManager>();
    }

    // 直接从别的场景启动时还没有常驻的 AndroidManager 对象：按 Launch 的样子补上（已有就不再建）
    public static void EnsureManagers()
    {
        // After BuildLaunch, which already calls Managers, this check sees an instance and adds
        // nothing.
        if (AndroidManager.getInstance() == null) Managers();
    }

    static void BuildEmpty()
    {
        Camera("Main Camera");
    }

    // ---- 搭建用的小工具 ----
    public static GameObject Obj(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local position, rotation and scale, so a child starts at its
        // parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static Camera Camera(string name, Transform parent = null)
    {
        GameObject go = Obj(name, parent);
        // Camera.main finds cameras by this tag.
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    // 覆盖屏幕的画布：世界坐标就是屏幕像素
    public static GraphicRaycaster Canvas(string name)
    {
        // The object is created with a RectTransform so the cast below succeeds; on a plain
        // Transform the cast would throw InvalidCastException.
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        // Example: on a 1920x1080 screen the rect is 1920x1080 and centred at (960, 540), so its
        // lower-left corner is at world (0, 0) and world units match pixels.
        rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return go.AddComponent<GraphicRaycaster>();
    }

    // 一个 UI 元素，位置相对父矩形的中心
    public static RectTransform Ui(string name, Transform parent, float x, float y, float w, float h)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        rt.SetParent(parent, false);
        rt.sizeDelta = new Vector2(w, h);
        // With the default centre anchors and pivot, (0, 0) centres the element in its parent, and
        // x = -50 with w = 100 puts its right edge on the parent's centre.
        rt.anchoredPosition = new Vector2(x, y);
        return rt;
    }

    public static Image Image(string name, Transform parent, float x, float y, float w, float h)
    {
        return Ui(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
    }

    public static Text Label(string name, Transform parent, float x, float y, float w, float h, string text = "")
    {
        Text t = Ui(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
        t.text = text;
        // Labels don't catch raycasts, so a label lying over a button doesn't take its clicks.
        t.raycastTarget = false;
        return t;
    }

    public static Button Button(string name, Transform parent, float x, float y, float w, float h, UnityAction onClick = null)
    {
        RectTransform rt = Ui(name, parent, x, y, w, h);
        // The Image is the graphic that pointer raycasts hit; a button without one gets no clicks.
        rt.gameObject.AddComponent<Image>();
        Button b = rt.gameObject.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    // 空白占位贴图
    public static Texture2D Art(string name)
    {
        Texture2D t = new Texture2D(2, 2);
        t.name = name;
        return t;
    }

    public static Sprite SpriteArt(string name)
    {
        // The rect spans the whole 2x2 texture and the pivot is its centre; the sprite and its
        // texture share the name.
        Sprite s = Sprite.Create(Art(name), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static Material Mat(string name)
    {
        Material m = new Material(Shader.Find("Standard"));
        m.name = name;
        return m;
    }
}
