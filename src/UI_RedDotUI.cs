/*
 * Shows the scope overlay while the parent player is aiming. Each frame it fills the slider with
 * the aim value, and it sizes the red dot from the lens size. Any other player status hides the
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RedDotUI : MonoBehaviour
{
    public GameObject ui;

    public Image slider;

    public RectTransform redDot;

    private ShootingPlayerController playerController;

    void Start()
    {
        playerController = GetComponentInParent<ShootingPlayerController>();
        playerController.onPlayerStatusChange += OnPlayerStatusChange;
        ui.SetActive(false);
    }

    void Update()
    {
        if (slider.gameObject.activeSelf)
            slider.fillAmount = playerController.getAimValue;
    }

    void OnPlayerStatusChange(ShootingPlayerController.PlayerStatus changeStatus)
    {
        if (changeStatus == ShootingPlayerController.PlayerStatus.Aim)
        {
            // The overlay shows unless the current player equals a non-null static oPlayer. The
            // dot scales from 512x512, so a lens size of 0.5 gives 256x256.
            if (GameController.instance.gamingData.currentPlayer != GameController.oPlayer || GameController.oPlayer==null)
            { 
            ui.SetActive(true);
            redDot.sizeDelta = new Vector2(512, 512) * ShootingPlayerController.instance.redDot.lensSize;
            }
        }
        else
        {
            ui.SetActive(false);
        }
    }
}
