// The host's part: the Tutorial prefab of the main menu, three demo pages that the Test hand plays
// along the iTweenPath paths, as the Unity scene's prefab is.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary> Test slides the pages 1000 tutorial units a page; at this scale that is 10 world units, off the screen. </summary>
    const float TutorialScale = 0.01f;

    /// <summary> The demo pages, each a small level whose hand path ("thuong", "cheo", "again") runs through its cells. </summary>
    static readonly (string path, Func<Level, List<GameObject>> demo)[] Demos =
    {
        ("thuong", StraightDemo),
        ("cheo", BendDemo),
        ("again", AgainDemo),
    };

    static GameObject Tutorial(GameObject effects)
    {
        var root = Host.Prefab("Tutorial", typeof(RectTransform), typeof(DestroyTutorial));
        // Above the levels' cells (y from -1 to 1), which a new level puts out while the tutorial still stands for a frame.
        root.transform.localPosition = new Vector3(0, 3, 0);
        root.transform.localScale = Vector3.one * TutorialScale;
        // Page n sits at -1000 * (n - 1) and Test slides the pages to 1000 * (n - 1) to show it: the page shown sits at 0.
        var pages = Make("Tutorial Pages", root.transform, 0, 0, typeof(TweenPosition));
        var slide = pages.GetComponent<TweenPosition>();
        slide.from = Vector3.right * -1000;
        slide.duration = 0.5f;
        var list = new List<GameObject>();
        foreach (var (path, demo) in Demos)
        {
            var page = Make("Tutorial Page " + (list.Count + 1), pages.transform, -1000 * list.Count, 0, typeof(UISprite), typeof(TweenAlpha), typeof(GameController));
            Still(page);
            page.GetComponent<GameController>().isTutorial = true;
            Set(page.GetComponent<GameController>(), "TwA", page.GetComponent<TweenAlpha>());
            // The hand's way in the world, through the cells of the page as it is shown.
            var nodes = demo(new Level(page, effects)).Select(c => root.transform.TransformPoint(c.transform.localPosition)).ToList();
            page.SetActive(list.Count == 0);
            list.Add(page);
            Path(root, path, nodes);
            Path(root, "New Path " + list.Count, nodes);
        }
        // Test parks the hand at (5, 5) in the world between demos.
        var hand = Make("Hand", root.transform, 5 / TutorialScale, 2 / TutorialScale, typeof(Test));
        Set(hand.GetComponent<Test>(), "tut", pages);
        Set(hand.GetComponent<Test>(), "objTut", list);
        return root;
    }

    /// <summary> What the menu's tutorial shows: the page in view and its demo dot's way. </summary>
    public static string TutorialShown()
    {
        if (Test.instance == null || !Test.instance.gameObject.activeInHierarchy) return "";
        Transform root = Test.instance.transform.parent;
        var pages = root.GetComponentsInChildren<GameController>();
        var page = pages.OrderBy(p => Math.Abs(p.transform.position.x - root.position.x)).First();
        var dot = page.GetComponentsInChildren<DotController>().First();
        return "tutorial: page " + (Array.IndexOf(pages, page) + 1) + ", " + dot.name + ": " + string.Join(" > ", dot.DotComplete.Select(c => c.name)) + "\n";
    }

    static void Path(GameObject root, string name, List<Vector3> nodes)
    {
        var path = Make("Path " + name, root.transform, 0, 0, typeof(iTweenPath)).GetComponent<iTweenPath>();
        path.pathName = name;
        path.nodes = nodes;
    }

    /// <summary> A colour dot on its start cell. </summary>
    static GameObject DemoStart(Level l, string colour, int col, int row)
    {
        var start = l.Cell(colour + " Start", col, row, 0);
        l.Dot(colour, start);
        return start;
    }

    /// <summary> A straight run: the dot's way, start cell first. </summary>
    static List<GameObject> StraightDemo(Level l)
    {
        var way = new List<GameObject> { DemoStart(l, "Red", 0, 1), l.White(1, 1), l.White(2, 1) };
        l.Done();
        return way;
    }

    /// <summary> A run with a bend. </summary>
    static List<GameObject> BendDemo(Level l)
    {
        var way = new List<GameObject> { DemoStart(l, "Blue", 0, 0), l.White(1, 0), l.White(1, 1), l.White(1, 2) };
        l.Done();
        return way;
    }

    /// <summary> An Again Dot in the middle, passed on the way out and again on the way back. </summary>
    static List<GameObject> AgainDemo(Level l)
    {
        var start = DemoStart(l, "Green", 0, 1);
        var again = l.Again(1, 1);
        var way = new List<GameObject> { start, again, l.White(2, 1), l.White(2, 0), l.White(1, 0), again, l.White(1, 2) };
        l.Done();
        return way;
    }
}
