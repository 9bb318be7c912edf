/*
 * Describes one shop item and stores its bought and equipped flags in EncryptedPlayerPrefs, keyed
 * by its Name. Awake builds the description from the bonus and computes the button text. Equip,
 * unequip, buy and click each recompute that text and raise onItemUpdated so bound rows refresh.
 * Clicks go through the VMInventory on the InventoryList object, which keeps one item per slot and
 * calls Equip and Unequip here. Equip and Unequip write sprites straight onto scene objects found
 * by name, so those objects must exist when they run.
 */
using System;
using UnityEngine;



[Serializable]
public class Item :  MonoBehaviour {

    [SerializeField]
    public bool IsEmpty;
    [SerializeField]
	public string Name = string.Empty;
    [SerializeField]
    public string Description = string.Empty;
    [SerializeField]
    public Texture2D Icon;
    [SerializeField]
    public ItemType type;
    [SerializeField]
    public Bonus bonus;
    [SerializeField]
    public int DogecoinRequested;
    [SerializeField]
    public Sprite[] AddonSprites;

    /// <summary>
    /// Builds a placeholder marked IsEmpty with an empty Bonus. The Int32.MaxValue price makes a
    /// price-versus-wallet check pass only for a wallet of exactly Int32.MaxValue.
    /// </summary>
    public static Item EmptyItem()
    {
        return new Item {
            Name = string.Empty,
            Description = string.Empty,
            IsEmpty = true,
            DogecoinRequested = Int32.MaxValue,
            bonus = new Bonus()
        };
    }
    [SerializeField]
    public string DogecoinRequestedText {
        get {
            return DogecoinRequested.ToString();
        }
    }

    /// <summary>
    /// Only RefreshButtonString writes this, so ButtonString is null until Awake or another state
    /// change has run it.
    /// </summary>
    private string _buttonString;
    public string ButtonString {
        get {
            return _buttonString;
        }
    }

    /// <summary>
    /// Only a stored 1 counts as bought, with 0 as the fallback argument. Items sharing a Name
    /// share this flag.
    /// </summary>
    public bool Bought
    {
        get {
            return EncryptedPlayerPrefs.GetInt(this.Name,0) == 1;
        }
    }
    /// <summary>
    /// Uses the key Name plus "Equip", so an item named Cap reads CapEquip, kept apart from its
    /// bought flag under Cap.
    /// </summary>
    public bool Equipped
    {
        get {
            return EncryptedPlayerPrefs.GetInt(this.Name+"Equip",0) == 1;
        }
    }

    /// <summary>
    /// Declaration order differs from the sort rank ItemListGrid gives each type, where Bonus comes
    /// last.
    /// </summary>
    public enum ItemType {
        Helmet,
        Armour,
        Bonus,
        Skin
    }

    /// <summary>
    /// Equipped is checked first, so an equipped item shows Unequip whatever its bought flag;
    /// otherwise it shows Equip if bought, else Buy. The event fires only when a handler is
    /// attached.
    /// </summary>
    public void RefreshButtonString()
    {
        if (Equipped)
        {
            _buttonString = "Unequip";
        }
        else if (Bought)
        {
            _buttonString = "Equip";
        }
        else
        {
            _buttonString = "Buy";
        }

        Debug.Log("Item "+Name+" refreshed "+ButtonString);
        if (onItemUpdated != null)
        {
            onItemUpdated();
        }
    }

    public delegate void OnItemUpdated();
    public event OnItemUpdated onItemUpdated;

