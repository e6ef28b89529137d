/*
 * Drives one inventory slot. It holds the slot's Item, names its GameObject after it, and forwards
 * button clicks, drags and pointer enter and exit to callbacks that a bag assigns. Setting NowItem
 * renames the object and then calls ChangeSprite, which the bag uses to look up the picture. The
 * drag and pointer callbacks can be set from outside but read only inside, and each runs only when
 * it is non-null.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemControl : MonoBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler,IPointerEnterHandler,IPointerExitHandler
{
    /// <summary>
    /// 是否已经从脚本获取到了组件
    /// </summary>
    private bool IsGetAllComponents = false;

    /// <summary>
    /// Reads and writes image directly, so GetAllComponents must have run first.
    /// </summary>
    public Sprite ItemSprite
    {
        set
        {
            image.sprite = value;
        }
        get
        {
            return image.sprite;
        }
    }

    private string ItemName
    {
        get
        {
            return gameObject.name;
        }
        set
        {
            gameObject.name = value;
            // Calling GetAllComponents here lets a bag set NowItem before this control's Start has
            // run, so image is fetched before ChangeSprite writes the sprite.
            GetAllComponents();
        }
    }

    private Item _NowItem;

    public Item NowItem
    {
        set
        {
            // An item equal to a default-constructed Item names the object "null"; any other item
            // gives it the item's own name. ChangeSprite runs in both cases.
            if (value.Equals(new Item()))
            {
                _NowItem = value;
                ItemName = "null";
            }
            else
            {
                _NowItem = value;
                ItemName = value.name;
            }
            if (ChangeSprite!=null)
            {
                ChangeSprite();
            }        
        }
        get
        {
            return _NowItem;
        }
    }

    /// <summary>
    /// 点击之后执行的操作
    /// </summary>
    public CallBack AfterClick;

    public CallBack ChangeSprite;

    public Image image;
    public Button button;

    // Use this for initialization
    void Start () {
        GetAllComponents();
    }

    // Update is called once per frame
    void Update () {
		  
	}

    public void GetAllComponents()
    {
        if (IsGetAllComponents)
        {
            return;
        }
        // Overwrites the inspector fields button and image with the components on this same
        // GameObject.
        button = GetComponent<Button>();
        image = GetComponent<Image>();
        
        // AfterClick is read when the button fires, not when this listener is added, so the bag
        // can assign it before or after this runs.
        button.onClick.AddListener(delegate {
            if (AfterClick != null)
            {
                AfterClick();
            }
        });
        IsGetAllComponents = true;
    }

    #region 对接过来的拖拽等操作

    private CallBack _AfterBeginDrag;
    public CallBack AfterBeginDrag
    {
        set
        {
            _AfterBeginDrag = value;
        }
        // The getter is private: outside code can replace the callback but cannot read or invoke
        // it.
        private get {
            return _AfterBeginDrag;
        }
    }

    private CallBack _AfterDrag;
    public CallBack AfterDrag
    {
        set
        {
            _AfterDrag = value;
        }
        private get
        {
            return _AfterDrag;
        }
    }

    private CallBack _AfterEndDrag;
    public CallBack AfterEndDrag
    {
        set
        {
            _AfterEndDrag = value;
        }
        private get
        {
            return _AfterEndDrag;
        }
    }

    private CallBackWithItem _AfterPointerEnter;
    public CallBackWithItem AfterPointerEnter
    {
        set
        {
            _AfterPointerEnter = value;
        }
        private get
        {
            return _AfterPointerEnter;
        }
    }

    private CallBackWithItem _AfterPointerExit;
    public CallBackWithItem AfterPointerExit
    {
        set
        {
            _AfterPointerExit = value;
        }
        private get
        {
            return _AfterPointerExit;
        }
    }


    /// <summary>
    /// 实现拖拽开始事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (AfterBeginDrag != null)
        {
            AfterBeginDrag();
        }
    }

    /// <summary>
    /// 实现结束拖拽事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (AfterEndDrag != null)
        {
            AfterEndDrag();
        }
    }

    /// <summary>
    /// 实现拖拽事件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (AfterDrag != null)
        {
            AfterDrag();
        }
    }

    /// <summary>
    /// 鼠标是否进入
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (AfterPointerEnter != null)
        {
            // Passes this control, so the listener learns which slot the pointer is over.
            AfterPointerEnter(this);
        }
    }

    /// <summary>
    /// 鼠标是否离开
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (AfterPointerExit != null)
        {
            AfterPointerExit(this);
        }
    }
    #endregion
}
