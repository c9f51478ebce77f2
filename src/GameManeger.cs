/*
 * Seeds the saved settings and progress keys in PlayerPrefs the first time the game runs, and
 * declares static fields that hold default values.
 */
using UnityEngine;

public class GameManeger : MonoBehaviour
{
    void Awake()
    {
        // GetInt returns 0 for a missing key, so on a fresh install this block runs once and then
        // sets isFirstGame to 1, which skips it later; the keys below start progress at level 1
        // and every counter at 0.
        if (PlayerPrefs.GetInt("isFirstGame") != 1)
        {
            PlayerPrefs.SetInt("isFirstGame", 1);
            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.SetInt("volume", 1);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("currentLevel", 1);
            PlayerPrefs.SetInt("LevelChallenger", 1);
            PlayerPrefs.SetInt("currentLevelChallenger", 1);
            PlayerPrefs.SetInt("countHint", 0);
            PlayerPrefs.SetInt("numUseFreeHint", 0);
            PlayerPrefs.SetInt("resetChallenge", 0);
            PlayerPrefs.SetInt("resetPlay", 0);
            PlayerPrefs.SetInt("numTipsAgain", 0);
            PlayerPrefs.SetInt("numTipsMix", 0);
            PlayerPrefs.SetInt("numTipsSlide", 0);
            PlayerPrefs.SetInt("numTipsJump", 0);
        }

    }

    /// <summary>
    /// Awake neither reads nor writes these statics; they start from their own initializers.
    /// </summary>
    public static int isFirstGame;

    // lưu Level
    public static int Level = 1;

    public static int currentLevel = 1;

    // lưu Level Challeng
    public static int LevelChallenger = 1;

    public static int currentLevelChallenger = 1;

    // lưu thông tin music
    public static int music = 1;

    public static int volume = 1;
    public static int countHint;
    public static int numUseFreeHint;

}
