/*
 * Base class for the xUnit tests. Before each test it points saved prefs at a temporary folder,
 * clears them and resets the ad result. It also routes console output into a buffer the tests
 * read. Its helpers drive the host with text commands and look up objects, texts and eggs by name.
 * Tests share static state such as PlayerPrefs, Console and Advertisement, so the assembly runs
 * them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start command does, at the menu, with no saved prefs.
public abstract class GameTest : IDisposable
{
    protected StringWriter output = new StringWriter();

    static GameTest()
    {
        // Runs once for all test classes, so every test writes its prefs and PNG files to the same
        // temporary folder rather than the default data folder.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("eggshooter").FullName;
    }

    protected GameTest()
    {
        // Clears the cached values and rewrites the prefs file empty, so no best, stars or unlocks
        // carry over from an earlier test.
        PlayerPrefs.DeleteAll();
        // A test may set a skipped or failed video; this puts the default back.
        Advertisement.result = ShowResult.Finished;
        Console.SetOut(output);
        Host.start();
    }

    public void Dispose()
    {
        // Restores a real standard output so nothing more is written into this test's buffer.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }

    protected static void run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.run(line);
        }
    }

    protected static GameObject find(string name) => GameObject.Find(name);
    protected static T script<T>(string name) where T : class => find(name).GetComponent<T>();
    protected static string text(string name) => script<Text>(name).text;
    protected static bool shown(string name) => find(name) != null;

    protected static List<EggController> eggs(string layer)
    {
        Transform t = find(layer).transform;
        // Children without an EggController are left out.
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<EggController>()).Where(e => e != null).ToList();
    }

    protected static void paint(Func<EggController, int> colour)
    {
        foreach (EggController e in eggs("EggLayer"))
        {
            e.color = colour(e);
        }
    }

    protected static void load(string scene, int gameMode, int level = 1)
    {
        // Both prefs are written before the scene loads and reads them; then 0.2 s are run before
        // the test looks at it.
        PlayerPrefs.SetInt("gameMode", gameMode);
        PlayerPrefs.SetInt("level", level);
        Engine.loadScene(scene);
        run("wait 0.2");
    }

    // Fires the egg on the cannon, given the colour, at screen pixel (x, y), and waits for it to land.
    protected static void shoot(int x, int y, int colour)
    {
        // Recolouring the loaded egg decides which matches the shot makes; pressing and releasing
        // at one point aims at that pixel, and 1.5 s is enough for the tests' shots to stop.
        script<GunController>("gun").getEggOnCannon().GetComponent<EggController>().color = colour;
        run($"press {x} {y}", $"release {x} {y}", "wait 1.5");
    }
}
