// Stands in for the Unity player on the phone (the host program): it registers the two scenes, runs frames in real
// time and takes a player's typed commands on standard input in place of touches. It also stands in for the WeChat
// sign-in service on the Android side, which answers the game's login call through UnitySendMessage.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>The WeChat code the sign-in stand-in hands out (setting WX_CODE, or the wxcode command).</summary>
    static string wxCode = Environment.GetEnvironmentVariable("WX_CODE") ?? "wx" + Guid.NewGuid().ToString("N").Substring(0, 12);

    public static void Main()
    {
        Engine.Scenes[0] = () => new GameObject("InitWebData").AddComponent<InitWebData>();
        Engine.Scenes[1] = () => new GameObject("GameManager").AddComponent<GameManager>();
        AndroidDevice.Handlers["WXLogin"] = a =>
        {
            GameObject.Find((string)a[0])?.SendMessage((string)a[1], wxCode);
            return null;
        };
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.Add("quit");
        }) { IsBackground = true }.Start();

        SceneManager.LoadScene(0);
        var clock = Stopwatch.StartNew();
        double last = 0, resume = 0;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            Engine.Tick((float)Math.Max(now - last, 0.001));
            last = now;
            if (now >= resume && commands.TryTake(out var line))
            {
                Console.WriteLine("> " + line);
                var words = line.Trim().Split(' ', 2);
                string arg = words.Length > 1 ? words[1].Trim() : null;
                switch (words[0])
                {
                    case "": break;
                    case "quit": return;
                    case "wait": resume = now + double.Parse(arg); break;
                    case "click": Click(arg); break;
                    case "tree": Tree(arg); break;
                    case "wxcode": wxCode = arg; break;
                    case "android":
                        var kv = arg.Split(' ', 2);
                        AndroidDevice.Settings[kv[0]] = kv[1];
                        break;
                    case "resume":
                        foreach (var go in All().Where(g => g.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod("OnApplicationFocus", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)))
                            go.SendMessage("OnApplicationFocus", true);
                        break;
                    default: Console.WriteLine("commands: click PATH | tree [PATH] | wait SECONDS | wxcode CODE | android SETTING VALUE | resume | quit"); break;
                }
            }
            Thread.Sleep(10);
        }
    }

    static GameObject[] All() => SceneManager.GetActiveScene().GetRootGameObjects()
        .SelectMany(g => g.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToArray();

    /// <summary>A touch: the button (or toggle, which it switches) at the path must be active and interactable; a
    /// handler's exception is logged, as Unity's event system does.</summary>
    static void Click(string path)
    {
        var go = GameObject.Find(path);
        var button = go == null ? null : go.GetComponent<Button>();
        var toggle = go == null ? null : go.GetComponent<Toggle>();
        Action touch = button != null && button.interactable ? button.onClick.Invoke
            : toggle != null && toggle.interactable ? () => toggle.isOn = !toggle.isOn : null;
        if (touch == null) Console.WriteLine($"no touchable button or toggle at {path}");
        else try { touch(); } catch (Exception e) { UnityEngine.Debug.LogException(e); }
    }

    /// <summary>The screen: active objects under the path, with their texts.</summary>
    static void Tree(string path)
    {
        var go = path == null ? null : GameObject.Find(path);
        if (path != null && go == null) { Console.WriteLine($"nothing active at {path}"); return; }
        foreach (var root in go != null ? new[] { go } : SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.activeSelf).ToArray())
            Print(root.transform, 0);
    }

    static void Print(Transform t, int depth)
    {
        var text = t.GetComponent<Text>();
        var toggle = t.GetComponent<Toggle>();
        var image = t.GetComponent<Image>();
        Console.WriteLine(new string(' ', depth * 2) + t.name
            + (t.GetComponent<Button>() != null ? " [button]" : "")
            + (toggle != null ? (toggle.isOn ? " [on]" : " [off]") : "")
            + (image != null && image.enabled && image.sprite != null ? $" <{image.sprite.name}>" : "")
            + (text != null && !string.IsNullOrEmpty(text.text) ? $" \"{text.text}\"" : ""));
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Print(child, depth + 1);
    }
}
