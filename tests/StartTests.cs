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
        PlayerPrefs.SetInt("Level", 7);
        Game.Restart();
        Assert.Equal(7, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
    }
}
