/*
 * Singleton lose screen. Show plays the lose sound, and reveals the game-over panel only after the
 * video reward has already been used once. The main and restart buttons delegate to the
 * level-complete screen's handlers. The video button shows an ad and grants the reward
 * immediately, which resumes play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_LevelLoseUI : Cyvotor_ComponentSingletonObject<UI_LevelLoseUI>
{
	public GameObject gameOverUI;
    public GUI_Button mainButton;

    public GUI_Button restartButton;

    public GUI_Button watchVideoButton;

    public Cyvotor_AudioSetting loseAudio;

    bool watchVideo = false;

    void Start()
    {
        mainButton.SetNewListener(mainButton_OnClick);
        restartButton.SetNewListener(restartButton_OnClick);
        watchVideoButton.SetNewListener(watchVideoButton_OnClick);
		Hide();
    }

	public override void Show()
	{
        base.Show();

        Cyvotor_AudioManager.inter.Play(loseAudio);
        if (!watchVideo)
        {
            gameOverUI.SetActive(false);
        }
        else
        {
            gameOverUI.SetActive(true);
        }
	}

    void mainButton_OnClick(GameObject go)
    {
        UI_LevelCompleteUI.instance.mainButton_OnClick(go);
    }

    void restartButton_OnClick(GameObject go)
    {
        UI_LevelCompleteUI.instance.restartButton_OnClick(go);
    }

    void watchVideoButton_OnClick(GameObject go)
    {
        AdsCotroller.ShowAds();
        RewardedVideo();
    }

    void RewardedVideo()
    {
        GetReward();
    }

    /// <summary>
    /// Takes two shots back off the fired count and returns both the game and the player to playing
    /// state. It also restores the HUD and aim canvas and records that the video was used, so the
    /// next loss shows the game-over panel.
    /// </summary>
    void GetReward()
    {
        // For example, with a limit of 10 and 10 shots fired, the fired count becomes 8, leaving 2
        // shots shown.
        GameController.instance.gamingData.fireCount -= 2;
        GameController.instance.gameStatus = GameController.GameStatus.Gaming;
        ShootingPlayerController.instance.enabled = true;
        ShootingPlayerController.instance.status = ShootingPlayerController.PlayerStatus.Wait;
        UI_GameUI.instance.Show();
        UI_GamingUIManager.isAim = true;
        Hide();
        watchVideo = true;
    }
}
