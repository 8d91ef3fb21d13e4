/*
 * Counts owned boosters of one type and saves that count under "BoosterCount" plus the type name.
 */
using UnityEngine;
using RPGFormula;

public class ShootingGameBooster : MonoBehaviour
{
    public enum BoosterType
    {
        ClearWind,MaxZoom,ScoreBouns
    }
    public BoosterType type;
    public Sprite icon;
    int m_count;

    public int count
    {
        get
        {
            return m_count;
        }
    }

    public void ChangeCount(int changeValue)
    {
        m_count = m_count + changeValue;
        // Counts never go below zero: 2 minus 5 stores 0.
        m_count = m_count >0 ? m_count : 0;
        Save();
    }

    public void Load()
    {
        m_count = PlayerPrefs.GetInt("BoosterCount" + type);
    }

    public void Save()
    {
        PlayerPrefs.SetInt("BoosterCount" + type, m_count);
    }
}
