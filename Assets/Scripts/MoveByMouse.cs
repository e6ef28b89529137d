/*
 * Lets a world-space object be dragged with the pointer through Unity's EventSystem drag
 * interfaces. On drag start it records the pointer and object positions and a scale factor from
 * the object's depth in front of the main camera. Each drag event then offsets the stored object
 * position by the pointer's screen movement times that factor, leaving z unchanged. Optional
 * callbacks run before a drag, once and then cleared, and after every drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveByMouse : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
    private CallBack AfterDrag;//结束拖动后的回调函数
    private CallBack BeforeDrag;//开始拖动前的回调
    public Vector2 StartMousePoint = Vector2.zero;//开始移动的时候的坐标
    Vector3 ObjectStartPoint = Vector3.zero;//鼠标开始移动的时候物体的坐标

    float DragContentX = 1, DragContentY = 1;//拖动时的系数

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        // The screen-space Vector2 difference converts to a Vector3 with z zero.
        Vector3 V3 = eventData.position - StartMousePoint;//鼠标替在的位置

        transform.position = ObjectStartPoint + new Vector3(V3.x * DragContentX, V3.y * DragContentY, 0);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        StartMousePoint = eventData.position;
        ObjectStartPoint = transform.position;
        Debug.Log("初始坐标:" + StartMousePoint);

        //计算系数
        float f = transform.position.z - Camera.main.transform.position.z;
        // The factor is the camera-to-object z distance divided by 1732. For example, a depth of
        // 17.32 gives 0.01, so a 100-pixel drag moves the object 1 unit. Camera.main must exist.
        DragContentX = f / 1732;
        DragContentY = f / 1732;

        if (BeforeDrag != null)
        {
            BeforeDrag();
            // Cleared after one use; call SetBeforeCallBack again to run it before a later drag.
            BeforeDrag = null;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (AfterDrag != null)
        {
            // Unlike BeforeDrag, this callback persists across drags until RemoveAfterDragCallBack
            // clears it.
            AfterDrag();
        }
        Debug.Log("移动后的位置" + transform.position);



    }

    public void RemoveAfterDragCallBack()
    {
        AfterDrag = null;
    }
    /// <summary>
    /// A null argument is ignored, so clearing needs RemoveAfterDragCallBack.
    /// </summary>
    public void SetAfterCallBack(CallBack CB)
    {
        if (CB != null)
        {
            AfterDrag = CB;
        }
    }
    public void SetBeforeCallBack(CallBack CB)
    {
        if(CB !=null)
        {
            BeforeDrag = CB;
        }
    }
}
