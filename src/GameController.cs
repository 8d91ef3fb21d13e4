/*
 * Runs one shooting level: Awake clones the player controller, picks the level and spawns its
 * target, then Update moves the status from Wait to Gaming and enforces the time limit. Each shot
 * passes through OnFire, which counts it, and Fired, which adds its rings to the score or to the
 * current battle player's round; NextRound then decides whether the level ends. Within this class,
 * status changes go through SetStatus, which pays out stars and gold on completion before raising
 * onGameStatusChange. Battle mode alternates turns between mPlayer and oPlayer and scores rounds
 * until one side can no longer be caught.
 */
using System;
using UnityEngine;

public class GameController : Cyvotor_ComponentSingletonObject<GameController>
{
    public delegate void OnWindUpdate(Vector3 dir,float intensity);
	public OnWindUpdate onWindUpdate;

	public delegate void OnGameStatusChange (GameStatus changeStatus);
	public OnGameStatusChange onGameStatusChange;

	public delegate void OnGetScore (int getScore);
	public OnGetScore onGetScore;

	public delegate void OnBattleRoundUpdate (int round);
	public OnBattleRoundUpdate onBattleRoundUpdate;

	public delegate void OnPlayerChange(ShootingPlayer changePlayer);
	public OnPlayerChange onPlayerChange;

    /// <summary>
    /// These are static so they can be set outside this scene; when gameLevelPrefab is set, Awake
    /// uses it in place of the gameLevel assigned on this object.
    /// </summary>
    public static ShootingPlayer mPlayer;
	public static ShootingPlayer oPlayer;
	public static GameLevel gameLevelPrefab;
	public static ShootingGun gunPrefab;
	public static ShootingBullet bulletPrefab;
	public static ShootingRedDot redDotPrefab;

    public enum GameStatus
    {
		Wait,//刚加载场景微调下状态进入游戏
        Gaming,//游戏中
        LevelComplete,//关卡结束
        LevelLose//挑战失败
    }
	
    public GameStatus gameStatus = GameStatus.Wait;
	GamingData m_gamingData;
	public GamingData gamingData {
		get { return m_gamingData; }
	}
    public GameLevel gameLevel;
    public ShootingPlayerController playerController;
    ShootingWind _gameWind;
    ShootingTargetSetting m_targetSetting;
    /// <summary>
    /// True only when the level allows wind and a wind is currently rolled; UpdateWind sets it to
    /// null under the clear-wind booster.
    /// </summary>
    public bool haveWind {
        get {
            if(gameLevel.haveWind && _gameWind != null) {
                return true;
            } else {
                return false;
            }
        }
    }
    public ShootingWind gameWind {
        get {
            return _gameWind;
        }
        set {
            _gameWind = value; 
        }
    }
	public ShootingTargetSetting targetSetting{
		get{ return m_targetSetting; }
	}


    public override void Awake()
    {
        SetInstance(this);
        if (playerController != null)
        {
            // The code works on a clone of the assigned controller, placed at a fixed spot, and
            // repoints the field to the clone so that later calls and the onFire subscription
            // reach the live copy.
            GameObject gunObj = Instantiate(playerController.gameObject, null);
            gunObj.transform.position = new Vector3(0, 1.37f, -0.16f);
            playerController = gunObj.GetComponent<ShootingPlayerController>();
            playerController.onFire += OnFire;
        }

        if (gameLevelPrefab != null)
        {
            gameLevel = gameLevelPrefab;
        }

        // Without a level, nothing below is created, including gamingData.
        if(gameLevel == null) { return; }
		m_gamingData = new GamingData (gameLevel);
        gameLevel.LoadData();

        if(gameLevel.targetSetting != null)
        {
            GameObject targetObj = Instantiate(gameLevel.targetSetting.gameObject, null);
            // The target sits halfway along the level's target distance; for example, a distance
            // of 20 places it at z = 10.
            targetObj.transform.position = new Vector3(0, 0, gameLevel.targetDistance * 0.5f);
            m_targetSetting = targetObj.GetComponent<ShootingTargetSetting>();
        }

		switch (gameLevel.gameMode) {
		case ShootingGameMode.Bullet:
			break;
		case ShootingGameMode.TimeGame:			
			break;
		case ShootingGameMode.Battle:
			// Because no player has a turn yet, ChangeBattlePlayer gives the first turn to
			// mPlayer.
			ChangeBattlePlayer ();
			break;
		}

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ScreenCapture.CaptureScreenshot("Text", 3);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (UI_GamingUIManager.isAim)
            {
                Application.LoadLevel(Application.loadedLevel - 1);
                AdsCotroller.ShowAds();
            }
        }

