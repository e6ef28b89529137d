using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class RayManager : MonoBehaviour {
    /// <summary>
    /// References to the main panel and navigation pane, set in the Inspector.
    /// </summary>
    public GameObject MainPanel;
    public GameObject NavigationPane;
    private EventSystem eventSystem;
    private GraphicRaycaster RaycastInCanvas;
    // Use this for initialization
    void Awake()
    {
    }

    // Update is called once per frame
    void Update () {
	}
}
