using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Starts the game as the start does, on a PlayerPrefs file of the test's own, and plays it. </summary>
public static class Game
{
    /// <summary> A first start: nothing saved. </summary>
    public static void New()
    {
        // A new prefs file on each start, so nothing saved by another test is seen; tests run one
        // at a time because this path is shared.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid() + ".prefs");
        Host.Errors.Clear();
        Scene.Start();
        Host.RunSeconds(1);
    }

    /// <summary> A start with progress saved: the first start's defaults, then these keys and values. </summary>
    public static void Saved(params (string key, int value)[] saved)
    {
        New();
        // Written after the first start has saved its defaults, so these values win; the restart
        // then reads them.
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Restart();
    }

    /// <summary> A new start of the program on the same saved file. </summary>
    public static void Restart()
    {
        PlayerPrefs.path = PlayerPrefs.path;
        Scene.Start();
        Host.RunSeconds(1);
    }

    /// <summary> Plays the actions and returns what the player sees after the last. </summary>
    public static string Do(params string[] actions) => actions.Select(a => { var r = Player.Do(a); System.Console.WriteLine("> " + a + "\n" + r); return r; }).ToList().Last();

    public static T Get<T>(string name) where T : class => Scene.Find(name).GetComponent<T>();

    public static string PathOf(string dot) => PathOf(Get<DotController>(dot));

    public static string PathOf(DotController dot) => string.Join(" > ", dot.DotComplete.Select(c => c.name));

    public static string Tag(string cell) => Scene.Find(cell).tag;
}
