/*
 * Each frame, shows how many rewarded videos remain today for the chosen reward type, out of 10
 * per type. It also shows how much one video grants: 100 for gold, or 1 for the other types.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShowVideoBounsInfo : MonoBehaviour 
{

    public enum ShowType
    {
        Gold,
        Diamond,
        Moves,
        Energy,
    }

    public Text countText;

    public Text getCountText;

    public ShowType showType = ShowType.Diamond;
	
	// Update is called once per frame
	void Update () 
    {
        // For example, after 3 gold videos it shows 7 remaining and "X100".
        int count = 0;
        int getCount = 0;
        switch (showType)
        {
            case ShowType.Gold:
                count = 10 - PlayerDataManager.inter.playerNewDayData.videoGetGold;
                getCount = 100;
                break;

            case ShowType.Diamond:
                count = 10 - PlayerDataManager.inter.playerNewDayData.videoGetDiamond;
                getCount = 1;
                break;

            case ShowType.Moves:
                count = 10 - PlayerDataManager.inter.playerNewDayData.videoGetMoves;
                getCount = 1;
                break;

            case ShowType.Energy:
                count = 10 - PlayerDataManager.inter.playerNewDayData.videoGetEnergy;
                getCount = 1;
                break;
        }

        // The remaining-count text is optional, but the amount text is always written.
        if (countText != null)
            countText.text = count.ToString();
        
        getCountText.text = "X" +getCount;
	}
}
