using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes one chosen game value into a text field on start and, unless once is set, again every
/// frame. Values come from the current level's settings or from the running game data.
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
    /// When true, the text is filled once in Start and never refreshed.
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

    public void ShowInfo()
    {
        switch(infoType)
        {
            case InfoType.Bullet:
                // Remaining shots are the limit minus shots fired; for example, 10 minus 3 shows
                // 7.
                text.text = (GameController.instance.gameLevel.bulletLimit - GameController.instance.gamingData.fireCount).ToString();
                break;

            case InfoType.Score:
                text.text = GameController.instance.gamingData.gameScore.ToString();
                break;

            case InfoType.BestScore:
                text.text = GameController.instance.gameLevel.bestScore.ToString();
                break;

            case InfoType.RoundLeft:
                text.text = GameController.instance.gamingData.roundLeft.ToString();
                break;

            case InfoType.TimeLeft:
                text.text = GameController.instance.gamingData.gameTimeLeft.ToString();
                break;

            case InfoType.TimeFloatLeft:
                // Formatted to two decimals, so 12.3456 shows "12.35".
                text.text = GameController.instance.gamingData.gameTimeFloatLeft.ToString("0.00");
                break;
			
			case InfoType.BounsGold:
				text.text = GameController.instance.gamingData.bounsGold.ToString();
				break;
        }
    }
}
