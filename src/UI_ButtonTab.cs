/*
 * Draws one tab of the tab bar and switches it between two looks. Highlight gives the selected
 * look: highlight color, name shown, full-size white icon. ClearHighlight gives the normal look:
 * standard color, name hidden, icon at 70% scale with a gray tint. UI_ButtonTabGroup sets its
 * size, id and click listener. It runs in edit mode too, so the bar can be laid out in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class UI_ButtonTab : MonoBehaviour
{
    public enum UIType { GameLevel, About, Battle, Arsenal, Arsenal1, Store }

    public Color highlightColor = Color.green;
    public Color standardColor = Color.white;

    private Image background;
    private Image iconImage;
    private GUI_Button button;

    private Transform nameUI;
    private Transform iconUI;

    private int m_id;
    public int id
    {
        get
        {
            return m_id;
        }
        set
        {
            m_id = value;
        }
    }

    public UIType uiType;

    private void Awake()
    {
        background = GetComponent<Image>();
        button = GetComponent<GUI_Button>();

        // Requires children named Name and Icon, and an IconImage child under Icon that has an
        // Image; if either lookup fails the Find chain throws here.
        nameUI = transform.Find("Name");
        iconUI = transform.Find("Icon");
        iconImage = iconUI.Find("IconImage").GetComponent<Image>();
    }

    public void SetID(int setID)
    {
        m_id = setID;
    }

    public void Highlight()
    {
        // The group can call in before this object's Awake has run, so each public method runs
        // Awake itself when its cached references are still null.
        if(nameUI == null)
        {
            Awake();
        }
        background.color = highlightColor;
        nameUI.gameObject.SetActive(true);
        // Both looks keep the icon at the same local position; only its scale and tint differ.
        iconUI.localPosition = new Vector3(0, -89, 0);
        iconUI.localScale = Vector3.one;

        if (iconImage != null)
        {
            iconImage.color = Color.white;
        }
    }

    public void ClearHighlight()
    {
        if (nameUI == null)
        {
            Awake();
        }
        background.color = standardColor;
        nameUI.gameObject.SetActive(false);
        iconUI.localPosition = new Vector3(0, -89, 0);
        iconUI.localScale = Vector3.one * 0.7f;

        if (iconImage != null)
        {
            iconImage.color = new Color(0.7f, 0.7f, 0.7f, 1);
        }
    }

    public void SetSize(float width, float high)
    {
        if(background == null)
        {
            Awake();
        }
        background.rectTransform.sizeDelta = new Vector2(width, high);
    }

    public void SetNewListener(GUI_Button.OnGUI_ButtonEventClick buttonEvent)
    {
        if(button == null)
        {
            Awake();
        }
        button.SetNewListener(buttonEvent);
    }
}
