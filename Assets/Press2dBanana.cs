/*
 * Runs the tap-and-flick banana throw. A press shows ThrowBananaUI, starts a timed grow, hold and
 * shrink of it in Update, and registers callbacks on it. The after-callback compares the mouse
 * with the image's StartMousePoint. More than 100 pixels away, it throws a pooled banana along
 * that direction, lowers the server count through BananaCountManager and reopens the full tool
 * panel two seconds later. Otherwise it puts the image back and resumes the hold-and-shrink timer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 屏幕滑动初始化扔到香蕉的脚本
/// </summary>
public class Press2dBanana : MonoBehaviour,IPointerDownHandler {                 
    private float CountTime;                                                 //计算时间
    private bool _IsCountTime;
    public MoveByMouseUI ThrowBananaUI;                                      //代表一张UI图片
    public GameObject circle;
    public GameObject twoBanana;
    public GameObject bgImag;
    public Transform BananaPos;
    public GameObject ExitButton;
    private static Press2dBanana _instance;                                  //单例模式

    public bool IsCountTime {
        get {
            return _IsCountTime;
        }

        set { 
                if(value)
                CountTime = 0;
            
            
            _IsCountTime = value;
        
        }
    }

    void Start () {
        // The instance is set in Start, so getInstance returns null until this component's Start
        // has run.
        _instance = this;
              
	}
	
	// Update is called once per frame
	void Update () {
        if (IsCountTime) {
            CountTime += Time.deltaTime;
            // Timeline: from 0 to 0.5 s the image grows by 12 per second (about +6), from 0.5 to
            // 2.5 s it holds, and from 2.5 to 3 s it shrinks. After that it is hidden and the
            // tools panel is reopened.
            if (CountTime < 0.5f) {                                          //计时小于0.5秒
                ThrowBananaUI.transform.localScale += Vector3.one * Time.deltaTime  * 12;//图片的大小变大
            }
            else if (CountTime < 2.5f)
                return;
            else if (CountTime < 3f) {                                        //计时小于3秒
                ThrowBananaUI.transform.localScale -= Vector3.one * Time.deltaTime * 12;//图片的大小变小
            }else {
                ThrowBananaUI.transform.localScale = Vector3.zero;
                UIControl.Instance.ControlToolsPanel(true);
                IsCountTime = false;
                
            }
            
        }
	}


    public static Press2dBanana getInstance() {
        return _instance;
    }

    /// <summary>
    /// 点下去之后打印日志
    /// </summary>
    public void AfterClick() {
        Debug.Log(this);
    }

    /// <summary>
    ///  扔下了第一个之后 等待2秒之后 再次开启工具栏
    /// </summary>
    public void OpenUI() {
        // Invoke finds the method by name, so renaming OpenUI5f breaks this delayed call.
        Invoke("OpenUI5f", 2);
    }

    /// <summary>
    /// 开启工具栏
    /// </summary>
    public void OpenUI5f() {
           UIControl.Instance.ControlAllToolsPanel(true);                    //开启工具栏
           ClickGhost.Instance.NeedChooseGhost = true;                       //显示展示的小鬼立牌
           AndroidManager.getInstance().sendMobileJumpPage("1");
    }

    public void CloserBananaImage() {                                        //关闭扔香蕉的图片
        ThrowBananaUI.transform.localScale = Vector3.zero;
        IsCountTime = false;
    }

    /// <summary>
    /// 扔下一个香蕉的UI事件
    /// </summary>
    public void CreatedBanana() {                                             //展示香蕉的图片 
        IsCountTime = true;
        // Stops the timer and fixes the image at scale 4 while it is being dragged, and hides the
        // ghost stand.
        ThrowBananaUI.SetBeforeCallBack(() => {
            ClickGhost.Instance.NeedChooseGhost = false;                      //隐藏小鬼
            IsCountTime = false;
            CountTime = 0.5f;
            ThrowBananaUI.transform.localScale = Vector3.one * 4;             //图片大小
        });
        ThrowBananaUI.SetAfterCallBack(() => {
            // For example, a start at (500,400) and an end at (500,520) are 120 pixels apart,
            // giving the direction (0,1,0).
            if (Vector2.Distance(Input.mousePosition, ThrowBananaUI.StartMousePoint) > 100) {
                Vector3 DistanceDir = new Vector3(Input.mousePosition.x-ThrowBananaUI.StartMousePoint.x, Input.mousePosition.y - ThrowBananaUI.StartMousePoint.y, 0);
                DistanceDir = DistanceDir.normalized;
                CreateOneBanana(DistanceDir);
                ThrowBananaUI.transform.localScale = Vector3.zero;            
                ThrowBananaUI.rectTransform.anchoredPosition = new Vector2(0, 250);
                // Removing the after-callback stops later releases from spawning more bananas
                // until the next press registers it again.
                ThrowBananaUI.RemoveAfterDragCallBack();
                OpenUI();
            } else {
                ThrowBananaUI.rectTransform.anchoredPosition = new Vector2(0, 250);
                // The IsCountTime setter zeroes CountTime, so 0.5 must be assigned afterwards.
                // This skips the growing phase and goes straight to hold and shrink.
                IsCountTime = true;
                CountTime = 0.5f;
            }
        });
    }
    
    /// <summary>
    /// 扔下生成一个香蕉
    /// </summary>
    /// <param name="OtherDri"></param>
    private void CreateOneBanana(Vector3 OtherDri) {
        // Same spawning steps as in ChooseAndDrag: the banana is pooled, placed at BananaPos and
        // activated only after its throw arc ends.
        BananaControl a=ObjectPool.Instance.GetABanana;               //香蕉生成从对象池中拿
        a.transform.position=BananaPos.transform.position;            //香蕉生成的位置
        a.transform.up=BananaPos.transform.up;                        //香蕉的方向
        a.transform.forward=BananaPos.transform.forward;
        a.transform.localScale=Vector3.one;                           
        Debug.Log("香蕉的的附加方向：" + OtherDri);
        a.GetComponent<BananaMove>().IsGoThrow=true;                  
        a.GetComponent<BananaMove>().AnOtherDri = OtherDri;
        a.texture = ObjectPool.Instance.GetBananaTexture("happy");    //统一给香蕉贴图片
        ThrowOneBanana();                                             //将香蕉的数目减一
        a.IsUserBanana = true;                                        //添加自己的香蕉的属性
        ObjectPool.Instance.BananThrow.Add(a);                        //将自己的香蕉添加到扔出的列表中
    }

    /// <summary>
    /// 扔下去一个香蕉
    /// </summary>
    private void ThrowOneBanana() {                                   //需要减少一个服务器上面的香蕉
        BananaCountManager.Instance.ThrowOneBanana();
        Debug.Log("丢出香蕉");
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Every press registers the callbacks again and restarts the image timer before logging.
        CreatedBanana();
        AfterClick();
    }
}
