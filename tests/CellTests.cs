using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CellTests
{
    /// <summary>
    /// Every level here starts with two saved hints, so the hint button spends rather than opens
    /// the store.
    /// </summary>
    static void Play(int level) => Game.Saved(("Level", level), ("countHint", 2));

    static Color Colour(string dot) => Game.Get<Image>(dot).color;

    [Fact]
    public void AnAgainDotTakesTwoPassesShowsBothColoursAndRetractingTakesOffTheRightOne()
    {
        Play(29);
        Game.Do("tap Play", "wait 1", "drag Red, Again Dot 1, White Dot 1");
        // A cell's tag counts the passes it still needs: an again dot starts at 2, a white dot at
        // 1, and "0" means fully covered.
        Assert.Equal("1", Game.Tag("Again Dot 1"));
        Game.Do("drag Blue, Again Dot 1");
        var again = Game.Get<FixColor>("Again Dot 1");
        Assert.Equal("0", Game.Tag("Again Dot 1"));
        // The first colour through an again dot is kept in Color2 and the second in Color1.
        Assert.Equal(Colour("Red"), again.Color2.color);
        Assert.Equal(Colour("Blue"), again.Color1.color);

        Game.Do("tap Red Start");
        Assert.Equal("Red Start", Game.PathOf("Red"));
        // Blue keeps its pass through the again dot while Red's whole path is taken back.
        Assert.Equal("Blue Start > Again Dot 1", Game.PathOf("Blue"));
        Assert.Equal("1", Game.Tag("Again Dot 1"));
        // With Red gone, Blue moves over to Color2 and Color1 is cleared.
        Assert.Equal(Colour("Blue"), again.Color2.color);
        Assert.Equal(Color.clear, again.Color1.color);
    }

    [Fact]
    public void TwoColoursInAMixingDotShowItsMixedDotWhichGoesOnHidesWhenAColourLeavesAndPlaysWhenShownAgain()
    {
        Play(73);
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 1, Mixing Dot 1");
        // The mixed dot stays inactive until both colours have reached the mixing dot, then
        // appears on it after a wait.
        Assert.False(Scene.Find("Orange").activeSelf);
        Game.Do("drag Yellow, White Dot 2, Mixing Dot 1", "wait 1");
        Assert.True(Scene.Find("Orange").activeSelf);
        Assert.Equal(Scene.Find("Mixing Dot 1").transform.position, Scene.Find("Orange").transform.position);
        Game.Do("drag Mixing Dot 1, Orange Dot 1");
        Assert.Equal("Mixing Dot 1 > Orange Dot 1", Game.PathOf("Orange"));

        Game.Do("tap Red Start");
        Assert.False(Scene.Find("Orange").activeSelf);
        Assert.Equal("Red Start", Game.PathOf("Red"));
        // Taking Red out leaves one colour in the mixing dot and also takes back Orange's path,
        // freeing Orange Dot 1.
        Assert.Equal("1", Game.Tag("Mixing Dot 1"));
        Assert.Equal("1", Game.Tag("Orange Dot 1"));

        // Tapping White Dot 2 cuts Yellow back to that cell, so Orange hides again.
        Game.Do("drag Red, White Dot 1, Mixing Dot 1", "wait 1", "tap White Dot 2");
        Assert.False(Scene.Find("Orange").activeSelf);
        Game.Do("drag Yellow, White Dot 2, Mixing Dot 1", "wait 1", "drag Orange, Orange Dot 1, Orange Dot 2");
        Assert.Equal("Mixing Dot 1 > Orange Dot 1 > Orange Dot 2", Game.PathOf("Orange"));
        Assert.True(GameController.instance.flag_Win);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASlideDotSlidesTheColourOnAndComingBackFollowsComeBackDot()
    {
        Play(94);
        Game.Do("tap Play", "wait 1", "drag Red, Slide Dot 1");
        Assert.Equal("Red Start > Slide Dot 1 > White Dot 1", Game.PathOf("Red"));
        Assert.Same(Scene.Find("Red Start"), Game.Get<ComeBackDot>("Slide Dot 1").ToDot);
        Game.Do("tap Slide Dot 1");
        Assert.Equal("Red Start", Game.PathOf("Red"));
        Assert.Equal("1", Game.Tag("Slide Dot 1"));
        Assert.Equal("1", Game.Tag("White Dot 1"));
    }

    [Fact]
    public void AJumpDotCarriesTheColourToItsPairAndComingBackUndoesIt()
    {
        Play(113);
        Game.Do("tap Play", "wait 1", "drag Red, Jump Dot 1", "wait 1");
        // The carried colour is its own active jumper dot beside Jump Dot 2, named like the
        // colour, with a path starting at Jump Dot 2.
        var carried = Scene.Find("Jump Dot 2").transform.parent.GetComponentsInChildren<DotController>().Single(d => d.isJumper && d.gameObject.activeSelf);
        Assert.Equal("Red", carried.name);
        Assert.Equal("Jump Dot 2", Game.PathOf(carried));
        Assert.False(carried.dontSetColor);
        // Coming back deactivates the carried dot and frees both jump dots.
        Game.Do("tap Red Start", "wait 1");
        Assert.Equal("Red Start", Game.PathOf("Red"));
        Assert.False(carried.gameObject.activeSelf);
        Assert.Equal("1", Game.Tag("Jump Dot 1"));
        Assert.Equal("1", Game.Tag("Jump Dot 2"));

        Game.Do("drag Red, Jump Dot 1", "wait 1", "drag Jump Dot 2, White Dot 1");
        Assert.Equal("Jump Dot 2 > White Dot 1", Game.PathOf(carried));
        Assert.True(GameController.instance.flag_Win);
    }

    [Fact]
    public void ADotWithATargetMovesItsCopyWithIt()
    {
        Play(40);
        // Red Copy steps with Red, one cell along its own path, and that alone covers the level.
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 1");
        Assert.Equal("Red Start > White Dot 1", Game.PathOf("Red"));
        Assert.Equal("Red Copy Start > White Dot 2", Game.PathOf("Red Copy"));
        Assert.True(GameController.instance.flag_Win);
    }

    [Fact]
    public void HintShowsTheNextLineAndSpendsSavedHintsThenOpensTheGetMoreHintPanel()
    {
        Play(1);
        // A hint takes back the drawn path, shows the next hint line and spends one saved hint.
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 1", "tap Hint");
        Assert.True(Scene.Find("Hint 1").activeSelf);
        Assert.Equal("Red Start", Game.PathOf("Red"));
        Assert.Equal(1, PlayerPrefs.GetInt("countHint"));
        Game.Do("tap Hint");
        Assert.True(Scene.Find("Hint 2").activeSelf);
        // With no hints left the Hint button hides.
        Assert.False(Scene.Find("Hint").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("countHint"));

        Game.New();
        // A new start has no saved hints, so Hint opens the store panel in place of the game UI.
        Game.Do("tap Play", "tap Hint");
        Assert.True(Scene.Visible("Get More Hint"));
        Assert.False(Scene.Visible("Game UI"));
        Game.Do("tap Close Hint");
        Assert.False(Scene.Visible("Get More Hint"));
        Assert.True(Scene.Visible("Game UI"));
    }

    [Fact]
    public void ReplayBringsEveryColourBackToItsStart()
    {
        Play(1);
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 1, White Dot 2", "drag Blue, White Dot 3", "tap Replay");
        Assert.Equal("Red Start", Game.PathOf("Red"));
        Assert.Equal("Blue Start", Game.PathOf("Blue"));
        Assert.Equal(new[] { "1", "1", "1" }, new[] { "White Dot 1", "White Dot 2", "White Dot 3" }.Select(Game.Tag));
        // DotCount counts cells still to cover: level 1 has four, so 4 means nothing is covered.
        Assert.Equal(4, GameController.instance.DotCount);
    }

    [Fact]
    public void EffectsPlayAtTheCellsInTheDotsColour()
    {
        Play(1);
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 1");
        var effects = Game.Get<DotController>("Red").EP.GetComponentsInChildren<ParticleSystem>();
        ParticleSystem[] Playing(string kind) => effects.Where(p => p.name.StartsWith("Effect " + kind + " ") && p.isPlaying).ToArray();
        Vector3 At(string cell) => Scene.Find(cell).transform.position;
        Assert.Equal(At("White Dot 1"), Playing("In").Single().transform.position);
        Assert.Equal(Colour("Red"), Playing("In").Single().startColor);
        Game.Do("tap Red Start");
        Assert.Equal(At("White Dot 1"), Playing("Out").Single().transform.position);
        Assert.Equal("diRaDots", Playing("Out").Single().GetComponent<ParticleSystemRenderer>().material.name);
        Game.Do("drag Red, White Dot 1, White Dot 2", "drag Blue, White Dot 3, White Dot 4");
        // Win effects play at each cell of Red's path, start included, in path order.
        Assert.Equal(new[] { At("Red Start"), At("White Dot 1"), At("White Dot 2") }, Playing("Win").Select(p => p.transform.position));
        Assert.Equal(new[] { "diRaDots", "diRaDots", "diRaDots" }, Playing("Win2").Select(p => p.GetComponent<ParticleSystemRenderer>().material.name));

        var controller = effects[0].transform.parent.GetComponentsInChildren<EffectController>()[0];
        Game.Do("wait 2");
        controller.flag_Win = true;
        Game.Do("wait 0.1");
        Assert.True(controller.GetComponentsInChildren<ParticleSystem>().Single(p => p.name == "Effect Win").isPlaying);
    }

    [Fact]
    public void CellHelpersColourWhiteDotsPlaceHintLinesAndKeepColours()
    {
        Play(1);
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 1");
        Assert.Equal(Colour("Red"), Game.Get<Image>("White Dot 1 Color").color);
        // The last cell of a path has its collider off; it comes back on once the path grows past
        // it.
        Assert.False(Game.Get<CircleCollider2D>("White Dot 1").enabled);
        Game.Do("drag Red, White Dot 2");
        Assert.True(Game.Get<CircleCollider2D>("White Dot 1").enabled);
        Game.Do("tap Red Start");
        Assert.Equal(Color.clear, Game.Get<Image>("White Dot 1 Color").color);
        Assert.Equal(Color.white, Game.Get<Image>("White Dot 1").color);

        Game.Do("tap Hint");
        var line = Game.Get<LineRenderer>("Hint 1");
        // Point 0 is the start and point 1 White Dot 1, so point 2 lands on White Dot 2.
        Assert.Equal(Scene.Find("White Dot 2").transform.position, line.GetPosition(2));
        Assert.Equal(Colour("Red"), line.startColor);

        var start = Game.Get<SaveColor>("Red Start");
        // Setting isSetColor makes SaveColor copy the image colour into Color0 on a later frame.
        start.isSetColor = true;
        Game.Do("wait 0.1");
        Assert.Equal(Game.Get<Image>("Red Start").color, (Color)start.Color0);
    }
}
