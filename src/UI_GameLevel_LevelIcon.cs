/*
 * Shows one level button in the selection grid. SetLevel loads the level's saved data, keeps the
 * level for getLevel, and shows either the unlocked face with level number and star sprite or the
 * locked face with a gray shader. SetNewListener forwards the click handler to the GUI_Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameLevel_LevelIcon : MonoBehaviour
{
    public Text levelText;
    public Image starLevel;
    public Sprite[] starLevelSprite;

    public GameObject unlockUI;
    public GameObject lockUI;

    private GameLevel m_Level;
    public GameLevel getLevel
    {
        get
        {
            return m_Level;
        }
    }

    private GUI_Button button;

    private GUI_Materials gui_Materials;

    private void Awake()
    {
        button = GetComponent<GUI_Button>();
        gui_Materials = GetComponent<GUI_Materials>();
    }

    public void SetLevel(GameLevel level)
    {
        // Data is loaded before isUnlock and starCount are read, so the face reflects the loaded
        // values.
        level.LoadData();
        m_Level = level;

        if (level.isUnlock)
        {
            unlockUI.SetActive(true);
            lockUI.SetActive(false);
            levelText.text = (level.levelID + 1).ToString();

            // A starCount of 1 to N picks sprite N-1. 0 gives -1, which the range check skips, and
            // the star image is hidden below. Counts past the array keep the prefab's sprite.
            int index = level.starCount - 1;
            if (index >= 0 && index < starLevelSprite.Length)
            {
                starLevel.sprite = starLevelSprite[index];
            }

            if (level.starCount == 0)
            {
                starLevel.gameObject.SetActive(false);
            }

            gui_Materials.CancelGrayShader();
        }
        else
        {
            unlockUI.SetActive(false);
            lockUI.SetActive(true);
            gui_Materials.SetGrayShader();
        }
    }   

    public void SetNewListener(GUI_Button.OnGUI_ButtonEventClick clickEvent)
    {
        if(button == null)
        {
            // Fetches the button here in case Awake has not cached it yet.
            button = GetComponent<GUI_Button>();
        }
        button.SetNewListener(clickEvent);
    }
}
