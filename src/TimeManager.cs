using System;
using System.Globalization;
using UnityEngine;

public class TimeManager
{
    private static TimeManager m_inter;
    public static TimeManager inter
    {
        get
        {
            if (m_inter == null)
            {
                m_inter = new TimeManager();
            }
            return m_inter;
        }
    }

    private const string lastDateKey = "LastPlayDate";

    private bool m_isNewDay;
    public bool isNewDay
    {
        get
        {
            return m_isNewDay;
        }
    }

    /// <summary>
    /// Compares today with the date saved last time (yyyy-MM-dd) and saves today's; the very first
    /// run counts as a new day.
    /// </summary>
    public void Init()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        m_isNewDay = PlayerPrefs.GetString(lastDateKey) != today;
        PlayerPrefs.SetString(lastDateKey, today);
    }
}
