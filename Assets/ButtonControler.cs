/*
 * Passes Unity EventSystem pointer events (enter, exit, down, up and click) to one optional
 * callback for each event. Callers set these through the SetAfter methods. An event with no
 * callback set does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonControler : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    /// <summary>
    /// Each slot holds at most one callback, and setting it again replaces the earlier one.
    /// </summary>
    CallBack AfterClick;
    CallBack AfterEnter;
    CallBack AfterExit;
    CallBack AfterDown;
    CallBack AfterUp;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (AfterClick != null)
        {
            AfterClick();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (AfterDown != null)
        {
            AfterDown();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (AfterEnter != null)
        {
            AfterEnter();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (AfterExit != null)
        {
            AfterExit();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (AfterUp != null)
        {
            AfterUp();
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// A null argument is ignored, so these setters keep the current callback rather than clearing
    /// it.
    /// </summary>
    public void SetAfterClick(CallBack CB)
    {
        if (CB != null)
        {
            AfterClick = CB;
        }
    }
    public void SetAfterDown(CallBack CB)
    {
        if (CB != null)
        {
            AfterDown = CB;
        }
    }
    public void SetAfterUp(CallBack CB)
    {
        if (CB != null)
        {
            AfterUp = CB;
        }
    }
    public void SetAfterEnter(CallBack CB)
    {
        if (CB != null)
        {
            AfterEnter = CB;
        }
    }
    public void SetAfterExit(CallBack CB)
    {
        if (CB != null)
        {
            AfterExit = CB;
        }
    }
}
