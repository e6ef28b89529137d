/*
 * Player bag built on Bag that adds paging buttons, a test fill of random items and drag-and-drop
 * swapping between slots. Pointer enter and exit track which slot is under the mouse. Dragging a
 * non-empty slot moves DragImage with the pointer, and releasing over a slot swaps the two items
 * in the lists through ChangeItemInList, then redraws. The start and end of a drag each send a
 * message through RentalixNetWork.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
/// <summary>
/// 自己的背包处理系统
/// </summary>
public class MyBagContorl : Bag {

    public static MyBagContorl Instance;

    /// <summary>
    /// Starting value is the centre of a 1080 x 1920 screen; AfterStart replaces it with the real
    /// screen centre.
    /// </summary>
    private Vector3 HalfScreen = new Vector3(1080 / 2, 1920 / 2, 0);

    public Image DragImage;

    private ItemControl ItemControlMouseIn;//当存在多个控件的时候只拖拽当前鼠标选中的控件

    public List<Sprite> ListAllBagSprites = new List<Sprite>();

    public Button LastPageButton;
    public Button NextPageButton;

    public override void CloseBag()
    {
        IsInvoke = false;
    }

    public override void OpenBag()
    {
        IsInvoke = true;
        NewPage();
    }

    protected override void AfterChooseItem(Item item)
    {
        
    }


    protected override void AfterStart()
    {
        HalfScreen = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        for (int i = 0; i < ListAllBagSprites.Count; i++)
        {
            SetSpriteForDictionary(ListAllBagSprites[i]);
        }
        NextPageButton.onClick.AddListener(delegate {
            // The Bag page setter clamps the value and redraws, so these buttons stay within the
            // pages that exist.
            NowPage++;
        });
        LastPageButton.onClick.AddListener(delegate {
            NowPage--;
        });

        GetTest();
        NewPage();
    }

    private void GetTest()
    {
        // Fills the bag to its 64-item cap, with names "1" to "10" and IDs from 164 down to 101.
        for (int num = MaxItemNumberInBag; num > 0; num--)
        {
            Item k = new Item(UnityEngine.Random.Range(1, 11).ToString(), num + 100);
            AddItemToBag(k);
        }
    }

    protected override void OutputMethod(Item item)
    {
    }

    protected override void SetItemControlerDragEvent(ItemControl IC)
    {
        //添加鼠标进入的判断
        IC.AfterPointerEnter = delegate (ItemControl it) {
            ItemControlMouseIn = it;
        };
        //鼠标离开后不再算选中（拖到格子外面时不交换）
        IC.AfterPointerExit = delegate (ItemControl it) {
            ItemControlMouseIn = null;
        };
        IC.AfterBeginDrag = delegate {
            //如果不是空则复制图片
            if (IC.NowItem.name!="null")
            {
                DragImage.sprite = IC.image.sprite;
                // Pointer position minus the screen centre: on a 1080 x 1920 screen, a pointer at
                // (540, 960) places the image at (0, 0).
                DragImage.transform.localPosition = Input.mousePosition - HalfScreen;
                DragImage.transform.localScale = Vector3.one;
                RentalixNetWork.Instance.Send1003("9");
            }

        };
        IC.AfterDrag = delegate {
            if (IC.NowItem.name != "null")
            {
                DragImage.transform.localPosition = Input.mousePosition - HalfScreen;
            }

        };
        IC.AfterEndDrag = delegate {
            // A swap needs a real item being dragged and a slot under the pointer. Dropping onto
            // the source slot writes its item back into that same slot.
            if (IC.NowItem.name != "null" && ItemControlMouseIn != null)
            {
                Item ItemEnd = IC.NowItem;
                Item ItemMouseIn = ItemControlMouseIn.NowItem;

                // The dragged item goes into the target first, then the target's old item into the
                // source. && skips the second write if the first fails, and NewPage runs only when
                // both succeed.
                if (ChangeItemInList(ItemControlMouseIn, ItemEnd) && ChangeItemInList(IC, ItemMouseIn))
                {
                    NewPage();
                }
                else
                {
                    Debug.Log("交换失败！！！");
                }
            }
            DragImage.transform.localScale = Vector3.zero;
            RentalixNetWork.Instance.Send1003("10");
        };
    }

    /// <summary>
    /// 修改控件对应的item，不会修改图片
    /// </summary>
    /// <param name="IC"></param>
    /// <param name="NewItem"></param>
    private bool ChangeItemInList(ItemControl IC, Item NewItem)
    {
        if (IC.transform.parent.name.Contains("InBagZoom"))
        {
           // Turns the on-page slot into a list index: on page 2 with 16 bag slots, slot 3 maps to
           // 3 + 16 = 19.
           int k = ListBagItemControlers.IndexOf(IC) + (NowPage - 1) * ListBagItemControlers.Count;
            if (k >= MaxItemNumberInBag)
            {
                return false;
            }
           NewItem.IndexInList = k;
            if (k >= ListBagItems.Count)
            {
                // Pads the list with "null" items until index k exists, so an item can be dropped
                // into an empty slot past the current end.
                while (ListBagItems.Count <= k)
                {
                    ListBagItems.Add(new Item("null",0));
                }
                ListBagItems[k] = NewItem;
            }
            else
            {
                ListBagItems[k] = NewItem;
            }

            return true;
        }
        else if (IC.transform.parent.name.Contains("InHandZoom"))
        {
            int k = ListHandItemControlers.IndexOf(IC);
            if (k >= MaxItemNumberInHand)
            {
                return false;
            }
            NewItem.IndexInList = k;
            if (k >= ListHandItems.Count)
            {
                while (ListHandItems.Count <= k)
                {
                    ListHandItems.Add(new Item("null", 0));
                }
                ListHandItems[k] = NewItem;
            }
            else
            {
                ListHandItems[k] = NewItem;
            }


            return true;
        }

        // A control under neither zone name is refused, and the caller reports the swap as failed.
        return false;
    }

    // Use this for initialization

    void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
