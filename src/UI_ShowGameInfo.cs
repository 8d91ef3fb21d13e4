using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text readout of one game value, chosen by infoType.
/// </summary>
public class UI_ShowGameInfo : MonoBehaviour 
{
    public enum InfoType
    {
        Bullet,
        Score,
        BestScore,
        RoundLeft,
        TimeLeft,
        TimeFloatLeft,
        BounsGold,
    }

    public InfoType infoType;

    public Text text;

    /// <summary>
    /// When set, the value is written once at Start and not refreshed.
    /// </summary>
    public bool once;

	void Start () 
    {
        ShowInfo();
	}
	
	void Update () 
    {
        if (once)
            return;

        ShowInfo();
	}

    /// <summary>
    /// Public so a once-only readout can be refreshed by a caller.
    /// </summary>
    public void ShowInfo()
    {
        switch(infoType)
        {
            // Shots left: bulletLimit - fireCount, e.g. 10 - 7 shows "3".
            case InfoType.Bullet:
                text.text = (Cyvotor_ComponentSingletonObject<GameController>.instance.gameLevel.bulletLimit - Cyvotor_ComponentSingletonObject<GameController>.instance.gamingData.fireCount).ToString();
                break;

            case InfoType.Score:
                text.text = Cyvotor_ComponentSingletonObject<GameController>.instance.gamingData.gameScore.ToString();
                break;

            case InfoType.BestScore:
                text.text = Cyvotor_ComponentSingletonObject<GameController>.instance.gameLevel.bestScore.ToString();
                break;

            case InfoType.RoundLeft:
                text.text = Cyvotor_ComponentSingletonObject<GameController>.instance.gamingData.roundLeft.ToString();
                break;

            case InfoType.TimeLeft:
                text.text = Cyvotor_ComponentSingletonObject<GameController>.instance.gamingData.gameTimeLeft.ToString();
                break;

            // Two decimals, e.g. 4.5 shows "4.50".
            case InfoType.TimeFloatLeft:
                text.text = Cyvotor_ComponentSingletonObject<GameController>.instance.gamingData.gameTimeFloatLeft.ToString("0.00");
                break;
			
			case InfoType.BounsGold:
				text.text = Cyvotor_ComponentSingletonObject<GameController>.instance.gamingData.bounsGold.ToString();
				break;
        }
    }
}
