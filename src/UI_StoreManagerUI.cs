using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_StoreManagerUI : Cyvotor_ComponentSingletonObject<UI_StoreManagerUI>
{
    [System.Serializable]
    public class StoreItemData
    {
        public ShootingGameBooster booster;

        public int price;

        public int count;

        public string name;
    }

    public UI_Store_ItemUI itemUI;

    public Transform itemUIRoot;

    public List<StoreItemData> itemDatas = new List<StoreItemData>();

	/// <summary>
	/// Clones one item UI per entry under itemUIRoot, in list order. Each clone keeps a reference
	/// to its entry.
	/// </summary>
	void Start () 
    {
        for (int i = 0; i < itemDatas.Count; i++)
        {
            StoreItemData data = itemDatas[i];

            GameObject go = Instantiate(itemUI.gameObject, itemUIRoot);
            UI_Store_ItemUI ui = go.GetComponent<UI_Store_ItemUI>();
            ui.SetData(data);
            ui.SetNewListener(ItemUI_OnClick);
        }
	}

    /// <summary>
    /// The clicked object is the buy button, so the item is found by searching its parents. Gold
    /// equal to the price is enough. Without enough gold, the tip says so and nothing is spent.
    /// </summary>
    void ItemUI_OnClick(GameObject go)
    {
        UI_Store_ItemUI ui = go.GetComponentInParent<UI_Store_ItemUI>();
        var data = ui.getData;

        if (PlayerDataManager.inter.gold >= data.price)
        {
            PlayerDataManager.inter.gold -= data.price;
            data.booster.ChangeCount(data.count);
            UI_TipsUI.instance.Show("Purchase success!");
        }
        else
            UI_TipsUI.instance.Show("Not enough gold!");
    }
}
