/*
 * Describes one level of a shooting game: inspector-set rules such as scene, time and bullet
 * limits, target distance, wind range and star thresholds, plus player progress kept in
 * PlayerPrefs. Progress is stored under keys built from the group index and the level's position
 * in that group. LoadData must run to pull stars, unlock state and best score into the cached
 * fields before isUnlock, starCount or bestScore reflect saved data. GetNextLevel walks the
 * GameLevelManager's groups to find the following level, which UnlockNextLevel marks unlocked, and
 * a level with an unlock premise follows that other level's state instead of its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameLevel:MonoBehaviour
{
    [HideInInspector][SerializeField] private bool m_isUnlock;
    /// <summary>
    /// Cached copy of the saved unlock flag, filled only by GetUnlock, so Unlock alone does not
    /// change it until the data is reloaded.
    /// </summary>
    private bool m_isPlayerUnlock;
    public bool isUnlock
    {
        get
        {
            // With a premise set, this level's own flags are ignored: it counts as unlocked
            // exactly when the premise level does, and the premise's saved data is reloaded on
            // every read.
            if (unlockPremise != null)
            {
                unlockPremise.LoadData();
                if (unlockPremise.isUnlock)
                {
                    return true;
                }
                return false;
            }
            // Otherwise an inspector unlock wins, then the player's saved flag.
            if (m_isUnlock)
            {
                return true;
            }
            return m_isPlayerUnlock;
        }
    }
    [HideInInspector] [SerializeField] private ShootingGameMode m_gameMode;
    public ShootingGameMode gameMode
    {
        get
        {
            return m_gameMode;
        }
    }
    
    [HideInInspector][SerializeField] private GameLevelManager m_levelManager;
    [HideInInspector][SerializeField] private int m_myGroupID;
    [HideInInspector][SerializeField] private int m_levelID;
    [HideInInspector][SerializeField] private int m_levelInGroupID;
    [HideInInspector][SerializeField]private int m_bestScore;
    /// <summary>
    /// Star count loaded by GetStar or raised by SetStar; it stays zero until one of them runs.
    /// </summary>
    [HideInInspector] int getStarCount;
    
    public int myGroupID
    {
        get
        {
            return m_myGroupID;
        }
        set
        {
            m_myGroupID = value;
        }
    }

    public int levelID
    {
        get
        {
            return m_levelID;
        }
        set
        {
            m_levelID = value;
        }
    }

    public int levelInGroupID
    {
        get { return m_levelInGroupID; }
        set { m_levelInGroupID = value; }
    }

    public int bestScore
    {
        get
        {
            return m_bestScore;
        }
    }

    public int starCount
    {
        get
        {
            return getStarCount;
        }
    }
    /// <summary>
    /// Score thresholds for one, two and three stars, read through GetStarScore.
    /// </summary>
    [HideInInspector] [SerializeField] private int[] starScores=new int[3];

    [HideInInspector] [SerializeField] private GameLevel m_unlockPremise;
    public GameLevel unlockPremise
    {
        get
        {
            return m_unlockPremise;
        }
    }
    [HideInInspector] [SerializeField] private string m_levelName;
    public string levelName
    {
        get{
            return m_levelName;
        }
    }
    [HideInInspector] [SerializeField] private string m_sceneName;
    public string sceneName
    {
        get { return m_sceneName; }
    }
    public string groupSceneName
    {
        get {
            // Empty when the group index is past the manager's last group.
            if (myGroupID<m_levelManager.groupCount)
            {
                return m_levelManager.GetGroup(myGroupID).sceneName;
            }
            return String.Empty;
        }
    }
    public string loadSceneName
    {
        get
        {
            // The level's own scene takes priority, the group's scene is the fallback, and an
            // empty string means neither is set.
            if (!string.IsNullOrEmpty(sceneName))
            {
                return sceneName;
            }
            if (!String.IsNullOrEmpty(groupSceneName))
            {
                return groupSceneName;
            }
            return String.Empty;
        }
    }
    [HideInInspector] [SerializeField] private int m_bulletLimit;
    public int bulletLimit
    {
        get
        {
            return m_bulletLimit;
        }
    }
    [HideInInspector] [SerializeField] private int m_timeLimit=60;
    public int timeLimit
    {
        get
        {
            return m_timeLimit;
        }
    }
    [HideInInspector] [SerializeField] [Range(20,130)] private int m_targetDistance=20;
    public int targetDistance
    {
        get
        {
            return m_targetDistance;
        }
    }
    [HideInInspector] [SerializeField] private ShootingTargetSetting m_targetSetting;

    public ShootingTargetSetting targetSetting
    {
        get
        {
            return m_targetSetting;
        }
    }
    [HideInInspector] [SerializeField] private bool m_haveWind;

    public bool haveWind
    {
        get
        {
            return m_haveWind;
        }
    }
   
    [HideInInspector] [SerializeField] private float m_minWindIntensity = 0.5f;
    public float minWindIntensity
    {
        get
        {
            return m_minWindIntensity;
        }
    }
    [HideInInspector] [SerializeField] private float m_maxWindIntensity=1;

    public float maxWindIntensity
    {
        get
        {
            return m_maxWindIntensity;
        }
    }

    public int GetStarScore(int star)
    {
        // Star numbers are 1-based: star 3 reads starScores[2], while star 0 or star 4 gives 0 for
        // the default three thresholds.
        int index = star - 1;
        if (index<starScores.Length&&index>=0)
        {
            return starScores[index];
        }
        return 0;
    }
    
    public void LoadData()
    {
        // Fills the cached star count, player unlock flag and best score from PlayerPrefs; SetStar
        // and SetBestScore compare against these caches.
        GetStar();
        GetUnlock();
        GetBestScore();
    }

    public GameLevel GetNextLevel()
    {
        if (m_levelManager!=null)
        {
            var group = m_levelManager.GetGroup(myGroupID);
            // Example: in a group of 3 levels, level 1 yields level 2 of the same group, while
            // level 2 gives 3, which is past the end, so the search moves to level 0 of the next
            // group.
            int thisLevelInGroupID = levelInGroupID + 1;
            if (thisLevelInGroupID<group.levelCount)
            {
                return group.GetLevel(thisLevelInGroupID);
            }
            else
            {
                // Past the last level of the last group, or when the next group is empty, there is
                // no next level and null is returned.
                if (myGroupID<m_levelManager.groupCount-1)
                {
                    group = m_levelManager.GetGroup(myGroupID + 1);
                    if (group.levelCount>0)
                    {
                        return group.GetLevel(0);
                    }
                }
            }
        }
        return null;
    }

    public void UnlockNextLevel()
    {
        var gameLevel = GetNextLevel();
        if (gameLevel!=null)
        {
            gameLevel.Unlock();
        }
    }
    
    public int GetStar()
    {
        // Key example: group 1, level 2 in that group reads "StarCount:GroupID1LevelID2"; a
        // missing key gives 0.
        getStarCount = PlayerPrefs.GetInt("StarCount:GroupID" + myGroupID + "LevelID" +levelInGroupID);
        return getStarCount;
    }

    public void SetStar(int starC)
    {
        // Only a higher count is saved, so a replay with fewer stars keeps the earlier result; the
        // comparison uses the cached count, so GetStar or LoadData should have run first.
        if (starC>getStarCount)
        {
            PlayerPrefs.SetInt("StarCount:GroupID" + myGroupID+ "LevelID" + levelInGroupID, starC);
            this.getStarCount = starC;
        }
    }

    void GetUnlock()
    {
        // Only the exact string written by Unlock counts; a missing key reads as empty and leaves
        // the level locked.
        if (PlayerPrefs.GetString("LevelUnlock:GroupID" + myGroupID+ "LevelID" + levelInGroupID)=="True")
        {
            m_isPlayerUnlock = true;
        }
        else
        {
            m_isPlayerUnlock = false;
        }
    }

    public void Unlock()
    {
        // Writes only the saved flag; m_isPlayerUnlock picks it up on the next GetUnlock or
        // LoadData.
        PlayerPrefs.SetString("LevelUnlock:GroupID" + myGroupID+ "LevelID" + levelInGroupID, "True");
    }

    public void GetBestScore()
    {
        m_bestScore = PlayerPrefs.GetInt("LevelBestScore:GroupID"+ myGroupID+"LevelID"+levelInGroupID);
    }

    public bool SetBestScore(int setBestScore)
    {
        // Returns true only for a new record, which is saved at once; equal or lower scores leave
        // both the cache and the stored value untouched.
        if (setBestScore>m_bestScore)
        {
            PlayerPrefs.SetInt("LevelBestScore:GroupID" + myGroupID+ "LevelID" + levelInGroupID, setBestScore);
            m_bestScore = setBestScore;
            return true;
        }
        return false;
    }
}
