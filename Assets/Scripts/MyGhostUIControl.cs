/*
 * Drives the ghost's dialog panel: a message, an optional input field, a confirm button and a
 * cancel button, faded in and out through the alpha of a backing image. Each Show or
 * SwitchTheState call picks the visible controls by scale, fills the text, starts a fade-in if the
 * panel is not fully shown and installs callbacks. Numbered states route their follow-up by name
 * to the AfterClickN method of the same number. Results go out as code strings through the network
 * and Android bridge singletons.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using System;

public class MyGhostUIControl : MonoBehaviour
{
    public static MyGhostUIControl Instance;
    public Text MessageText;             //出现（初次见面）text文字
    public Text ButtonText;             //出现（初次见面）button文字
    public Button ClickBtn;             //出现（初次见面）button按钮
    public InputField MineInput;        //出现（初次见面）输入框
    public Text InputFieldText;
    public Button CancelBtn;
    public Image TextImage;             //文本框后面的图片
    public CallBack AfterWhite;         //出现（初次见面）出现后执行的方法
    private CallBack AfterClick;        //点击确定按钮后执行的方法
    public CallBack AfterCancel;        //点击取消按钮后执行的方法

    private bool _IsOneToZero;
    public bool IsOneToZero
    {
        get { return _IsOneToZero; }
        // The two fade flags exclude each other: setting one true clears the other and sets the
        // starting alpha, so a later request overrides a running fade.
        set { if (value)
            {
                IsZeroToOne = false;
                TextImage.color = Color.white;
            }
            _IsOneToZero = value;
        }
    }
    private bool _IsZeroToOne;
    public bool IsZeroToOne
    {
        get { return _IsZeroToOne; }
        set
        {
            if (value)
            {
                IsOneToZero = false;
                TextImage.color = new Color(1, 1, 1, 0);
                transform.localScale = Vector3.one;
            }
            _IsZeroToOne = value;
        }
    }

    /// <summary>
    /// Only alpha is nonzero, so adding or subtracting this per second changes transparency at 1
    /// per second and leaves the RGB channels unchanged.
    /// </summary>
    private Color TempColor = new Color(0, 0, 0, 1.0f);

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        ClickBtn.onClick.AddListener(() =>
        {
            IsOneToZero = true;
            // AfterClick is one-shot and cleared after use, whereas AfterCancel below stays set
            // and runs again on each cancel press until it is replaced.
            if (AfterClick != null)
            {
                AfterClick();         //执行这个点击按钮之后的方法
                AfterClick = null;
            }
        }
        );

        CancelBtn.onClick.AddListener(() =>
        {
            IsOneToZero = true;
            if (AfterCancel != null)
                AfterCancel();
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (IsOneToZero)
        {
            // From alpha 1 the fade takes about 0.9 s. Alpha then snaps to 0 and the panel is
            // scaled to zero, which hides its buttons too.
            if (TextImage.color.a >= 0.1f)
                TextImage.color -= TempColor * Time.deltaTime;
            else
            {
                TextImage.color = new Color(1, 1, 1, 0);
                IsOneToZero = false;
                transform.localScale = Vector3.zero;
            }
        }
        if (IsZeroToOne)
        {
            if (TextImage.color.a <= 0.9f)
                TextImage.color += TempColor * Time.deltaTime;
            else
            {
                TextImage.color = Color.white;
                IsZeroToOne = false;
                // AfterWhite fires once per fade-in, and each show method clears it first, so a
                // pending follow-up from an earlier message is dropped.
                if (AfterWhite != null)
                {
                    AfterWhite();    //文本框出现完毕之后，调用这个方法
                    AfterWhite = null;
                }
            }
        }
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="StateNumber"></param>
    public void SwitchTheState(int StateNumber)
    {
        ClickBtn.transform.localScale = Vector3.one;
        MineInput.transform.localScale = Vector3.zero;
        CancelBtn.transform.localScale = Vector3.one;

        AfterWhite = null;

        MessageText.text = GameData.Instance.GetString("MyGhostUIMessage" + StateNumber);
        ButtonText.text = GameData.Instance.GetString("MyGhostBtnText" + StateNumber);

        // A fade-in starts only when the panel is hidden or mid-fade; an open panel just swaps its
        // text.
        if (transform.localScale.x == 0 || TextImage.color.a != 1)
            IsZeroToOne = true;

        // Invoke finds the method by name on this component, so each state number relies on a
        // matching AfterClickN method in the region below.
        AfterClick = () => { Invoke("AfterClick" + StateNumber, 0); };
    }

    /// <summary>
    /// 询问的时候的方法
    /// </summary>
    /// <param name="StateMessage"></param>
    public void SwitchTheState(string StateMessage)
    {
        ClickBtn.transform.localScale = Vector3.one;
        MineInput.transform.localScale = Vector3.zero;
        CancelBtn.transform.localScale = Vector3.one;

        AfterWhite = null;

        MessageText.text = StateMessage;
        ButtonText.text = "确定";
        // Confirm and cancel answer the question with the same code, ending in 1 or 0
        // respectively.
        AfterClick = () =>
        {
            RentalixNetWork.Instance.Send1003("4003#1");
        };
        AfterCancel = () =>
        {
            RentalixNetWork.Instance.Send1003("4003#0");
        };
        if (transform.localScale.x == 0 || TextImage.color.a != 1)
            IsZeroToOne = true;
    }

    /// <summary>
    /// 有选择的切换状态
    /// </summary>
    /// <param name="StateMessage"></param>
    public void SwitchTheState(string StateMessage, CallBack AfterConfirm,CallBack _AfterCancel)
    {
        ClickBtn.transform.localScale = Vector3.one;
        MineInput.transform.localScale = Vector3.zero;
        CancelBtn.transform.localScale = Vector3.one;

        AfterWhite = null;

        MessageText.text = StateMessage;
        ButtonText.text = "确定";
        // Both delegates are required, because the wrappers call them directly when the buttons
        // are pressed.
        AfterClick = () =>
        {
            AfterConfirm();
        };
        AfterCancel = () =>
        {
            _AfterCancel();
        };
        if (transform.localScale.x == 0 || TextImage.color.a != 1)
            IsZeroToOne = true;
    }

    /// <summary>
    /// 出现属于某个方法的输入框
    /// </summary>
    /// <param name="Key"></param>
    public void ShowWithInput(int Key)
    {
        MineInput.transform.localScale = Vector3.one;
        ClickBtn.transform.localScale = Vector3.one;
        // Cancel is hidden, so the confirm button is the only way out of an input prompt.
        CancelBtn.transform.localScale = Vector3.zero;

        AfterWhite = null;

        MineInput.text = string.Empty;
        MessageText.text = GameData.Instance.GetString("MyGhostUIMessage" + Key);
        ButtonText.text = "确定";

        if (transform.localScale.x == 0 || TextImage.color.a != 1)
            IsZeroToOne = true;

        // The typed text is read by the AfterClickN handler, for example AfterClick5, and it stays
        // there until the next ShowWithInput clears the field.
        AfterClick = () => { Invoke("AfterClick" + Key, 0); IsOneToZero = true; };
    }

    /// <summary>
    /// 出现输入框并且有输入信息下发操作
    /// </summary>
    /// <param name="InputMessage"></param>
    public void ShowWithInput(string InputMessage)
    {
        MineInput.transform.localScale = Vector3.one;
        ClickBtn.transform.localScale = Vector3.one;
        CancelBtn.transform.localScale = Vector3.zero;

        AfterWhite = null;

        MineInput.text = string.Empty;
        MessageText.text = InputMessage;
        ButtonText.text = "确定";

        if (transform.localScale.x == 0 || TextImage.color.a != 1)
            IsZeroToOne = true;

        // The input text is read when the button is clicked, not when the prompt is shown.
        AfterClick = () => { RentalixNetWork.Instance.Send1003("4005#" + MineInput.text); IsOneToZero = true; };
    }

    /// <summary>
    /// 展示文本
    /// </summary>
    /// <param name="MessageNumber"></param>
    public void ShowMessage(int MessageNumber)
    {
        ClickBtn.transform.localScale = Vector3.zero;
        MineInput.transform.localScale = Vector3.zero;
        CancelBtn.transform.localScale = Vector3.zero;

        AfterWhite = null;

        MessageText.text = GameData.Instance.GetString("MyGhostUIMessage" + MessageNumber);
        // Timing after the fade-in completes: the fade-out starts at 3 s and takes about 0.9 s,
        // and the AfterClickN follow-up runs at 4 s, after the panel has gone.
        AfterWhite = () => { 
            StartCoroutine(StartOneToZero(3));
            Invoke("AfterClick" + MessageNumber, 4f); };

        if (transform.localScale.x == 0 || TextImage.color.a != 1)
            IsZeroToOne = true;
    }

    /// <summary>
    /// 直接输出信息玩玩
    /// </summary>
    /// <param name="Mes"></param>
    public void ShowMessage
        (string Mes,CallBack AfterShow = null)
    {
        ClickBtn.transform.localScale = Vector3.zero;
        MineInput.transform.localScale = Vector3.zero;
        CancelBtn.transform.localScale = Vector3.zero;

        AfterWhite = null;

        MessageText.text = Mes;
        AfterWhite = () => {
            StartCoroutine(StartOneToZero(3));
            // Same timing as the numbered overload, with the caller's AfterShow run at 4 s; a null
            // AfterShow is skipped.
            StartCoroutine(WaitAndActive(4f,AfterShow)); };

        if (transform.localScale.x == 0 || TextImage.color.a != 1)
            IsZeroToOne = true;
    }

    /// <summary>
    /// 等待（time）S钟之后变得不可见
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private IEnumerator StartOneToZero(float time)
    {
        yield return new WaitForSeconds(time);
        IsOneToZero = true;
    }

    //表演精灵出现
    #region 淡出的界面方法，必须要有
    private void AfterClick1()  //第一个消息--第二个状态
    {
        // Passes a fixed code string to the Android bridge once message 1 has been shown.
        AndroidManager.getInstance().GetMessageFromIOSorAndroid("4006#4");
    }
    private void AfterClick2()  //第二个消息--第三个状态
    {
    }
    private void AfterClick3()  //第三个消息--第三个状态(伪状态)
    {
    }
    private void AfterClick4()  //第四个消息
    {
        AndroidManager.getInstance().GetMessageFromIOSorAndroid("4004#5");
       
    }
    private void AfterClick5()  //第五个信息（3001选择文字）
    {
        string InputVal = MineInput.text;
        // On an exact match, the confirmation message is shown and the 4002#1 code goes out 4 s
        // later. Because that message hides the cancel button, the AfterCancel set here applies to
        // a later cancel press, which sends 4006#10 and fades the panel in again.
        if (InputVal == "重来")
        {
            ShowMessage("你即将重新开始！", () => { AndroidManager.getInstance().GetMessageFromIOSorAndroid("4002#1"); } );       //状态5
            AfterCancel = () => { AndroidManager.getInstance().GetMessageFromIOSorAndroid("4006#10");
                IsZeroToOne = true;
            }; //状态6
        }
        else if (InputVal.Contains("吃什么"))
        {
            // Input containing this phrase gets a yes/no suggestion from GetAFoodShop. Both
            // answers set IsZeroToOne after the click handler has already started a fade-out,
            // which cancels that fade and brings the panel back.
            SwitchTheState(GetAFoodShop, () => {

                        AndroidManager.getInstance().GetMessageFromIOSorAndroid("4006#7");
                IsZeroToOne = true;
            },
            () =>
            {
                AfterCancel = () => {
                    AndroidManager.getInstance().GetMessageFromIOSorAndroid("4006#10");
                    IsZeroToOne = true;
                };
                AndroidManager.getInstance().GetMessageFromIOSorAndroid("4002#6");
                IsZeroToOne = true;
            }); //状态7
        }
        else
        {
            // Any other input is echoed back. 4 s after its fade-in, the 4002#9 code goes out and
            // cancel is rebound to the closing code.
            ShowMessage(InputVal, () => { AndroidManager.getInstance().GetMessageFromIOSorAndroid("4002#9"); AfterCancel = () => { AndroidManager.getInstance().GetMessageFromIOSorAndroid("4006#10");
            IsZeroToOne = true;
            }; });
        }
    }

    /// <summary>
    /// 找个饭店
    /// </summary>
    public string GetAFoodShop
    {
        get
        {
            // Random.Range with int bounds excludes the upper bound, so TempIndex runs from 1 to
            // TempCount, and the top value selects the fallback sentence. Example: a count of 4
            // names shop 1, 2 or 3 with a chance of 3/4; a count of 1 always gives the fallback.
            int TempCount = GameData.Instance.GetIntFromDic("NearByFoodShopCount");
            int TempIndex = UnityEngine.Random.Range(1, TempCount + 1);
            if (TempIndex >= TempCount)
                return "干脆不吃了吧！";
            return "不如去“" + GameData.Instance.GetString("NearbyFoodShop" + TempIndex + "Name") + "”吃吧！就在" + GameData.Instance.GetString("NearbyFoodShop" + TempIndex + "Location") + "。";
        }
    }

    private void AfterClick6()  //第六个消息（用户在询问结果选择重来）
    {
        // Re-runs the message 5 handling on whatever is still in the input field.
        AfterClick5();
    }
    private void AfterClick7()  //第七个消息
    {
        AndroidManager.getInstance().GetMessageFromIOSorAndroid("4006#10");
    }
    private void AfterClick8()  //第八个消息
    {
    }
    private void AfterClick9()  //第九个消息
    {
        AndroidManager.getInstance().GetMessageFromIOSorAndroid("4006#10");
    }

    private void AfterClick10()  //第十个消息
    {
        // Message 10 ends the dialog by starting the ghost's exit show.
        MyGhostControl.Instance.DisAppear();
    }
    #endregion

    /// <summary>
    /// 等待多少时间之后隐藏信息框
    /// </summary>
    /// <param name="WaitTime"></param>
    /// <returns></returns>
    private IEnumerator WaitAndActive(float WaitTime,CallBack ActMethod)
    {
        yield return new WaitForSeconds(WaitTime);
        if(ActMethod!=null)
        {
            ActMethod();
            ActMethod = null;
        }
    }
}
