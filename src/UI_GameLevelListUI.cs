/*
 * Builds the level selection screen. Awake makes one grid per level group, using levelRoot for the
 * first and clones of it for the rest, and fills each grid with a cloned icon per level. Each
 * unlocked level is selected as it is built, so the last unlocked level built ends up selected.
 * Selecting moves the flash marker onto the icon and fills in the level name and star scores.
 * Clicking an unlocked icon selects it again, and the play button stores the selected level in
 * GameController and loads its scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_GameLevelListUI : Cyvotor_ComponentSingletonObject<UI_GameLevelListUI>
{
    public GameLevelManager levelManager;
    public UI_GameLevel_LevelIcon levelIcon;
    public Transform levelGroupRoot;    
    public Transform levelRoot;

    [Header("Level Info")]
    public Text levelName;
    public Text[] starScoreText;
    public GUI_Button playButton;

    public Transform lastFlash;

    private int currentGroupID;

    public static int unlockGroupID = 0;

    private UI_GameLevel_LevelIcon lastUnlockIcon;

    public override void Awake()
    {
        base.Awake();

        Transform[] roots = new Transform[levelManager.groupCount];

        // Scales horizontal spacing with aspect ratio against 9:16 (0.5625). 1080x1920 gives 140,
        // and 1440x1920 gives 0.75 / 0.5625 * 140 ≈ 186.7.
        float spaceX = Screen.width * 1.0f / Screen.height / 0.5625f * 140f;
        levelRoot.GetComponent<GridLayoutGroup>().spacing = new Vector2(spaceX, 140f);

        for (int i = 0; i < levelManager.groupCount; ++i)
        {
            if (i == 0)
            {
                roots[i] = levelRoot;
            }
            else
            {
                // All roots are cloned before the next loop adds any icons, so the clones do not
                // carry group 0's icons; they do copy the spacing set above.
                roots[i] = Instantiate(levelRoot, levelGroupRoot);
            }
        }

        for (int i = 0; i < levelManager.groupCount; ++i)
        {
            ShowGroup(i, roots[i]);
        }

        playButton.SetNewListener(PlayButton_OnClick);
    }

    private void ShowGroup(int index, Transform root)
    {
        if(index >= levelManager.groupCount)
        {
            return;
        }

        GameLevelGroup group = levelManager.GetGroup(index);
        for (int i = 0; i < group.levelCount; ++i)
        {
            GameLevel level = group.GetLevel(i);
            UI_GameLevel_LevelIcon icon = GetLevelIcon(root);
            icon.SetLevel(level);
            if (level.isUnlock)
            {
                // Later unlocked levels overwrite both this id and the selection, so they end on
                // the last group built that has an unlocked level.
                unlockGroupID = index;
                ShowLevelInfo(icon);
            }
        }
    }

    private UI_GameLevel_LevelIcon GetLevelIcon(Transform root)
    {
        GameObject go = Instantiate(levelIcon.gameObject, root);
        var icon = go.GetComponent<UI_GameLevel_LevelIcon>();
        icon.SetNewListener(LevelIcon_OnClick);
        return icon;
    }

    private void ShowLevelInfo(UI_GameLevel_LevelIcon icon)
    {
        lastUnlockIcon = icon;
        // The flash moves under the chosen icon, is centered on it and is placed first among its
        // siblings so the icon's other children draw over it.
        lastFlash.parent = lastUnlockIcon.transform;
        lastFlash.localPosition = Vector3.zero;
        lastFlash.SetSiblingIndex(0);

        // levelID is zero-based, so level 0 reads "Level:1".
        levelName.text = "Level:" + (icon.getLevel.levelID + 1);
        for (int i = 0; i < 3; ++i)
        {
            // starScoreText needs at least three entries, holding the scores for stars 1 to 3.
            starScoreText[i].text = icon.getLevel.GetStarScore(i + 1).ToString();
        }
    }

    private void LevelIcon_OnClick(GameObject go)
    {
        var icon = go.GetComponent<UI_GameLevel_LevelIcon>();
        if(!icon.getLevel.isUnlock)
        {
            // Clicks on locked icons are ignored, so only unlocked levels can be selected.
            return;
        }

        ShowLevelInfo(icon);
    }

    private void PlayButton_OnClick(GameObject go)
    {
        // Plays the selected icon's level; with no level unlocked none is selected.
        if (lastUnlockIcon == null)
        {
            return;
        }
        GameController.gameLevelPrefab = lastUnlockIcon.getLevel;

        string loadSceneName = "Scene01";
        if (!string.IsNullOrEmpty(lastUnlockIcon.getLevel.loadSceneName))
        {
            loadSceneName = lastUnlockIcon.getLevel.loadSceneName;
        }
        SceneManager.LoadScene(loadSceneName);
    }
}
