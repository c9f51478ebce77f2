/*
 * Checks the first start and basic play: defaults saved on the first run and kept by Restart, and
 * menu audio labels and hint count following saved values. It also covers Play building the saved
 * level, drags growing and retracting a path, the win flow with its interstitial and background
 * change, and Back To Menu keeping progress.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunDefaultsAreSavedAndKeptAcrossANewStart()
    {
        Game.New();
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstGame"));
        // A value written directly survives Restart, which shows the first-run defaults do not
        // overwrite existing saves.
        PlayerPrefs.SetInt("Level", 7);
        Game.Restart();
        Assert.Equal(7, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
    }

    [Fact]
    public void FirstStartShowsTheMenuPlaysMusicAndFollowsTheSavedSwitchesAndHints()
    {
        Game.New();
        Assert.True(Scene.Visible("Menu"));
        // AudioSource.Heard records played clips in order, and the menu's music is the latest one.
        Assert.StartsWith("music", AudioSource.Heard.Last());
        Assert.Equal("    ON", Game.Get<UILabel>("Music Label").text);

        // Game.Saved applies the values to the running game, so the labels and mute below already
        // reflect them.
        Game.Saved(("music", 0), ("countHint", 2));
        Assert.Equal("         OFF", Game.Get<UILabel>("Music Label").text);
        Assert.Equal("    ON", Game.Get<UILabel>("Sound Label").text);
        Assert.True(MusicAndSoundsController.instance.AudioSourceMusic.mute);
        Assert.True(Scene.Find("Hint Count").activeSelf);
        Assert.Equal("2", Game.Get<UILabel>("Hint Count Label").text);
    }

    [Fact]
    public void TapToPlayMakesTheSavedLevelInPlaceOfTheMenu()
    {
        Game.Saved(("Level", 3));
        Game.Do("tap Play");
        Assert.Equal("LEVEL 3", Game.Get<UILabel>("Level Label").text);
        Assert.True(Scene.Visible("Game UI"));
        Assert.False(Scene.Visible("Menu"));
        Assert.True(MakeLevel.instance.Map.activeInHierarchy);
    }

    [Fact]
    public void ADragGrowsThePathCellByCellButNotToACellTooFarAway()
    {
        Game.New();
        // White Dot 3 is not next to the red start, so that drag adds nothing.
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 3");
        Assert.Equal("Red Start", Game.PathOf("Red"));
        Game.Do("drag Red, White Dot 1, White Dot 2");
        Assert.Equal("Red Start > White Dot 1 > White Dot 2", Game.PathOf("Red"));
        // A covered cell's tag becomes "0", and an uncovered one reads "1".
        Assert.Equal("0", Game.Tag("White Dot 2"));
        // Covering two of the four dots leaves DotCount at 2.
        Assert.Equal(2, GameController.instance.DotCount);
        // The line has one more point than the three cells on the path.
        Assert.Equal(4, Game.Get<LineRenderer>("Red").positionCount);
    }

    [Fact]
    public void DraggingBackOrTappingACoveredCellRetractsThePath()
    {
        Game.New();
        // Dragging back onto White Dot 1 drops White Dot 2 from the path and uncovers it.
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 1, White Dot 2, White Dot 1");
        Assert.Equal("Red Start > White Dot 1", Game.PathOf("Red"));
        Assert.Equal("1", Game.Tag("White Dot 2"));
        // Tapping the start cell retracts the whole path.
        Game.Do("tap Red Start");
        Assert.Equal("Red Start", Game.PathOf("Red"));
        Assert.Equal("1", Game.Tag("White Dot 1"));
        Assert.Equal(4, GameController.instance.DotCount);
    }

    [Fact]
    public void CoveringTheLastCellWinsAndNextMakesTheNextLevel()
    {
        Game.New();
        int ads = AdNetwork.InterstitialsShown;
        Game.Do("tap Play", "wait 1", "drag Red, White Dot 1, White Dot 2", "drag Blue, White Dot 3, White Dot 4");
        // The pass text is one of three ratings, so the test accepts any of them.
        Assert.Contains(Game.Get<UILabel>("Pass Label").text, new[] { "Perfect", "Excellent", "Great" });
        Assert.Equal("win", AudioSource.Heard.Last());
        // The next level is saved at the moment of winning, before the pass dialog appears.
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Game.Do("wait 2");
        Assert.True(Scene.Visible("Pass"));
        // Exactly one interstitial is shown by the time the pass dialog appears.
        Assert.Equal(ads + 1, AdNetwork.InterstitialsShown);
        Game.Do("tap Next Level", "wait 1");
        Assert.Equal("LEVEL 2", Game.Get<UILabel>("Level Label").text);
        Assert.False(Scene.Visible("Pass"));
        // After the next level the background fade has finished: both sprites match and the
        // overlay is fully transparent.
        Assert.Same(RandomBG.instance.SprBG1.sprite2D, RandomBG.instance.SprBG.sprite2D);
        Assert.Equal(0, RandomBG.instance.SprBG1.alpha);
        Assert.Equal("Red Start", Game.PathOf("Red"));
    }

    [Fact]
    public void BackToMenuReloadsTheSceneAndKeepsProgressAcrossANewStart()
    {
        Game.Saved(("Level", 5));
        // Back To Menu reloads the scene, and Restart afterwards still resumes at the saved Level
        // 5.
        Game.Do("tap Play", "tap Back To Menu");
        Assert.True(Scene.Visible("Menu"));
        Assert.False(Scene.Visible("Game UI"));
        Game.Restart();
        Game.Do("tap Play");
        Assert.Equal("LEVEL 5", Game.Get<UILabel>("Level Label").text);
    }
}
