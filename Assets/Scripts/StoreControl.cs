using UnityEngine;
using UnityEngine.UI;

public class StoreControl : MonoBehaviour
{

    public static StoreControl Instance;
    public RectTransform ClothStore;
    public Vector2 OutSidePosition = new Vector2(5000, 5000);
    /// <summary>
    /// 是否打开服装店
    /// </summary>
    public bool IsOpenClothStore
    {
        // Only an exact zero position counts as open.
        get { return ClothStore.anchoredPosition == Vector2.zero; }
        set
        {
            ClothStore.anchoredPosition = value ? Vector2.zero : OutSidePosition;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Replaces the inspector value; e.g. a 1920x1080 screen parks the closed store at (5760,
        // 3240).
        OutSidePosition = new Vector2(Screen.width * 3, Screen.height * 3);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