    /// <summary>
    /// Rebuilds Description from scratch with one line per nonzero bonus field, replacing any
    /// inspector text. Percentages are the value times 100 truncated to int, so BarkExpansion 0.255
    /// gives "Bark intensity +25%" and Gravity 0.1 gives "Gravity -10% less".
    /// </summary>
    void Awake()
    {
        string des = string.Empty;
        if (bonus.BarkDelay != float.NaN && bonus.BarkDelay != 0)
            des+="Bark duration +"+bonus.BarkDelay+" sec\n";
        if (bonus.BarkExpansion != float.NaN && bonus.BarkExpansion != 0)
            des+="Bark intensity +"+(int)(bonus.BarkExpansion*100)+"%\n";
        if (bonus.Multiplier != float.NaN && bonus.Multiplier != 0)
            des+="Start multiplier "+(int)(bonus.Multiplier*100)+"%\n";
        if (bonus.DoubleJump != float.NaN && bonus.DoubleJump != 0)
            des+="Double jump intensity "+(int)(bonus.DoubleJump*100)+"%\n";
        // Immunity is printed raw, as a count.
        if (bonus.Gravity != float.NaN && bonus.Gravity != 0)
            des+="Gravity -"+(int)(bonus.Gravity*100)+"% less\n";
        if (bonus.Immunity != float.NaN && bonus.Immunity != 0)
            des+="Immunity to enemies "+bonus.Immunity+" times\n";

        Description = des;
        // Runs at load so ButtonString is set before any binding reads it; handlers attached later
        // do not see this first event.
        RefreshButtonString();

    }
    /// <summary>
    /// Makes this the inventory's selected item. A bought item then toggles its equip state through
    /// VMInventory, while an unbought one opens the info box with the affordability result. The
    /// purchase itself goes through VMInventory.BuyItem, which rechecks that result.
    /// GameObject.Find needs an active object named InventoryList carrying VMInventory.
    /// </summary>
    public void OnButtonClicked()
    {
        VMInventory inv = GameObject.Find("InventoryList").GetComponent<VMInventory>();
        inv.SelectedItem = this;
        if (Bought)
        {
            inv.ToggleSelectedItem();
        }
        else
        {
            Singleton<ShopUIManager>.Instance.ShowInfoBox(inv.CanBuySelectedItem);
        }


        RefreshButtonString();
    }

