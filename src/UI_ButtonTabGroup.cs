/*
 * Lays out a row of UI_ButtonTab buttons and switches which panel is shown. ResetButtons splits
 * the group's width into one more slot than there are buttons. The current tab gets two slots and
 * is raised, and every later tab shifts right by one slot. Layout reruns when the current tab
 * changes and when children change. A tab click goes to ShowUI, which hides the old panel, redoes
 * the layout, then shows the new panel through its singleton instance. Start hides all panels
 * first, then shows the serialized starting tab.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class UI_ButtonTabGroup : MonoBehaviour
{
    public UI_ButtonTab[] buttons;

    [SerializeField]
    private UI_ButtonTab.UIType m_currentButtonID;
    public UI_ButtonTab.UIType currentButtonID
    {
        get
        {
            return m_currentButtonID;
        }
    }

    public float buttonHigh = 100;
    /// <summary>
    /// Replaced by the RectTransform's width on each layout pass.
    /// </summary>
    private float groupWidth = 1080;

    void Start()
    {
        ResetButtons();

        for (int i = 0; i < buttons.Length; ++i)
        {
            buttons[i].SetNewListener(button_Onlick);
        }

        HideUI();

        SetUIActive(currentButtonID, true);
    }

    private void ResetButtons()
    {
        if (buttons.Length <= 0)
        {
            // An empty array leaves the layout untouched.
            return;
        }

        RectTransform rect = GetComponent<RectTransform>();
        groupWidth = rect.rect.width;
        // With width 1080 and 5 buttons each slot is 180. If the current tab is index 1, it gets
        // width 360 and sits at x -180, y 10. Index 0 sits at -450, and index 2 at 90 because
        // offest then adds 180.
        float buttonWidth = groupWidth / (buttons.Length + 1);
        float offest = 0;
        for (int i = 0; i < buttons.Length; ++i)
        {
            var button = buttons[i];
            if (button.uiType == currentButtonID)
            {
                button.SetSize(buttonWidth * 2, buttonHigh + 20);
                button.transform.localPosition = new Vector3(i * buttonWidth - buttons.Length * buttonWidth * 0.5f + buttonWidth * 0.5f, 10, 0);
                button.Highlight();
                offest = buttonWidth;
            }
            else
            {
                button.SetSize(buttonWidth, buttonHigh);
                button.transform.localPosition = new Vector3(i * buttonWidth - buttons.Length * buttonWidth * 0.5f + offest, 0, 0);
                button.ClearHighlight();
            }

            // Ids follow array order and are rewritten on every layout pass.
            button.id = i;
        }
    }

    private void button_Onlick(GameObject go)
    {
        var uiTab = go.GetComponent<UI_ButtonTab>();
        ShowUI(uiTab.uiType);
    }

    public void ShowUI(UI_ButtonTab.UIType type)
    {
        if (type == m_currentButtonID)
        {
            // Clicking the tab that is already current does nothing: no relayout and no hide or
            // show.
            return;
        }

        SetUIActive(m_currentButtonID, false);
        m_currentButtonID = type;
        ResetButtons();
        SetUIActive(m_currentButtonID, true);
    }

    private void HideUI()
    {
        if (UI_GameLevelListUI.instance != null)
        {
            UI_GameLevelListUI.instance.Hide();
        }

        if (UI_AboutUI.instance != null)
        {
            UI_AboutUI.instance.Hide();
        }

        if (UI_BattleUI.instance != null)
        {
            UI_BattleUI.instance.Hide();
        }

        if (UI_ArsenalManagerUI.instance != null)
        {
            UI_ArsenalManagerUI.instance.Hide();
        }

        if (UI_StoreManagerUI.instance != null)
        {
            UI_StoreManagerUI.instance.Hide();
        }
    }

    private void SetUIActive(UI_ButtonTab.UIType uiID, bool isShow)
    {
        if (!Application.isPlaying)
        {
            // In edit mode only the layout runs; panel singletons are not touched.
            return;
        }

        switch (uiID)
        {
            // Showing GameLevel, Arsenal or Store also hides the battle panel. About and Arsenal1
            // have no case here, so selecting them changes only the tab layout.
            case UI_ButtonTab.UIType.GameLevel:
                if (isShow)
                {
                    UI_GameLevelListUI.instance.Show();
                    UI_BattleUI.instance.Hide();
                }
                else
                {
                    UI_GameLevelListUI.instance.Hide();
                }
                break;
            case UI_ButtonTab.UIType.Battle:
                if (isShow)
                {
                    UI_BattleUI.instance.Show();
                }
                else
                {
                    UI_BattleUI.instance.Hide();
                }
                break;
            case UI_ButtonTab.UIType.Arsenal:
                if (isShow)
                {                  
                    UI_ArsenalManagerUI.instance.Show();
                    UI_BattleUI.instance.Hide();
                }
                else
                {
                    UI_ArsenalManagerUI.instance.Hide();
                }
                break;
            case UI_ButtonTab.UIType.Store:
                if (isShow)
                {
                    UI_StoreManagerUI.instance.Show();
                    UI_BattleUI.instance.Hide();
                }
                else
                {
                    UI_StoreManagerUI.instance.Hide();
                }
                break;
        }
    }

    private void OnTransformChildrenChanged()
    {
        // Unity calls this when child transforms are added or removed, so tabs are laid out again,
        // in the editor as well.
        ResetButtons();
    }
}
