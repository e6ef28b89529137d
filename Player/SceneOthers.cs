// 其它场景：编辑小鬼（背包和服装店）、搭方块、我的小鬼地图、场景切换测试（main01 / main02）
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // 编辑小鬼：点击小鬼播放随机动画，背包，服装店，返回主场景
    static void BuildGhostEdit()
    {
        // EnsureManagers runs first here, as in the main and my-ghost scenes. BuildBuilder and the
        // main01/main02 scenes do not call it.
        EnsureManagers();
        Camera("Main Camera");
        EventSystem eventSystem = Obj("EventSystem").AddComponent<EventSystem>();

        // 被编辑的小鬼
        GameObject ghost = Obj("EditorGhost");
        ghost.tag = "ghost";
        // Placed 4 units along z.
        ghost.transform.position = new Vector3(0, 0, 4);
        ghost.AddComponent<SphereCollider>();
        ghost.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("ghost");
        ghost.AddComponent<EditorGhostControl>().animator = ghost.AddComponent<Animator>();

        GraphicRaycaster canvas = Canvas("Canvas");
        Transform ui = canvas.transform;
        EditorClickGhost click = Obj("EditorClickGhost").AddComponent<EditorClickGhost>();
        click.eventSystem = eventSystem;
        // EditorClickGhost gets the EventSystem and the canvas raycaster, as ClickGhost does in
        // the main scene.
        click.GR = canvas;

        Button("Button_Back", ui, -420, 860, 200, 120).gameObject.AddComponent<BackToMainSence>();

        // 服装店：StoreControl 把它移进屏幕或移到屏幕外（画在背包下面）
        RectTransform storePanel = Ui("ClothStore", ui, 0, 0, 1040, 1500);
        storePanel.gameObject.AddComponent<Image>();
        ClothStore store = storePanel.gameObject.AddComponent<ClothStore>();
        store.PreViewImage = Image("PreViewImage", storePanel, 0, 560, 300, 300);
        store.StoreContent = Ui("StoreContent", storePanel, 0, -20, 1000, 800);
        store.StoreContent.gameObject.AddComponent<GridLayoutGroup>();
        // Slots run 5 per row, 200 apart horizontally and 160 vertically. For example, i = 12
        // gives column 2, row 2, so x = 0, y = 0.
        for (int i = 0; i < 25; i++) ItemSlot("StoreItem", store.StoreContent, -400 + 200 * (i % 5), 320 - 160 * (i / 5), 150);
        store.PageText = Label("PageText", storePanel, 0, -520, 300, 80);
        store.LastPageBtn = Button("Button_StoreLastPage", storePanel, -300, -640, 240, 100);
        store.OutputButton = Button("Button_StoreOutput", storePanel, 0, -640, 240, 100);
        store.NextPageBtn = Button("Button_StoreNextPage", storePanel, 300, -640, 240, 100);
        store.CloseButton = Button("Button_StoreClose", storePanel, 440, 680, 120, 100);
        store.DefautSprite = SpriteArt("Default");
        // Item sprites are named "1" to "10", after the shared "Default" sprite.
        for (int i = 1; i <= 10; i++) store.ListAllItemSprites.Add(SpriteArt(i.ToString()));
        StoreControl storeControl = Obj("StoreControl").AddComponent<StoreControl>();
        storeControl.ClothStore = storePanel;
        // StoreControl must exist first, because the starting position is read from its
        // OutSidePosition.
        storePanel.anchoredPosition = storeControl.OutSidePosition;
        store.CloseButton.onClick.AddListener(() => storeControl.IsOpenClothStore = false);
        // The clothes button opens the store and sets IsInvoke on it. The close button only clears
        // IsOpenClothStore.
        Button("Button_Clothes", ui, 250, -860, 300, 120, () => { storeControl.IsOpenClothStore = true; store.IsInvoke = true; });

        // 背包：上面是背包格子（InBagZoom），下面是手中的 6 个格子（InHandZoom），打开前缩成 0
        RectTransform bagPanel = Ui("MyBag", ui, 0, 60, 1040, 1500);
        bagPanel.gameObject.AddComponent<Image>();
        MyBagContorl bag = bagPanel.gameObject.AddComponent<MyBagContorl>();
        bag.InBagContent = Ui("InBagZoom", bagPanel, 0, 250, 1000, 800);
        // Bag slots run 5 per row, 200 apart both ways. For example, i = 19 gives x = 400, y = 300
        // - 600 = -300.
        for (int i = 0; i < 20; i++) ItemSlot("BagItem", bag.InBagContent, -400 + 200 * (i % 5), 300 - 200 * (i / 5), 180);
        bag.InHandContent = Ui("InHandZoom", bagPanel, 0, -300, 1000, 160);
        // The 6 hand slots are 160 apart, from x -400 to 400.
        for (int i = 0; i < 6; i++) ItemSlot("HandItem", bag.InHandContent, -400 + 160 * i, 0, 140);
        bag.LastPageButton = Button("Button_BagLastPage", bagPanel, -300, -550, 240, 100);
        bag.OutputButton = Button("Button_BagOutput", bagPanel, 0, -550, 240, 100);
        bag.NextPageButton = Button("Button_BagNextPage", bagPanel, 300, -550, 240, 100);
        bag.CloseButton = Button("Button_BagClose", bagPanel, 440, 680, 120, 100);
        bag.DefaultSprite = SpriteArt("Default");
        for (int i = 1; i <= 10; i++) bag.ListAllBagSprites.Add(SpriteArt(i.ToString()));
        // The bag is shrunk only after its children are built. Button_Bag opens it through
        // OpenBag.
        bagPanel.localScale = Vector3.zero;
        Button("Button_Bag", ui, -250, -860, 300, 120, bag.OpenBag);

        MessageBox(ui);

        // 拖拽时跟着手指的图片：不挡射线，放在最上面
        Image drag = Image("DragImage", ui, 0, 0, 150, 150);
        drag.raycastTarget = false;
        drag.transform.localScale = Vector3.zero;
        bag.DragImage = drag;
    }

    // 背包或商店的一个格子：图片 + 按钮 + ItemControl
    static ItemControl ItemSlot(string name, Transform parent, float x, float y, float size)
    {
        // ItemControl keeps the button and the Image that the Button helper placed on the same
        // object.
        Button b = Button(name, parent, x, y, size, size);
        ItemControl ic = b.gameObject.AddComponent<ItemControl>();
        ic.button = b;
        ic.image = b.GetComponent<Image>();
        return ic;
    }

    // 确认框：MessageBoxControl，打开前缩成 0
    static MessageBoxControl MessageBox(Transform parent)
    {
        Image box = Image("MessageBox", parent, 0, 0, 800, 500);
        MessageBoxControl control = box.gameObject.AddComponent<MessageBoxControl>();
        control.MessageText = Label("MessageText", box.transform, 0, 80, 700, 200);
        control.YesBtn = Button("Button_Yes", box.transform, -200, -150, 250, 100);
        control.NoBtn = Button("Button_No", box.transform, 200, -150, 250, 100);
        // Scaled to zero only after its children are created.
        box.transform.localScale = Vector3.zero;
        return control;
    }

    // 搭方块：搭建方块（CubeBulider）上下左右前后移动，放方块、删方块；按住相机按钮移动、旋转、缩放相机
    static void BuildBuilder()
    {
        GameObject rig = Obj("CameraRig");
        rig.transform.position = new Vector3(0, 4, -6);
        // The rig is 4 up and 6 back, and the camera pitches 30° down.
        Camera("Main Camera", rig.transform).transform.localRotation = Quaternion.Euler(30, 0, 0);

        // A cube prefab with renderer, box collider and CubeControler, handed to Minecraft as the
        // cube it places.
        GameObject cubePrefab = Host.CreatePrefab("Cube");
        cubePrefab.AddComponent<MeshRenderer>().sharedMaterial = Mat("Cube");
        cubePrefab.AddComponent<BoxCollider>();
        cubePrefab.AddComponent<CubeControler>();
        Minecraft minecraft = Obj("Minecraft").AddComponent<Minecraft>();
        minecraft.CubePrefab = cubePrefab;

        // 搭建方块的边线：能放时用 Creatable，不能放时用 UnCreatable
        GameObject builder = Obj("CubeBulider");
        CubeBulider bulider = builder.AddComponent<CubeBulider>();
        bulider.CreatableMat = Mat("Creatable");
        // Each material returned by Mat gets its texture afterwards.
        bulider.CreatableMat.mainTexture = Art("Creatable");
        bulider.UnCreatableMat = Mat("UnCreatable");
        bulider.UnCreatableMat.mainTexture = Art("UnCreatable");
        // All four lines, Line1 to Line4, start with the Creatable material.
        for (int i = 1; i <= 4; i++) Obj("Line" + i, builder.transform).AddComponent<LineRenderer>().sharedMaterial = bulider.CreatableMat;

        Obj("EventSystem").AddComponent<EventSystem>();
        Transform ui = Canvas("Canvas").transform;
        string[] moves = { "GoLeft", "GoRight", "GoForward", "GoBack", "GoUp", "GoDown" };
        // Names and calls are paired by index, so both arrays must keep the same order. The six
        // buttons land at x -420, -255, -90, 75, 240 and 405.
        UnityAction[] calls = { bulider.GoLeft, bulider.GoRight, bulider.GoForward, bulider.GoBack, bulider.GoUp, bulider.GoDown };
        for (int i = 0; i < moves.Length; i++) Button("Button_" + moves[i], ui, -420 + 165 * i, -650, 150, 110, calls[i]);
        Button("Button_CreateCube", ui, -200, -810, 300, 110, minecraft.CreateOneCube);
        Button("Button_DeleteCube", ui, 200, -810, 300, 110, minecraft.DeleteOneCube);

        // 相机按钮：按下开始，抬起或移出停止（ButtonControler）
        CameraContoler cam = Obj("CameraContoler").AddComponent<CameraContoler>();
        // Camera controls are Images carrying ButtonControler rather than Buttons, on a 6 by 2
        // grid.
        cam.LeftRotateBtn = HoldButton("Camera_LeftRotate", ui, 0, 0);
        cam.RightRotateBtn = HoldButton("Camera_RightRotate", ui, 1, 0);
        cam.UpRotateBtn = HoldButton("Camera_UpRotate", ui, 2, 0);
        cam.DownRotateBtn = HoldButton("Camera_DownRotate", ui, 3, 0);
        cam.ZoomInBtn = HoldButton("Camera_ZoomIn", ui, 4, 0);
        cam.ZoomOutBtn = HoldButton("Camera_ZoomOut", ui, 5, 0);
        cam.ForwardBtn = HoldButton("Camera_Forward", ui, 0, 1);
        cam.BackBtn = HoldButton("Camera_Back", ui, 1, 1);
        cam.LeftMoveBtn = HoldButton("Camera_LeftMove", ui, 2, 1);
        cam.RightMoveBtn = HoldButton("Camera_RightMove", ui, 3, 1);
        cam.UpBtn = HoldButton("Camera_Up", ui, 4, 1);
        cam.DownBtn = HoldButton("Camera_Down", ui, 5, 1);
    }

    static ButtonControler HoldButton(string name, Transform parent, int column, int row)
    {
        // Column c gives x = -450 + 180c (-450 to 450). Row 0 is at y 820 and row 1 at y 670.
        return Image(name, parent, -450 + 180 * column, 820 - 150 * row, 160, 120).gameObject.AddComponent<ButtonControler>();
    }

    // 我的小鬼地图：GhostGobleManager 按附近用户显示池子里的小鬼，双击打开我的小鬼面板
    static void BuildMyGhost()
    {
        EnsureManagers();
        Camera cam = Camera("Main Camera");
        // PhysicsRaycaster lets the EventSystem hit 3D colliders, such as MyGhost's sphere,
        // through this camera.
        cam.gameObject.AddComponent<PhysicsRaycaster>();
        Obj("EventSystem").AddComponent<EventSystem>();

        // 池子里小鬼的预制体：先不显示
        GameObject prefab = Host.CreatePrefab("Ghost");
        prefab.tag = "ghost";
        prefab.transform.position = new Vector3(2, 1, 10);
        prefab.AddComponent<SphereCollider>();
        prefab.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("ghost");
        prefab.AddComponent<Animator>();
        prefab.AddComponent<GhostAnimController>();
        // The prefab is inactive, and the same object goes to both ghostPoolManager and
        // GhostGobleManager.
        prefab.SetActive(false);
        GameObject pool = Obj("GhostPoolManager");
        ghostPoolManager poolManager = pool.AddComponent<ghostPoolManager>();
        poolManager.ghostPrefabs = prefab;
        // ghostPos is the pool manager's own object.
        poolManager.ghostPos = pool;
        Obj("GhostGobleManager").AddComponent<GhostGobleManager>().ghostPrefabs = prefab;

        // 我的小鬼：可以用手指拖动
        GameObject myGhost = Obj("MyGhost");
        myGhost.transform.position = new Vector3(0, -2.5f, 5);
        myGhost.AddComponent<SphereCollider>();
        SkinnedMeshRenderer render = myGhost.AddComponent<SkinnedMeshRenderer>();
        render.sharedMaterial = Mat("myghost");
        myGhost.AddComponent<Animator>();
        myGhost.AddComponent<GhostAnimController>();
        // GhostTextureController gets the renderer created just above.
        myGhost.AddComponent<GhostTextureController>()._ghostRender = render;
        myGhost.AddComponent<MoveByMouse>();

        // 主面板（双击检测在这上面）和我的小鬼面板（开始时隐藏）
        GraphicRaycaster canvas = Canvas("Canvas");
        RectTransform mainPanel = Ui("MainPanel", canvas.transform, 0, 0, 1080, 1920);
        Label("MainTitle", mainPanel, 0, 860, 600, 100, "附近的小鬼");
        RectTransform navigation = Ui("NavigationPanel", mainPanel, 0, -800, 1000, 200);
        TouchManager touch = mainPanel.gameObject.AddComponent<TouchManager>();
        // Created after MainPanel, so it draws over it. It is deactivated only after its exit
        // button exists.
        RectTransform myGhostPanel = Ui("MyGhostPanel", canvas.transform, 0, 0, 1080, 1920);
        myGhostCanvasExit exit = myGhostPanel.gameObject.AddComponent<myGhostCanvasExit>();
        Button("Button_ExitGhost", myGhostPanel, 420, 860, 200, 120, exit.ExitGhost);
        myGhostPanel.gameObject.SetActive(false);
        // TouchManager, myGhostCanvasExit and RayMyGhost all receive references to these same
        // panels and the same ghost.
        touch.myGhostPanel = myGhostPanel.gameObject;
        touch.myGhost = myGhost;
        exit.ghostObj = myGhost;
        exit.myGhostpanenObj = myGhostPanel.gameObject;
        exit.mainPanelObj = mainPanel.gameObject;

        RayMyGhost ray = Obj("RayMyGhost").AddComponent<RayMyGhost>();
        ray.MainPanel = mainPanel.gameObject;
        ray.NavigationPane = navigation.gameObject;
        ray.cam = cam;
    }

    // 场景切换测试：从 main01 开始，SceneController 每 5 秒切换 main01 和 main02，它自己留下来
    static void BuildMain01()
    {
        Camera("Main Camera");
        Obj("SceneController").AddComponent<SceneController>();
        Transform ui = Canvas("Canvas").transform;
        Label("SceneName", ui, 0, 860, 600, 100, "main01");
        // 抛香蕉按钮和香蕉图片，ToolsManager 换着显示
        ToolsManager tools = Obj("ToolsManager").AddComponent<ToolsManager>();
        tools.btn = Button("Button_ThrowBanana", ui, 0, -800, 300, 120);
        // The button and the banana image share the spot (0, -800). The image starts inactive, so
        // only the button shows.
        tools.bananaObj = Image("BananaImage", ui, 0, -800, 160, 160).gameObject;
        tools.bananaObj.SetActive(false);
    }

    static void BuildMain02()
    {
        Camera("Main Camera");
        // main02 holds only a camera and its scene-name label.
        Label("SceneName", Canvas("Canvas").transform, 0, 860, 600, 100, "main02");
    }
}
