/*
 * Keeps an inventory as two item lists, a paged bag and an unpaged hand bar, and mirrors them onto
 * ItemControl slots found under InBagContent and InHandContent. On Start, GetAllComponents
 * collects those slots once and wires their click and sprite callbacks, and then the subclass's
 * AfterStart runs. Items go into the first slot named "null", or are appended up to a cap. NewPage
 * copies the visible part of each list into the slots, which then look up their sprites by item
 * name. Subclasses supply drag handling, the reaction to a choice, the output action and opening
 * and closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// 物品背包的主类
/// </summary>
/// 
public abstract class Bag:MonoBehaviour {

    /// <summary>
    /// Entries named "null" count as free slots: the add methods fill the first such entry before
    /// they append.
    /// </summary>
    protected List<Item> ListBagItems = new List<Item>();
    protected List<Item> ListHandItems = new List<Item>();

    /// <summary>
    /// Filled once, in hierarchy order. NewPage maps controller index i to a list index, so the
    /// order of the child objects decides which item each slot shows.
    /// </summary>
    protected List<ItemControl> ListBagItemControlers = new List<ItemControl>();
    protected List<ItemControl> ListHandItemControlers = new List<ItemControl>();

    /// <summary>
    /// 是否已经得到了所有的组件
    /// </summary>
    protected bool IsGetComponents = false; 

    public Sprite DefaultSprite;

    protected int _NowPage = 1;
    public int NowPage
    {
        get
        {
            return _NowPage;
        }
        set
        {
            // Clamps to 1..((ListBagItems.Count - 1) / controller count) + 1. With 64 items and 16
            // bag slots the upper bound is 63 / 16 + 1 = 4. With an empty bag, -1 / 16 truncates
            // to 0, so only page 1 is allowed.
            value = Mathf.Max(1,Mathf.Min(value, ((ListBagItems.Count - 1) / ListBagItemControlers.Count) + 1));
            if (_NowPage != value)
            {
                _NowPage = value;
                // Redraws only when the page actually changes, so asking for the next page while
                // on the last one does nothing.
                NewPage();
            }            
        }
    }

    //所有物体的图片
    protected Dictionary<string, Sprite> DicAllItemSprite = new Dictionary<string, Sprite>();

    protected int MaxItemNumberInHand = 6;
    protected int MaxItemNumberInBag = 64;


    protected Item nowChooseItem;
    protected Item NowChooseItem
    {
        set
        {
            // Every assignment notifies the subclass through AfterChooseItem, even when the same
            // item is chosen again.
            nowChooseItem = value;
            AfterChooseItem(value);
        }
        get
        {
            return nowChooseItem;
        }
    }

    /// <summary>
    /// 是当前背包是否打开的
    /// </summary>
    public bool IsInvoke
    {
        get
        {
            // Open means any scale other than zero; hiding by zero scale leaves the GameObject and
            // its scripts active.
            return transform.localScale != Vector3.zero;
        }
        set
        {
            if (value)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
        }
    }

    public Transform InBagContent;
    public Transform InHandContent;

    public Button CloseButton;
    public Button OutputButton;

    // Use this for initialization

    void Start () {
        // Controls are collected before AfterStart, because AfterStart may call NewPage, and
        // NewPage needs the controller lists.
        GetAllComponents();
        AfterStart();
    }

    public void GetAllComponents()
    {
        // The guard stops listeners from being added a second time if this is called again after
        // Start.
        if (IsGetComponents)
        {
            return;
        }
        #region 先把背包所有的孩子物品给获取
        ItemControl[] allControlerInBag = InBagContent.GetComponentsInChildren<ItemControl>();

        foreach (var IC in allControlerInBag)
        {
            ListBagItemControlers.Add(IC);

            //设置拖拽物品的事件
            SetItemControlerDragEvent(IC);

            //设置点击物品的事件
            IC.AfterClick = delegate {
                // Reads the slot's item at click time, so after a page change the click selects
                // whatever NewPage put there.
                NowChooseItem = IC.NowItem;
            };

            IC.ChangeSprite = delegate {
                // Fired by ItemControl each time its item is set; the item's name is the sprite
                // key.
                IC.ItemSprite = GetSprite(IC.NowItem.name);
            };
        }

        #endregion

        #region 把当前手中的物品找到
        ItemControl[] allControlerInHand = InHandContent.GetComponentsInChildren<ItemControl>();

        foreach (var IC in allControlerInHand)
        {
            ListHandItemControlers.Add(IC);

            //设置拖拽物品的事件
            SetItemControlerDragEvent(IC);

            //设置点击物品的事件
            IC.AfterClick = delegate {
                NowChooseItem = IC.NowItem;
            };
            IC.ChangeSprite = delegate {
                IC.ItemSprite = GetSprite(IC.NowItem.name);
            };
        }
        #endregion

        // Output acts on the item chosen last, which stays null until some slot has been clicked.
        CloseButton.onClick.AddListener(delegate {
            CloseBag();
        });

        OutputButton.onClick.AddListener(delegate {
            OutputMethod(NowChooseItem);
        });

        IsGetComponents = true;
    }

    /// <summary>
    /// 抽象函数，交换的时候需要做的处理
    /// </summary>
    /// <param name="item"></param>
    protected abstract void OutputMethod(Item item);

    protected abstract void AfterStart();

    protected abstract void SetItemControlerDragEvent(ItemControl IC);

    protected abstract void AfterChooseItem(Item item);

    public abstract void CloseBag();

    public abstract void OpenBag();


    /// <summary>
    /// 往字典里面加入其中的键值对
    /// </summary>
    /// <param name="sp"></param>
    public void SetSpriteForDictionary(Sprite sp)
    {
        // Sprites are keyed by name, so a later sprite with the same name replaces the earlier
        // one.
        if (DicAllItemSprite.ContainsKey(sp.name))
        {
            DicAllItemSprite[sp.name] = sp;
        }
        else
        {
            DicAllItemSprite.Add(sp.name, sp);
        }
    }

    /// <summary>
    /// 往当前手中物品表中加入物品
    /// </summary>
    /// <param name="it"></param>
    /// <returns></returns>
    public bool AddItemToHand(Item it)
    {
        int num = 0;
        for (num = 0; num < ListHandItems.Count; num++)
        {
            if (ListHandItems[num].name == "null")
            {
                it.IndexInList = num;
                ListHandItems[num] = it;
                return true;
            }
        }
        // After the loop, num equals the list length. With a cap of 6 and six real items, num is 6
        // and the item is rejected.
        if (num < MaxItemNumberInHand)
        {
            it.IndexInList = num;
            ListHandItems.Add(it);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 往背包中加入物品
    /// </summary>
    /// <param name="it"></param>
    /// <returns></returns>
    public bool AddItemToBag(Item it)
    {
        int num = 0;
        for (num = 0; num < ListBagItems.Count; num++)
        {
            if (ListBagItems[num].name == "null")
            {
                it.IndexInList = num;
                ListBagItems[num] = it;
                return true;
            }
        }
        if (num < MaxItemNumberInBag)
        {
            it.IndexInList = num;
            ListBagItems.Add(it);
            return true;
        }
        //没有满的格子也没有空的格子，就不添加
        return false;
    }

    /// <summary>
    /// 移除背包中指定id的物体
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public bool RemoveItemInHand(int ItemID)
    {
        for (int i = 0; i < ListHandItems.Count; i++)
        {
            if (ListHandItems[i].ID == ItemID)
            {
                // Only the first match is removed. Later entries shift down one index, so the next
                // NewPage shows them one slot earlier.
                ListHandItems.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移除背包中指定的物体
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public bool RemoveItemInHand(string ItemName)
    {
        for (int i = 0; i < ListHandItems.Count; i++)
        {
            if (ListHandItems[i].name == ItemName)
            {
                ListHandItems.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移除背包中的指定的物体
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public bool RemoveItemInBag(int ItemID)
    {
        for (int i = 0; i < ListBagItems.Count; i++)
        {
            if (ListBagItems[i].ID == ItemID)
            {
                ListBagItems.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移除背包中指定的物体
    /// </summary>
    /// <param name="ItemName"></param>
    /// <returns></returns>
    public bool RemoveItemInBag(string ItemName)
    {
        for (int i = 0; i < ListBagItems.Count; i++)
        {
            if (ListBagItems[i].name == ItemName)
            {
                ListBagItems.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 刷新图片
    /// 我们的背包总容量为64个
    /// 操作区有6个
    /// </summary>
    public void NewPage()
    {
        //设置操作区的图片
        int num = (NowPage - 1) * ListBagItemControlers.Count;
        // Hand slots are not paged: slot i shows ListHandItems[i], or a fresh "null" item past the
        // end of the list.
        for (int i = 0; i < ListHandItemControlers.Count; i++)
        {
            if (i < ListHandItems.Count)
            {
                ListHandItemControlers[i].NowItem = ListHandItems[i];
            }
            else
            {
                ListHandItemControlers[i].NowItem = new Item("null", 0);
            }            
        }

        //设置背包图片
        for (int i = 0; i < ListBagItemControlers.Count; i++)
        {
            // Bag slots show a window of the list: on page 2 with 16 slots, slot 0 shows item 16
            // and slot 15 shows item 31.
            if ((num + i) < ListBagItems.Count)
            {
                ListBagItemControlers[i].NowItem = ListBagItems[num + i];
            }
            else
            {
                ListBagItemControlers[i].NowItem = new Item("null", 0);
            }
        }
    }


    /// <summary>
    /// 给定一个string返回一个sprite
    /// </summary>
    /// <param name="SpName"></param>
    /// <returns></returns>
    public Sprite GetSprite(string SpName)
    {
        // Names with no registered sprite, "null" among them unless registered, fall back to
        // DefaultSprite.
        if (DicAllItemSprite.ContainsKey(SpName))
        {
            return DicAllItemSprite[SpName];
        }
        else
        {
            return DefaultSprite;
        }
    }

    public bool ContainsItem(Item i)
    {
        return ListBagItems.Contains(i) || ListHandItems.Contains(i);
    }


}
