using UnityEngine;
using UnityEngine.EventSystems;

public class GUI_Button : MonoBehaviour, IPointerClickHandler
{
    public delegate void OnGUI_ButtonEventClick(GameObject go);

    private OnGUI_ButtonEventClick m_onClick;

    public void SetNewListener(OnGUI_ButtonEventClick buttonEvent)
    {
        m_onClick = buttonEvent;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A button clicked before its screen has set a listener does nothing.
        if (m_onClick != null)
        {
            m_onClick(gameObject);
        }
    }
}
