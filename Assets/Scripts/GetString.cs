/*
 * Fills its Text from GameData under the object's name, which also registers it for direct
 * updates. NeedRefresh forces one re-read, and the script disables itself when there is no Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class GetString : MonoBehaviour
{
    Text ThisText;
    public bool NeedRefresh;

	void Start ()
	{
        ThisText = GetComponent<Text>();
        if (ThisText == null)
        {
            Debug.Log("该对象没有挂载文本组件！");
            enabled = false;
        }
        else
        {
            // Relies on GameData.Instance having been set in an earlier Awake.
            ThisText.text = GameData.Instance.GetString(ThisText);
        }
	}
	
	void Update () 
    {
        if (NeedRefresh)
        {
            ThisText.text = GameData.Instance.GetString(ThisText);
            NeedRefresh = false;
        }
	}
}
