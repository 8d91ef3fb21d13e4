/*
 * Holds the ordered list of level groups that GameLevel uses to look up its group scene and its
 * next level, along with the aiNames list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLevelManager:MonoBehaviour
{
    [HideInInspector] [SerializeField] private List<GameLevelGroup> m_groups=new List<GameLevelGroup>();
    public int groupCount
    {
        get
        {
            return m_groups.Count;
        }
    }
    public string[] groupNames
    {
        get
        {
            // Index i of the result matches group i, with "Unnamed" standing in for a missing or
            // empty name.
            var groupNameArray=new string[m_groups.Count];
            for (int i = 0; i < groupCount; i++)
            {
                if (!String.IsNullOrEmpty(m_groups[i].name))
                {
                    groupNameArray[i] = m_groups[i].name;
                }
                else
                {
                    groupNameArray[i] = "Unnamed";
                }
            }

            return groupNameArray;
        }
    }

    [HideInInspector]public List<string> aiNames=new List<string>();
    public void AddGroup()
    {
        m_groups.Add(new GameLevelGroup());
    }

    public void RemoveGroup(GameLevelGroup removeGroup)
    {
        if (m_groups.Contains(removeGroup))
        {
            m_groups.Remove(removeGroup);
        }
    }

    public GameLevelGroup GetGroup(int inex)
    {
        // Indices at or past the group count give null instead of throwing.
        if (inex<groupCount)
        {
            return m_groups[inex];
        }

        return null;
    }
}
