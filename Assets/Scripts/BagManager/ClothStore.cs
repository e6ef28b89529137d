/*
 * Shows a store of randomly generated items built on Store, and exposes the instance that woke
 * last through the static Instance. AfterStart registers ListAllItemSprites by name, adds between
 * 30 and 119 random items, then redraws. Choosing an item shows its sprite in PreViewImage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
public class ClothStore : Store
{
    public static ClothStore Instance;

    public Image PreViewImage;
    public List<Sprite> ListAllItemSprites = new List<Sprite>();

    void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// 随机生成的物品
    /// 对于30-120
    /// </summary>
    private void RandomGetItems()
    {
        // Random.Range with ints excludes the upper bound, so the count is 30..119 and the names
        // run from "1" to "10". IDs count down from count + 100 to 101.
        for (int num = Random.Range(30, 120); num > 0; num--)
        {
            Item it;
            it = new Item();
            it.name = Random.Range(1, 11) .ToString();
            it.ID = num + 100;

            AddOneItem(it);
        }
    }

    public override void CloseStore()
    {
        transform.localScale = Vector3.zero;
    }

    public override void OpenStore()
    {
        transform.localScale = Vector3.one;
        _IsInvoke=true;
        NewPage();
    }

    protected override void AfterChooseItem(Item NowChooseItem)
    {
        PreViewImage.sprite = GetSprite(NowChooseItem.name);
    }

    protected override void OutputMethod(Item NowChooseItem)
    {
        
    }

    protected override void AfterStart()
    {
        for (int j = 0; j < ListAllItemSprites.Count; j++)
        {
            SetSpriteForDictionary(ListAllItemSprites[j]);
        }

        RandomGetItems();

        NewPage();
    }
}
