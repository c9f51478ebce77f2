/*
 * Runs the menu and settings screen as a singleton that other scripts reach through instance.
 * Start restores the music and sound mute state from PlayerPrefs, and the settings toggles flip
 * that state and save it. The tap-to-play and challenge buttons build a level through MakeLevel
 * one frame later, then swap the menu for the gameplay UI and set a random background from
 * RandomBG. Other scripts drive it through public flags, which Update polls: a raised
 * flag_NextLevel becomes a background crossfade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSetting : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other components can use it from their Start; if two instances exist,
    /// the later Awake wins.
    /// </summary>
    public static GameSetting instance;

    public static int music, volume;

    /// <summary>
    /// Raised by other scripts. Update clears it on the next frame and starts EffectNextLevel, so
    /// each raise yields one crossfade.
    /// </summary>
    [HideInInspector] public bool flag_NextLevel;
    [HideInInspector] public bool isClickHint;
    [HideInInspector] public bool isClickRePlay;
    [HideInInspector] public bool isClickTaptoPlay;
    [HideInInspector] public bool isClickChanllenger;
    [HideInInspector] public bool isMoved;
    [HideInInspector] public bool flag_destroyTutorial;
    /// <summary>
    /// Set by _click_NextLevel, or by AutoClickNextLevel after its delay. It is cleared when Update
    /// handles flag_NextLevel.
    /// </summary>
    [HideInInspector] public bool isClickNextLevel;

    public GameObject targetLevel;

    #region UI ObjGame

    public GameObject taptoplay;
    public GameObject UIGamePlay;
    public GameObject ButtonBackToMenu;
    [SerializeField] private GameObject ButtonSettingSound;
    [SerializeField] private GameObject PanelSetting;
    [SerializeField] private GameObject BG;
    [SerializeField] private GameObject Tutorial;
    [SerializeField] private GameObject BlurObj;
    [SerializeField] private GameObject OnOffMusic;
    [SerializeField] private GameObject OnOffSound;

    #region BoxColliders
    /// <summary>
    /// Each button's collider is disabled on click so a second tap cannot start the same action
    /// twice. BoxSetting and BoxExitSetting are re-enabled by timed coroutines.
    /// </summary>
    [SerializeField] private BoxCollider BoxTapToPlay;
    [SerializeField] private BoxCollider BoxChallenge;
    [SerializeField] private BoxCollider BoxSetting;
    [SerializeField] private BoxCollider BoxExitSetting;
    #endregion

    #endregion

    private bool isClickTapPlay;

    private UISprite UISpritePannelSetting;
    private UILabel TextMusic;
    private UILabel TextSound;
    /// <summary> Những obj dùng để tween vòng tròn trong setting </summary>
    [SerializeField] private GameObject CirSound, CirMusic;
    [SerializeField] private UISprite UI2DSprite_CirSound, UI2DSprite_CirMusic;
    private TweenPosition TwPCirSound, TwPCirMusic;
    private TweenAlpha TwABlurObj;
    private TweenScale TwSPanelSetting;

    private float deltaPosYPannelSetting;

    /// <summary>
    /// False until the first Update, which uses it to instantiate the tutorial exactly once.
    /// </summary>
    private bool firstMakeTutorial;

    /// <summary>
    /// Kept so that a repeated AutoClickNextLevel call cancels the pending timer instead of running
    /// two.
    /// </summary>
    Coroutine coroNextLevel;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Caches the tween and label components, then restores both audio toggles. PlayerPrefs.GetInt
    /// returns 0 for a key never saved, so on a first launch music and sounds both start muted and
    /// show OFF.
    /// </summary>
    void Start()
    {
        TwABlurObj = BlurObj.GetComponent<TweenAlpha>();
        TwSPanelSetting = PanelSetting.GetComponent<TweenScale>();

        TextMusic = OnOffMusic.GetComponent<UILabel>();
        TextSound = OnOffSound.GetComponent<UILabel>();

        TwPCirSound = CirSound.GetComponent<TweenPosition>();
        TwPCirMusic = CirMusic.GetComponent<TweenPosition>();

        // ON plays the knob tween in reverse and OFF plays it forward. _click_SetMusic and
        // _click_SetVolume use the same pairing, so the knob position matches the stored value.
        if (PlayerPrefs.GetInt("music") == 1)// ON
        {
            TextMusic.text = "    ON";
            TextMusic.color = new Color32(0, 228, 255, 255);
            TwPCirMusic.PlayReverse();
            UI2DSprite_CirMusic.color = Color.white;
            MusicAndSoundsController.instance.AudioSourceMusic.mute = false;
        }
        else // OFF
        {
            TextMusic.text = "         OFF";
            TextMusic.color = new Color32(121, 121, 121, 255);
            TwPCirMusic.PlayForward();
            UI2DSprite_CirMusic.color = new Color32(135, 135, 135, 255);
            MusicAndSoundsController.instance.AudioSourceMusic.mute = true;
        }

        if (PlayerPrefs.GetInt("volume") == 1)// ON
        {
            TextSound.text = "    ON";
            TextSound.color = new Color32(0, 228, 255, 255);
            TwPCirSound.PlayReverse();
            TwPCirSound.ResetToBeginning();
            UI2DSprite_CirSound.color = Color.white;
            MusicAndSoundsController.instance.AudioSourceSounds.mute = false;
        }
        else // OFF
        {
            TextSound.text = "         OFF";
            TextSound.color = new Color32(121, 121, 121, 255);
            TwPCirSound.PlayForward();
            TwPCirSound.ResetToBeginning();
            UI2DSprite_CirSound.color = new Color32(135, 135, 135, 255);
            MusicAndSoundsController.instance.AudioSourceSounds.mute = true;
        }
    }

    /// <summary>
    /// Polls flags, because button handlers and other scripts set fields here rather than calling
    /// in.
    /// </summary>
    void Update()
    {

        if (!firstMakeTutorial)
        {
            firstMakeTutorial = true;
            Instantiate(Tutorial);
        }

        if (flag_NextLevel)
        {
            flag_NextLevel = false;
            isClickNextLevel = false;
            StartCoroutine(EffectNextLevel());
        }

        // Once the back-to-menu button is visible, tutorial mode is switched off. TouchPos then
        // reads real touches again instead of the positions written by Test.
        if(ButtonBackToMenu.activeInHierarchy && TouchPos.instance.isTutorial)
        {
            TouchPos.instance.isTutorial = false;
        }
    }

    /// <summary>
    /// Example: AutoClickNextLevel(2) at time 0 sets isClickNextLevel at 2 s. Calling it again with
    /// 2 at 1 s stops the first timer, so the flag becomes true at 3 s instead.
    /// </summary>
    public void AutoClickNextLevel(float delay)
    {
        if (coroNextLevel != null)
        {
            StopCoroutine(coroNextLevel);
        }
        coroNextLevel = StartCoroutine(ActiveClickNextLevel(delay));
    }

    IEnumerator ActiveClickNextLevel(float delay)
    {
        yield return new WaitForSeconds(delay);
        isClickNextLevel = true;
    }

    /// <summary> Đổi background ngẫu nhiên khi qua màn </summary>
    IEnumerator EffectNextLevel()
    {

        // Only levels started from tap-to-play get a new background. In challenge mode the
        // coroutine ends at once and the current background stays.
        if (isClickTaptoPlay)
        {

            // One random sprite goes on both overlay sprites, so the fade-in and the fade-out show
            // the same image.
            RandomBG.instance.SprBG1.sprite2D = RandomBG.instance.SprBG2.sprite2D = RandomBG.instance.RdBG();




            // The pass label fades out in 0.5 s, but only while the gameplay UI is shown.
            if (UIInGameController.instance.UIGamePlay.activeInHierarchy)
            {
                UIInGameController.instance.TwAPass.delay = 0;
                UIInGameController.instance.TwAPass.duration = 0.5f;
                UIInGameController.instance.TwAPass.PlayReverse();
            }

            // TwABG1 fades the overlay in from 0 to 1 over 0.5 s, and the coroutine waits that
            // long. The same tween then runs from 1 to 0. Duration, delay, from and to are all set
            // before each play because FadeTaptoPlay reuses this tween with other values.
            RandomBG.instance.TwABG1.duration = 0.5f;
            RandomBG.instance.TwABG1.delay = 0;
            RandomBG.instance.TwABG1.to = 1;
            RandomBG.instance.TwABG1.from = 0;
            RandomBG.instance.TwABG1.PlayForward();
            RandomBG.instance.TwABG1.ResetToBeginning();

            yield return new WaitForSeconds(0.5f);

            RandomBG.instance.TwABG1.duration = 0.5f;
            RandomBG.instance.TwABG1.delay = 0;
            RandomBG.instance.TwABG1.to = 0;
            RandomBG.instance.TwABG1.from = 1;
            RandomBG.instance.TwABG1.PlayForward();
            RandomBG.instance.TwABG1.ResetToBeginning();

            yield return new WaitForSeconds(0.1f);

            /// <summary> cai đặt màu background </summary>
            RandomBG.instance.SprBG.sprite2D = RandomBG.instance.SprBG1.sprite2D;

            // The new image was copied into the base SprBG 0.1 s into the fade-out. Setting the
            // overlay's alpha to 0 leaves the base carrying the background from then on.
            RandomBG.instance.SprBG1.color = new Color32(255, 255, 255, 0);





        }

    }

    #region Function

    /// <summary>
    /// Starts normal play. It disables its collider, marks the mode as tap-to-play, asks for the
    /// button sound, and stops the tutorial hand's path movement through Test.isStop before the
    /// level is built.
    /// </summary>
    public void _click_tapToPlay()
    {
        BoxTapToPlay.enabled = false;
        isClickTaptoPlay = true;
        isClickChanllenger = false;
        MusicAndSoundsController.instance.isSoundButton = true;
        Test.instance.isStop = true;

        StartCoroutine(FadeTaptoPlay());
    }

    /// <summary> Chọn Thách thức </summary>
    public void _click_Challenger()
    {
        // Same as _click_tapToPlay but in challenge mode; it also hides MakeLevel's ObjUnlock.
        BoxChallenge.enabled = false;
        isClickTaptoPlay = false;
        isClickChanllenger = true;
        MusicAndSoundsController.instance.isSoundButton = true;
        MakeLevel.instance.ObjUnlock.SetActive(false);
        Test.instance.isStop = true;

        StartCoroutine(FadeTaptoPlay());
    }

    IEnumerator FadeTaptoPlay()
    {
        // The level is built at the end of the frame, after the click handler has returned.
        // isClickChanllenger chooses currentLevelChallenger over currentLevel.
        yield return new WaitForEndOfFrame();

        if (!isClickChanllenger)
        {
            MakeLevel.instance.Make_Level(MakeLevel.instance.currentLevel);
        }
        else
        {
            MakeLevel.instance.Make_Level(MakeLevel.instance.currentLevelChallenger);
        }



        taptoplay.SetActive(false);
        UIGamePlay.SetActive(true);
        flag_destroyTutorial = true;
        // One random sprite is put on all three background sprites. TwABG1 then fades the overlay
        // from 1 to 0 over an identical base image.
        RandomBG.instance.SprBG2.sprite2D =RandomBG.instance.SprBG1.sprite2D = RandomBG.instance.SprBG.sprite2D = RandomBG.instance.RdBG();
        RandomBG.instance.TwABG1.to = 0;
        RandomBG.instance.TwABG1.from = 1;
        RandomBG.instance.TwABG1.PlayForward();
        RandomBG.instance.TwABG1.ResetToBeginning();
    }

    /// <summary>Click Rate </summary>
    public void _click_Rate()
    {
        GameServices.instance.Social.RateGame();
        MusicAndSoundsController.instance.isSoundButton = true;
    }

    /// <summary> Click Back to Menu</summary>
    public void _click_BackToMenu()
    {
        MusicAndSoundsController.instance.isSoundButton = true;
        // Reloads the GamePlay scene with 0.5 s fades out and in. This rebuilds the scene objects,
        // so the instance flags held here start over.
        AutoFade.LoadLevel("GamePlay", 0.5f, 0.5f, Color.clear);
    }

    /// <summary>Cập nhật cờ level ở GameController</summary>
    public void _click_RePlay()
    {
        // Only raises the flag; nothing in this class clears it.
        isClickRePlay = true;
    }

    /// <summary> Mở setting</summary>
    public void _click_SettingSound()
    {
        MusicAndSoundsController.instance.isSoundButton = true;
        // BoxSetting stays disabled while the panel is open and is re-enabled 0.5 s after
        // _click_ExitSetting.
        BoxSetting.enabled = false;

        TwABlurObj.PlayForward();

        TwSPanelSetting.PlayForward();
        TwSPanelSetting.ResetToBeginning();
        PanelSetting.SetActive(true);

        // Stops the tutorial hand and raises flag_destroyTutorial while the settings panel covers
        // the screen.
        Test.instance.isStop = true;
        flag_destroyTutorial = true;

        StartCoroutine(ActiveExit());
    }

    /// <summary>
    /// Keeps the exit collider off for 0.5 s after opening, so a tap in that first half second
    /// cannot close the panel.
    /// </summary>
    IEnumerator ActiveExit()
    {
        BoxExitSetting.enabled = false;
        yield return new WaitForSeconds(0.5f);
        BoxExitSetting.enabled = true;
    }

    /// <summary>Thoát setting</summary>
    public void _click_ExitSetting()
    {
        MusicAndSoundsController.instance.isSoundButton = true;
        TwABlurObj.PlayReverse();
        // The panel is hidden at once while only the blur fades back. A fresh tutorial instance is
        // spawned on exit, and BoxSetting returns 0.5 s later.
        PanelSetting.SetActive(false);

        Instantiate(Tutorial);
        StartCoroutine(ActiveSetting());
    }

    IEnumerator ActiveSetting()
    {
        yield return new WaitForSeconds(0.5f);
        BoxSetting.enabled = true;
    }

    // Mua gói bỏ quảng cáo
    public void _click_ADS()
    {
        GameServices.instance.InappPurchase.BuyProduct("game_199_noads");
        MusicAndSoundsController.instance.isSoundButton = true;
    }

    /// <summary> Mở tắt sound music</summary>
    public void _click_SetMusic()
    {
        MusicAndSoundsController.instance.isSoundButton = true;

        // Reads the saved value, not the current mute state. A 0 or a missing key switches music
        // on and saves 1; any other value switches it off and saves 0.
        if (PlayerPrefs.GetInt("music") == 0) // ON
        {
            TextMusic.text = "    ON";
            TextMusic.color = new Color32(0, 228, 255, 255);
            TwPCirMusic.PlayReverse();
            UI2DSprite_CirMusic.color = Color.white;
            PlayerPrefs.SetInt("music", 1);
            MusicAndSoundsController.instance.AudioSourceMusic.mute = false;
        }
        else //OFF
        {
            TextMusic.text = "         OFF";
            TextMusic.color = new Color32(121, 121, 121, 255);
            TwPCirMusic.PlayForward();
            UI2DSprite_CirMusic.color = new Color32(135, 135, 135, 255);
            PlayerPrefs.SetInt("music", 0);
            MusicAndSoundsController.instance.AudioSourceMusic.mute = true;
        }
    }
    public void _click_SetVolume()
    {
        MusicAndSoundsController.instance.isSoundButton = true;

        // Same toggle for sound effects, stored under the "volume" key and driving
        // AudioSourceSounds.
        if (PlayerPrefs.GetInt("volume") == 0)
        {
            TextSound.text = "    ON";
            TextSound.color = new Color32(0, 228, 255, 255);
            TwPCirSound.PlayReverse();
            UI2DSprite_CirSound.color = Color.white;
            PlayerPrefs.SetInt("volume", 1);
            MusicAndSoundsController.instance.AudioSourceSounds.mute = false;
        }
        else
        {
            TextSound.text = "         OFF";
            TextSound.color = new Color32(121, 121, 121, 255);
            TwPCirSound.PlayForward();
            UI2DSprite_CirSound.color = new Color32(135, 135, 135, 255);
            PlayerPrefs.SetInt("volume", 0);
            MusicAndSoundsController.instance.AudioSourceSounds.mute = true;
        }
    }

    /// <summary> Restore Purchase</summary>
    public void _click_RestorePurchase()
    {
        GameServices.instance.InappPurchase.RestorePurchases();
        MusicAndSoundsController.instance.isSoundButton = true;
    }

    /// <summary> Click Share </summary>
    public void _click_Share()
    {
        MusicAndSoundsController.instance.isSoundButton = true;
        GameServices.instance.Social.ShareGame();
    }

    // Chuyển màn tiếp theo khi game kết thúc
    public void _click_NextLevel()
    {
        // Raises the same flag that AutoClickNextLevel sets after its delay, but at once, and also
        // hides ObjUnlock.
        MusicAndSoundsController.instance.isSoundButton = true;
        isClickNextLevel = true;

        MakeLevel.instance.ObjUnlock.SetActive(false);

    }

    #endregion

}
