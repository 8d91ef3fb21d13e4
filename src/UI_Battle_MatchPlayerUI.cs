/*
 * Shows the matchmaking panel that UI_BattleUI drives: Matching and Matched toggle the in-progress
 * object, SetMatchTime formats the elapsed whole seconds through Cyvotor_Tools.TimeString, and the
 * two setters fill in the player names.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Battle_MatchPlayerUI : MonoBehaviour
{
    public Image mPlayerIcon;
    public Text mPlayerName;
    public Image oPlayerIcon;
    public Text oPlayerName;
    public Text matchTimeText;
    public GameObject matchingUI;

    private int matchTime;

    void Start()
    {
        // The in-progress object starts hidden until Matching is called.
        matchingUI.SetActive(false);
    }

    public void SetMatchTime(int setTime)
    {
        matchTime = setTime;
        matchTimeText.text = Cyvotor_Tools.TimeString(matchTime, 2);
    }

    public void SetMPlayerData(ShootingPlayer data)
    {
        mPlayerName.text = "Me";
    }

    public void SetOPlayerData(ShootingPlayer data)
    {
        oPlayerName.text = data.playerName;
    }

    public void Matching()
    {
        matchingUI.SetActive(true);
    }

    public void Matched()
    {
        matchingUI.SetActive(false);
    }
}
