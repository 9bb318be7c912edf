/*
 * A singleton that owns the equipped state. EquippedItem holds one index into Items per slot (0
 * helmet, 1 armour, 2 skin), with -1 for empty, saved under Equip0, Equip1 and so on. Start
 * reloads and re-equips those slots. Toggling and unequipping change a slot, call the Item's Equip
 * or Unequip, save the index, and recompute actualBonus and bonusDescription.
 */
using System;
using System.Linq;
using UnityEngine;


[Serializable]
public class VMInventory : Singleton<VMInventory>  {

    #region public vars
   
    [SerializeField]
    public int[] EquippedItem;

	public Item[] Items;
    public Item SkinReset;
    public string bonusDescription;
    public Bonus actualBonus;
    Item _selectedItem;
    #endregion

    #region properties

    public string SelectedItemName {
        get {
            if (_selectedItem != null)
                return _selectedItem.Name;
            return string.Empty;
        }
        set {

        }
    }
    public string SelectedItemBonus {
        get {
            if (_selectedItem != null)
                return _selectedItem.Description;
            return string.Empty;
        }
        set {
            
        }
    }
    public Item SelectedItem 
    {
        get { 
            return _selectedItem;
        }
        set {
            _selectedItem = value;
        }
    }

    public bool CanBuySelectedItem
    {
        get {
            return SelectedItem != null && 
                   !SelectedItem.IsEmpty && 
                    SelectedItem.DogecoinRequested <= Singleton<DogeCoinManager>.Instance.DogeCoinWallet;   
        }
    }

    
    #endregion

    #region unity

    // Use this for initialization
	void Start () {

        // Starts with a placeholder so SelectedItem is not null before a click, and its IsEmpty
        // flag keeps it unbuyable.
        SelectedItem = Item.EmptyItem();
        for (int i = 0; i < EquippedItem.Length; i++) {
            // A saved index goes straight into Items, so reordering Items changes which item a
            // save equips.
            EquippedItem[i] = EncryptedPlayerPrefs.GetInt("Equip"+i,-1);
            if (EquippedItem[i] != -1)
            {
                Items[EquippedItem[i]].Equip();
            }
        }

        GetAllBonus();

	}

    #endregion

    #region logic

    public void ToggleSelectedItem()
    {
        // Bonus items map to no slot, so for them only the totals are recomputed.
        int i = -1;

        if (SelectedItem.type == Item.ItemType.Helmet)
        {
            i = 0;
        }
        if (SelectedItem.type == Item.ItemType.Armour)
        {
            i = 1;
        }
        if (SelectedItem.type == Item.ItemType.Skin)
        {
            i = 2;
        }

        if (i != -1)
        {
            Debug.Log("Equipping " + i + " " + SelectedItem.name);
            //Get index in the array
            int index = Array.FindIndex(Items, item => item.Name == SelectedItem.Name);


            // Matches by Name and takes the first hit. The slot is always cleared, then refilled
            // only with a different item: if slot 1 holds item 4, choosing item 4 empties it,
            // while choosing item 6 saves Equip1 = 6.
            bool shallWeEquip = EquippedItem[i] != index;
            UnequipItem(i);

            Debug.Log("Toggle selected item " + shallWeEquip);
            if (shallWeEquip)
            {

                EquippedItem[i] = index;
                SelectedItem.Equip();
                EncryptedPlayerPrefs.SetInt("Equip" + i, index);
            }

        }


        GetAllBonus();
    }

    public void BuyItem()
    {
        Debug.Log("Try to buy " + SelectedItem.Name + " canBuy " + CanBuySelectedItem);

        // CanBuySelectedItem allows a price equal to the wallet.
        if (CanBuySelectedItem)
        {
            SelectedItem.BuyItem();
            Singleton<ShopUIManager>.Instance.HideInfoBox();
        }
    }
    public void UnequipItem(int idx)
    {
        if (EquippedItem[idx] != -1)
        {
            Items[EquippedItem[idx]].Unequip();
            EquippedItem[idx] = -1;
            EncryptedPlayerPrefs.SetInt("Equip" + idx, -1);
        }

        GetAllBonus();
    }
    public Bonus GetAllBonus()
    {

        // Sums each field across slots, with an empty slot adding 0, so two slots with BarkDelay
        // 0.5 and 1 give 1.5.
        actualBonus = new Bonus
        {
            BarkDelay = EquippedItem.Sum(i => i == -1 ? 0 : Items[i].bonus.BarkDelay),
            DoubleJump = EquippedItem.Sum(i => i == -1 ? 0 : Items[i].bonus.DoubleJump),
            Gravity = EquippedItem.Sum(i => i == -1 ? 0 : Items[i].bonus.Gravity),
            Immunity = EquippedItem.Sum(i => i == -1 ? 0 : Items[i].bonus.Immunity),
            Multiplier = EquippedItem.Sum(i => i == -1 ? 0 : Items[i].bonus.Multiplier),
            BarkExpansion = EquippedItem.Sum(i => i == -1 ? 0 : Items[i].bonus.BarkExpansion)
        };
        RefreshBonusDescription();
        return actualBonus;

    }

    public void RefreshBonusDescription()
    {
        // Writes the five lines even when a total is 0, using the same truncated percentages as
        // Item.
        string des = "Bark duration +"+actualBonus.BarkDelay+" sec\n";
            
        des +="Bark intensity +"+(int)(actualBonus.BarkExpansion*100)+"%\n";
        des +="Start multiplier "+(int)(actualBonus.Multiplier*100)+"%\n";

        des +="Double jump intensity "+(int)(actualBonus.DoubleJump*100)+"%\n";
            
        des +="Immunity to enemies "+actualBonus.Immunity+" times\n";


        bonusDescription = des;
    }
    #endregion
}
