/*
 * One store entry. SetData keeps the item data and fills in the price, icon, name and amount. The
 * store manager sets the buy button's listener and reads the data back through getData when the
 * button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Store_ItemUI : MonoBehaviour
{
    public GUI_Button buyButton;

    public Image icon;

    public Text price;

    public Text itemName;

    public Text getCount;

    private UI_StoreManagerUI.StoreItemData m_data;

    /// <summary>
    /// Null until SetData runs.
    /// </summary>
    public UI_StoreManagerUI.StoreItemData getData
    {
        get { return m_data; }
    }

    public void SetData(UI_StoreManagerUI.StoreItemData data)
    {
        m_data = data;
        price.text = data.price.ToString();
        icon.sprite = data.booster.icon;
        itemName.text = data.name;
        getCount.text = "X" + data.count;
    }

    public void SetNewListener(GUI_Button.OnGUI_ButtonEventClick clickEvent)
    {
        buyButton.SetNewListener(clickEvent);
    }
}
