/*
 * Treats two mouse presses under 0.4 seconds apart as a double click, then shows the ghost panel
 * and sends page "3".
 */
using UnityEngine;

public class TouchManager : MonoBehaviour {

    private float t1, t2;

	// Update is called once per frame
	void Update () {

        if (Input.GetMouseButtonDown(0))
        {         
            t2 = Time.realtimeSinceStartup;
            if (t2 - t1 < 0.4)
            {
                //双击事件的处理：
                print("double click");
                ShowGhostAndMengCeng();


            }

            // t1 is updated on every press, so a third quick press also counts as a double click.
            t1 = t2;

        }

    }
    public GameObject myGhostPanel;
    public GameObject myGhost;
    public void ShowGhostAndMengCeng()
    {
        myGhostPanel.gameObject.SetActive(true);

        this.gameObject.SetActive(false);
        AndroidManager.getInstance().sendMobileJumpPage("3");
    }

}
