// The host's part: starts the game at the menu and passes the user's commands on, one a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        // Scene builders must be registered before the first load, and the menu is built and
        // started before any command is read, so a first "show" already lists it.
        start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            run(line);
        }
    }

    public static void start()
    {
        Scenes.register();
        Engine.loadScene("Menu");
    }

    public static void run(string line)
    {
        // Runs of spaces count as one separator, so a blank line gives no words and is skipped
        // like a line starting with #.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        switch (w[0])
        {
            // Each case checks its word count; a command with too few or too many words falls to
            // default and is reported as unknown.
            case "click" when w.Length == 3:
                click(w[1], w[2]);
                break;
            case "press" or "drag" or "release" when w.Length == 3:
                Input.mousePosition = new Vector3(number(w[1]), number(w[2]), 0);
                // Down holds only on press and up only on release, so a drag moves the pointer
                // with neither set; Engine.frame clears both at its end, so each lasts one frame.
                Input.down = w[0] == "press";
                Input.up = w[0] == "release";
                Engine.frame();
                break;
            case "wait" when w.Length == 2:
                // Seconds become whole frames by rounding their ratio to Time.deltaTime, so a wait
                // shorter than half a frame runs none.
                for (int i = (int)Math.Round(number(w[1]) / Time.deltaTime); i > 0; i--)
                {
                    Engine.frame();
                }
                break;
            case "pause":
                Engine.applicationPause(true);
                break;
            case "show":
                Console.WriteLine("scene " + Engine.sceneName);
                foreach (GameObject g in Engine.sceneRoots)
                {
                    show(g.transform, "");
                }
                break;
            case "prefs":
                foreach (var pref in PlayerPrefs.all)
                {
                    Console.WriteLine(pref.Key + " = " + pref.Value);
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line.Trim());
                break;
        }
    }

    /// <summary>
    /// Invariant culture reads "0.5" alike under every locale; text that is not a number makes
    /// float.Parse throw.
    /// </summary>
    static float number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // A UI button: calls the method on the scripts of the active object, as its On Click does.
    static void click(string name, string method)
    {
        GameObject g = GameObject.Find(name);
        if (g == null)
        {
            Console.WriteLine("no active object " + name);
        }
        else if (!g.SendMessage(method))
        {
            Console.WriteLine(name + " has no " + method);
        }
        else
        {
            // A frame runs only after a handler was found, so anything it left for the frame loop,
            // such as a queued scene, takes effect before the next command.
            Engine.frame();
        }
    }

    static void show(Transform t, string indent)
    {
        // An inactive object is left out together with all its children.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        string line = indent + t.gameObject.name + " " + t.localPosition;
        Text text = t.GetComponent<Text>();
        if (text != null && text.text != "")
        {
            line += " \"" + text.text + "\"";
        }
        Image image = t.GetComponent<Image>();
        if (image != null)
        {
            // Only values off their defaults are printed; fill keeps two decimals, so 0.333 prints
            // as 0.33.
            line += (image.sprite != null ? " sprite " + image.sprite.name : "")
                + (image.color.a != 1 ? " alpha " + image.color.a : "")
                + (image.fillAmount != 1 ? " fill " + image.fillAmount.ToString("0.##") : "")
                + (image.enabled ? "" : " image off");
        }
        Animator animator = t.GetComponent<Animator>();
        if (animator != null && animator.state != "")
        {
            line += " anim " + animator.state;
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            show(t.GetChild(i), indent + "  ");
        }
    }
}
