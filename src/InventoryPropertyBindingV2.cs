/*
 * Binds one Item to a shop row. Start fills the name label, and for priced items also the cost
 * label and the object name. After that it mirrors the item's button text on each item update or
 * click.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InventoryPropertyBindingV2 : MonoBehaviour {

    public Item item;
    public PropertyReference LabelNameRef;
    public string ButtonLabelRef;
    public PropertyReference DogeCoinLabel;
    public UILabel labelButton;

	// Use this for initialization
	void Start () {
        
        if (item.DogecoinRequested == 0)
        {
            LabelNameRef.Set(item.Name);
        }
        else
        {
            this.gameObject.name = "(" + item.type.ToString() + ")" + item.Name;
            LabelNameRef.Set(item.Name);
            DogeCoinLabel.Set(item.DogecoinRequested);
            ButtonLabelRef = item.ButtonString;
        }

        item.onItemUpdated += delegate()
        {
            RefreshButton();
        }; 

        // Needed because the item's Awake may already have built its button text before this
        // handler was attached.
        RefreshButton();
	}

    void RefreshButton()
    {
        Debug.Log(item.Name+" Updated");
        ButtonLabelRef = item.ButtonString;
        // labelButton is never looked up here, so without an inspector assignment only
        // ButtonLabelRef changes.
        if (labelButton != null)
        {
            labelButton.text = ButtonLabelRef;
        }
    }

    public void ButtonClicked()
    {
        item.OnButtonClicked();
        RefreshButton();
    }
}
