// The bag (MyBagContorl over Bag) and the clothes store (ClothStore over Store) of the GhostEdit scene: their pages,
// swaps and the rules for adding and removing items.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every fact calls Start itself on the GhostEdit scene, and GameTest's constructor resets the host
/// first, so bag and store contents never carry over from one fact to the next.
/// </summary>
public class BagStoreTests : GameTest
{
    /// <summary>
    /// GetComponentsInChildren returns the slots in hierarchy order, so an index such as [19] means
    /// the 20th slot of the page being shown.
    /// </summary>
    static ItemControl[] Slots(string zone) => Find(zone).GetComponentsInChildren<ItemControl>();
    /// <summary>
    /// The centre comes from the slot's screen rectangle, so every offset built from it is in
    /// screen pixels.
    /// </summary>
    static Vector2 Centre(Component c) => ((RectTransform)c.transform).ScreenRect.center;
    /// <summary>
    /// The invariant culture keeps a decimal point from turning into a comma under another locale,
    /// which would break the typed command.
    /// </summary>
    static string At(Vector2 p) => p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);

    // Drags a slot (typed by its name: ItemControl names it after its item) onto another one.
    void DragSlot(ItemControl from, ItemControl to)
    {
        // The drag command picks its slot by name, so the test first proves the name finds this
        // very object; two slots named after the same item would otherwise make the drag start at
        // the wrong one.
        Assert.Same(from.gameObject, Find(from.name));
        // The drag is typed as the offset between the centres: from (100, 50) to (300, 50) it
        // types "drag <name> 200 0".
        Type("drag " + from.name + " " + At(Centre(to) - Centre(from)));
    }

    [Fact]
    public void BagOpensOn64ItemsOverPagesThatStayInBoundsAndCloses()
    {
        Start("GhostEdit");
        MyBagContorl bag = MyBagContorl.Instance;
        Assert.False(bag.IsInvoke);
        Type("tap Button_Bag");
        Assert.True(bag.IsInvoke);
        var seen = new List<Item[]>();
        // A snapshot is taken before each tap, so the fifth snapshot repeats page 4 and only four
        // are used below.
        for (int i = 0; i < 5; i++) { seen.Add(Slots("InBagZoom").Select(s => s.NowItem).ToArray()); Type("tap Button_BagNextPage"); }
        // Five taps from page 1 would reach page 6 if they were not held back, so this shows the
        // upper bound.
        Assert.Equal(4, bag.NowPage);                                  // 20 slots a page: the 4th is the last
        // Empty places carry an item named "null" and are dropped here, so only real items are
        // counted.
        var items = seen.Take(4).SelectMany(page => page).Where(it => it.name != "null").ToList();
        // Sorting the ids and comparing them with 101..164 proves that each of the 64 items shows
        // up exactly once across the pages, with none missing or repeated.
        Assert.Equal(Enumerable.Range(101, 64), items.Select(it => it.ID).OrderBy(id => id));
        Assert.All(items, it => Assert.InRange(int.Parse(it.name), 1, 10));
        // A filled slot shows a sprite named after its item, and an empty one shows "Default".
        Assert.All(Slots("InBagZoom"), s => Assert.Equal(s.name == "null" ? "Default" : s.name, s.image.sprite.name));
        // Five taps back from page 4 would pass page 1, so NowPage staying at 1 shows the lower
        // bound.
        for (int i = 0; i < 5; i++) Type("tap Button_BagLastPage");
        Assert.Equal(1, bag.NowPage);
        Type("tap Button_BagClose");
        Assert.False(bag.IsInvoke);
    }

    [Fact]
    public void DraggingABagItemOntoAHandSlotSwapsThemBetween9And10()
    {
        Start("GhostEdit");
        Type("tap Button_Bag");
        // Index 19 is the last of page 1's 20 slots, and 0 is the first hand slot.
        ItemControl from = Slots("InBagZoom")[19], to = Slots("InHandZoom")[0];
        Item item = from.NowItem;
        DragSlot(from, to);
        Assert.Equal(item.ID, to.NowItem.ID);
        Assert.Equal(item.name, to.image.sprite.name);
        // The swap left the bag place holding the hand slot's former item, which is an empty one.
        Assert.Equal("null", from.NowItem.name);
        Assert.Equal(new[] { "9", "10" }, Sent);
        // After the drop, the drag image is hidden again by scaling it to zero.
        Assert.Equal(Vector3.zero, Find("DragImage").transform.localScale);

        ItemControl dragged = Slots("InBagZoom")[7], passed = Slots("InBagZoom")[2];   // up over the slot above, out of the bag
        (int, int) ids = (dragged.NowItem.ID, passed.NowItem.ID);
        Assert.Same(dragged.gameObject, Find(dragged.name));
        // A 500-pixel drag straight up passes over slot 2 and ends outside the bag, away from any
        // slot.
        Type("drag " + dragged.name + " 0 500");
        // Both ids are unchanged, so a drop that lands on no slot swaps nothing, even though "9"
        // and "10" are sent again.
        Assert.Equal(ids, (dragged.NowItem.ID, passed.NowItem.ID));
        Assert.Equal(new[] { "9", "10", "9", "10" }, Sent);
    }

    [Fact]
    public void ASwapOntoAPlacePastTheBagsSixtyFourFails()
    {
        Start("GhostEdit");
        Type("tap Button_Bag");
        for (int i = 0; i < 3; i++) Type("tap Button_BagNextPage");
        ItemControl[] slots = Slots("InBagZoom");
        // Items 61 to 64 fill slots 0 to 3 of page 4, so slot 5 lies past the bag's last item.
        Assert.Equal(101, slots[3].NowItem.ID);                        // page 4: the 61st to 64th item, then empty places
        Assert.Equal("null", slots[5].name);
        DragSlot(slots[3], slots[5]);
        Assert.Contains("交换失败！！！", Log);
        // The refused swap still sends "9" and "10" once.
        Assert.Equal(new[] { "9", "10" }, Sent);
        // Leaving page 4 and coming back redraws it from the bag's data, so the next check reads
        // the stored item and not just what was drawn before.
        Type("tap Button_BagLastPage", "tap Button_BagNextPage");
        Assert.Equal(101, Slots("InBagZoom")[3].NowItem.ID);   // the refused swap kept the dragged item
    }

    [Fact]
    public void BagRefusesA65thItemOrA7thInHandAndRemovesByIdOrName()
    {
        Start("GhostEdit");
        MyBagContorl bag = MyBagContorl.Instance;
        // The bag already holds 64 items, so a 65th is refused.
        Assert.False(bag.AddItemToBag(new Item("3", 500)));
        Assert.True(bag.RemoveItemInBag(164));
        // Id 164 is already gone, so a second removal of it returns false.
        Assert.False(bag.RemoveItemInBag(164));
        Assert.True(bag.AddItemToBag(new Item("3", 500)));
        // The freed place was taken by 500, so the bag is full again.
        Assert.False(bag.AddItemToBag(new Item("3", 501)));
        for (int i = 0; i < 6; i++) Assert.True(bag.AddItemToHand(new Item("7", 600 + i)));
        Assert.False(bag.AddItemToHand(new Item("8", 606)));
        Assert.True(bag.RemoveItemInHand("7"));
        // Removing by the name "7" took the first match, id 600, so removing that id now fails.
        Assert.False(bag.RemoveItemInHand(600));                       // the first "7" was 600
        Assert.True(bag.AddItemToHand(new Item("8", 606)));
        // NewPage redraws the slots, and the check below reads them: 601 to 605 keep their order
        // and 606 is added at the end.
        bag.NewPage();
        Assert.Equal(new[] { 601, 602, 603, 604, 605, 606 }, Slots("InHandZoom").Select(s => s.NowItem.ID));
    }

    [Fact]
    public void ClothesStoreOpensTurnsPagesShowsTheChosenItemAndCloses()
    {
        Start("GhostEdit");
        ClothStore store = ClothStore.Instance;
        StoreControl control = Find("StoreControl").GetComponent<StoreControl>();
        Text page = Find("PageText").GetComponent<Text>();
        Assert.False(control.IsOpenClothStore);
        Type("tap Button_Clothes");
        Assert.True(control.IsOpenClothStore);
        int pages = store.AllPageNumber;
        Assert.Equal("1/" + pages, page.text);
        ItemControl chosen = Slots("StoreContent")[7];
        // The tap hits the screen point of the 8th store slot rather than naming it.
        Type("tap " + At(Centre(chosen)));
        Assert.Equal(chosen.name, Find("PreViewImage").GetComponent<Image>().sprite.name);
        int count = 0;
        // The loop runs pages + 1 times, and the extra tap on the last page leaves it where it is.
        for (int i = 0; i <= pages; i++) { count += Slots("StoreContent").Count(s => s.name != "null"); Type("tap Button_StoreNextPage"); }
        Assert.Equal(pages + "/" + pages, page.text);
        count -= Slots("StoreContent").Count(s => s.name != "null"); // the last page was counted twice
        Assert.InRange(count, 30, 119);
        // Pages hold 25 items: 51 items give (50 / 25) + 1 = 3 pages.
        Assert.Equal((count - 1) / 25 + 1, pages);
        for (int i = 0; i <= pages; i++) Type("tap Button_StoreLastPage");
        Assert.Equal("1/" + pages, page.text);
        Type("tap Button_StoreClose");
        Assert.False(control.IsOpenClothStore);
        // Closing hides the store by scaling it to zero, and reopening brings it back to scale
        // one.
        Assert.Equal(Vector3.zero, store.transform.localScale);
        Type("tap Button_Clothes");
        Assert.True(control.IsOpenClothStore);
        Assert.Equal(Vector3.one, store.transform.localScale);
    }

    [Fact]
    public void StoreAddsItemsAtTheEndAndRemovesThemByIdOrName()
    {
        Start("GhostEdit");
        ClothStore store = ClothStore.Instance;
        int pages = store.AllPageNumber;
        // Adding 25 items to c items always adds exactly one page: (c + 24) / 25 + 1 equals (c -
        // 1) / 25 + 2.
        for (int i = 0; i < 25; i++) store.AddOneItem(new Item("11", 900 + i));
        Assert.Equal(pages + 1, store.AllPageNumber);
        Assert.True(store.IsHaveItem(900) && store.IsHaveItem("11"));
        // Removing by the name "11" removes 900, the first of the added items, as the next check
        // shows.
        Assert.True(store.RemoveOneItem("11"));
        Assert.False(store.IsHaveItem(900));
        Assert.False(store.RemoveOneItem(900));
        Assert.True(store.RemoveOneItem(924));
        Assert.False(store.IsHaveItem(924));
    }
}
