/*
 * Selects a ghost in the 3D scene on each left click while NeedChooseGhost is true. A click over
 * any UI graphic found by GR is ignored. Otherwise a physics ray is cast from the main camera. A
 * hit on a collider tagged "ghost" whose EditorGhostControl allows clicks becomes ChoseGhost and
 * plays a random animation. Hitting nothing clears the selection only when IsCanClickNull is set,
 * and hitting any other collider leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class EditorClickGhost : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so this refers to the instance that woke last.
    /// </summary>
    public static EditorClickGhost Instance;

    /// <summary>
    /// 是否需要通过本脚本来给定选中的小鬼
    /// </summary>
    private bool _NeedChooseGhost = true;

    public bool NeedChooseGhost
    {
        get
        {
            return _NeedChooseGhost;
        }
        set
        {
            _NeedChooseGhost = value;
        }
    }

    public bool IsCanClickNull = true;

    //当前选中的小鬼
    private EditorGhostControl _ChosenGhost;
    public EditorGhostControl ChoseGhost
    {
        get
        {
            return _ChosenGhost;
        }
        set
        {
            _ChosenGhost = value;
        }
    }

    public EventSystem eventSystem;
    public GraphicRaycaster GR;

    private Ray r;
    private RaycastHit h;
    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonDown(0)&&NeedChooseGhost)
        {
            //检测如果是点击到UGUI
            if (CheckGuiRaycastObjects())
            {
                // Returning here keeps a click on a button or panel from also selecting or
                // clearing a ghost behind it.
                return;
            }

            r = Camera.main.ScreenPointToRay(Input.mousePosition);
            //如果点击到的是一个小鬼，则赋值
            if (Physics.Raycast(r,out h))
            {                
                if (h.collider.gameObject.CompareTag("ghost"))
                {
                    EditorGhostControl gs = h.collider.GetComponent<EditorGhostControl>();

                    if (gs.IsCouleBeClick)
                    {
                        ChoseGhost = gs;
                        gs.PlayRandomAnimi();
                    }                    
                    Debug.Log("点击到小鬼；"+ gs.IsCouleBeClick);
                }
                else
                {
                    Debug.Log("没点击到");
                }
            }
            else
            {
                //如果设置了点击到空就返回，但是如果没有设置，则会变为空
                if (IsCanClickNull)
                {
                    Debug.Log("没点击到");
                    ChoseGhost = null;
                }
                else
                {
                    Debug.Log("点击到空，但是被拦截了！");
                }
            }
        }
	}

    

    /// <summary>
    /// 检测当前鼠标是否点击到了UGUI
    /// </summary>
    /// <returns></returns>
    private bool CheckGuiRaycastObjects()
    {
        PointerEventData eventData = new PointerEventData(eventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        GR.Raycast(eventData, list);
        // Any raycast result counts, so every graphic under the pointer that GR can hit blocks the
        // scene click, not only interactive ones.
        return list.Count > 0;
    }
}
