using System;
using UnityEngine;

// Does what Unity's player does for the game: loads the scene named as the argument (Init by
// default), then reads commands from standard input until it ends, running frames in between.
public static class Program
{
    public static void Main(string[] args)
    {
        Shell.Start(args.Length > 0 ? args[0] : "Init");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Shell.Execute(line, Console.Out);
        }
    }
}
