/*
 * Switches between the compass panel, the tools bar and the full tools panel, and sets
 * ClickGhost's flags for whether ghosts can be chosen and empty clicks count. The tools button
 * hides the bar and opens the full panel; the close button hides it again. Each button also sends
 * a page code to the Android side, "1" when opening and "2" when closing. Starting up also
 * requests the banana count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControl : MonoBehaviour
{
    public static UIControl Instance;
    public GameObject UICompass;
    public GameObject UITools;
    public Button ToolsBtn;
    public GameObject AllToolsPanel;
    public Button CloseToolButton;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        ToolsBtn.onClick.AddListener(() =>
        {
            ControlToolsPanel(false);
            ControlAllToolsPanel(true);
            AndroidManager.getInstance().sendMobileJumpPage("1");
        });
        CloseToolButton.onClick.AddListener(() =>
        {
            ControlAllToolsPanel(false);
            AndroidManager.getInstance().sendMobileJumpPage("2");
        });
        BananaCountManager.Instance.getBanaCount();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ControlCompassPanel(bool juge)
    {
        if (juge)
        {
            UICompass.transform.localScale = Vector3.one;
            UITools.transform.localScale = Vector3.zero;
            ClickGhost.Instance.NeedChooseGhost = true;
        }
        else
        {
            UICompass.transform.localScale = Vector3.zero;
            FeedGhostControl.Instance.IsInvoke = false;
        }
        // In both branches the compass's active state follows juge, after the panels have changed.
        CompassControl.Instance.IsInvoke = juge;

    }
    public void ControlToolsPanel(bool juge)
    {
        if (juge)
        {
            UITools.transform.localScale = Vector3.one;
            ClickGhost.Instance.NeedChooseGhost = true;
        }
        else
        {
            UITools.transform.localScale = Vector3.zero;
            ClickGhost.Instance.NeedChooseGhost = false;
        }
    }
    public void ControlAllToolsPanel(bool juge)
    {
        if (juge)
        {
            AllToolsPanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            ClickGhost.Instance.NeedChooseGhost = true;
            ClickGhost.Instance.IsCanClickNull = false;
            ChooseAndDrag.Instance.Close3DTools();
        }
        else
        {
            // Moves the panel to three times the screen size, outside the visible area, rather
            // than turning it off.
            AllToolsPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(Screen.width * 3, Screen.height * 3);
            ClickGhost.Instance.IsCanClickNull = true;
            // Closing the full panel always brings the tools bar back and turns ghost choosing on
            // again.
            ControlToolsPanel(true);
            ChooseAndDrag.Instance.Reset();
        }
    }
}
