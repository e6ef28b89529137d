/*
 * Shows or hides the bow's close button by scale. Hiding it, through a click or by setting
 * IsInvoke false, turns off banana attacks and reopens the tool panel through ChooseAndDrag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseToolsBtnControl : MonoBehaviour {
    public static CloseToolsBtnControl Instance;
   
    private bool _IsInvoke;
    private Button ThisBtn;
    internal GameObject NowChooseTool;

    public bool IsInvoke {
        get {
            return _IsInvoke;
        }
        set {
            if (value) {
                transform.localScale = Vector3.one;
            } else {
                transform.localScale = Vector3.zero;
                BananaControl.IsStartAttack = false;
                ChooseAndDrag.Instance.OpenUI();
                
            }
            _IsInvoke = value;
        }
    }

    void Awake() {
        Instance = this;
    }

    void Start () {
        ThisBtn = GetComponent<Button>();
        ThisBtn.onClick.AddListener(AfterClick);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void AfterClick() {
        // When NowChooseTool is null, the click only hides this button and leaves the bow as it
        // is.
        if (NowChooseTool != null) {
            NowChooseTool.transform.localScale = Vector3.zero ;
            BowArrow.Instance.IsInvoke = false;
        }
        IsInvoke = false;
    }


}
