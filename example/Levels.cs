// The host's part: the level prefabs (and the tutorial's demo pages), laid out on a grid of cells
// 100 canvas units apart, as the Unity scene's prefabs are.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary> The level prefabs; the lists' entries share them. </summary>
    static Func<int, bool, GameObject> Levels(GameObject effects)
    {
        var basic = Basic(new Level("Level Basic", effects));
        return (n, challenge) => basic;
    }

    /// <summary> Two colours, two cells each. </summary>
    static GameObject Basic(Level l)
    {
        var red = l.Dot("Red", l.Cell("Red Start", 0, 0, 0));
        var blue = l.Dot("Blue", l.Cell("Blue Start", 0, 1, 0));
        var w1 = l.White(1, 0);
        var w2 = l.White(2, 0);
        var w3 = l.White(1, 1);
        var w4 = l.White(2, 1);
        l.Hint(red, "Red Start", w1.name, w2.name);
        l.Hint(blue, "Blue Start", w3.name, w4.name);
        return l.Done();
    }

    public class Level
    {
        public readonly GameObject Root;
        readonly GameController controller;
        readonly GameObject effects;
        readonly Dictionary<string, GameObject> cells = new Dictionary<string, GameObject>();
        readonly List<DotController> dots = new List<DotController>();
        readonly List<GameObject> hints = new List<GameObject>();
        int whites;

        /// <summary> A level map: a Canvas that scales and turns in, with its GameController. </summary>
        public Level(string name, GameObject effects)
        {
            this.effects = effects;
            Root = Host.Prefab(name, typeof(RectTransform), typeof(Canvas), typeof(TweenScale), typeof(TweenRotation), typeof(ScaleMap), typeof(GameController));
            Root.transform.localScale = Vector3.one * 0.01f;
            controller = Root.GetComponent<GameController>();
        }

        /// <summary> A cell the player taps and passes through; its tag is the passes it still needs. </summary>
        public GameObject Cell(string name, int col, int row, int passes, params Type[] types)
        {
            var cell = Make(name, Root.transform, (col - 1) * 100, (1 - row) * 100, new[] { typeof(Image), typeof(CircleCollider2D) }.Concat(types).ToArray());
            cell.tag = passes.ToString();
            cell.GetComponent<CircleCollider2D>().radius = 1;
            Wire(cell, controller, "_click");
            cells[name] = cell;
            return cell;
        }

        public GameObject White(int col, int row)
        {
            var cell = Cell("White Dot " + ++whites, col, row, 1, typeof(SetWhiteDotColor), typeof(SaveNamePass));
            var color = Make(cell.name + " Color", cell.transform, 0, 0, typeof(Image));
            color.GetComponent<Image>().color = Color.clear;
            Set(cell.GetComponent<SetWhiteDotColor>(), "ImgColor", color.GetComponent<Image>());
            Set(cell.GetComponent<SaveNamePass>(), "ObjColor", color.GetComponent<Image>());
            Set(cell.GetComponent<SaveNamePass>(), "ObjColor1", cell.GetComponent<Image>());
            return cell;
        }

        /// <summary> A colour dot sitting on its start cell, its path starting there. </summary>
        public DotController Dot(string colour, GameObject start)
        {
            var dot = Make(colour, Root.transform, start.transform.localPosition.x, start.transform.localPosition.y,
                typeof(Image), typeof(LineRenderer), typeof(CircleCollider2D), typeof(DotController));
            var img = Make(colour + " Img", dot.transform, 0, 0, typeof(Image), typeof(TweenScale));
            img.GetComponent<TweenScale>().to = Vector3.one * 1.2f;
            Still(img);
            var select = Make(colour + " Select", dot.transform, 0, 0);
            var d = dot.GetComponent<DotController>();
            d.DotImg = img;
            d.DotComplete = new List<GameObject> { start };
            d.DotPosComplete = new List<Vector2> { start.transform.position };
            Set(d, "Select", select);
            Set(d, "GCtrll", controller);
            Set(d, "EffectPool", effects);
            dots.Add(d);
            return d;
        }

        /// <summary> A hint line along a colour's way, shown by the Hint button. </summary>
        public void Hint(DotController dot, params string[] way)
        {
            var hint = Make("Hint " + (hints.Count + 1), Root.transform, 0, 0, typeof(LineRenderer), typeof(SetPosHint), typeof(SetColorHint));
            Set(hint.GetComponent<SetPosHint>(), "PosHint", way.Select(c => (RectTransform)cells[c].transform).ToList());
            Set(hint.GetComponent<SetColorHint>(), "colorHint", dot.GetComponent<Image>());
            hint.SetActive(false);
            hints.Add(hint);
        }

        public GameObject Done()
        {
            var grid = cells.Values.Where(c => c.transform.parent == Root.transform).ToList();
            var a = grid[0].transform;
            var b = grid.Select(c => c.transform).First(t => Vector3.Distance(t.localPosition, a.localPosition) == 100);
            Set(controller, "thamChieuKcThang", new List<RectTransform> { (RectTransform)a, (RectTransform)b });
            Set(controller, "AllColor", dots.ToList());
            Set(controller, "Hint", hints.ToList());
            controller.DotCount = cells.Values.Sum(c => int.Parse(c.tag));
            return Root;
        }
    }
}
