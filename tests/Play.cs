using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // Ends the last run; saved prefs are wiped.
    public static void Anew()
    {
        Application.Quit();
        PlayerPrefs.DeleteAll();
    }

    // From boot through the menu's button, then "play".
    public static void Level(string button)
    {
        Program.Boot();
        Program.Run("click " + button);
        Program.Run("click play");
    }

    public static Transform[] Platforms()
    {
        var tower = UnityEngine.Object.FindObjectOfType<rotator>().transform;
        return Enumerable.Range(0, tower.childCount).Select(tower.GetChild).Where(t => t.gameObject.tag != "Finish").ToArray();
    }

    public static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
