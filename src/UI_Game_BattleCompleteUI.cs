/*
 * Shows the battle result screen. Show walks each round index below ShootingPlayer.maxRound,
 * lights a trophy for each round a player won and counts those wins, then writes the tally as
 * "m:o". If the counts differ, the flash and win marker move onto the winner's panel and the title
 * reads win or lose; a tie hides both and shows "LEVEL THE SCORE". Both players' round data must
 * exist for every round index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Game_BattleCompleteUI : MonoBehaviour
{
    public UI_Game_BattlePlayerUI mPlayerUI;
    public UI_Game_BattlePlayerUI oPlayerUI;
    public Text titleText;
    public Text scoreText;
    public GameObject flash;
    public GameObject winUI;

    public void Show()
    {
        int mPlayerScore = 0;
        int oPlayerScore = 0;

        for (int i = 0; i < ShootingPlayer.maxRound; ++i)
        {
            ShootingPlayer.RoundData mPlayerRoundData = GameController.mPlayer.GetRoundData(i);
            ShootingPlayer.RoundData oPlayerRoundData = GameController.oPlayer.GetRoundData(i);

            // Names are written inside the loop, so with maxRound 0 they keep whatever text they
            // had.
            mPlayerUI.playerNameText.text = GameController.mPlayer.playerName;
            oPlayerUI.playerNameText.text = GameController.oPlayer.playerName;

            // Each player's wins are checked separately, so both can win the same round. Wins in
            // rounds 0 and 2 against a win in round 1 give "2:1" and YOU WIN.
            if (mPlayerRoundData.isWin)
            {
                mPlayerUI.SetRoundWin(i);
                mPlayerScore++;
            }

            if (oPlayerRoundData.isWin)
            {
                oPlayerUI.SetRoundWin(i);
                oPlayerScore++;
            }
        }

        scoreText.text = mPlayerScore + ":" + oPlayerScore;
        if (mPlayerScore != oPlayerScore)
        {
            flash.SetActive(true);
            winUI.SetActive(true);
            if (mPlayerScore > oPlayerScore)
            {
                // The chained assignment moves the flash and the win marker to the same spot.
                flash.transform.position = winUI.transform.position = mPlayerUI.transform.position;
                titleText.text = "YOU WIN!";
            }
            else
            {
                flash.transform.position = winUI.transform.position = oPlayerUI.transform.position;
                titleText.text = "YOU LOSE!";
            }
        }
        else
        {
            flash.SetActive(false);
            winUI.SetActive(false);
            titleText.text = "LEVEL THE SCORE";
        }
    }
}
