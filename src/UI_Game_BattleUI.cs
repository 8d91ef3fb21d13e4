/*
 * Drives the in-battle HUD for the two players. Start subscribes to the round and player-change
 * events and fills in the names. Each frame Update shows the shots left, both players' scores for
 * the current round and who is shooting, and moves the leader's panel to the first sibling
 * position. Round updates light trophies, and player changes replay a turn banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Game_BattleUI : MonoBehaviour
{
    public UI_Game_BattlePlayerUI mPlayerUI;
    public UI_Game_BattlePlayerUI aiPlayerUI;
    public Transform currentPlayerFlash;
    public Text setText;
    public Text setTime;

    public Text roundText;

    void Start()
    {
        GameController.instance.onBattleRoundUpdate += OnRoundUpdate;
        GameController.instance.onPlayerChange += OnPlayerChanger;

        if (GameController.mPlayer != null)
        {
            mPlayerUI.playerNameText.text = "Me";
        }

        if(GameController.oPlayer != null)
        {
            aiPlayerUI.playerNameText.text = GameController.oPlayer.playerName;
        }        
    }

    void Update()
    {
        // Every two fires count as one shot: a setFireCount of 0 or 1 gives shootCount 1 and shows
        // "5", and 4 gives 3 and shows "3".
        int shootCount = (int)(GameController.instance.gamingData.setFireCount / 2.0f) + 1;
        setText.text = (6 - shootCount).ToString();

        var mRoundData = GameController.mPlayer.GetRoundData(GameController.instance.gamingData.roundCount);
        int mScore = 0;
        // Missing round data leaves the score text as it was and counts as 0 for the ordering
        // below; GameController.mPlayer and oPlayer themselves must be set.
        if (mRoundData != null)
        {
            mScore = mRoundData.score;
            mPlayerUI.scoreText.text = mScore.ToString();
        }

        var aiRoundData = GameController.oPlayer.GetRoundData(GameController.instance.gamingData.roundCount);
        int aiScore = 0;
        if (aiRoundData != null)
        {
            aiScore = aiRoundData.score;
            aiPlayerUI.scoreText.text = aiScore.ToString();
        }

        // On a tie the local player's panel takes the first sibling position.
        if(aiScore > mScore)
        {
            aiPlayerUI.transform.SetSiblingIndex(0);
        }
        else
        {
            mPlayerUI.transform.SetSiblingIndex(0);
        }

        // Compared by reference against the current player in gamingData.
        if (GameController.mPlayer == GameController.instance.gamingData.currentPlayer)
        {
            currentPlayerFlash.position = mPlayerUI.transform.position;
        }
        else
        {
            currentPlayerFlash.position = aiPlayerUI.transform.position;
        }
    }

    private void OnRoundUpdate(int round)
    {
        var mRoundData = GameController.mPlayer.GetRoundData(round);
        var oRoundData = GameController.oPlayer.GetRoundData(round);
        // Assumes both players already have data for the announced round.
        if(mRoundData.isWin)
        {
            mPlayerUI.SetRoundWin(round);
        }

        if (oRoundData.isWin)
        {
            aiPlayerUI.SetRoundWin(round);
        }
    }

    private void OnPlayerChanger(ShootingPlayer changePlayer)
    {
        if (changePlayer == GameController.mPlayer)
        {
            roundText.text = "Your Round";
        }
        else
        {
            // Any player other than the local one is announced by the opponent's name, e.g.
            // "Alex's Round".
            roundText.text = GameController.oPlayer.playerName + "'s Round";
        }

        roundText.GetComponent<Cyvotor_TweenRuntime>().Play();
    }
}
