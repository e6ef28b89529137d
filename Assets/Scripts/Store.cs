/*
 * Provides a paged item-store UI: a list of Item values shown across a fixed set of ItemControl
 * slots under StoreContent, with previous/next, confirm and close buttons. Start wires the slots
 * and buttons once, then hands over to the subclass through AfterStart. The subclass supplies the
 * opening, closing, selection and output behaviour. Clicking a slot sets NowChooseItem, which
 * calls AfterChooseItem, and the confirm button passes the current choice to OutputMethod.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;



public struct Item
{
    public string name;
    public int ID;
    public int IndexInList;

    public Item(string _Name = "null", int _ID = 0)
    {
        name = _Name;
        ID = _ID;
        // -1 marks an item not yet placed in a store list; AddOneItem overwrites it.
        IndexInList = -1;
    }
   
}
/// <summary>
/// 商店场景路线图
/// Title -> Start(_IsInvoke = true -> CloseStore、OpenStore) -> AfterChooseItem、OutputMethod、NowChooseItem(NowChooseItem_Set -> AfterChooseItem) ->
/// </summary>
public abstract class Store : MonoBehaviour
{
    protected bool _IsInvoke;   //是否调用

    protected bool IsGetComponents;

    public Sprite DefautSprite;
    /// <summary>
    /// Before any slot is clicked this holds default(Item), whose name is null and ID is 0, not the
    /// constructor defaults.
    /// </summary>
    protected Item _NowChooseItem;
    public RectTransform rectTransform;
    public Transform StoreContent;

    private GridLayoutGroup gridLayoutGroup;



    public Button LastPageBtn, NextPageBtn;   //上一页、下一页
    public Button OutputButton;   //确认选择
    public Button CloseButton;    //关闭商店
    protected abstract void AfterChooseItem(Item NowChooseItem);    //选择之后
    protected abstract void OutputMethod(Item NowChooseItem);   //输出方法
    public Text PageText;

    public abstract void CloseStore();
    public abstract void OpenStore();
    protected abstract void AfterStart();

    /// <summary>
    /// GetAllComponents replaces this with the number of slots found, so a page always matches the
    /// slots on screen.
    /// </summary>
    protected int _PerPageNumber = 25;   //每页数量
    protected int _NowPageCount = 1;     //当前页码

    /// <summary>
    /// 所有的货物物体精灵
    /// </summary>
    protected Dictionary<string, Sprite> DicAllGoodsSprite = new Dictionary<string, Sprite>();
    /// <summary>
    /// 所有的货物类
    /// </summary>
    protected List<Item> ListAllItems = new List<Item>();
    /// <summary>
    /// 所有的Item控件类
    /// </summary>
    protected List<ItemControl> ListAllItemsControl = new List<ItemControl>();
    #region 各种公开方法和属性
    /// <summary>
    /// 是否调用
    /// </summary>
    public bool IsInvoke
    {
        get{ return _IsInvoke; }
        set
        {
            _IsInvoke = value;
            // The store hook runs on every assignment, even when the value does not change.
            if (value)
                OpenStore();
            else CloseStore();
        }
    }

    public int PerPageNumber
    {
        get { return _PerPageNumber; }
        private set
        {
            _PerPageNumber = value;
        }
    }

    public int NowPageCount
    {
        get { return _NowPageCount; }
        private set
        {
            // The page is clamped to 1..AllPageNumber, and NewPage runs only when the page really
            // changes. So clicking past the first or last page does nothing, and changes to
            // ListAllItems show only after an explicit NewPage call.
            value = Mathf.Max(1, Mathf.Min(value, AllPageNumber));

            if (value != NowPageCount)
            {
                _NowPageCount = value;
                NewPage(); //改变了页数之后开始翻页->此时为最后一页时,页码不大于当前总页数
            }
        }
    }

    /// <summary>
    /// 得到所有的界面数量！
    /// </summary>
    public int AllPageNumber
    {
        get
        {
            // Ceiling division, with at least one page. Example: with 25 slots, 51 items gives
            // 50/25+1 = 3 pages, and 50 items gives 2. 0 items gives (-1)/25+1 = 1, because
            // integer division truncates toward zero. At least one slot is needed, or this divides
            // by zero.
            return (ListAllItems.Count - 1) / PerPageNumber + 1;
        }
    }

    public Item NowChooseItem
    {
        get { return _NowChooseItem; }
        set
        {
            _NowChooseItem = value;
            AfterChooseItem(value);
        }
    }
    #endregion
    #region 各种方法，如初始化、页数改变、转换sprite、增删Item物体

    private void Start()
    {
        GetAllComponents();
        AfterStart();
    }

    /// <summary>
    /// 获取所有组件
    /// 
    /// 
    /// ----------------------Component是自动绑定好的，所以放在外面
    /// </summary>
    public void GetAllComponents()
    {
        // Stops the button listeners from being added twice when both an outside caller and Start
        // run this.
        if (IsGetComponents)
            return;

        rectTransform = GetComponent<RectTransform>();
        gridLayoutGroup = StoreContent.GetComponent<GridLayoutGroup>();
        foreach (var IC in StoreContent.GetComponentsInChildren<ItemControl>())  //获取子界面上的所有Item控件
        {
            ListAllItemsControl.Add(IC);
            // Each slot's click and sprite callbacks read the slot's current item, so they stay
            // correct after paging swaps the item.
            IC.AfterClick = () => { NowChooseItem = IC.NowItem; };       //添加委托！
            IC.ChangeSprite = () => { IC.ItemSprite = GetSprite(IC.NowItem.name); };     //添加委托！
        }
        PerPageNumber = ListAllItemsControl.Count;  //获得几行
        LastPageBtn.onClick.AddListener(() => { NowPageCount--; });     //委托，改变当前页面；自动判定页数变化进而调用翻页函数！
        NextPageBtn.onClick.AddListener(() => { NowPageCount++; });
        OutputButton.onClick.AddListener(() => { OutputMethod(NowChooseItem); });      //委托 
        CloseButton.onClick.AddListener(() => { IsInvoke = false; });

        IsGetComponents = true;
    }

    /// <summary>
    /// 新建新的一页！
    /// </summary>
    public void NewPage()
    {
        // Example: page 2 with 25 slots fills the slots starting from item 25, and slots past the
        // end of the list get a placeholder Item named "null".
        int StartCount = (NowPageCount - 1) * PerPageNumber;
        for (int i = 0; i < ListAllItemsControl.Count; i++)
        {
            if (StartCount + i<ListAllItems.Count)
                ListAllItemsControl[i].NowItem = ListAllItems[i + StartCount];
            else
                ListAllItemsControl[i].NowItem = new Item("null");
        }
        PageText.text = NowPageCount + "/" + AllPageNumber;
    }

    /// <summary>
    /// 添加一个货物类进这个字典
    /// </summary>
    /// <param name="sp"></param>
    public void SetSpriteForDictionary(Sprite sp)
    {
        // A later sprite with the same name replaces the earlier one.
        if (DicAllGoodsSprite.ContainsKey(sp.name))
            DicAllGoodsSprite[sp.name] = sp;
        else DicAllGoodsSprite.Add(sp.name, sp);
    }

    /// <summary>
    /// 通过sprite名字得到sp
    /// </summary>
    /// <param name="SpName"></param>
    /// <returns></returns>
    public Sprite GetSprite(string SpName)
    {
        if (DicAllGoodsSprite.ContainsKey(SpName))
            return DicAllGoodsSprite[SpName];
        // Unknown names, including the placeholder, fall back to DefautSprite.
        return DefautSprite;
    }

    /// <summary>
    /// 在后面添加一个Item类
    /// </summary>
    /// <param name="Th"></param>
    public void AddOneItem(Item Th)
    {
        // Item is a struct, so this sets the index on the copy that is stored; the caller's value
        // is unchanged.
        Th.IndexInList = ListAllItems.Count;
        ListAllItems.Add(Th);
    }

    /// <summary>
    /// 通过ItemID删除一个Item
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public bool RemoveOneItem(int ItemID)
    {
        for (int i = 0; i < ListAllItems.Count; i++)
        {
            if (ListAllItems[i].ID == ItemID)
            {
                // Only the first match is removed.
                ListAllItems.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 通过名字删除一个Item
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public bool RemoveOneItem(string ItemName)
    {
        for (int i = 0; i < ListAllItems.Count; i++)
        {
            if (ListAllItems[i].name == ItemName)
            {
                ListAllItems.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 有id
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public bool IsHaveItem(int ItemID)
    {
        for (int i = 0; i < ListAllItems.Count; i++)
        {
            if (ListAllItems[i].ID == ItemID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 或者拥有某个东西，如果拥有返回true，否则返回false
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public bool IsHaveItem(string ItemName)
    {
        for (int i = 0; i < ListAllItems.Count; i++)
        {
            if (ListAllItems[i].name == ItemName)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
