/*
 * Singleton pause screen that freezes game time while shown and restores normal speed when hidden.
 */
using UnityEngine;

public class UI_PauseUI : Cyvotor_ComponentSingletonObject<UI_PauseUI> 
{

    public GUI_Button mainButton;

    public GUI_Button restartButton;

    void Start()
    {
        mainButton.SetNewListener(mainButton_OnClick);
        restartButton.SetNewListener(restartButton_OnClick);
        Hide();
    }

    public override void Show()
    {
        base.Show();
        // A time scale of 0 stops deltaTime-driven movement and WaitForSeconds. Hide sets the
        // scale back to 1.
        Time.timeScale = 0;
    }

    public override void Hide()
    {
        base.Hide();
        Time.timeScale = 1f;
    }

    void mainButton_OnClick(GameObject go)
    {
        UI_LevelCompleteUI.instance.mainButton_OnClick(go);
        // Hiding restores the time scale, which otherwise stays at 0 into the loaded scene.
        Hide();
    }

    void restartButton_OnClick(GameObject go)
    {
        // Resumes play: it re-shows the aim canvas and unpauses.
        UI_GamingUIManager.isAim=true;
        Hide();
    }
}
