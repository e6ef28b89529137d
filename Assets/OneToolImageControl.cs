/*
 * Animates a tool image while IsPressDown is true: it grows by 10 per second until its x scale
 * reaches 5 and rocks back and forth around its start. Setting IsPressDown false snaps it to zero
 * scale and no rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneToolImageControl : MonoBehaviour {
    public static OneToolImageControl Instance;                                //单例模式
    private bool _IsPressDown=false;
    private bool _IsDrag=false;
    private float PressTime = 0.25f;                                           //计时，超过0.5秒反转旋转方向
    private float RotateContent = 60;                                          //每秒旋转角度60度
    private RectTransform rectTransform;

    public bool IsPressDown {
        get {
            return _IsPressDown;
        }

        set {
            if (value) {
                // Starting at 0.25 rather than 0 makes the first swing half as long as the others.
                PressTime = 0.25f; //重置计时
            } else {
                CloseThisImage();
            }
            _IsPressDown = value;
        }
    }

    public bool IsDrag {
        get {
            return _IsDrag;
        }

        set {
            _IsDrag = value;
        }
    }

    private void Awake() {            //初始化单例
        Instance = this;   
    }

    private void Start () {
        rectTransform = GetComponent<RectTransform>(); // 获取图片自身的矩形变换
    }
	
	private void Update () {
        if (IsPressDown) {                                //如果按下
            PressTime += Time.deltaTime;                  //计时叠加
            if(transform.localScale.x<5)                  //大小增加到5为止
                transform.localScale += Vector3.one * Time.deltaTime * 10;
            // From 0.25 the first flip comes after 0.25 s, at +15 degrees. Each later 0.5 s swing
            // turns 30 degrees, so the image rocks between +15 and -15.
            if (PressTime > 0.5f) {
                RotateContent *= -1;
                PressTime = 0;
            }
            
            rectTransform.Rotate(0, 0, RotateContent * Time.deltaTime); //旋转

        }
        if (IsDrag) {                                                    //如果在拖动

        }
        
	}
    


     /// <summary>
     /// 隐藏本张图片
     /// </summary>
    public void CloseThisImage() {
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.zero;                       //大小变为0
    }

}
