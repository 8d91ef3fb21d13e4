/*
 * Drives one booster slot in the game HUD. On start it loads the booster's stored count; if none
 * remain, it hides the count and greys out the slot. While the count is visible, the count text is
 * refreshed every frame. UseBooster sets the matching flag on the player controller, spends one
 * charge and then greys out the slot, so each slot can be used once during this component's life.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameUI_GameBoosterUI : MonoBehaviour
{
    public GUI_Button button;

    public ShootingGameBooster booster;

    public GameObject countUI;

    public Text countText;

    public Image icon;

    private GUI_Materials guiMaterials;

    /// <summary>
    /// Turns false when the loaded count is zero or after one use. Nothing here sets it back to
    /// true.
    /// </summary>
    private bool haveBooster = true;

    void Start()
    {
        guiMaterials = GetComponent<GUI_Materials>();

        booster.Load();

        if (booster.count <= 0)
        {
            countUI.SetActive(false);
            haveBooster = false;
            guiMaterials.SetGrayShader();
        }

        icon.sprite = booster.icon;
    }

    void Update()
    {
        if (countUI.activeSelf)
            countText.text = booster.count.ToString();
    }

    public void SetNewListener(GUI_Button.OnGUI_ButtonEventClick clickEvent)
    {
        button.SetNewListener(clickEvent);
    }

    public void SetGrayShader()
    {
        guiMaterials.SetGrayShader();
    }

    /// <summary>
    /// Returns false with no effect when the slot is unavailable. A booster type outside the three
    /// listed cases still spends a charge.
    /// </summary>
    public bool UseBooster()
    {
        if (!haveBooster)
            return false;

        switch (booster.type)
        {
            case ShootingGameBooster.BoosterType.ClearWind:
                ShootingPlayerController.instance.useClearWind = true;
                break;

            case ShootingGameBooster.BoosterType.MaxZoom:
                ShootingPlayerController.instance.useMaxZoom = true;
                break;

            case ShootingGameBooster.BoosterType.ScoreBouns:
                ShootingPlayerController.instance.useScoreBouns = true;
                break;
        }

        booster.ChangeCount(-1);

        SetGrayShader();
        haveBooster = false;
        return true;
    }
}
