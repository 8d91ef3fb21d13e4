/*
 * Shows the player's current gold in the top bar, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MainTopUI : MonoBehaviour
{
    public Text goldText;

    public UI_ButtonTabGroup buttonGroup;

    void Update()
    {
        goldText.text = PlayerDataManager.inter.gold.ToString();
    }
}
