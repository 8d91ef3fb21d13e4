/*
 * Each frame, shows or hides the tagged player canvas according to the static isAim flag, and
 * reacts to game status events. A loss swaps the game HUD for the lose screen at once, while a
 * completion does the same after a delay. Other screens set isAim back to true to show the canvas
 * again.
 */
using UnityEngine;
using System.Collections;

public class UI_GamingUIManager : MonoBehaviour
{
	public static bool isAim;
    private GameObject obj;
	void Start () 
	{

        isAim = true;
        // The canvas is looked up only once. If no object has the tag, the per-frame toggle does
        // nothing.
        obj = GameObject.FindGameObjectWithTag("objplayercanvas");
        GameController.instance.onGameStatusChange += OnGameStatusChange;
	}
	
	void Update () 
	{
	    if(isAim)
	    {
	        if (obj != null)
	        {
	            obj.SetActive(true);
	        }
	    }
        else
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }

    void OnGameStatusChange(GameController.GameStatus changeStatus)
    {
        switch (changeStatus)
        {
            case GameController.GameStatus.LevelComplete:
                StartCoroutine(LevelComplete());
                break;

            case GameController.GameStatus.LevelLose:
                UI_GameUI.instance.Hide();
                UI_LevelLoseUI.instance.Show();
		        isAim=false;
                break;
        }
    }

    IEnumerator LevelComplete()
    {
        // Waits 0.4 s before hiding the HUD and another 0.6 s before showing the complete screen,
        // 1 s in total.
        yield return new WaitForSeconds(0.4f);
        UI_GameUI.instance.Hide();
        yield return new WaitForSeconds(0.6f);
        UI_LevelCompleteUI.instance.Show();
		isAim=false;
    }
}
