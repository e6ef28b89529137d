/*
 * Turns a drag on the UI banana icon into a thrown 3D banana, and routes presses on other tool
 * icons to their own actions. ColliderJuge2D writes the name of the overlapped tool into
 * NowChooseTool, and the pointer handlers branch on substrings of that name. A press records
 * StartPoint and moves the tool panel away. The drag moves the icon and passes its offset to
 * OneTool. The drag end throws a pooled banana along the drag direction if the icon moved more
 * than 100 units, and Reset then restores the icon and panel. Update times how long OneTool stays
 * lowered after release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 屏幕拖动初始化扔到香蕉的类
/// </summary>
public class ChooseAndDrag : MonoBehaviour,IDragHandler,IBeginDragHandler,IEndDragHandler,IPointerEnterHandler,IPointerDownHandler,IPointerExitHandler,IPointerUpHandler    {
    public static ChooseAndDrag Instance;                                //单例模式
    public RectTransform ToolsPanel;                                     //工具栏物体
    private RectTransform rectTransform;                                 //香蕉物体
    public ThreeDToolMove OneTool;
    public GameObject BananaPos;
    /// <summary>
    /// Start replaces this with half the screen size, which is the screen centre in pixels.
    /// </summary>
    private Vector2 screenV2 = new Vector2(1080, 1920);                  //重置屏幕位置
    /// <summary>
    /// Countdown for raising OneTool after release. OnPointerDown sets it to 0.5, and Update counts
    /// it down only while IsDisappear is true.
    /// </summary>
    private float appearTime;                                            //显示3D图片的时间
    /// <summary>
    /// OnPointerDown overwrites this with the icon's anchored position, so drag distance is
    /// measured from where the press began.
    /// </summary>
    private Vector2 StartPoint= new Vector2(0,-728);
    private string _NowChooseTool = "Banana";

    public string NowChooseTool {
        get {
            return _NowChooseTool;
        }

        set {
            _NowChooseTool = value;
           
        }
    }

    void Start() {
        rectTransform = GetComponent<RectTransform>();
        screenV2 = new Vector2(Screen.width/2, Screen.height/2);         //初始化位置
    }

    private bool IsDisappear;

    private void Update() {
        // appearTime starts at zero and stays at or below zero between presses, so OneTool is kept
        // raised on every idle frame.
        if (appearTime <= 0) {
            OneTool.IsUp = true;
            IsDisappear = false;
        }
        // Only counts after a release. For example, a press sets 0.5, the release sets
        // IsDisappear, and about 0.5 s later OneTool.IsUp becomes true again.
        if (appearTime >= 0&&IsDisappear) {
            appearTime -= Time.deltaTime;
        }
    }


    private void Awake() {
        Instance = this;
    }

    /// <summary>
    /// 触发拖动开始执行的方法
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData) {
    }            
    
    public void OnDrag(PointerEventData eventData) {                   //当用户拖动物体的时候触发的方法
        if (NowChooseTool.Contains("Banana")) {
            // On a 1080x1920 screen screenV2 is (540,960), so a pointer at (640,1060) gives a
            // local position of (100,100) from the centre.
            rectTransform.localPosition = eventData.position - screenV2;//赋值给UI的他的位置需要向下转换一下
            OneTool.IsDraging = true;
            // OneTool gets the icon's offset from the press point, not its absolute position.
            OneTool.ChangePositionByV2(rectTransform.anchoredPosition - StartPoint);
        }
    }



    public void OnEndDrag(PointerEventData eventData) {                 //用户拖动结束 执行的动作 
        if (NowChooseTool.Contains("Banana")) {
            // With StartPoint (0,-728), releasing at (0,-600) gives offset (0,128) and distance
            // 128, so a banana is thrown along (0,1,0). Releasing at (60,-648) is exactly 100
            // away, so nothing is thrown.
            if (Vector2.Distance(rectTransform.anchoredPosition, StartPoint) > 100) {
                Vector3 DistanceDir = new Vector3(rectTransform.anchoredPosition.x - StartPoint.x, rectTransform.anchoredPosition.y - StartPoint.y, 0);
                DistanceDir = DistanceDir.normalized;
                CreateOneBanana(DistanceDir);
            }
            // Reset runs whether or not a banana was thrown, and attacks are switched off
            // afterwards.
            Reset();
            BananaControl.IsStartAttack = false;
        }
    }

    public void ResetUI() {                                               //重置ui
        rectTransform.anchoredPosition = StartPoint;
        OneTool.IsDraging = false;
        OpenUI();
        OneTool.IsChosen = false;
    }


    public void OnPointerDown(PointerEventData eventData) {              //按下类型 显示出3D立牌 关闭一层Ui 显示小菜单
        if (NowChooseTool.Contains("Banana")) {
            appearTime = 0.5f;
            Debug.Log("按下");
            OneTool.IsChosen = true;
            OneTool.IsUp = false;
            // Moves the tool panel far off-screen. On a 1080x1920 screen this is (3160,4840).
            // OpenUI or Reset brings it back to (0,232).
            ToolsPanel.anchoredPosition = screenV2 * 4 + Vector2.one * 1000;
            StartPoint = rectTransform.anchoredPosition;
            AndroidManager.getInstance().sendMobileJumpPage("9");
        }
        if (NowChooseTool.Contains("Bow")) {
            BowArrow.Instance.IsInvoke = true;
            CloseToolsBtnControl.Instance.IsInvoke = true;
            // The bow branch enables the bow and its close button, moves the panel to screenV2 +
            // 1000, and turns on the shared attack flag so non-user bananas may start attacking.
            ToolsPanel.anchoredPosition = screenV2 + Vector2.one * 1000;
            StartPoint = rectTransform.anchoredPosition;
            AndroidManager.getInstance().sendMobileJumpPage("9");
            BananaControl.IsStartAttack = true;
        }
        if (NowChooseTool.Contains("GhostHome")) {
            // Only the confirm callback is given; it sends "18" through Send1003 and then loads
            // the GhostEdit scene asynchronously.
            MessageBoxControl.Instance.OpenMessageBox("是否开始编辑小鬼？", () => {
                Debug.Log("开始进入小鬼场景");
                RentalixNetWork.Instance.Send1003("18");
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("GhostEdit");
            }, null);
        }


        if (NowChooseTool.Contains("MyGhostCaller")) {
            AndroidManager.getInstance().GetMessageFromIOSorAndroid("4001");
        }
    }


    public void OnPointerEnter(PointerEventData eventData) {
        
    }

    public void OnPointerExit(PointerEventData eventData) {
        
    }

    public void OnPointerUp(PointerEventData eventData) {                        //当抬起时关闭图片，有一个消失的时间
        if (NowChooseTool.Contains("Banana")) {
            IsDisappear = true;
        }
        // Page code "10" is sent on every release, whatever tool is chosen.
        AndroidManager.getInstance().sendMobileJumpPage("10");
        
    }

    /// <summary>
    /// 生成一个香蕉的方法和之前相同
    /// </summary>
    /// <param name="OtherDri"></param>
    private void CreateOneBanana(Vector3 OtherDri) {
        // Takes a banana from the pool and places and orients it at BananaPos.
        BananaControl a = ObjectPool.Instance.GetABanana;
        a.transform.position = BananaPos.transform.position;
        a.transform.up = BananaPos.transform.up;
        a.transform.forward = BananaPos.transform.forward;
        a.transform.localScale = Vector3.one;
        // IsGoThrow makes BananaMove run its throw arc. The banana's IsInvoke is set only when
        // that arc ends.
        a.GetComponent<BananaMove>().IsGoThrow = true;
        a.GetComponent<BananaMove>().AnOtherDri = OtherDri;
        a.texture = ObjectPool.Instance.GetBananaTexture("happy");

        // The server-side count is lowered after the banana is already spawned; a failed request
        // does not undo the throw.
        BananaCountManager.Instance.ThrowOneBanana();
        a.IsUserBanana = true;                                      //添加自己的香蕉的属性
        // BackToPool later removes it from this list, because IsUserBanana is true.
        ObjectPool.Instance.BananThrow.Add(a);                      //将自己的香蕉添加到扔出的列表中
    }

    /// <summary>
    /// 打开工具面板
    /// </summary>
    public void OpenUI() {
        ToolsPanel.anchoredPosition = new Vector2(0, 232);          //使矩形的位置  3D工具进入菜单栏
    }

    /// <summary>
    /// 关闭3D立牌的接口方法
    /// </summary>
    public void Close3DTools() {
        OneTool.IsChosen = false;
    }

    /// <summary>
    /// 将所有放置在正确位置上
    /// </summary>
    public void Reset() {
        // Puts the icon back at the press point with unit scale and returns the panel to (0,232),
        // the same spot OpenUI uses.
        Close3DTools();
        rectTransform.anchoredPosition = StartPoint;
        transform.localScale = Vector3.one;
        ToolsPanel.anchoredPosition = new Vector2(0f, 232);
    }

}
