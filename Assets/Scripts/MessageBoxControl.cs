/*
 * Shows one yes/no message box at a time through the static Instance. OpenMessageBox sets the
 * text, stores the two callbacks and shows the box by scaling it up. Either button hides the box
 * and runs its own callback once.
 */
using UnityEngine;
using UnityEngine.UI;


public class MessageBoxControl : MonoBehaviour {
    public static MessageBoxControl Instance;
    private bool _IsInvoke = false;
    public bool IsInvoke
    {
        get {
            return _IsInvoke;
        }
        set {
            if (value)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
            _IsInvoke = value;
        }
    }
    private CallBack AfterClickYesBtn;
    private CallBack AfterClickNoBtn;
    public Button YesBtn;
    public Button NoBtn;
    public Text MessageText;
    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
        YesBtn.onClick.AddListener(AfterYes);
        NoBtn.onClick.AddListener(AfterNo);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void AfterYes()
    {
        // Hidden before the callback runs, so a callback that opens another box leaves that box
        // visible.
        IsInvoke = false;
        if (AfterClickYesBtn!=null)
        {
            CallBack Yes = AfterClickYesBtn;    //先清空，回调里可能又打开了新的确认框
            AfterClickYesBtn = null;
            Yes.Invoke();
        }
    }
    private void AfterNo()
    {
        IsInvoke = false;
        if (AfterClickNoBtn != null)
        {
            CallBack No = AfterClickNoBtn;      //先清空，回调里可能又打开了新的确认框
            AfterClickNoBtn = null;
            No.Invoke();
        }
    }
    public void OpenMessageBox(string MessageStr,CallBack Ay=null,CallBack An=null)
    {
        MessageText.text = MessageStr;
        // Calling again while the box is open replaces both callbacks; a null callback means that
        // button only closes the box.
        AfterClickYesBtn = Ay;
        AfterClickNoBtn = An;
        IsInvoke = true;
    }
}
