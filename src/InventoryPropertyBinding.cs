using UnityEngine;

[ExecuteInEditMode]
public class InventoryPropertyBinding : MonoBehaviour {

    public Item item;
    public PropertyReference LabelNameRef;
    public string ButtonLabelRef;
    public PropertyReference DogeCoinLabel;
    public UILabel labelButton;

    /// <summary>
    /// Subscribes in Awake, before Item.Awake's first refresh may have run. The handler is an
    /// anonymous delegate that is never removed.
    /// </summary>
    void Awake()
    {
        item.onItemUpdated += delegate() {
            RefreshButton();
        }; 
        Transform childButton = transform.FindChild("Control - Simple Button");
        if (childButton != null)
        {
            childButton = childButton.Find("ButtonLabel");
            // Assumes the button has a "ButtonLabel" child. Otherwise this throws.
            labelButton = childButton.GetComponent<UILabel>();
        }
    }

	// Use this for initialization
	void Start () {
        // A free item shows only its name. A priced one also gets renamed and shows its cost. Both
        // take the initial button text.
        if (item.DogecoinRequested == 0)
        {
            LabelNameRef.Set(item.Name);
        }
        else
        {
            this.gameObject.name = "("+item.type.ToString()+")"+item.Name;
            LabelNameRef.Set(item.Name);
            DogeCoinLabel.Set(item.DogecoinRequested);
        }
        RefreshButton();
    
	}

    void RefreshButton()
    {
        ButtonLabelRef = item.ButtonString;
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
