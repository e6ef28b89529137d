/*
 * Switches between a throw-banana button and a banana image, with each method activating one and
 * deactivating the other. The instance is set in Start, so getInstance returns null until this
 * object has started.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolsManager : MonoBehaviour {

    public Button btn;
    public GameObject bananaObj;
    private static ToolsManager _instance;

    public static ToolsManager getInstance() {
        return _instance;
    }

	// Use this for initialization
	void Start () {
        _instance = this;
    }
	
    //显示抛香蕉按钮
    public void ShowButtonImgThowBanana() {
        btn.gameObject.SetActive(true);
        bananaObj.gameObject.SetActive(false);
    }

    //显示香蕉图片，隐藏按钮
    public void ShowBananaHideButton() {
        btn.gameObject.SetActive(false);
        bananaObj.gameObject.SetActive(true);
    }

}
