using System.Reflection;
using GameGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

// The engine's part: loads scene 0, then hands over links, taps and time, one command a line.
public static class Host
{
    const float FrameSeconds = 0.1f;
    const string Usage = "usage: link URL | tap OBJECT METHOD [ARGS...] | wait SECONDS";

    public static void Main()
    {
        SceneManager.Scenes[0] = () => Scene.Build();
        SceneManager.LoadScene(0);
        Console.WriteLine(Run("wait 0"));
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    // Carries out one command, lets the engine settle in a frame that takes no time, and tells the screen on top.
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "link": Firebase.DynamicLinks.DynamicLinks.Receive(words[1]); break;
                case "tap": Tap(words[1], words[2], words[3..]); break;
                case "wait":
                    for (var t = 0f; t < float.Parse(words[1]); t += FrameSeconds)
                        Engine.Frame(FrameSeconds);
                    break;
                default: return Usage;
            }
        }
        catch (TargetInvocationException e) { return e.InnerException.Message; }
        catch (ArgumentException e) { return e.Message; }
        catch (Exception) { return Usage; }
        Engine.Frame(0);
        return "top: " + (GameObject.FindObjectOfType<SimpleGui>()?.PeekScreen()?.name ?? "none");
    }

    // What a button's click does: a public method of a component of the named showing object.
    static void Tap(string name, string method, string[] args)
    {
        var target = GameObject.Find(name) ?? throw new ArgumentException(name + " is not showing");
        var (component, m) = target.GetComponents<Component>().Select(c => (c, c.GetType().GetMethod(method))).First(found => found.Item2 != null);
        m.Invoke(component, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray());
    }
}
