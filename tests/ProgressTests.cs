/*
 * Plays the game through scripted taps, drags, keys and waits with Game.Do, seeds saved values
 * with Game.Saved, and then checks what is on screen and what PlayerPrefs hold. The tests cover
 * the challenge unlock and its own level list, the rewards at levels 16 and 21, and Coming Soon
 * and Reset after the last level. They also cover the level box, the guarded settings panel, the
 * store, the free hint video, rate and share, and the debug keys. Dispose clears store paid marks
 * so a product marked paid in one test cannot credit a later one.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : IDisposable
{
    /// <summary> Wins the basic level on screen and waits for the dialogs that follow. </summary>
    static readonly string[] Win = { "wait 1", "drag Red, White Dot 1, White Dot 2", "drag Blue, White Dot 3, White Dot 4", "wait 3" };

    /// <summary> A tap as the player's, without the second the player's tap lets pass after it. </summary>
    static bool TapNow(string name) => UICamera1.instance.Tap(Scene.Find(name));

    /// <summary>
    /// It reads the shown level, such as "LEVEL 1", rather than the saved counter.
    /// </summary>
    static string Level() => Game.Get<UILabel>("Level Label").text;

    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so this runs after
    /// every test in the class.
    /// </summary>
    public void Dispose() => Store.ForgetPaid();

    [Fact]
    public void ChallengeIsLockedUntilLevel20IsPassedThenPlaysItsOwnList()
    {
        Game.New();
        // Game.Do returns a log, and this text in it shows the tap was refused while the challenge
        // is locked.
        Assert.Contains("'Challenge' does not answer", Game.Do("tap Challenge"));
        Assert.True(Scene.Visible("Tips Unlock Challenge"));
        // Saving Level 21 means level 20 has been passed, and the unlock tip hides as soon as the
        // value is applied.
        Game.Saved(("Level", 21));
        Assert.False(Scene.Visible("Tips Unlock Challenge"));
        Game.Do("tap Challenge");
        Game.Do(Win);
        // The challenge starts its own list at LEVEL 1. Winning it moves LevelChallenger to 2
        // while Level stays 21, because the two counters are kept apart.
        Assert.Equal("LEVEL 1", Level());
        Assert.Equal(2, PlayerPrefs.GetInt("LevelChallenger"));
        Assert.Equal(21, PlayerPrefs.GetInt("Level"));
        Assert.True(Scene.Visible("Pass"));
        Game.Do("tap Next Level", "wait 3");
        Assert.False(Scene.Visible("Pass"));
        Assert.Equal("LEVEL 2", Level());
    }

    [Fact]
    public void Level16BringsTheRewardAndLevel21TheUnlockDialog()
    {
        // Winning saved level 15 reaches level 16, which brings the Reward dialog.
        Game.Saved(("Level", 15));
        Game.Do("tap Play");
        Game.Do(Win);
        Assert.True(Scene.Visible("Reward"));
        // Accept credits one hint, and key A steps back a level, so the same reward is offered
        // again and can be checked through its other button.
        Game.Do("tap Accept", "wait 1", "tap Next Level", "key A");
        Assert.Equal(1, PlayerPrefs.GetInt("countHint"));
        Game.Do(Win);
        Game.Do("tap x3 Hints");
        Assert.False(Scene.Visible("Reward"));
        // The one hint from Accept plus three from x3 Hints: 1 + 3 = 4.
        Assert.Equal(4, PlayerPrefs.GetInt("countHint"));

        // The second half reuses the running game: after level 20 is passed, the Unlock dialog
        // appears in place of Reward.
        Game.Saved(("Level", 20));
        Game.Do("tap Play");
        Game.Do(Win);
        Assert.True(Scene.Visible("Unlock"));
        Game.Do("tap Play Challenge", "wait 1");
        Assert.False(Scene.Visible("Unlock"));
        Assert.Equal("LEVEL 1", Level());
        Game.Do(Win);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelChallenger"));
        Assert.True(Scene.Visible("Pass"));
    }

    [Fact]
    public void ComingSoonAfterTheLastLevelAndResetGoesBackToLevel1AndUnlocksTheChallenge()
    {
        // The saved values put both lists at their last level: regular 114 and challenge 20.
        Game.Saved(("Level", 114), ("LevelChallenger", 20));
        Game.Do("tap Play");
        Game.Do(Win);
        Game.Do("tap Next Level", "wait 1");
        Assert.True(Scene.Visible("Coming Soon"));
        // The hint button is hidden while Coming Soon is shown.
        Assert.False(Scene.Visible("Hint"));
        Game.Do("tap Reset", "wait 1");
        Assert.False(Scene.Visible("Coming Soon"));
        Assert.Equal("LEVEL 1", Level());
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        // Reset builds level 1 straight away, so the map is active without going through the menu.
        Assert.True(MakeLevel.instance.Map.activeInHierarchy);

        Game.Do("tap Back To Menu", "tap Challenge");
        Game.Do(Win);
        Game.Do("tap Next Level", "wait 3");
        Assert.True(Scene.Visible("Coming Soon"));
        // The label still shows the finished challenge level until Reset; after Reset only
        // LevelChallenger returns to 1.
        Assert.Equal("LEVEL 21", Level());
        Game.Do("tap Reset", "wait 1");
        Assert.Equal("LEVEL 1", Level());
        Assert.Equal(1, PlayerPrefs.GetInt("LevelChallenger"));
    }

    [Fact]
    public void TheLevelBoxMakesTheTypedLevel()
    {
        Game.New();
        // The typed number goes into the level box, and Play Level builds that level directly.
        Game.Do("tap Play", "type 42", "tap Play Level", "wait 1");
        Assert.Equal("LEVEL 42", Level());
        Assert.Equal("Red Start", Game.PathOf("Red"));
        // A fresh level counts four uncovered white dots, and the path holds only its start cell.
        Assert.Equal(4, GameController.instance.DotCount);
    }

    [Fact]
    public void SettingsOpenAndCloseGuardedAndTheSwitchesMuteAndAreSaved()
    {
        Game.New();
        Assert.True(TapNow("Setting"));
        // After 0.3 s the exit tap is still refused, so the panel ignores taps for longer than
        // that after it opens.
        Host.RunSeconds(0.3f);
        Assert.False(TapNow("Exit Setting"));
        // The tutorial is not made while settings are open; it appears only after they close.
        Assert.Null(Scene.Find("Tutorial(Clone)"));
        Game.Do("wait 0.3", "tap Music", "tap Sound");
        Assert.True(MusicAndSoundsController.instance.AudioSourceMusic.mute);
        Assert.True(MusicAndSoundsController.instance.AudioSourceSounds.mute);
        // Switch labels are space-padded, and OFF has more leading spaces than ON.
        Assert.Equal("         OFF", Game.Get<UILabel>("Sound Label").text);
        Assert.True(TapNow("Exit Setting"));
        Host.RunSeconds(0.3f);
        Assert.False(TapNow("Setting"));
        Assert.NotNull(Scene.Find("Tutorial(Clone)"));
        Game.Do("wait 0.3");
        Assert.True(TapNow("Setting"));

        // Restart keeps PlayerPrefs, so the saved zeros are read again and the mute is reapplied.
        Game.Restart();
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("music"), PlayerPrefs.GetInt("volume")));
        Assert.Equal("         OFF", Game.Get<UILabel>("Music Label").text);
        Assert.True(MusicAndSoundsController.instance.AudioSourceSounds.mute);
    }

    [Fact]
    public void TheStoreCreditsNothingUnpaidAndAPaidProductWhenMarked()
    {
        Game.New();
        // Every store button is tapped without payment, and none of them may credit hints or
        // remove ads.
        Game.Do("tap Setting", "tap Remove Ads", "tap Restore", "tap Exit Setting", "tap Play", "tap Hint", "tap Buy 3 Hints", "tap Buy 7 Hints");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("countHint"), PlayerPrefs.GetInt("removeAds")));
        Assert.True(Scene.Visible("Get More Hint"));

        // Marking a product paid makes the store credit it the next time it is bought or restored.
        Store.MarkPaid("game_hint_7_199");
        Store.MarkPaid("game_199_noads");
        Assert.Contains("hints: 7", Game.Do("tap Buy 7 Hints"));
        Assert.False(Scene.Visible("Get More Hint"));
        Game.Do("tap Back To Menu", "tap Setting", "tap Remove Ads", "tap Exit Setting", "tap Play");
        // With ads removed, winning must not add to the interstitial count taken here.
        int ads = AdNetwork.InterstitialsShown;
        Game.Do(Win);
        Assert.True(Scene.Visible("Pass"));
        Assert.Equal(ads, AdNetwork.InterstitialsShown);

        Game.New();
        // The paid marks still stand, so Restore alone sets removeAds on the new run.
        Game.Do("tap Setting", "tap Restore");
        Assert.Equal(1, PlayerPrefs.GetInt("removeAds"));
    }

    [Fact]
    public void TheFreeHintVideoGivesOneHint()
    {
        Game.New();
        Game.Do("tap Play", "tap Hint");
        Assert.True(Scene.Visible("Get More Hint"));
        // The video credits exactly one hint and closes the Get More Hint dialog.
        Assert.Contains("hints: 1", Game.Do("tap Free Hint"));
        Assert.False(Scene.Visible("Get More Hint"));
        Assert.Equal(1, PlayerPrefs.GetInt("countHint"));
    }

    [Fact]
    public void RateAndShareOpenTheGamesAddresses()
    {
        Game.New();
        Game.Do("tap Setting", "tap Rate", "tap Share");
        // TakeLast(2) keeps the two most recent opens, Rate then Share in that order.
        Assert.Equal(new[] { "market://details?id=com.colordots.connect", "https://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=com.colordots.connect" },
            Application.OpenedURLs.TakeLast(2));
    }

    [Fact]
    public void DebugKeysMoveRemakeHintGoBackResetAndZoom()
    {
        Game.Saved(("Level", 2), ("LevelChallenger", 5));
        Game.Do("tap Play", "key A", "wait 1");
        // Key A steps down one level and saves it as well, so 2 becomes 1.
        Assert.Equal(("LEVEL 1", 1), (Level(), PlayerPrefs.GetInt("Level")));
        // At level 1 key A stays put, because there is no lower level.
        Game.Do("key A", "wait 1");
        Assert.Equal("LEVEL 1", Level());
        // Key D at level 114 stays at 114, since that is the last level.
        Game.Do("type 114", "tap Play Level", "key D", "wait 1");
        Assert.Equal(("LEVEL 114", 114), (Level(), PlayerPrefs.GetInt("Level")));
        // Key R remakes the level and drops the partial path back to its start.
        Game.Do("drag Red, White Dot 1", "key R", "wait 1");
        Assert.Equal("Red Start", Game.PathOf("Red"));
        Game.Do("key H");
        Assert.True(Scene.Visible("Hint 1"));
        float size = Camera.main.orthographicSize;
        Game.Do("key Y");
        // Key Y adds 0.1 to the camera size, and each U takes 0.1 off: size + 0.1 − 0.2 = size −
        // 0.1.
        Assert.Equal(size + 0.1f, Camera.main.orthographicSize, 3);
        Game.Do("key U", "key U");
        Assert.Equal(size - 0.1f, Camera.main.orthographicSize, 3);
        Game.Do("key A", "key A", "wait 2");
        Assert.Equal(("LEVEL 112", 112), (Level(), PlayerPrefs.GetInt("Level")));
        // Remaking levels repeatedly leaves exactly one GameController and logs no errors.
        Assert.Single(Host.SceneObjects(), g => g.GetComponent<GameController>() != null);
        Assert.Empty(Host.Errors);
        Game.Do("key Q");
        // Key Q resets both the regular and challenge counters to 1.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("LevelChallenger")));
        Game.Do("key B", "wait 1");
        Assert.True(Scene.Visible("Menu"));
    }
}
