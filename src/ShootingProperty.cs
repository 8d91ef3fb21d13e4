/*
 * Plain data holders for a match. GamingData tracks one level session's score, shot count and
 * elapsed time, and offers remaining-time and remaining-round values clamped at zero. FireData
 * carries one shot's result from the controller to its onFire listeners. ShootingPlayer keeps a
 * battle player's score and win for each of a fixed three rounds. BattleStage,
 * ShootingPropertyValue and ShootingWind are serializable, so their fields can be set in the Unity
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamingData{
	public GameLevel gameLevel;
    public int starLevel;
    public int gameScore;
    public int fireCount;
    public int bounsGold;

    public float gameTimeFloat;
    public int gameTime{
        get{
            return (int)gameTimeFloat;
        }
    }
    /// <summary>
    /// Uses whole seconds: with timeLimit 60 and gameTimeFloat 12.7 it gives 60 - 12 = 48, while
    /// gameTimeFloatLeft gives 47.3.
    /// </summary>
    public int gameTimeLeft{
        get{
            int gameTimeLeftTemp = gameLevel.timeLimit - gameTime;
            gameTimeLeftTemp = gameTimeLeftTemp < 0 ? 0 : gameTimeLeftTemp;
            return gameTimeLeftTemp;
        }
    }
    public float gameTimeFloatLeft{
        get{
            float gameTimeLeftTemp = gameLevel.timeLimit - gameTimeFloat;
            gameTimeLeftTemp = gameTimeLeftTemp < 0 ? 0 : gameTimeLeftTemp;
            return gameTimeLeftTemp;
        }
    }
    public float gamingStartTime;
    public int roundCount;
    public int roundLeft{
        get{
            // Counts against the shared ShootingPlayer.maxRound rather than a per-level value.
            int roundLeftTemp = ShootingPlayer.maxRound - roundCount;
            roundLeftTemp = roundLeftTemp < 0 ? 0 : roundLeftTemp;
            return roundLeftTemp;
        }
    }
    public bool isNewBestScore;
    public ShootingPlayer currentPlayer;
    public int setFireCount;

    public GamingData(GameLevel setGameLevel){
        gameLevel = setGameLevel;
    }
}

/// <summary>
/// targets and targetPositions run in parallel in hit order. On a miss, targetPositions holds a
/// single end point with no matching target. ring is the sum over every target the shot passed
/// through.
/// </summary>
public class FireData{
    public int ring;
    public Vector3 firePosition;
    public List<Vector3> targetPositions = new List<Vector3>();
    public List<ShootingTarget> targets = new List<ShootingTarget>();

}

public class ShootingPlayer{
    // Rounds in a battle, the length of rounds.
    public const int maxRound = 3;
    public Sprite playerIcon;
    public string playerName;
    /// <summary>
    /// Three entries are created up front, so the round accessors find an object for indexes 0–2.
    /// </summary>
    public RoundData[] rounds = new RoundData[maxRound]{new RoundData(), new RoundData(), new RoundData()};
    /// <summary>
    /// Returns null past the last round.
    /// </summary>
    public RoundData GetRoundData(int index){
        if(index < rounds.Length){
            return rounds[index];
        }
        return null;
    }
    public bool isWin;
    public bool GetRoundWin(int roundCount){
        if(roundCount < rounds.Length){
            return rounds[roundCount].isWin;
        }
        return false;
    }
    public void SetRoundWin(int roundCount){
        if(roundCount < rounds.Length){
            rounds[roundCount].isWin = true;
        }
    }
    /// <summary>
    /// Adds to the round's score rather than replacing it; out-of-range rounds are ignored.
    /// </summary>
    public void SetRoundScore(int roundCount, int score){
        if(roundCount < rounds.Length){
            rounds[roundCount].score += score;
        }
    }

    public void SetRandomName(){
        string[] names = new string[]{"John", "Michelle", "Amy", "Kim", "Mary", "David", "Sunny", "James", "Maria", "Michael", "Sarah", "Robert", "Lily", "William", "Jessica", "Paul", "Crystal", "Peter", "Jennifer", "George", "Rachel", "Thomas", "Lisa", "Daniel", "Elizabeth", "Kevin", "Angela", "Richard", "Emily", "Charles"};
        // Random.Range with integers excludes its maximum, so every name can be picked and the
        // index stays in range.
        playerName = names[Random.Range(0, names.Length)];
    }
    public class RoundData{
        public int score;
        public bool isWin;
    }
}

[System.Serializable]
public class BattleStage{
    [System.Serializable]
    public class Stage{
        [SerializeField]
        private int m_stageID;
        public int stageID{
            get{
                return m_stageID;
            }
        }
        [SerializeField]
        private int m_id;
        public int id{
            get{
                return m_id;
            }
        }
        [SerializeField]
        private int m_starCount;
        public int starCount{
            get{
                return m_starCount;
            }
        }
        
        [SerializeField]
        private Sprite m_icon;
        public Sprite icon{
            get{
                return m_icon;
            }
        }
    }

    [HideInInspector][SerializeField]
    private Cyvotor_MultiLanguage m_name = new Cyvotor_MultiLanguage();

    [HideInInspector][SerializeField]
    private List<Stage> m_stages = new List<Stage>();
    
    public int stageCount{
        get{
            return m_stages.Count;
        }
    }

    /// <summary>
    /// Returns null past the last stage.
    /// </summary>
    public Stage GetStage(int index){
        if(index < stageCount){
            return m_stages[index];
        }
        return null;
    }
}

public class ShootingBulletData{
	public float windResistance;
}

public class ShootingGunData : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

[System.Serializable]
public class ShootingPropertyValue{
    public Sprite icon;
    public Sprite valueIcon;
    public Cyvotor_MultiLanguage name = new Cyvotor_MultiLanguage();
    public Cyvotor_MultiLanguage description = new Cyvotor_MultiLanguage();
    public float value;
}

[System.Serializable]
public class ShootingWind{
	/// <summary>
	/// direction × intensity is the wind vector that GetFrieData adds to the aim, before the
	/// bullet's resistance scales it.
	/// </summary>
	public Vector3 direction;
	public float intensity;
}
