/*
 * Plays the ghost's fly-out animation. After 2.5 s it hides the ghost panel, shows the main panel
 * and asks the Android bridge to switch to page "4".
 */
using UnityEngine;

public class myGhostCanvasExit : MonoBehaviour {
    public GameObject ghostObj;
    public GameObject myGhostpanenObj;
    public GameObject mainPanelObj;
	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	}

    public void ExitGhost()
    {
        Debug.Log("exit");
        ghostObj.gameObject.GetComponent<GhostAnimController>().playAnimation("flyOut");
        Invoke("ClosePanel",2.5f);
    }

    public void ClosePanel()
    {
        myGhostpanenObj.gameObject.SetActive(false);
        mainPanelObj.gameObject.SetActive(true);

        AndroidManager.getInstance().sendMobileJumpPage("4");
    }
}
