/*
 * Wires test buttons to AndroidManager's GetMessageFromIOSorAndroid. Each passes a string built
 * from a fixed prefix and, for two of the buttons, the inspector field NearUserMessage or
 * AddOneGhost. IsInvoke shows or hides the test panel by activating TestCanvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using LitJson;

public class TestMananger : MonoBehaviour
{
	public GameObject TestCanvas;

    public Button ArBtn;
    public Button RefreshBtn;
    public Button OnlineBtn;
    public Button ExitBtn;
    public Button PauseBtn;

    public string NearUserMessage;
    public string AddOneGhost;

    public bool IsInvoke
    {
        get
        {
            // activeInHierarchy is false whenever TestCanvas or any parent is inactive, so setting
            // true can still read back false.
            return TestCanvas.activeInHierarchy;
        }
        set
        {
            TestCanvas.SetActive(value);
        }
    }

	// Use this for initialization
	void Start ()
	{
        RefreshBtn.onClick.AddListener(delegate
        {
            AndroidManager.getInstance().GetMessageFromIOSorAndroid("1002#" + NearUserMessage);
        });

        ExitBtn.onClick.AddListener(delegate
        {
            AndroidManager.getInstance().GetMessageFromIOSorAndroid("1003#250");
        });

        OnlineBtn.onClick.AddListener(delegate
        {
            AndroidManager.getInstance().GetMessageFromIOSorAndroid("1004#" + AddOneGhost);
        });
    }

    // Update is called once per frame
    void Update ()
	{
		
	}
}
