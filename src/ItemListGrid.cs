/*
 * Orders NGUI grid rows by item type, then by price, reading each row's Item through its
 * InventoryPropertyBinding component.
 */
using System;
using UnityEngine;

public class ItemListGrid : UIGrid {

    private static Item.ItemType type;

    /// <summary>
    /// Ranks Helmet 1, Armour 2, Skin 3 and Bonus 4. Values stay within 0 to 4, so subtracting them
    /// in ByType cannot overflow.
    /// </summary>
    private static int ValueOfType(Item i)
    {
        switch (i.type)
        {
            case Item.ItemType.Helmet:
                return 1;
            case Item.ItemType.Armour:
                return 2;
            case Item.ItemType.Skin:
                return 3;
            case Item.ItemType.Bonus:
                return 4;
            default:
                return 0;

        }
    }

    public static int ByMoney(Transform t1, Transform t2)
    {
        Item item1 = t1.GetComponent<InventoryPropertyBinding>().item;
        Item item2 = t2.GetComponent<InventoryPropertyBinding>().item;

        return item1.DogecoinRequested.CompareTo(item2.DogecoinRequested);
    }
    public static int ByType(Transform t1, Transform t2)
    {
        
        Item item1 = t1.GetComponent<InventoryPropertyBinding>().item;
        Item item2 = t2.GetComponent<InventoryPropertyBinding>().item;
       
        return ValueOfType(item1) - ValueOfType(item2);
    }

    /// <summary>
    /// ByType runs last and decides the final grouping. The price order from the first pass
    /// survives within a type only if BetterList.Sort keeps equal elements in place.
    /// </summary>
    protected override void Sort(BetterList<Transform> list)
    {
        list.Sort(ByMoney);
        list.Sort(ByType);
    }
}
