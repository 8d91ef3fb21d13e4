/*
 * Keeps the screen awake, targets 60 fps, limits the width to 1080 while keeping the aspect ratio,
 * initializes the time and player data, then loads the Level scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitController : MonoBehaviour
{

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
        float screenRatio = (Screen.height * 1.0f) / Screen.width;
        if (Screen.width > 1080)
        {
            int height = (int)(screenRatio * 1080.0f);
            Screen.SetResolution(1080, height, true);
        }
        TimeManager.inter.Init();
        PlayerDataManager.inter.Init();
        SceneManager.LoadScene("Level");
    }
}
