// The host's part: the Tutorial prefab of the main menu, three demo pages that the Test hand plays
// along the iTweenPath paths, as the Unity scene's prefab is.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static GameObject Tutorial()
    {
        var root = Host.Prefab("Tutorial", typeof(RectTransform), typeof(DestroyTutorial));
        var pages = Make("Tutorial Pages", root.transform, 0, 0, typeof(TweenPosition));
        var list = Enumerable.Range(0, 3).Select(i => Make("Tutorial Page " + (i + 1), pages.transform, -10 * i, 0)).ToList();
        list[1].SetActive(false);
        list[2].SetActive(false);
        var hand = Make("Hand", root.transform, 5, 5, typeof(Test));
        Set(hand.GetComponent<Test>(), "tut", pages);
        Set(hand.GetComponent<Test>(), "objTut", list);
        foreach (var (name, nodes) in new[] {
            ("thuong", new[] { new Vector3(-1, 0), new Vector3(1, 0) }),
            ("cheo", new[] { new Vector3(-1, 0), new Vector3(1, 0) }),
            ("again", new[] { new Vector3(-1, 0), new Vector3(1, 0) }),
            ("New Path 1", new[] { new Vector3(-1, 0), new Vector3(1, 0) }),
            ("New Path 2", new[] { new Vector3(-1, 0), new Vector3(1, 0) }),
            ("New Path 3", new[] { new Vector3(-1, 0), new Vector3(1, 0) }) })
        {
            var path = Make("Path " + name, root.transform, 0, 0, typeof(iTweenPath)).GetComponent<iTweenPath>();
            path.pathName = name;
            path.nodes = nodes.ToList();
        }
        return root;
    }
}