    /// <summary>
    /// Clears only this item's equip flag and visuals, while VMInventory clears its slot record.
    /// Each type touches different renderers, and a Bonus item changes no sprites.
    /// </summary>
    public void Unequip()
    {
        EncryptedPlayerPrefs.SetInt(this.Name+"Equip",0);

        // A helmet owns addon slots 27, 3 and 2, the ones the armour loop skips, so a helmet and
        // armour can be worn together.
        if (type == ItemType.Helmet)
        {
            GameObject.Find("addon27").GetComponent<SpriteRenderer>().sprite = null;
            GameObject.Find("addon3").GetComponent<SpriteRenderer>().sprite = null;
            GameObject.Find("addon2").GetComponent<SpriteRenderer>().sprite = null;
        }

        if (type == ItemType.Armour)
        {
            // Clears addonN for every index in this item's AddonSprites except the helmet slots,
            // so the array length decides how many objects are touched.
            for (int i = 0; i < AddonSprites.Length; i++)
            {
                if(i == 27 || i == 3 || i == 2)
                {
                    continue;
                }
                GameObject.Find("addon"+i).GetComponent<SpriteRenderer>().sprite = null;
            }
        }

        if (type == ItemType.Skin)
        {
            // Restores the default body from SkinReset, whose AddonSprites must follow the same
            // 27-entry order as a skin's, index 0 to 26.
            GameObject.Find("torsoAnt").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[0];
            GameObject.Find("collo").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[1];
            GameObject.Find("testa").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[2];
            GameObject.Find("mandibola").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[3];
            GameObject.Find("orecchioDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[4];
            GameObject.Find("orecchioSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[5];
            GameObject.Find("spallaDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[6];
            GameObject.Find("braciolaDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[7];
            GameObject.Find("avambraccioDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[8];
            GameObject.Find("zampaAntDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[9];
            GameObject.Find("spallaSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[10];
            GameObject.Find("braciolaSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[11];
            GameObject.Find("avambraccioSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[12];
            GameObject.Find("zampaAntSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[13];
            GameObject.Find("torsoPos").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[14];
            GameObject.Find("cosciaDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[15];
            GameObject.Find("gambaDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[16];
            GameObject.Find("cavigliaDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[17];
            GameObject.Find("zampaPosDX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[18];
            GameObject.Find("cosciaSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[19];
            GameObject.Find("gambaSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[20];
            GameObject.Find("cavigliaSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[21];
            GameObject.Find("zampaPosSX").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[22];
            GameObject.Find("coda1").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[23];
            GameObject.Find("coda2").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[24];
            GameObject.Find("coda3").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[25];
            GameObject.Find("coda4").GetComponent<SpriteRenderer>().sprite = Singleton<VMInventory>.Instance.SkinReset.AddonSprites[26];
        }

        RefreshButtonString();
    }

    public void Equip()
    {
        // Sets only this item's flag. Keeping one item per slot is left to
        // VMInventory.ToggleSelectedItem, which unequips the previous item first.
        EncryptedPlayerPrefs.SetInt(this.Name+"Equip",1);

        if (type == ItemType.Helmet)
        {
            // A helmet's AddonSprites needs at least 28 entries, since index 27 is read.
            GameObject.Find("addon27").GetComponent<SpriteRenderer>().sprite = AddonSprites[27];
            GameObject.Find("addon3").GetComponent<SpriteRenderer>().sprite = AddonSprites[3];
            GameObject.Find("addon2").GetComponent<SpriteRenderer>().sprite = AddonSprites[2];
        }
        
        if (type == ItemType.Armour)
        {
            // Writes sprite i to addon i, so an armour array of length 10 sets addon0, addon1 and
            // addon4 to addon9.
            for (int i = 0; i < AddonSprites.Length; i++)
            {
                if(i == 27 || i == 3 || i == 2)
                {
                    continue;
                }
                GameObject.Find("addon"+i).GetComponent<SpriteRenderer>().sprite = AddonSprites[i];
            }
        }

        if (type == ItemType.Skin)
        {
            // Each index maps to one named body part, so a skin needs 27 sprites in this order.
            GameObject.Find("torsoAnt").GetComponent<SpriteRenderer>().sprite = AddonSprites[0];
            GameObject.Find("collo").GetComponent<SpriteRenderer>().sprite = AddonSprites[1];
            GameObject.Find("testa").GetComponent<SpriteRenderer>().sprite = AddonSprites[2];
            GameObject.Find("mandibola").GetComponent<SpriteRenderer>().sprite = AddonSprites[3];
            GameObject.Find("orecchioDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[4];
            GameObject.Find("orecchioSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[5];
            GameObject.Find("spallaDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[6];
            GameObject.Find("braciolaDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[7];
            GameObject.Find("avambraccioDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[8];
            GameObject.Find("zampaAntDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[9];
            GameObject.Find("spallaSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[10];
            GameObject.Find("braciolaSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[11];
            GameObject.Find("avambraccioSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[12];
            GameObject.Find("zampaAntSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[13];
            GameObject.Find("torsoPos").GetComponent<SpriteRenderer>().sprite = AddonSprites[14];
            GameObject.Find("cosciaDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[15];
            GameObject.Find("gambaDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[16];
            GameObject.Find("cavigliaDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[17];
            GameObject.Find("zampaPosDX").GetComponent<SpriteRenderer>().sprite = AddonSprites[18];
            GameObject.Find("cosciaSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[19];
            GameObject.Find("gambaSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[20];
            GameObject.Find("cavigliaSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[21];
            GameObject.Find("zampaPosSX").GetComponent<SpriteRenderer>().sprite = AddonSprites[22];
            GameObject.Find("coda1").GetComponent<SpriteRenderer>().sprite = AddonSprites[23];
            GameObject.Find("coda2").GetComponent<SpriteRenderer>().sprite = AddonSprites[24];
            GameObject.Find("coda3").GetComponent<SpriteRenderer>().sprite = AddonSprites[25];
            GameObject.Find("coda4").GetComponent<SpriteRenderer>().sprite = AddonSprites[26];
        }

        RefreshButtonString();
    }

    /// <summary>
    /// Deducts the full price and marks the item bought with no affordability check;
    /// VMInventory.BuyItem checks CanBuySelectedItem before calling this.
    /// </summary>
    public void BuyItem()
    {
        Singleton<DogeCoinManager>.Instance.RemoveDogeCoin(DogecoinRequested);
        EncryptedPlayerPrefs.SetInt(this.Name,1);

        RefreshButtonString();
    }
    /// <summary>
    /// Runs on each enable, hiding the object from the hierarchy and keeping it out of saved
    /// scenes.
    /// </summary>
    public void OnEnable()
    {
        this.hideFlags = HideFlags.HideAndDontSave;
    }
}
