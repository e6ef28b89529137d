// 主场景（AR 游戏）：摄像机架、对象池和预制体、点击小鬼、界面面板、工具栏、精灵、测试画布和遮罩。
// 界面在 1080x1920 的覆盖画布上，坐标相对画布中心；各面板按脚本的 IsInvoke 用缩放显示或隐藏。
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // 测试画布的刷新按钮发出的 1002：附近三个用户（含 250）
    const string MainNearUsers = "{\"nearByUser\":["
        + "{\"userId\":250,\"distance\":60,\"latitude\":39.9087,\"longitude\":116.3975,\"userMomentList\":[{\"momentId\":2501,\"smallImageUrl\":\"http://server.example/LEVEMC/upload/moment/2501_small.jpg\"}]},"
        + "{\"userId\":251,\"distance\":150,\"latitude\":39.9096,\"longitude\":116.3988,\"userMomentList\":[{\"momentId\":2511,\"smallImageUrl\":\"http://server.example/LEVEMC/upload/moment/2511_small.jpg\"}]},"
        + "{\"userId\":252,\"distance\":420,\"latitude\":39.9121,\"longitude\":116.3941,\"userMomentList\":[{\"momentId\":2521,\"smallImageUrl\":\"http://server.example/LEVEMC/upload/moment/2521_small.jpg\"}]}"
        + "]}";
    // 测试画布的上线按钮发出的 1004：一个刚上线的用户
    const string MainLoginUser = "{\"userLoginNotice\":"
        + "{\"userId\":253,\"distance\":90,\"latitude\":39.9079,\"longitude\":116.3969,\"userMomentList\":[{\"momentId\":2531,\"smallImageUrl\":\"http://server.example/LEVEMC/upload/moment/2531_small.jpg\"}]}"
        + "}";

    /// <summary>
    /// Builds the main scene in dependency order: camera rig and 3D tools, then the pool, then the
    /// UI. Later steps wire controllers to objects made earlier, for example the status bar into
    /// CameraRotate, BananaPos into Press2dBanana and OpenCamera into the test canvas.
    /// </summary>
    static void BuildMain()
    {
        EnsureManagers();

        // ---- 摄像机架：GetGPS 跟随经纬度移动，其下是陀螺仪转动的主摄像机 ----
        GameObject rig = Obj("GetGPS");
        // GetGPS is on the rig root, so moving the rig carries the camera and everything parented
        // under it.
        rig.AddComponent<GetGPS>();
        Camera cam = Camera("Main Camera", rig.transform);
        CameraRotate cameraRotate = cam.gameObject.AddComponent<CameraRotate>();

        // 摄像头画面：平面挂在摄像机前方，2022 缩放它的父物体
        GameObject planeRoot = Obj("CameraPlaneRoot", cam.transform);
        // Puts the camera picture 150 units ahead of the camera. Its plane is scaled 24 by 18 in x
        // and z, a 4:3 ratio.
        planeRoot.transform.localPosition = new Vector3(0, 0, 150);
        GameObject cameraPlane = Obj("CameraPlane", planeRoot.transform);
        cameraPlane.transform.localScale = new Vector3(24, 1, 18);
        Material cameraMat = Mat("CameraPicture");
        cameraPlane.AddComponent<MeshRenderer>().sharedMaterial = cameraMat;
        cameraPlane.SetActive(false);                              //OpenCamera.Start 打开它
        // OpenCamera sits on the root and gets both the material and the plane's transform to work
        // on.
        OpenCamera openCamera = planeRoot.AddComponent<OpenCamera>();
        openCamera.Mat = cameraMat;
        openCamera.CameraPlane = cameraPlane.transform;

        // 地面：点到它就是点到空地
        GameObject ground = Obj("Plane", rig.transform);
        ground.transform.localPosition = new Vector3(0, -3, 0);
        // A 400 by 400 collider only 0.01 thick, 3 units under the rig, gives taps on empty ground
        // something to hit.
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 0.01f, 400);

        // 弓箭（镜头前，箭的 up 朝镜头前方）
        GameObject bowArrowObj = Obj("BowArrow", cam.transform);
        bowArrowObj.transform.localPosition = new Vector3(0, -0.3f, 0.6f);
        // Zero scale hides the bow without deactivating it, the same way the panels below are
        // hidden.
        bowArrowObj.transform.localScale = Vector3.zero;
        GameObject bow = Obj("BowModel", bowArrowObj.transform);
        bow.AddComponent<MeshRenderer>().sharedMaterial = Mat("Bow");
        GameObject arrow = Obj("ArrowOnBow", bowArrowObj.transform);
        // Rotating 90° about x turns the arrow's local up (0,1,0) into (0,0,1), the camera's
        // forward direction.
        arrow.transform.localRotation = Quaternion.Euler(90, 0, 0);
        arrow.AddComponent<MeshRenderer>().sharedMaterial = Mat("Arrow");
        BowArrow bowArrow = bowArrowObj.AddComponent<BowArrow>();
        bowArrow.Bow = bow;
        bowArrow.Arrow = arrow;

        // 按住工具区时出现的 3D 香蕉（面向镜头）和扔香蕉的起点（forward 朝向镜头，香蕉沿 -forward 飞出）
        GameObject toolHolder = Obj("ToolHolder", cam.transform);
        toolHolder.transform.localPosition = new Vector3(0, -0.4f, 2);
        // The 180° yaw makes the holder's forward point back at the camera.
        toolHolder.transform.localRotation = Quaternion.Euler(0, 180, 0);
        GameObject banana3D = Obj("Banana3D", toolHolder.transform);
        banana3D.transform.localScale = Vector3.zero;
        Obj("Banana3DModel", banana3D.transform).AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("Banana3D");
        ThreeDToolMove oneTool = banana3D.AddComponent<ThreeDToolMove>();
        GameObject bananaPos = Obj("BananaPos", cam.transform);
        // One unit ahead and 0.3 below the camera. With the 180° yaw, its forward points at the
        // lens, so -forward leads away from the viewer.
        bananaPos.transform.localPosition = new Vector3(0, -0.3f, 1);
        bananaPos.transform.localRotation = Quaternion.Euler(0, 180, 0);

        // 精灵：从魔法平面升起，面向镜头
        GameObject myGhostRoot = Obj("MyGhostRoot", cam.transform);
        // The 180° yaw flips the children's z. MagicPlane and MyGhost at local z -3.5 therefore
        // end up 3.5 units in front of the camera, facing it.
        myGhostRoot.transform.localRotation = Quaternion.Euler(0, 180, 0);
        GameObject magicPlane = Obj("MagicPlane", myGhostRoot.transform);
        // The magic circle sits 0.2 below the spirit (-1.2 against -1), and both start at zero
        // scale.
        magicPlane.transform.localPosition = new Vector3(0, -1.2f, -3.5f);
        magicPlane.transform.localScale = Vector3.zero;
        magicPlane.AddComponent<MeshRenderer>().sharedMaterial = Mat("MagicCircle");
        magicPlane.AddComponent<MagicPlaneControl>();
        GameObject myGhost = Obj("MyGhost", myGhostRoot.transform);
        myGhost.tag = "MyGhost";
        myGhost.transform.localPosition = new Vector3(0, -1f, -3.5f);
        myGhost.transform.localScale = Vector3.zero;
        SkinnedMeshRenderer myGhostSkin = Obj("MyGhostBody", myGhost.transform).AddComponent<SkinnedMeshRenderer>();
        myGhostSkin.sharedMaterial = Mat("MyGhostSkin");
        myGhost.AddComponent<SphereCollider>().radius = 0.6f;
        MyGhostControl myGhostControl = myGhost.AddComponent<MyGhostControl>();
        myGhostControl.animator = myGhost.AddComponent<Animator>();
        myGhostControl.skinnedMeshRenderer = myGhostSkin;

        // ---- 对象池：远离镜头，池里的物体缩放为 0 ----
        GameObject poolObj = Obj("ObjectPool");
        poolObj.transform.position = new Vector3(0, -1000, 0);
        ObjectPool pool = poolObj.AddComponent<ObjectPool>();
        // The order matters: index 0 is "Random", and index 1, "Smile01", is the face the ghost
        // prefab starts with.
        foreach (string face in new[] { "Random", "Smile01", "Shock01", "Angry01", "cry01", "Dizzy01", "Lovely01", "Unhappy01" })
            pool.GhostTexture.Add(Art(face));
        // The "00" format gives two-digit names, GhostAnimi00 to GhostAnimi29. For example, i = 7
        // yields GhostAnimi07.
        for (int i = 0; i < 30; i++) pool.GhostAnimiTexture.Add(Art("GhostAnimi" + i.ToString("00")));
        // Both banana textures must be in the list before BananaTexture[1], "happy", is handed to
        // the banana prefab.
        pool.BananaTexture.Add(Art("attack"));
        pool.BananaTexture.Add(Art("happy"));
        // The prefabs are built only after the texture lists are filled, because they index into
        // them.
        pool.GhostPrefab = MainGhostPrefab(pool.GhostTexture[1]);
        pool.BananaPrefab = MainBananaPrefab(pool.BananaTexture[1]);
        pool.ArrowPrefab = MainArrowPrefab();

        // 手机 App 的上线/下线通知（addOneGhost/reduceOneGhost）经它交给 1004/1003
        Obj("GhostGobleManager").AddComponent<GhostGobleManager>();

        GameObject eventSystem = Obj("EventSystem");
        // This EventSystem, together with the UI canvas's raycaster, is handed to ClickGhost
        // below.
        EventSystem es = eventSystem.AddComponent<EventSystem>();

        // ---- 界面画布 ----
        GraphicRaycaster ui = Canvas("UICanvas");
        Transform canvas = ui.transform;
        UIControl uiControl = ui.gameObject.AddComponent<UIControl>();

        ClickGhost clickGhost = Obj("ClickGhost").AddComponent<ClickGhost>();
        clickGhost.eventSystem = es;
        clickGhost.GR = ui;

        // 顶部的数值（GetString：对象名就是 GameData 的键）
        RectTransform statusBar = Ui("StatusBar", canvas, 0, 880, 1080, 120);
        Label("EnergyPoint", statusBar, -360, 0, 300, 80).gameObject.AddComponent<GetString>();
        Label("CharmPoint", statusBar, 0, 0, 300, 80).gameObject.AddComponent<GetString>();
        Image bananaBg = Image("BananaCountBg", statusBar, 360, 0, 300, 100);
        // raycastTarget false lets taps pass through decorative images to whatever lies beneath.
        bananaBg.raycastTarget = false;
        Image bananaIcon = Image("BananaCountIcon", statusBar, 260, 0, 80, 80);
        bananaIcon.raycastTarget = false;
        bananaIcon.sprite = SpriteArt("BananaIcon");
        Text bananaCount = Label("BananaCount", statusBar, 400, 0, 200, 80);
        bananaCount.gameObject.AddComponent<GetString>();
        // CameraRotate receives the whole status bar rather than a single label.
        cameraRotate.AllTexts = statusBar;
        Button("Button_CopyMotion", canvas, -440, 770, 160, 70, cameraRotate.Copy);

        // 对话框
        RectTransform dialogue = Ui("DialoguePanel", canvas, 0, 250, 1000, 280);
        dialogue.localScale = Vector3.zero;
        dialogue.gameObject.AddComponent<Image>();
        DialogueControler dialogueControl = dialogue.gameObject.AddComponent<DialogueControler>();
        Image head = Image("SpeakerHead", dialogue, -400, 40, 160, 160);
        head.raycastTarget = false;
        dialogueControl.SpeakerHeadImage = head;
        dialogueControl.SpeakerName = Label("SpeakerName", dialogue, -400, -100, 200, 60);
        dialogueControl.DialogueBody = Label("DialogueBody", dialogue, 100, 0, 760, 240);

        // 导航面板：罗盘、此刻图片、此刻按钮
        RectTransform nav = Ui("NavigationPanel", canvas, 0, 600, 1000, 400);
        // Both the panel and the compass inside it start at zero scale, so growing the panel alone
        // still leaves the compass invisible.
        nav.localScale = Vector3.zero;
        RectTransform compassRect = Ui("Compass", nav, -330, 0, 300, 300);
        compassRect.localScale = Vector3.zero;
        CompassControl compass = compassRect.gameObject.AddComponent<CompassControl>();
        Image needle = Image("CompassNeedle", compassRect, 0, 0, 40, 240);
        needle.raycastTarget = false;
        compass.Needle = needle.transform;
        Image nearMark = Image("NearMark", compassRect, 0, -170, 160, 40);
        nearMark.raycastTarget = false;
        compass.NearMark = nearMark.gameObject;
        // FarMark shares NearMark's spot and starts inactive, so only NearMark shows at first.
        Image farMark = Image("FarMark", compassRect, 0, -170, 160, 40);
        farMark.raycastTarget = false;
        farMark.gameObject.SetActive(false);
        compass.FarMark = farMark.gameObject;
        RectTransform momentRect = Ui("MomentImage", nav, 150, 0, 400, 300);
        RawImage moment = momentRect.gameObject.AddComponent<RawImage>();
        moment.raycastTarget = false;
        // ChangMoment gets the RawImage it draws into. Show reports that image's texture name.
        momentRect.gameObject.AddComponent<ChangMoment>().imgMoment = moment;
        Button("Button_Moment", nav, 420, -100, 160, 100, clickGhost.ClickToiOSMoment);

        // 喂小鬼面板：送花、捕捉（开始射击）
        RectTransform feed = Ui("FeedGhostPanel", canvas, 0, -500, 1000, 200);
        feed.localScale = Vector3.zero;
        FeedGhostControl feedControl = feed.gameObject.AddComponent<FeedGhostControl>();
        feedControl.FlowerBtn = Button("Button_Flower", feed, -200, 0, 200, 160);
        feedControl.CatchBtn = Button("Button_Catch", feed, 200, 0, 200, 160);
        // The flower and trap prefabs are built here and kept on the feed controller, apart from
        // the object pool.
        feedControl.FlowerPrfab = MainFlowerPrefab();
        feedControl.TrapPrfab = MainTrapPrefab();

        // 射击小鬼的面板：关闭、加分
        RectTransform shoot = Ui("ShootGamePanel", canvas, 0, 0, 1080, 1920);
        shoot.localScale = Vector3.zero;
        ShootGhostGameControl shootControl = shoot.gameObject.AddComponent<ShootGhostGameControl>();
        shootControl.CloserBtn = Button("Button_ShootClose", shoot, -400, 640, 160, 100);
        shootControl.AddPiontBtn = Button("Button_AddPoint", shoot, -400, 500, 160, 100);

        // 道具小按钮面板：打开全部道具、屏幕香蕉
        RectTransform tools = Ui("ToolsPanel", canvas, 0, -860, 1080, 160);
        Button toolsBtn = Button("Button_Tools", tools, 380, 0, 160, 120);
        RectTransform press = Ui("Press2dBanana", tools, -380, 0, 160, 120);
        // The Image gives the press area a graphic that the UI raycaster can hit.
        press.gameObject.AddComponent<Image>();
        Press2dBanana press2d = press.gameObject.AddComponent<Press2dBanana>();
        press2d.BananaPos = bananaPos.transform;
        // The circle, two-banana and background pictures are MainDecor images, so they never take
        // a tap from Press2dBanana.
        press2d.circle = MainDecor("Press2dCircle", press, 0, 0, 120, 120);
        press2d.twoBanana = MainDecor("Press2dTwoBanana", press, 0, 0, 100, 100);
        press2d.bgImag = MainDecor("Press2dBg", press, 0, 0, 160, 120);

        // 全部道具面板：底部的工具栏（拖动选择工具）、工具区（按下使用）、关闭按钮
        RectTransform allTools = Ui("AllToolsPanel", canvas, 0, 0, 1080, 1920);
        // This panel is hidden by moving it three screen sizes away instead of scaling it. On a
        // 1080x1920 screen it sits at (3240, 5760).
        allTools.anchoredPosition = new Vector2(Screen.width * 3, Screen.height * 3);
        RectTransform bottom = Ui("ToolsBottom", allTools, 0, -960, 1080, 0);   //中心在屏幕底边：工具栏的位置从底边量起
        // The strip centre is 232 above the bottom edge, so it covers 162 to 302 above it.
        RectTransform strip = Ui("ToolStrip", bottom, 0, 232, 1080, 140);
        strip.gameObject.AddComponent<Image>();
        // ToolContent has zero size and only holds the icons. DragContoler is given it to move.
        RectTransform content = Ui("ToolContent", strip, 0, 0, 0, 0);
        strip.gameObject.AddComponent<DragContoler>().Content = content;
        string[] toolNames = { "Banana", "Bow", "GhostHome", "MyGhostCaller" };
        for (int i = 0; i < toolNames.Length; i++)
        {
            // Icons are 250 apart inside the content: Banana at 0, Bow at 250, GhostHome at 500
            // and MyGhostCaller at 750. Each name is also the sprite name.
            Image icon = Image(toolNames[i], content, 250 * i, 0, 120, 120);
            icon.sprite = SpriteArt(toolNames[i]);
            // Each icon gets a 2D box the size of the icon, so the selector's trigger can overlap
            // it.
            icon.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(120, 120);
        }
        Image selector = Image("ToolSelector", strip, 0, 0, 60, 140);
        // The selector stays at the strip centre and ignores raycasts, so it never blocks a drag
        // on the strip.
        selector.raycastTarget = false;
        BoxCollider2D selectorBox = selector.gameObject.AddComponent<BoxCollider2D>();
        selectorBox.size = new Vector2(60, 140);
        // The trigger is 60 wide. The gap between 120-wide icons spaced 250 apart is 130, so it
        // overlaps at most one icon at a time.
        selectorBox.isTrigger = true;
        selector.gameObject.AddComponent<ColliderJuge2D>();
        // -960 + 232 = -728, so the choose area sits exactly over the strip centre and the
        // selector.
        RectTransform chooseRect = Ui("ChooseAndDrag", allTools, 0, -728, 140, 140);
        chooseRect.gameObject.AddComponent<Image>();
        ChooseAndDrag choose = chooseRect.gameObject.AddComponent<ChooseAndDrag>();
        choose.ToolsPanel = strip;
        choose.OneTool = oneTool;
        choose.BananaPos = bananaPos;
        Button closeTools = Button("Button_CloseTools", allTools, 400, -420, 160, 100);

        // UIControl gets the panels and buttons it opens and closes, assigned only once all of
        // them exist.
        uiControl.UICompass = nav.gameObject;
        uiControl.UITools = tools.gameObject;
        uiControl.ToolsBtn = toolsBtn;
        uiControl.AllToolsPanel = allTools.gameObject;
        uiControl.CloseToolButton = closeTools;

        // 关闭当前工具（弓）的按钮
        Button closeChosen = Button("Button_CloseChosenTool", canvas, 400, 700, 160, 100);
        // Starts hidden at zero scale, with CloseToolsBtnControl on the same object.
        closeChosen.transform.localScale = Vector3.zero;
        closeChosen.gameObject.AddComponent<CloseToolsBtnControl>();

        // 由手机 App 控制的道具栏退出按钮（2023#Button_ToolExit*…；3003 开关它）
        Button toolExit = Button("Button_ToolExit", canvas, -400, -420, 160, 100, () => uiControl.ControlAllToolsPanel(false));
        toolExit.transform.localScale = Vector3.zero;
        toolExit.gameObject.AddComponent<NetworkControl_UI>();

        // 屏幕中间的提示文字
        RectTransform center = Ui("CenterMessage", canvas, 0, 200, 900, 150);
        center.localScale = Vector3.zero;
        center.gameObject.AddComponent<CenterMessageControl>().CenterText = Label("CenterMessageText", center, 0, 0, 900, 150);

        // 精灵的对话框：文字、确定、取消、输入框
        RectTransform myUi = Ui("MyGhostUIPanel", canvas, 0, -150, 1000, 500);
        myUi.localScale = Vector3.zero;
        MyGhostUIControl myUiControl = myUi.gameObject.AddComponent<MyGhostUIControl>();
        Image textImage = Image("MyGhostTextImage", myUi, 0, 0, 1000, 500);
        // A fully transparent white image (alpha 0) covering the whole panel.
        textImage.color = new Color(1, 1, 1, 0);
        myUiControl.TextImage = textImage;
        myUiControl.MessageText = Label("MyGhostMessageText", myUi, 0, 150, 900, 160);
        myUiControl.ClickBtn = Button("Button_MyGhostOK", myUi, -200, -170, 200, 100);
        // The label is a child of the OK button, so it moves and scales with it.
        myUiControl.ButtonText = Label("MyGhostButtonText", myUiControl.ClickBtn.transform, 0, 0, 200, 100);
        myUiControl.CancelBtn = Button("Button_MyGhostCancel", myUi, 200, -170, 200, 100);
        Label("MyGhostCancelText", myUiControl.CancelBtn.transform, 0, 0, 200, 100, "取消");
        RectTransform input = Ui("MineInput", myUi, 0, -50, 700, 100);
        input.gameObject.AddComponent<Image>();
        // The InputField sits on MineInput, which an input line "type MineInput …" reaches through
        // Named.
        myUiControl.MineInput = input.gameObject.AddComponent<InputField>();
        myUiControl.InputFieldText = Label("MineInputText", input, 0, 0, 680, 100);

        // 扔香蕉的大图（从中间拖出去扔），右上角是关闭它的按钮
        RectTransform throwImage = Ui("ThrowBananaImage", canvas, 0, 250, 100, 100);
        throwImage.localScale = Vector3.zero;
        throwImage.gameObject.AddComponent<Image>().sprite = SpriteArt("ThrowBanana");
        press2d.ThrowBananaUI = throwImage.gameObject.AddComponent<MoveByMouseUI>();
        // At (45, 45) inside a 100x100 image with half-size 50, the 20x20 button spans 35 to 55.
        // It sits on the top-right corner and sticks out by 5.
        press2d.ExitButton = Button("Button_ThrowBananaExit", throwImage, 45, 45, 20, 20, press2d.CloserBananaImage).gameObject;

        // 消息框：是 / 否
        RectTransform box = Ui("MessageBox", canvas, 0, 0, 800, 500);
        box.localScale = Vector3.zero;
        box.gameObject.AddComponent<Image>();
        MessageBoxControl boxControl = box.gameObject.AddComponent<MessageBoxControl>();
        boxControl.MessageText = Label("MessageBoxText", box, 0, 80, 700, 200);
        boxControl.YesBtn = Button("Button_MessageYes", box, -180, -160, 240, 100);
        boxControl.NoBtn = Button("Button_MessageNo", box, 180, -160, 240, 100);

        // 测试画布（开始时关闭，App 的 openTestCanvas 打开）
        RectTransform testCanvas = Ui("TestCanvas", canvas, 0, 0, 1080, 1920);
        TestMananger test = Obj("TestMananger").AddComponent<TestMananger>();
        test.TestCanvas = testCanvas.gameObject;
        // The AR button calls OpenCamera.RestartCamera, and the pause button goes through
        // AndroidManager.getInstance().
        test.ArBtn = Button("Button_TestAR", testCanvas, -400, 340, 240, 110, openCamera.RestartCamera);
        test.RefreshBtn = Button("Button_TestRefresh", testCanvas, -400, 200, 240, 110);
        test.OnlineBtn = Button("Button_TestOnline", testCanvas, -400, 60, 240, 110);
        test.ExitBtn = Button("Button_TestExit", testCanvas, -400, -80, 240, 110);
        test.PauseBtn = Button("Button_TestPause", testCanvas, -400, -220, 240, 110, () => AndroidManager.getInstance().PauseOrStart());
        // The two JSON constants above are stored as text on the test manager.
        test.NearUserMessage = MainNearUsers;
        test.AddOneGhost = MainLoginUser;
        // Deactivated only after its buttons are wired. TestMananger keeps the reference, and
        // AndroidManager receives it below.
        testCanvas.gameObject.SetActive(false);

        // ---- 遮罩画布（在最上层，不挡点击）：被打中的红框、变暗、闭眼 ----
        Transform masks = Canvas("MaskCanvas").transform;
        Image blood = Image("BloodFrame", masks, 0, 0, 1080, 1920);
        blood.raycastTarget = false;
        blood.color = Color.red;
        blood.gameObject.AddComponent<BloodFrameControl>().BloodImage = blood;
        Image dark = Image("DarkScreenMask", masks, 0, 0, 1080, 1920);
        dark.raycastTarget = false;
        // Starts both transparent (alpha 0) and at zero scale.
        dark.color = new Color(1, 1, 1, 0);
        dark.transform.localScale = Vector3.zero;
        dark.gameObject.AddComponent<DarkScreenMask>().DarkImage = dark;
        RectTransform eyes = Ui("EyeMask", masks, 0, 0, 1080, 1920);
        EyeMaskControl eyeControl = eyes.gameObject.AddComponent<EyeMaskControl>();
        // The lids start with zero height at the top (960) and bottom (-960) edges. The pivots put
        // UpEye's reference on its lower edge and DownEye's on its upper edge.
        eyeControl.UpEye = Image("UpEye", eyes, 0, 960, 1080, 0);
        eyeControl.UpEye.raycastTarget = false;
        eyeControl.UpEyeRect = eyeControl.UpEye.rectTransform;
        eyeControl.UpEyeRect.pivot = new Vector2(0.5f, 0);
        eyeControl.DownEye = Image("DownEye", eyes, 0, -960, 1080, 0);
        eyeControl.DownEye.raycastTarget = false;
        eyeControl.DownEyeRect = eyeControl.DownEye.rectTransform;
        eyeControl.DownEyeRect.pivot = new Vector2(0.5f, 1);

        // 常驻对象（Launch 场景）上指向本场景的字段
        AndroidManager android = Object.FindObjectOfType<AndroidManager>();
        if (android != null) android.TestCanvas = testCanvas.gameObject;
        BananaCountManager bananas = Object.FindObjectOfType<BananaCountManager>();
        if (bananas != null)
        {
            // The banana count manager gets the status bar's count label, icon and background.
            bananas.bananCountText = bananaCount;
            bananas.bananImg = bananaIcon;
            bananas.bgImg = bananaBg;
        }
    }

    // 小鬼：标签 ghost、第 8 层，身体和裤子两个蒙皮（透明度裁剪材质），点击和中箭用的球形碰撞体
    static GameObject MainGhostPrefab(Texture face)
    {
        GameObject ghost = Host.CreatePrefab("Ghost");
        // Tag and layer are set on the root object only.
        ghost.tag = "ghost";
        ghost.layer = 8;
        // One shader serves both materials and is also stored on GhostControl.
        Shader cutout = Shader.Find("Transparent/Cutout/Diffuse");
        SkinnedMeshRenderer body = Host.CreatePrefab("GhostBody", ghost.transform).AddComponent<SkinnedMeshRenderer>();
        // Each call makes new materials. The body's main texture is the face passed in.
        body.sharedMaterial = new Material(cutout) { name = "GhostSkin", mainTexture = face };
        SkinnedMeshRenderer pants = Host.CreatePrefab("GhostPants", ghost.transform).AddComponent<SkinnedMeshRenderer>();
        pants.sharedMaterial = new Material(cutout) { name = "GhostPants" };
        ghost.AddComponent<SphereCollider>().radius = 0.6f;
        GhostControl control = ghost.AddComponent<GhostControl>();
        control.animator = ghost.AddComponent<Animator>();
        control.skinnedMeshRenderer = body;
        control.PantsMeshRederer = pants;
        control.ThisShader = cutout;
        ghost.AddComponent<FSM_Ghost>();
        return ghost;
    }

    // 野香蕉：第 10 层，蒙皮带开心的贴图（换贴图要先有贴图）
    static GameObject MainBananaPrefab(Texture happy)
    {
        GameObject banana = Host.CreatePrefab("WildBanana");
        banana.layer = 10;
        SkinnedMeshRenderer body = Host.CreatePrefab("WildBananaBody", banana.transform).AddComponent<SkinnedMeshRenderer>();
        body.sharedMaterial = Mat("BananaSkin");
        // The main texture is set after Mat returns, to the happy texture passed in.
        body.sharedMaterial.mainTexture = happy;
        banana.AddComponent<SphereCollider>().radius = 0.4f;
        BananaControl control = banana.AddComponent<BananaControl>();
        control.animator = banana.AddComponent<Animator>();
        control.skinnedMeshRenderer = body;
        banana.AddComponent<BananaMove>();
        return banana;
    }

    // 飞出的箭：沿自身 up 飞，速度每帧由脚本给出（不受重力），细长的盒子碰撞体
    static GameObject MainArrowPrefab()
    {
        GameObject arrow = Host.CreatePrefab("FlyingArrow");
        arrow.AddComponent<MeshRenderer>().sharedMaterial = Mat("Arrow");
        // The box is long along y (0.6), the up axis the arrow flies along.
        arrow.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.6f, 0.05f);
        Rigidbody body = arrow.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = true;
        arrow.AddComponent<ArrowControl>();
        return arrow;
    }

    // 送出的花：花瓣用裁剪值淡入淡出
    static GameObject MainFlowerPrefab()
    {
        GameObject flower = Host.CreatePrefab("Flower");
        GameObject petals = Host.CreatePrefab("FlowerPetals", flower.transform);
        petals.AddComponent<MeshRenderer>().sharedMaterial = Mat("Flower");
        FlowerControl control = flower.AddComponent<FlowerControl>();
        // The petals' NewSurSaderControl is registered in FlowerControl's list.
        control.ListShaderControler.Add(petals.AddComponent<NewSurSaderControl>());
        return flower;
    }

    static GameObject MainTrapPrefab()
    {
        GameObject trap = Host.CreatePrefab("Trap");
        GameObject left = Host.CreatePrefab("TrapLeft", trap.transform);
        left.AddComponent<MeshRenderer>().sharedMaterial = Mat("Trap");
        GameObject right = Host.CreatePrefab("TrapRight", trap.transform);
        right.AddComponent<MeshRenderer>().sharedMaterial = Mat("Trap");
        TrapControl control = trap.AddComponent<TrapControl>();
        // TrapControl holds the transforms of the two halves.
        control.LeftPre = left.transform;
        control.RightPre = right.transform;
        return trap;
    }

    // 不挡点击的装饰图片
    static GameObject MainDecor(string name, Transform parent, float x, float y, float w, float h)
    {
        // Returns the GameObject, the type that Press2dBanana's picture fields take.
        Image image = Image(name, parent, x, y, w, h);
        image.raycastTarget = false;
        return image.gameObject;
    }
}
