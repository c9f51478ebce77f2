// The host's part: the level prefabs (and the tutorial's demo pages), laid out on a grid of cells
// 100 canvas units apart, as the Unity scene's prefabs are.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary> The level prefabs; the lists' entries share them. Each kind of cell has a level. </summary>
    static Func<int, bool, GameObject> Levels(GameObject effects)
    {
        var kinds = Kinds("Level", effects, false);
        var challengeKinds = Kinds("Challenge", effects, true);
        var play = new Dictionary<int, string> { [29] = "again", [73] = "mix", [94] = "slide", [113] = "jump", [40] = "copy" };
        var challenge = new Dictionary<int, string> { [2] = "again", [5] = "mix", [8] = "slide", [19] = "jump", [10] = "copy" };
        return (n, isChallenge) => (isChallenge ? challengeKinds : kinds)[(isChallenge ? challenge : play).GetValueOrDefault(n, "basic")];
    }

    /// <summary> One prefab of each kind; the challenge list's maps hold an Animal, the normal list's none. </summary>
    static Dictionary<string, GameObject> Kinds(string list, GameObject effects, bool animal)
    {
        Level New(string kind) => new Level(list + " " + kind, effects, animal);
        return new Dictionary<string, GameObject>
        {
            ["basic"] = Basic(New("Basic")),
            ["again"] = Again(New("Again")),
            ["mix"] = Mixing(New("Mixing")),
            ["slide"] = Slide(New("Slide")),
            ["jump"] = Jump(New("Jump")),
            ["copy"] = Copy(New("Copy")),
        };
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

    /// <summary> Red and Blue cross on an Again Dot, which needs them both. </summary>
    static GameObject Again(Level l)
    {
        var red = l.Dot("Red", l.Cell("Red Start", 0, 1, 0));
        var blue = l.Dot("Blue", l.Cell("Blue Start", 1, 0, 0));
        var again = l.Again(1, 1);
        l.Hint(red, "Red Start", again.name, l.White(2, 1).name);
        l.Hint(blue, "Blue Start", again.name, l.White(1, 2).name);
        return l.Done();
    }

    /// <summary> Red and Yellow mix into Orange on a Mixing Dot; Orange goes on over its own cells. </summary>
    static GameObject Mixing(Level l)
    {
        var mixing = l.Cell("Mixing Dot 1", 1, 1, 2, typeof(ColorMixing2Controller));
        var orange = l.Dot("Orange", mixing);
        orange.ImColorMix = true;
        orange.gameObject.SetActive(false);
        mixing.GetComponent<ColorMixing2Controller>().ColorMix = orange.gameObject;
        var red = l.Dot("Red", l.Cell("Red Start", 0, 0, 0));
        var yellow = l.Dot("Yellow", l.Cell("Yellow Start", 0, 2, 0));
        l.Hint(red, "Red Start", l.White(1, 0).name, mixing.name);
        l.Hint(yellow, "Yellow Start", l.White(1, 2).name, mixing.name);
        l.Hint(orange, mixing.name, l.Cell("Orange Dot 1", 2, 1, 1).name, l.Cell("Orange Dot 2", 3, 1, 1).name);
        return l.Done();
    }

    /// <summary> Red slides over a Slide Dot on to the cell beyond. </summary>
    static GameObject Slide(Level l)
    {
        var red = l.Dot("Red", l.Cell("Red Start", 0, 1, 0));
        var slide = l.Cell("Slide Dot 1", 1, 1, 1, typeof(SlideDot), typeof(ComeBackDot));
        var w1 = l.White(2, 1);
        slide.GetComponent<SlideDot>().SlideTo = w1;
        slide.GetComponent<ComeBackDot>().CurrentDot = slide;
        l.Hint(red, "Red Start", slide.name, w1.name, l.White(2, 0).name);
        return l.Done();
    }

    /// <summary> Red jumps from one Jump Dot to its pair and goes on from there. </summary>
    static GameObject Jump(Level l)
    {
        var red = l.Dot("Red", l.Cell("Red Start", 0, 0, 0));
        var jumps = new[] { l.Cell("Jump Dot 1", 1, 0, 1, typeof(JumpDotController)), l.Cell("Jump Dot 2", 1, 2, 1, typeof(JumpDotController)) };
        for (int i = 0; i < 2; i++)
        {
            GameObject from = jumps[i], to = jumps[1 - i];
            from.GetComponent<Image>().color = Color.black;
            var colorObject = l.Dot("Color Object", to, true);
            colorObject.isJumper = true;
            colorObject.myParent = to.GetComponent<JumpDotController>();
            Set(from.GetComponent<JumpDotController>(), "ColorObject", colorObject.gameObject);
            Set(from.GetComponent<JumpDotController>(), "toJumpRect", to.transform);
            Set(from.GetComponent<JumpDotController>(), "toJumpObj", to);
        }
        l.Hint(red, "Red Start", jumps[0].name);
        l.Hint(red, jumps[1].name, l.White(2, 2).name);
        return l.Done();
    }

    /// <summary> Red's copy mirrors each step Red takes. </summary>
    static GameObject Copy(Level l)
    {
        var copy = l.Dot("Red Copy", l.Cell("Red Copy Start", 1, 1, 0));
        var red = l.Dot("Red", l.Cell("Red Start", 2, 1, 0));
        red.isCopied = copy.isCopy = true;
        red.Target = copy.gameObject;
        copy.Target = red.gameObject;
        l.Hint(red, "Red Start", l.White(3, 1).name);
        l.Hint(copy, "Red Copy Start", l.White(0, 1).name);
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

        /// <summary> A level map: a Canvas that scales and turns in, with its GameController (and a challenge level's Animal). </summary>
        public Level(string name, GameObject effects, bool animal)
        {
            this.effects = effects;
            Root = Host.Prefab(name, typeof(RectTransform), typeof(Canvas), typeof(TweenScale), typeof(TweenRotation), typeof(ScaleMap), typeof(GameController));
            Root.transform.localScale = Vector3.one * 0.01f;
            controller = Root.GetComponent<GameController>();
            if (animal)
            {
                // The picture a won challenge level reveals (a blank placeholder), hidden until it fades in.
                var picture = Make("Animal", Root.transform, 0, 0, typeof(UI2DSprite), typeof(TweenAlpha));
                picture.GetComponent<UI2DSprite>().alpha = picture.GetComponent<TweenAlpha>().from = 0;
                Still(picture);
                Set(controller, "Animal", picture);
            }
        }

        /// <summary> A demo level on a page of another prefab (the tutorial's), in the page's units, with the page's GameController. </summary>
        public Level(GameObject page, GameObject effects)
        {
            this.effects = effects;
            Root = page;
            controller = page.GetComponent<GameController>();
        }

        /// <summary> A cell the player taps and passes through; its tag is the passes it still needs. </summary>
        public GameObject Cell(string name, int col, int row, int passes, params Type[] types)
        {
            var kinds = new[] { typeof(Image), typeof(CircleCollider2D) }.Concat(types);
            if (name.IndexOf("Mixing") == -1) kinds = kinds.Append(typeof(SaveNamePass));
            if (passes == 0) kinds = kinds.Append(typeof(SaveColor));
            var cell = Make(name, Root.transform, (col - 1) * 100, (1 - row) * 100, kinds.ToArray());
            cell.tag = passes.ToString();
            cell.GetComponent<CircleCollider2D>().radius = 1;
            Wire(cell, controller, "_click");
            cells[name] = cell;
            return cell;
        }

        public GameObject White(int col, int row)
        {
            var cell = Cell("White Dot " + ++whites, col, row, 1, typeof(SetWhiteDotColor));
            var color = Make(cell.name + " Color", cell.transform, 0, 0, typeof(Image));
            color.GetComponent<Image>().color = Color.clear;
            Set(cell.GetComponent<SetWhiteDotColor>(), "ImgColor", color.GetComponent<Image>());
            Set(cell.GetComponent<SaveNamePass>(), "ObjColor", color.GetComponent<Image>());
            Set(cell.GetComponent<SaveNamePass>(), "ObjColor1", cell.GetComponent<Image>());
            return cell;
        }

        /// <summary> An Again Dot: two passes, FixColor showing the colours that passed. </summary>
        public GameObject Again(int col, int row)
        {
            var again = Cell("Again Dot 1", col, row, 2, typeof(FixColor));
            foreach (string field in new[] { "Color1", "Color2" })
            {
                var color = Make(again.name + " " + field, again.transform, 0, 0, typeof(Image));
                color.GetComponent<Image>().color = field == "Color2" ? Color.white : Color.clear;
                Set(again.GetComponent<FixColor>(), field, color.GetComponent<Image>());
            }
            return again;
        }

        /// <summary> A colour dot sitting on its start cell, its path starting there; a jumper's path starts empty. </summary>
        public DotController Dot(string colour, GameObject start, bool jumper = false)
        {
            var dot = Make(colour, Root.transform, start.transform.localPosition.x, start.transform.localPosition.y,
                typeof(Image), typeof(LineRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(DotController));
            var img = Make(colour + " Img", dot.transform, 0, 0, typeof(Image), typeof(TweenScale));
            img.GetComponent<TweenScale>().to = Vector3.one * 1.2f;
            Still(img);
            var select = Make(colour + " Select", dot.transform, 0, 0);
            var d = dot.GetComponent<DotController>();
            d.DotImg = img;
            d.DotComplete = jumper ? new List<GameObject>() : new List<GameObject> { start };
            d.DotPosComplete = jumper ? new List<Vector2>() : new List<Vector2> { start.transform.position };
            if (jumper)
            {
                dot.GetComponent<LineRenderer>().positionCount = 1;
                dot.GetComponent<CircleCollider2D>().enabled = false;
                dot.SetActive(false);
            }
            Set(d, "Select", select);
            Set(d, "GCtrll", controller);
            Set(d, "EffectPool", effects);
            if (!jumper) dots.Add(d);
            if (start.tag == "0")
            {
                // The start cell in the dot's colour, as the prefab gives it (SaveNamePass keeps it).
                string key = new[] { "Red", "Green", "Blue", "Yellow", "Orange", "Pink" }.First(colour.Contains);
                start.GetComponent<Image>().color = (Color32)typeof(DotController).GetField(key).GetValue(d);
            }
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
