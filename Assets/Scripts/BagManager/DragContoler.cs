using UnityEngine;
using UnityEngine.EventSystems;
[RequireComponent(typeof(RectTransform))]
public class DragContoler : MonoBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public Transform Content;
    /// <summary>
    /// 上一次鼠标位置
    /// </summary>
    private Vector3 LastPosition = Vector3.zero;

    /// <summary>
    /// 开始拖拽滚动条
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        LastPosition = Input.mousePosition;
    }
    /// <summary>
    /// 正在拖拽滚动条
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        // Content moves by the raw mouse delta in screen pixels, which matches 1:1 only when the
        // parent is unscaled. LastPosition must first be set in OnBeginDrag.
        Vector3 OffSet = Input.mousePosition - LastPosition;

        Content.transform.localPosition += OffSet;

        LastPosition = Input.mousePosition;
    }
    /// <summary>
    /// 拖拽滚动条结束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
