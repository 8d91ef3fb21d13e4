/*
 * Base for purchasable items, unlocked either in the inspector or by the player.
 */
using UnityEngine;

public class ShootingItem : MonoBehaviour
{
    [Header("Data")]
    public GameObject uiModel;
    public Sprite icon;
    public int price;
    [SerializeField]private bool unlock;
    public bool isUnlock
    {
        get
        {
            if (unlock)
            {
                return true;
            }
            return playerUnlock;
        }
    }
    
    private bool playerUnlock;
    private string saveKey = "Unlock";
    public virtual void Unlock()
    {
        playerUnlock = true;
        Save();
    }

    public virtual void Load()
    {
        // The player flag is stored as 1 or 0 under "Unlock" plus the GameObject's name, and any
        // nonzero value counts as unlocked.
        playerUnlock = PlayerPrefs.GetInt(saveKey + gameObject.name) == 0 ? false : true;
    }

    public virtual void Save()
    {
        PlayerPrefs.SetInt(saveKey + gameObject.name, playerUnlock ? 1 : 0);
    }
}
