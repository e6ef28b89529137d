/*
 * Asks for confirmation when the attached Button is clicked. On Yes it sends a message through
 * RentalixNetWork and loads the Main scene asynchronously; No just closes the box.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class BackToMainSence: MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        GetComponent<Button>().onClick.AddListener(delegate {
            MessageBoxControl.Instance.OpenMessageBox("你要结束编辑了吗？", delegate {
                RentalixNetWork.Instance.Send1003("17");
                SceneManager.LoadSceneAsync("Main");
            });            
        });
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
