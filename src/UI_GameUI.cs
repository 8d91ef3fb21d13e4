/*
 * Drives the in-game HUD. Start subscribes to GameController's wind and score events, picks which
 * sub-panels show for the level's game mode, and in Bullet mode places the star markers along the
 * score slider. Update redraws the score text and slider from gamingData every frame. Pause opens
 * the pause UI, turns aiming off and calls the ads controller. All booster buttons share one
 * handler, which acts on the booster type only after the booster is used successfully.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameUI : Cyvotor_ComponentSingletonObject<UI_GameUI>
{
    [Header("UIs")]
    public GameObject windUI;
    public GameObject gameLevelUI;
    public GameObject bulletUI;
    public GameObject timeRaceUI;
    public GameObject battleUI;
    public GameObject scoreHUDUI;

    public Transform arrowIcon;

    [Header("UIComponent")]
    public Text windText;
    public Text scoreText;
    public Text hitScoreText;
    public Slider scoreSlider;
    public Cyvotor_TweenRuntime[] stars;

    [Header("Button")]
    public GUI_Button pauseButton;
    public GUI_Button clearWindButton;
    public GUI_Button maxZoomButton;
    public GUI_Button scoreBounsButton;

    private float maxScore;

    public override void Awake()
    {
        // Registers the singleton through SetInstance without calling base.Awake.
        SetInstance(this);
    }

    void Start()
    {
        GameController.instance.onWindUpdate += OnWindUpdate;
        GameController.instance.onGetScore += OnScoreGet;

        if (GameController.instance.haveWind)
        {
            windUI.SetActive(true);
        }
        else
        {
            windUI.SetActive(false);
        }

        pauseButton.SetNewListener(pauseButton_OnClick);
        clearWindButton.SetNewListener(GameBooster_OnClick);
        maxZoomButton.SetNewListener(GameBooster_OnClick);
        scoreBounsButton.SetNewListener(GameBooster_OnClick);

        switch(GameController.instance.gameLevel.gameMode)
        {
            case ShootingGameMode.Bullet:
                // maxScore is assigned only in this case, as the three-star score, so the slider
                // reaches 1 at three stars.
                maxScore = GameController.instance.gameLevel.GetStarScore(3);
                float width = scoreSlider.GetComponent<RectTransform>().sizeDelta.x;
                for (int i = 0; i < stars.Length; ++i)
                {
                    float score = GameController.instance.gameLevel.GetStarScore(i + 1);
                    float percent = score / maxScore;
                    // Marker x is measured from the slider's center: with star scores 100, 200 and
                    // 300 and width 600, the markers sit at -100, 100 and 300, all at y 40.
                    stars[i].transform.localPosition = new Vector3(percent * width - width * 0.5f, 40, 0);
                }
                gameLevelUI.SetActive(true);
                bulletUI.SetActive(true);
                timeRaceUI.SetActive(false);
                battleUI.SetActive(false);
                pauseButton.gameObject.SetActive(true);
                break;
            case ShootingGameMode.TimeGame:
                gameLevelUI.SetActive(true);
                bulletUI.SetActive(false);
                timeRaceUI.SetActive(true);
                battleUI.SetActive(false);
                pauseButton.gameObject.SetActive(true);
                break;
            case ShootingGameMode.Battle:
                gameLevelUI.SetActive(false);
                bulletUI.SetActive(false);
                timeRaceUI.SetActive(false);
                battleUI.SetActive(true);
                pauseButton.gameObject.SetActive(false);
                break;
        }

        // The hit popup stays hidden until the first score event.
        scoreHUDUI.SetActive(false);
    }

    void Update()
    {
        float currentScore = GameController.instance.gamingData.gameScore;
        // Shows the score against the three-star target, e.g. "150/300".
        scoreText.text = currentScore.ToString() + "/" + GameController.instance.gameLevel.GetStarScore(3);

        scoreSlider.value = currentScore / maxScore;
    }

    private void pauseButton_OnClick(GameObject go)
    {
        UI_PauseUI.instance.Show();
        UI_GamingUIManager.isAim = false;

        AdsCotroller.ShowAds();
    }

    private void OnWindUpdate(Vector3 dir, float inten)
    {
        // Vector3.Angle is unsigned, so the sign comes from x: dir (1,0,0) gives 90, negated to
        // -90 so the arrow turns right, while (-1,0,0) stays +90 and turns left.
        float arrowAngle = Vector3.Angle(Vector3.up, dir);
        arrowAngle = dir.x > 0 ? -arrowAngle : arrowAngle;
        arrowIcon.transform.localEulerAngles = new Vector3(0, 0, arrowAngle);
        // Intensity is shown with two decimals, e.g. 1.5 becomes "Wind:1.50".
        windText.text = "Wind:" + inten.ToString("0.00");

        // Every wind update shows the panel again and replays its tween, even after ClearWind hid
        // it.
        windUI.SetActive(true);
        windUI.GetComponent<Cyvotor_TweenRuntime>().Play();
    }

    private void GameBooster_OnClick(GameObject go)
    {
        var booster = go.GetComponent<UI_GameUI_GameBoosterUI>();
        // Nothing happens unless UseBooster returns true; of the three types only ClearWind
        // changes the HUD.
        if(booster.UseBooster())
        {
            switch(booster.booster.type)
            {
                case ShootingGameBooster.BoosterType.ClearWind:
                    windUI.SetActive(false);
                    break;
                case ShootingGameBooster.BoosterType.MaxZoom:
                    break;
                case ShootingGameBooster.BoosterType.ScoreBouns:
                    break;
            }
        }
    }

    private void OnScoreGet(int score)
    {
        if(score > 0)
        {
            // A positive score shows as "X" plus the score; zero or less shows MISS.
            hitScoreText.text = "X" + score;
        }
        else
        {
            hitScoreText.text = "MISS";
        }

        // The popup is re-enabled and its tween replayed on every score event.
        scoreHUDUI.SetActive(true);
        scoreHUDUI.GetComponent<Cyvotor_TweenRuntime>().Play();
    }
}
