/*
 * Drags a UI element so that it follows the pointer. Start caches the RectTransform and half the
 * screen size. Each drag event then sets the element's local position to the pointer position
 * minus that half size, which measures the position in pixels from the screen centre. The
 * before-drag callback fires once and is cleared; the after-drag callback stays until removed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveByMouseUI : MonoBehaviour, IDragHandler, IEventSystemHandler,IBeginDragHandler,IEndDragHandler
{
    private CallBack AfterDrag;//结束拖动后的回调函数
    private CallBack BeforeDrag;//开始拖动前的回调

    public RectTransform rectTransform;
    public Vector2 StartMousePoint = Vector2.zero;//开始移动的时候的坐标

    /// <summary>
    /// Replaced in Start by half the real screen size using integer division; for example, a
    /// 1081x1920 screen gives (540, 960).
    /// </summary>
    Vector2 screenV2 = new Vector2(1080, 1920);

    #region 继承的方法

    public void OnBeginDrag(PointerEventData eventData)
    {
        StartMousePoint = eventData.position;
        Debug.Log("初始坐标:" + StartMousePoint);
        if (BeforeDrag != null)
        {
            BeforeDrag();
            // Cleared after one use; call SetBeforeCallBack again to run it before a later drag.
            BeforeDrag = null;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // There is no start offset, so on the first drag event the element jumps to the pointer. A
        // pointer at (540, 960) on that screen gives local (0, 0).
        rectTransform.localPosition = eventData.position - screenV2;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (AfterDrag != null)
        {
            AfterDrag();
        }
        Debug.Log("移动后的位置" + transform.position);

    }
    #endregion
    // Use this for initialization
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        screenV2 = new Vector2(Screen.width / 2, Screen.height / 2);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RemoveAfterDragCallBack()
    {
        AfterDrag = null;
    }
    public void SetAfterCallBack(CallBack CB)
    {
        if (CB != null)
        {
            // A null argument is ignored, so clearing needs RemoveAfterDragCallBack.
            AfterDrag = CB;
        }
    }
    public void SetBeforeCallBack(CallBack CB)
    {
        if (CB != null)
        {
            BeforeDrag = CB;
        }
    }
}
