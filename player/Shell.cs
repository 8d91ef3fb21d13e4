using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Typed input: each line is a command; input commands run one frame so the scripts see them.
public static class Shell
{
    static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    // Makes the assets, registers the scenes and loads the first one, as Unity's player starts.
    public static void Start(string scene = "Init")
    {
        Engine.Reset();
        Assets.Make();
        Scenes.Register();
        Engine.Start(scene);
    }

    public static void Execute(string line, TextWriter output)
    {
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], invariant));
                break;
            case "click":
                int nameWords = words.Length - 1;
                if (words.Length > 2 && int.TryParse(words[nameWords], out int nth))
                {
                    nameWords--;
                }
                else
                {
                    nth = 1;
                }
                var target = Clickable(string.Join(" ", words.Skip(1).Take(nameWords)), nth);
                if (target == null)
                {
                    output.WriteLine("nothing to click: " + line.Substring(6));
                    return;
                }
                Engine.Click(target);
                Engine.Step();
                break;
            case "down":
                Input.PressMouse(words.Length > 2 ? Point(words[1], words[2]) : new Vector3(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.5f, 0));
                Engine.Step();
                break;
            case "move":
                Input.MoveMouse(Point(words[1], words[2]));
                Engine.Step();
                break;
            case "up":
                Input.ReleaseMouse();
                Engine.Step();
                break;
            case "press":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Step();
                break;
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "screen":
                Show(output);
                break;
            case "where":
                Where(words[1], output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static Vector3 Point(string x, string y)
    {
        return new Vector3(float.Parse(x, invariant), float.Parse(y, invariant), 0);
    }

    // The Nth active object that takes clicks and is named so or shows the name in a Text under it.
    public static GameObject Clickable(string name, int nth = 1)
    {
        return Engine.SceneObjects()
            .Where(go => go.activeInHierarchy && go.GetComponent<IPointerClickHandler>() != null)
            .Where(go => go.name == name || go.GetComponentsInChildren<Text>().Any(t => t.text == name))
            .Skip(nth - 1).FirstOrDefault();
    }

    static void Show(TextWriter output)
    {
        output.WriteLine("scene " + Engine.sceneName + " " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + " timeScale " + Time.timeScale.ToString("0.##", invariant));
        foreach (var go in Engine.SceneObjects().Where(go => go.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                output.WriteLine(go.name + ": " + text.text);
            }
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null)
            {
                output.WriteLine(go.name + ": [" + image.sprite.name + "]" + (image.material == Assets.grayMaterial ? " (gray)" : ""));
            }
        }
    }

    static void Where(string name, TextWriter output)
    {
        var go = Engine.SceneObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Engine.SceneObjects().FirstOrDefault(o => o.name == name);
        if (go == null)
        {
            output.WriteLine("no object " + name);
            return;
        }
        output.WriteLine(name + " at " + go.transform.position + " angles " + go.transform.eulerAngles);
        var camera = go.GetComponent<Camera>();
        if (camera != null)
        {
            output.WriteLine("field of view " + camera.fieldOfView.ToString("0.##", invariant));
        }
        var line = go.GetComponent<LineRenderer>();
        if (line != null)
        {
            output.WriteLine(line.positionCount + " points: " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i).ToString())));
        }
    }
}
