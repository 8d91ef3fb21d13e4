using System;
using System.Collections.Generic;

/// <summary>
/// A named group of levels; levels without their own scene load sceneName.
/// </summary>
[Serializable]
public class GameLevelGroup
{
    public string name;
    public string sceneName;
    public List<GameLevel> levels = new List<GameLevel>();

    public int levelCount
    {
        get
        {
            return levels.Count;
        }
    }

    public GameLevel GetLevel(int index)
    {
        return levels[index];
    }
}
