using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The first dot on a tutorial page is the one its demo drags.
    /// </summary>
    static string Way(string page) => Game.PathOf(Scene.Find(page).GetComponentsInChildren<DotController>()[0]);

    static string[] HeardSince(int count) => AudioSource.Heard.Skip(count).ToArray();

    [Fact]
    public void TheTutorialHandPlaysEachDemoPageSlidesOnResetsTheWonDemoAndGoesWithTheMenu()
    {
        Game.New();
        Assert.Contains("tutorial: page 1, Red: Red Start > White Dot 1 > White Dot 2\n", Game.Do("wait 3"));
        Assert.Contains("tutorial: page 2, Blue: Blue Start\n", Game.Do("wait 2"));
        // Page 2 sits 1000 units along, so the pages have slid by one.
        Assert.Equal(1000, Scene.Find("Tutorial Pages").transform.localPosition.x, 1);
        // Page 1's demo is taken back once its page is left.
        Assert.Equal("Red Start", Way("Tutorial Page 1"));
        Assert.Contains("tutorial: page 2, Blue: Blue Start > White Dot 1 > White Dot 2 > White Dot 3\n", Game.Do("wait 3.5"));
        Assert.Contains("tutorial: page 3, Green: Green Start > Again Dot 1 > White Dot 1 > White Dot 2 > White Dot 3 > Again Dot 1 > White Dot 4\n", Game.Do("wait 5"));
        Assert.Contains("tutorial: page 1, Red: Red Start\n", Game.Do("wait 2"));
        Assert.Equal("Green Start", Way("Tutorial Page 3"));
        // Page 3's won demo is reset, so its again dot needs two passes again.
        Assert.Equal("2", Game.Tag("Again Dot 1"));

        Game.Do("wait 3.5");
        Input.PressKey(KeyCode.B);
        Host.Frame();
        Vector3[] replay = iTweenPath.GetPath("New Path 1");
        Assert.Equal(replay[0], Test.instance.transform.position);
        Host.RunSeconds(0.25f);
        // After 0.25 s of a 1.5 s run the object sits a sixth of the way from the first point to
        // the second.
        Assert.Equal(Vector3.Lerp(replay[0], replay[1], 0.25f / 1.5f), Test.instance.transform.position);

        Game.Do("wait 1", "tap Setting");
        // Settings removes the tutorial, and closing it starts the tutorial again from page 1.
        Assert.Null(Scene.Find("Tutorial(Clone)"));
        Assert.Contains("tutorial: page 1, Red: Red Start > White Dot 1\n", Game.Do("tap Exit Setting", "wait 1.5"));
        Game.Do("tap Play");
        Assert.Null(Scene.Find("Tutorial(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayTappedWhileTheHandDragsGivesTheFingerBackToThePlayer()
    {
        Game.New();
        Game.Do("wait 1.5");
        // The tutorial hand holds the finger; tapping Play hands it back before the drag.
        Assert.True(TouchPos.instance.isTutorial);
        Game.Do("tap Play", "drag Red, White Dot 1, White Dot 2");
        Assert.False(TouchPos.instance.isTutorial);
        Assert.Equal("Red Start > White Dot 1 > White Dot 2", Game.PathOf("Red"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALevelsTipShowsAtMostThreeTimesAndClosesWhenTheLevelIsWon()
    {
        Game.Saved(("Level", 28), ("numTipsAgain", 2));
        Assert.Contains("tip: Let's go through it 2 times\n", Game.Do("tap Play"));
        // Showing the tip raises the count to 3, and at 3 it is never shown again.
        Assert.Equal(3, PlayerPrefs.GetInt("numTipsAgain"));
        Game.Do("drag Red, White Dot 1, White Dot 2", "drag Blue, White Dot 3, White Dot 4", "wait 1");
        Assert.False(Scene.Visible("Tips"));
        Game.Do("wait 1", "tap Next Level", "wait 1");
        Assert.Equal("LEVEL 29", Game.Get<UILabel>("Level Label").text);
        Assert.False(Scene.Visible("Tips"));
        Assert.Equal(3, PlayerPrefs.GetInt("numTipsAgain"));
    }

    [Fact]
    public void EachSoundPlaysOnceTheMusicMovesOnToAnotherTrackAndMutedSourcesStaySilent()
    {
        Game.Saved(("Level", 29));
        var music = MusicAndSoundsController.instance.AudioSourceMusic;
        string first = music.clip.name;
        int heard = AudioSource.Heard.Count;
        Game.Do("tap Play", "wait 1", "drag Red, Again Dot 1", "tap Red Start", "drag Red, Again Dot 1, White Dot 1", "drag Blue, Again Dot 1, White Dot 2");
        Assert.Equal(new[] { "button", "in dot", "out dot", "in dot", "in dot", "in dot", "in dot special", "in dot", "win" }, HeardSince(heard));
        // Waiting one whole clip ends the track, and a different one starts.
        Game.Do("wait " + music.clip.length);
        Assert.StartsWith("music", AudioSource.Heard.Last());
        Assert.NotEqual(first, AudioSource.Heard.Last());

        // Music and volume off mute both sources: nothing is heard, yet the track still changes.
        Game.Saved(("Level", 29), ("music", 0), ("volume", 0));
        music = MusicAndSoundsController.instance.AudioSourceMusic;
        heard = AudioSource.Heard.Count;
        first = music.clip.name;
        Game.Do("tap Play", "wait 1", "drag Red, Again Dot 1, White Dot 1", "wait " + music.clip.length);
        Assert.Empty(HeardSince(heard));
        Assert.NotEqual(first, music.clip.name);
    }

    [Fact]
    public void TheFpsLabelShowsAndTheBackgroundMapAndPickerFrameFollowTheScreen()
    {
        Game.New();
        Assert.Contains("fps: 16.7 ms (60 fps)\n", Game.Do("wait 1"));
        var bg = Scene.Find("Background").transform;
        // The x scale follows width over height: 0.5625 at the first resolution, 0.5 at 1080 by
        // 2160; y stays 10 / 19.2.
        Assert.Equal(10 * 0.5625f / 10.8f, bg.localScale.x, 4);
        Assert.Equal(10 / 19.2f, bg.localScale.y, 4);

        Game.Do("tap Play");
        Screen.SetResolution(1080, 2160, true);
        Game.Do("wait 0.1");
        Assert.Equal(10 * 0.5f / 10.8f, bg.localScale.x, 4);
        Assert.Equal(10 / 19.2f, bg.localScale.y, 4);
        Assert.Equal(0.01f * 0.5f / 0.5625f, MakeLevel.instance.Map.transform.localScale.x, 5);

        Scene.Find("Picker Grid").transform.localPosition = new Vector3(-150, 0, 0);
        Game.Do("wait 0.1");
        Assert.Equal(Scene.Find("Item 2").transform.position, Scene.Find("Picker Frame").transform.position);
    }
}
