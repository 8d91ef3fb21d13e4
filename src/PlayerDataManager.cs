/*
 * Holds the player's gold, win counts and today's video-reward counts, shared through the inter
 * instance that is created on first use. Init loads them from PlayerPrefs. Gold, winCount and
 * preWinCount are written back to PlayerPrefs on every set. The video counts are only read here,
 * or zeroed in PlayerPrefs when TimeManager reports a new day.
 */
using UnityEngine;

/// <summary>
/// Saved player data; setting gold, winCount or preWinCount saves it at once.
/// </summary>
public class PlayerDataManager
{
    private static PlayerDataManager m_inter;
    public static PlayerDataManager inter
    {
        get
        {
            if (m_inter == null)
            {
                // Created on first use with zero values; nothing is loaded until Init is called.
                m_inter = new PlayerDataManager();
            }
            return m_inter;
        }
    }

    private int m_gold;
    public int gold
    {
        get
        {
            return m_gold;
        }
        set
        {
            m_gold = value;
            // Any int, negative included, is kept and written under this key exactly as given.
            PlayerPrefs.SetInt("Gold", m_gold);
        }
    }

    private int m_winCount;
    public int winCount
    {
        get
        {
            return m_winCount;
        }
        set
        {
            m_winCount = value;
            PlayerPrefs.SetInt("WinCount", m_winCount);
        }
    }

    private int m_preWinCount;
    public int preWinCount
    {
        get
        {
            return m_preWinCount;
        }
        set
        {
            m_preWinCount = value;
            PlayerPrefs.SetInt("PreWinCount", m_preWinCount);
        }
    }

    private PlayerNewDayData m_playerNewDayData = new PlayerNewDayData();
    public PlayerNewDayData playerNewDayData
    {
        get
        {
            return m_playerNewDayData;
        }
    }

    /// <summary>
    /// Runs after TimeManager.Init, whose new-day check clears the day's video counts.
    /// </summary>
    public void Init()
    {
        // PlayerPrefs.GetInt gives 0 for a key that was never set, so a first run starts with 0
        // gold and 0 wins.
        m_gold = PlayerPrefs.GetInt("Gold");
        m_winCount = PlayerPrefs.GetInt("WinCount");
        m_preWinCount = PlayerPrefs.GetInt("PreWinCount");

        // A fresh object starts every count at 0, so a new day needs no field resets here. Callers
        // holding the old playerNewDayData keep a stale copy.
        m_playerNewDayData = new PlayerNewDayData();
        // If TimeManager.Init has not run, isNewDay is still false, and yesterday's counts are
        // loaded instead of cleared.
        if (TimeManager.inter.isNewDay)
        {
            PlayerPrefs.SetInt("VideoGetGold", 0);
            PlayerPrefs.SetInt("VideoGetDiamond", 0);
            PlayerPrefs.SetInt("VideoGetMoves", 0);
            PlayerPrefs.SetInt("VideoGetEnergy", 0);
        }
        else
        {
            m_playerNewDayData.videoGetGold = PlayerPrefs.GetInt("VideoGetGold");
            m_playerNewDayData.videoGetDiamond = PlayerPrefs.GetInt("VideoGetDiamond");
            m_playerNewDayData.videoGetMoves = PlayerPrefs.GetInt("VideoGetMoves");
            m_playerNewDayData.videoGetEnergy = PlayerPrefs.GetInt("VideoGetEnergy");
        }
    }
}
