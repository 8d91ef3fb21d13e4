/*
 * Runs the battle lobby as a state machine. A battle-button press checks reachability, stores the
 * chosen level in GameController and enters Login. From there Update advances one state per frame
 * through Connected to MatchPlayer, waits a random delay, holds Matched for one second, then
 * passes InitData to LoadScene. SetStatus runs each state's entry action and records when the
 * state changed, which Update's timers measure from. Matching builds both ShootingPlayer objects
 * with random names and hands them to the GameController statics and the match panel. Start
 * separately shows the player's stage icon and lit stars from the saved win count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_BattleUI : Cyvotor_ComponentSingletonObject<UI_BattleUI>
{
    /// <summary>
    /// Update ignores Wait and LoadScene, so both are resting states; the others each move on by
    /// themselves.
    /// </summary>
    public enum BattleStatus { Wait, Login, Connected, MatchPlayer, Matched, InitData, LoadScene}

    public GameLevelManager levelManager;
    public UI_Battle_MatchPlayerUI matchUI;
    public GUI_Button cancelConnectButton;
    public GUI_Button battleButton;
    public BattleStageManager battleStageManager;

    public BattleStatus status;

    public GameLevel gameLevel;

    public Image stageImage;
    public Text starCountText;
    public GameObject star;
    public Transform starRoot;

    /// <summary>
    /// Seconds spent so far in MatchPlayer, passed to the match panel as whole seconds.
    /// </summary>
    private float matchTime;
    /// <summary>
    /// Time.time of the latest SetStatus call; every timer in Update measures from it.
    /// </summary>
    private float statusChangeTiemNote;
    private List<GameObject> stars = new List<GameObject>();

    public GameObject Popup_internet;

    /// <summary>
    /// Delay before MatchPlayer turns into Matched; drawn again on each entry to MatchPlayer.
    /// </summary>
    private float waitMatchTime = 1;

    void SetStatus(BattleStatus setStatus)
    {
        // Stamped before the switch so even a repeated entry into the same state restarts its
        // timer.
        statusChangeTiemNote = Time.time;

        switch (setStatus)
        {
            case BattleStatus.Login:
                break;
            case BattleStatus.MatchPlayer:
                //Find Player
                matchUI.gameObject.SetActive(true);
                matchUI.Matching();
                // Float Random.Range gives a delay from 1 to 6 seconds inclusive.
                waitMatchTime = Random.Range(1f, 6f);

                ShootingPlayer m_player = new ShootingPlayer();
                m_player.SetRandomName();
                GameController.mPlayer = m_player;
                matchUI.SetMPlayerData(m_player);
                break;
            case BattleStatus.Matched:
                ShootingPlayer o_player = new ShootingPlayer();
                o_player.SetRandomName();
                GameController.oPlayer = o_player;
                matchUI.SetOPlayerData(o_player);
                matchUI.Matched();
                break;
            case BattleStatus.InitData:
                break;
            case BattleStatus.LoadScene:
                // Falls back to Scene01 when the level names no scene; gameLevel must be assigned
                // before LoadScene is entered.
                string loadSceneName = "Scene01";
                if (!string.IsNullOrEmpty(gameLevel.loadSceneName))
                {
                    loadSceneName = gameLevel.loadSceneName;
                }
                SceneManager.LoadScene(loadSceneName);
                break;
        }

        status = setStatus;
    }

    void Start()
    {
        Popup_internet.SetActive(false);
        // The template star counts as slot 0; clones are added under starRoot only when a stage
        // needs more stars than exist.
        stars.Add(star);
        cancelConnectButton.SetNewListener(cancelConnectButton_OnClick);
        battleButton.SetNewListener(BattleButton_OnClick);

        int preWinCount = PlayerDataManager.inter.preWinCount;

        int winCount = PlayerDataManager.inter.winCount;
        int stageIconIndex = 0;
        // GetStage fills stageIconIndex through ref, and the +1 turns it into the number of lit
        // stars: if it leaves 1, stars 0 and 1 lose the gray shader and stars 2 and up of a
        // five-star stage stay gray.
        BattleStage.Stage stage = battleStageManager.GetStage(winCount, ref stageIconIndex);
        stageIconIndex += 1;

        stageImage.sprite = stage.icon;

        if (stage.starCount > 0)
        {
            starCountText.gameObject.SetActive(false);

            for (int i = 0; i < stage.starCount; ++i)
            {
                if (i >= stars.Count)
                {
                    stars.Add(Instantiate(star, starRoot));
                }

                if (i < stageIconIndex)
                {
                    stars[i].GetComponent<GUI_Materials>().CancelGrayShader();
                }
                else
                {
                    stars[i].GetComponent<GUI_Materials>().SetGrayShader();
                }
            }
        }
        else
        {
            // Stages without stars show the count as text instead, e.g. "X3".
            starCountText.gameObject.SetActive(true);
            starCountText.text = "X" + stageIconIndex;
        }

        if (preWinCount != winCount)
        {
            // Syncing preWinCount makes a changed win count register on only one Start.
            PlayerDataManager.inter.preWinCount = winCount;

            battleStageManager.GetStage(preWinCount, ref stageIconIndex);
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape quits from any state, including during matching.
            Application.Quit();
        }
        switch(status)
        {
            case BattleStatus.Login:
                SetStatus(BattleStatus.Connected);
                matchUI.gameObject.SetActive(true);
                break;
            case BattleStatus.Connected:
                SetStatus(BattleStatus.MatchPlayer);
                break;
            case BattleStatus.MatchPlayer:
                // With waitMatchTime 3.4 the panel counts 0, 1, 2, 3 and Matched is entered on the
                // first frame at or after 3.4 seconds.
                matchTime = Time.time - statusChangeTiemNote;

                if (Time.time - statusChangeTiemNote >= waitMatchTime)
                {
                    SetStatus(BattleStatus.Matched);
                }
                matchUI.SetMatchTime((int)matchTime);
                break;
            case BattleStatus.Matched:
                // Matched is held for one second so the opponent's name is visible before the
                // scene loads.
                if (Time.time - statusChangeTiemNote >= 1)
                {
                    SetStatus(BattleStatus.InitData);
                }
                break;
            case BattleStatus.InitData:
                SetStatus(BattleStatus.LoadScene);
                break;
            case BattleStatus.LoadScene:
                break;
        }
    }

    public void Btnok_internet()
    {
        Popup_internet.SetActive(false);
    }

    private void BattleButton_OnClick(GameObject go)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("The network is not available,Please check your network settings！");
            // Offline presses only open the popup; status is left unchanged, so no matching
            // starts.
            Popup_internet.SetActive(true);
            return;
        }
        // The level is stored before the state machine starts, so it is set by the time LoadScene
        // runs.
        GameController.gameLevelPrefab = gameLevel;
        SetStatus(BattleStatus.Login);
    }

    private void LevelIcon_OnClick(GameObject go)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("The network is not available,Please check your network settings！");
            return;
        }
        SetStatus(BattleStatus.Login);
    }

    private void cancelConnectButton_OnClick(GameObject go)
    {
        SetStatus(BattleStatus.Wait);
    }

    public override void Hide()
    {
        base.Hide();
        // The match panel is switched off along with the lobby so it does not stay up when another
        // tab is shown.
        matchUI.gameObject.SetActive(false);
    }
}