		switch (gameStatus) {
		case GameStatus.Wait:
			// On the first frame in Wait, the status switches to Gaming, which stamps the start
			// time, and the opening wind is rolled.
			SetStatus (GameStatus.Gaming);
            UpdateWind();
			break;
		case GameStatus.Gaming:
			switch (gameLevel.gameMode) {
			case ShootingGameMode.Bullet:
				break;
			case ShootingGameMode.TimeGame:
				// This is the time elapsed since Gaming began; the loss triggers only while
				// isPlayerControlStatus is true, and otherwise the check repeats on later frames.
				gamingData.gameTimeFloat = Time.time - gamingData.gamingStartTime;
				if (gamingData.gameTimeLeft<=0 && playerController.isPlayerControlStatus) {
					SetStatus (GameStatus.LevelLose);
				}
				break;
			case ShootingGameMode.Battle:
				break;
			}
			break;
		case GameStatus.LevelComplete:
			break;
		}
    }
	void SetStatus(GameStatus setStatus){
		
		switch (setStatus) {
		case GameStatus.Gaming:
			gamingData.gamingStartTime = Time.time;
			break;
		case GameStatus.LevelComplete:
			playerController.ResetPlayer ();
			//是否过关
			switch (gameLevel.gameMode) {
			case ShootingGameMode.Bullet:
			case ShootingGameMode.TimeGame:
				// Thresholds are checked from three stars down, so the highest one met wins: with
				// star scores of 10, 20 and 30, a score of 25 gives 2 stars and 200 gold.
				if (gamingData.gameScore >= gameLevel.GetStarScore (3)) {
					gamingData.bounsGold = 300;
					gamingData.starLevel = 3;
				} else if (gamingData.gameScore >= gameLevel.GetStarScore (2)) {
					gamingData.bounsGold = 200;
					gamingData.starLevel = 2;
				} else if (gamingData.gameScore >= gameLevel.GetStarScore (1)) {
					gamingData.bounsGold = 100;
					gamingData.starLevel = 1;
				}
				gameLevel.SetStar (gamingData.starLevel);
				gameLevel.UnlockNextLevel ();
				break;
			case ShootingGameMode.Battle:
				// A battle win pays 300 gold and counts a win, and a drawn match counts too, since
				// SetPlayerWin then marks both players.
				if (mPlayer.isWin) {
					PlayerDataManager.inter.winCount++;
					gamingData.bounsGold = 300;
				}
				break;
			}
			PlayerDataManager.inter.gold += gamingData.bounsGold;
			gamingData.isNewBestScore = gameLevel.SetBestScore (gamingData.gameScore);
			break;
		}
		
		// The status is stored only after the payouts, so listeners that read gamingData see the
		// final results.
		gameStatus = setStatus;
		if(onGameStatusChange!=null)onGameStatusChange.Invoke(setStatus);
	}

    public void NextRound()
    {
		switch (gameLevel.gameMode) {
		case ShootingGameMode.Bullet:
		case ShootingGameMode.TimeGame:
			// The bullet limit applies only in Bullet mode; TimeGame ends here only on reaching
			// the three-star score, and otherwise by timing out in Update.
			if (gamingData.fireCount >= gameLevel.bulletLimit && gameLevel.gameMode == ShootingGameMode.Bullet) {
				if (gamingData.gameScore >= gameLevel.GetStarScore (1)) {
					SetStatus (GameStatus.LevelComplete);
				} else {
					SetStatus (GameStatus.LevelLose);
				}
				playerController.enabled = false;
			} else if (gamingData.gameScore >= gameLevel.GetStarScore (3)) {
				SetStatus (GameStatus.LevelComplete);
				playerController.enabled = false;
			} else {
				UpdateWind ();
			}
			gamingData.roundCount++;
			break;
		case ShootingGameMode.Battle:
			UpdateWind ();
			ChangeBattlePlayer ();
			// After a reset to zero, the twelfth call in a round resolves it, and the earlier
			// calls only count up.
			if (gamingData.setFireCount >= 11) {
				gamingData.setFireCount = 0;
				//round win
				int mPlayerRoundScore = mPlayer.GetRoundData (gamingData.roundCount).score;
				int oPlayerRoundScore = oPlayer.GetRoundData (gamingData.roundCount).score;
				if (mPlayerRoundScore > oPlayerRoundScore) {
					mPlayer.SetRoundWin (gamingData.roundCount);
				} else if (mPlayerRoundScore < oPlayerRoundScore) {
					oPlayer.SetRoundWin (gamingData.roundCount);
				} else {
					mPlayer.SetRoundWin (gamingData.roundCount);
					oPlayer.SetRoundWin (gamingData.roundCount);
				}
				//player win
				if (gamingData.roundCount >= ShootingPlayer.maxRound - 1 || HavePlayerWin ()) {
					SetPlayerWin ();
					SetStatus (GameStatus.LevelComplete);
					playerController.enabled = false;
				}
				if (onBattleRoundUpdate != null) {
					onBattleRoundUpdate.Invoke(gamingData.roundCount);
				}
				// roundCount stops at maxRound - 1, so the last round index is never exceeded.
				if (gamingData.roundCount < ShootingPlayer.maxRound - 1) {
					gamingData.roundCount++;
				}
			}else{
				gamingData.setFireCount++;
			}

			break;
		}
    }
	bool HavePlayerWin(){
		int mWinCount = 0;
		int oWinCount = 0;
		for (int i = 0; i < ShootingPlayer.maxRound; i++) {
			if (mPlayer.GetRoundWin (i)) {
				++mWinCount;
			}
			if (oPlayer.GetRoundWin (i)) {
				++oWinCount;
			}
		}
		// The rounds still to play number maxRound - 1 - roundCount; if maxRound were 5 at round
		// 2, a 3-0 lead leaves the trailing player at most 0 + 2 wins, fewer than 3, so the match
		// is decided.
		if (mWinCount + (ShootingPlayer.maxRound - 1 - gamingData.roundCount) < oWinCount) {
			return true; 
		}else if (oWinCount + (ShootingPlayer.maxRound - 1 - gamingData.roundCount) < mWinCount) {
			return true;
		}else{
			return false;
		}
	}
	void SetPlayerWin(){
		int mWinCount = 0;
		int oWinCount = 0;
		for (int i = 0; i < ShootingPlayer.maxRound; i++) {
			if (mPlayer.GetRoundWin (i)) {
				++mWinCount;
			}
			if (oPlayer.GetRoundWin (i)) {
				++oWinCount;
			}
		}
		if (mWinCount > oWinCount) {
			mPlayer.isWin = true;
		} else if (mWinCount < oWinCount) {
			oPlayer.isWin = true;
		} else {
			mPlayer.isWin = true;
			oPlayer.isWin = true;
		}
	}
	public void ChangeBattlePlayer(){
		if(gamingData.currentPlayer == null){
			gamingData.currentPlayer = mPlayer;
		} else {
			gamingData.currentPlayer = (gamingData.currentPlayer == mPlayer) ? oPlayer : mPlayer;
		}
		if (gamingData.currentPlayer == oPlayer) {
			// The opponent's turn is handed to the AI aim on the controller singleton.
			ShootingPlayerController.instance.AIAim ();
		}
		if (onPlayerChange != null) {
			onPlayerChange.Invoke (gamingData.currentPlayer);
		}
	} 
    public void UpdateWind()
    {
        if(!gameLevel.haveWind) { return; }
        // The clear-wind booster removes the wind without raising onWindUpdate.
        if (playerController.useClearWind)
        {
            _gameWind = null; return;
        }
        _gameWind = new ShootingWind();
        // The direction is random in the XY plane and normalized to unit length, and the intensity
        // lies within the level's minimum to maximum range.
        _gameWind.direction = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), 0).normalized;
        _gameWind.intensity = UnityEngine.Random.Range(gameLevel.minWindIntensity, gameLevel.maxWindIntensity);
        if(onWindUpdate!=null)onWindUpdate.Invoke(_gameWind.direction, _gameWind.intensity);
    }

    void OnFire(FireData fireData)
    {
		// Every shot fired is counted here, and NextRound compares this count with the bullet
		// limit.
		m_gamingData.fireCount++;
    }
	public void Fired(FireData data){
		// The score bonus booster doubles the rings of the player's own shots.
		if (playerController.useScoreBouns && !playerController.isAIControl) {
			data.ring *= 2;
		}
		switch (gameLevel.gameMode) {
		case ShootingGameMode.Bullet:
		case ShootingGameMode.TimeGame:
			m_gamingData.gameScore += data.ring;
			break;
		case ShootingGameMode.Battle:
			// In Battle, the rings go to the player whose turn it is, in the current round.
			gamingData.currentPlayer.SetRoundScore (gamingData.roundCount, data.ring);
			break;
		}
		// Listeners receive the ring value after any booster doubling.
		if(onGetScore!=null)onGetScore.Invoke(data.ring);
	}

}
