using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as player/ does: a fresh start, then typed lines; returns what they print.
public static class Play
{
    public static readonly string[] Shot = { "down", "wait 2", "up", "wait 6" };

    public static void Start(string scene = "Init", int seed = 1)
    {
        Shell.Start(scene);
        Random.InitState(seed);
    }

    // Starts as the program does and plays a level as the level list's Play button does.
    public static void Level(int index)
    {
        Start();
        Run("wait 0.1");
        Load(Assets.levels[index]);
    }

    public static void Load(GameLevel level)
    {
        GameController.gameLevelPrefab = level;
        UnityEngine.SceneManagement.SceneManager.LoadScene(level.loadSceneName == "" ? "Scene01" : level.loadSceneName);
        Run("wait 0.1");
    }

    // A shot with the view turned far right, which misses the target.
    public static string Miss()
    {
        return Run("down", "move 1400 1280", "wait 2", "up", "wait 6");
    }

    public static string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines)
        {
            Shell.Execute(line, output);
        }
        Assert.Empty(Engine.errors);
        return output.ToString();
    }

    public static string Shoot(int shots = 1)
    {
        string printed = "";
        for (int i = 0; i < shots; i++)
        {
            printed += Run(Shot);
        }
        return printed;
    }

    public static T Find<T>() where T : Component
    {
        foreach (var go in Engine.SceneObjects())
        {
            var component = go.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }
}
