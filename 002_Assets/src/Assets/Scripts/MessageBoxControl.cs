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
        IsInvoke = false;
        if (AfterClickYesBtn!=null)
        {
            AfterClickYesBtn.Invoke();
            AfterClickYesBtn = null;
        }
    }
    private void AfterNo()
    {
        if (AfterClickNoBtn != null)
        {
            AfterClickNoBtn.Invoke();
            AfterClickNoBtn = null;
        }
        IsInvoke = false;
    }
    public void OpenMessageBox(string MessageStr,CallBack Ay=null,CallBack An=null)
    {
        MessageText.text = MessageStr;
        AfterClickYesBtn = Ay;
        AfterClickNoBtn = An;
        IsInvoke = true;
    }
}
