/*
 * Singleton end-of-level screen. Start hides it and binds its three buttons. Show fills in the
 * score against the three-star threshold, then picks a layout by game mode: bullet and timed
 * levels show the star icon with the restart and next buttons, while battle mode shows the battle
 * panel instead. Show then plays the completion sound. The main and restart handlers are public
 * and are reused by the lose and pause screens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_LevelCompleteUI : Cyvotor_ComponentSingletonObject<UI_LevelCompleteUI>
{
    public Text scoreText;

    public Image starLevelImage;

    public GUI_Button mainButton;

    public GUI_Button restartButton;

    public GUI_Button nextButton;

    public GameObject gameLevelUI;

    public GameObject battleUI;

    public Sprite[] starLevelIcon;

    public Cyvotor_AudioSetting completeAudio;

    void Start()
    {
        Hide();

        mainButton.SetNewListener(mainButton_OnClick);
        restartButton.SetNewListener(restartButton_OnClick);
        nextButton.SetNewListener(nextButton_OnClick);
    }

    public override void Show()
    {
        base.Show();

        // Shown as score over the three-star score, for example "850/1000".
        scoreText.text = GameController.instance.gamingData.gameScore 
                        + "/" + GameController.instance.gameLevel.GetStarScore(3);

        // Any other mode leaves both panels and the buttons as they were.
        switch (GameController.instance.gameLevel.gameMode)
        {
            case ShootingGameMode.Bullet:
            case ShootingGameMode.TimeGame:
                gameLevelUI.SetActive(true);
                battleUI.SetActive(false);
                restartButton.gameObject.SetActive(true);
                nextButton.gameObject.SetActive(true);
                Debug.Log("Star:" + GameController.instance.gamingData.starLevel);
                // Star level 1 maps to icon 0. A star level of 0, or one past the end of the
                // array, leaves the previous sprite in place.
                int index = GameController.instance.gamingData.starLevel - 1;
                if (index < starLevelIcon.Length && index >= 0)
                    starLevelImage.sprite = starLevelIcon[index];
                break;

            case ShootingGameMode.Battle:
                gameLevelUI.SetActive(false);
                battleUI.SetActive(true);
                restartButton.gameObject.SetActive(false);
                nextButton.gameObject.SetActive(false);
                battleUI.GetComponent<UI_Game_BattleCompleteUI>().Show();
                break;
        }

        Cyvotor_AudioManager.inter.Play(completeAudio);
    }

    public void mainButton_OnClick(GameObject go)
    {
        SceneManager.LoadScene("Level");
    }

    public void restartButton_OnClick(GameObject go)
    {
        // Falls back to "Scene01" when the level names no scene.
        string loadSceneName = "Scene01";
        if (!string.IsNullOrEmpty(GameController.instance.gameLevel.loadSceneName))
        {
            loadSceneName = GameController.instance.gameLevel.loadSceneName;
        }

        SceneManager.LoadScene(loadSceneName);
    }

    void nextButton_OnClick(GameObject go)
    {
        GameLevel nextLevel = GameController.instance.gameLevel.GetNextLevel();
        // The next level is stored in a static field before loading, so the value is still there
        // when the new scene starts.
        GameController.gameLevelPrefab = nextLevel;

        string loadSceneName = "Scene01";
        if (!string.IsNullOrEmpty(nextLevel.loadSceneName))
        {
            loadSceneName = nextLevel.loadSceneName;
        }

        SceneManager.LoadScene(loadSceneName);
    }
}
