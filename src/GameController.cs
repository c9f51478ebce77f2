/*
 * Runs the end-of-level, hint and replay flow by polling flags that other scripts raise and
 * clearing each one it handles. When Ktra is set and DotCount has reached zero, Update marks the
 * win, shrinks the dots, advances and saves level progress, then hands over to WaitingNextLevel,
 * which plays the transition, waits for the next-level click and rebuilds the map through
 * MakeLevel. With the tap-to-play object active it runs Reset instead, and the level is not
 * advanced. Replay re-clicks each dot in turn by writing DotClick and isClick, the same fields
 * that _click fills from UI input.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by other scripts; if more than one controller wakes, they see the last
    /// one.
    /// </summary>
    public static GameController instance;

    [HideInInspector]
    public bool flag_Win;

    [HideInInspector]
    public bool isClick;

    [HideInInspector]
    public bool replay;

    /// <summary>
    /// Raised elsewhere to request the win check; Update clears it so the check runs once per
    /// request.
    /// </summary>
    [HideInInspector]
    public bool Ktra;

    [HideInInspector]
    public bool isReset;

    [HideInInspector]
    public bool isClickSlide;

    [HideInInspector]
    public bool isClickStartJump;

    // set khoảng cách Level thẳng
    [SerializeField]
    private List<RectTransform> thamChieuKcThang;

    // khoảng cách 2 điểm tối thiểu
    public float KcThang = 0;

    // Màu của những chấm
    [SerializeField]
    private List<DotController> AllColor;

    [SerializeField]
    private GameObject Animal;

    // Nhận Dot điều khiển
    [HideInInspector]
    public GameObject DotClick;

    // Bài hướng dẫn chơi
    [SerializeField]
    private List<GameObject> Hint;
    [HideInInspector]
    public GameObject Dot_click;

    public int DotCount;

    private TweenAlpha TwA_Animal;

    [SerializeField]
    private TweenAlpha TwA;

    private void Awake()
    {
        // Khởi tạo
        instance = this;
    }

    /// <summary>
    /// Waits 0.6 s before measuring, so KcThang stays 0 until then; the distance is taken between
    /// the two references' world positions, and in tutorial mode a CanvasGroup is added and kept in
    /// cg.
    /// </summary>
    private IEnumerator DelaySetKcThang()
    {
        yield return new WaitForSeconds(.6f);
        KcThang = Vector2.Distance(thamChieuKcThang[0].position, thamChieuKcThang[1].position);
        if (isTutorial)
        {
            cg = gameObject.AddComponent<CanvasGroup>();
        }
    }

    public bool isTutorial;
    private CanvasGroup cg;

    private void Start()
    {
        StartCoroutine(DelaySetKcThang());
        if (Animal != null)
        {
            TwA_Animal = Animal.GetComponent<TweenAlpha>();
        }
    }

    /// <summary>
    /// Each block polls its own flag, so the win check, the hint request and the replay request can
    /// all be served in the same frame.
    /// </summary>
    private void Update()
    {
        // Nếu đã Game over
        if (Ktra)
        {
            // Xét giá trị đúng 1 lần
            Ktra = false;

            // Nếu đuổi hết các chấm thì thắng
            if (DotCount <= 0)
            {
                // Nếu là chơi tutorial thì ko chơi Sound
                if (!GameSetting.instance.taptoplay.activeInHierarchy)
                {

                    // Sound Win
                    MusicAndSoundsController.instance.isSoundWin = true;
                }

                // ko Nhấn chuyển Level nhanh
                GameSetting.instance.isClickNextLevel = false;

                // Báo là đã thắng
                flag_Win = true;

                //// hiệu ứng
                foreach (DotController i in AllColor)
                {
                    // Setting Once and playing the tween in reverse scales every dot down a single
                    // time; Active later switches the tween back to PingPong.
                    i.DotImg.GetComponent<TweenScale>().style = UITweener.Style.Once;
                    i.DotImg.GetComponent<TweenScale>().PlayReverse();
                }

                // Unlocking the challenge and hiding the hint button happen only while the
                // gameplay UI is shown.
                if (UIInGameController.instance.UIGamePlay.activeInHierarchy)
                {
                    UIInGameController.instance.UnlockChallenge();
                    UIInGameController.instance.ButtonHint.SetActive(false);
                }


                // nếu phải tutorial thì đóng lại để nl xem hướng dẫn
                if (!GameSetting.instance.taptoplay.activeInHierarchy)
                {

                    // ẩn hint
                    foreach (GameObject i in Hint)
                    {
                        i.SetActive(false);
                    }
                    // These ranges are tested before currentLevel is incremented below, so they
                    // refer to the level just won.
                    if (!GameSetting.instance.isClickChanllenger)
                    {
                        if ((MakeLevel.instance.currentLevel >= 26 && MakeLevel.instance.currentLevel <= 28)
                        || (MakeLevel.instance.currentLevel >= 65 && MakeLevel.instance.currentLevel <= 67)
                        || (MakeLevel.instance.currentLevel >= 81 && MakeLevel.instance.currentLevel <= 83)
                        || (MakeLevel.instance.currentLevel >= 91 && MakeLevel.instance.currentLevel <= 93))
                        {
                            MakeLevel.instance.TwATips.PlayReverse();
                        }
                    }
                    else
                    {
                        /// đóng winning
                        if ((MakeLevel.instance.currentLevelChallenger <= 9) ||
                          (MakeLevel.instance.currentLevelChallenger >= 18 && MakeLevel.instance.currentLevelChallenger <= 20))
                        {
                            // Challenge levels 9 and below, or 18 to 20, close the tips panel in
                            // the same way.
                            MakeLevel.instance.TwATips.PlayReverse();
                        }
                    }

                    // Level mới
                    // màn chơi tiếp theo
                    if (!GameSetting.instance.isClickChanllenger)
                    {
                        MakeLevel.instance.currentLevel++;
                        // highLevel rises by one only when the new level passes it: winning level
                        // 10 with highLevel 10 gives currentLevel 11 and saves 11 under "Level",
                        // while winning level 5 saves nothing.
                        if (MakeLevel.instance.currentLevel > MakeLevel.instance.highLevel)
                        {
                            MakeLevel.instance.highLevel++;
                            PlayerPrefs.SetInt("Level", MakeLevel.instance.highLevel);
                        }
                    }
                    else
                    {
                        MakeLevel.instance.currentLevelChallenger++;
                        // Challenge progress follows the same rule under the "LevelChallenger"
                        // key.
                        if (MakeLevel.instance.currentLevelChallenger > MakeLevel.instance.highLevelChallenger)
                        {
                            MakeLevel.instance.highLevelChallenger++;
                            PlayerPrefs.SetInt("LevelChallenger", MakeLevel.instance.highLevelChallenger);
                        }
                    }
                    StartCoroutine(WaitingNextLevel());
                }
                else
                {
                    // With tap-to-play active no progress is made, and Reset puts the same board
                    // back.
                    StartCoroutine(Reset());
                }
                // Range with int bounds excludes the upper bound, so i1 is 0, 1 or 2, and each
                // value picks one caption.
                int i1 = Random.Range(0, 3);
                if (i1 == 0)
                {
                    UIInGameController.instance.TextPass.text = "Perfect";
                }
                else if (i1 == 1)
                {
                    UIInGameController.instance.TextPass.text = "Excellent";
                }
                else if (i1 == 2)
                {
                    UIInGameController.instance.TextPass.text = "Great";
                }
            }
        }

        if (GameSetting.instance.isClickHint)
        {
            GameSetting.instance.isClickHint = false;
            // Reveals only the first hidden hint in list order. Showing the first hint also asks
            // for a replay so the board restarts, and showing the last one hides the hint button.
            // The checks compare names, so a hint that shares Hint[0]'s name also triggers the
            // replay.
            foreach (GameObject i in Hint)
            {
                if (!i.activeInHierarchy)
                {
                    i.SetActive(true);
                    if (i.name == Hint[0].name)
                    {
                        GameSetting.instance.isClickRePlay = true;
                    }

                    if (i.name == Hint[Hint.Count - 1].name)
                    {
                        UIInGameController.instance.ButtonHint.SetActive(false);
                    }
                    break;
                }
            }
        }

        // nhấn phím replay thì dừng lại
        if (GameSetting.instance.isClickRePlay && !flag_Win)
        {
            if (!GameSetting.instance.taptoplay.activeInHierarchy)
            {

                // Hỏi có muốn replay
                MusicAndSoundsController.instance.isSoundButton = true;
            }
            // Clearing the flag before starting the coroutine starts Replay once per press; the
            // request is ignored while flag_Win is set.
            GameSetting.instance.isClickRePlay = false;
            StartCoroutine(Replay());
        }
    }

    /// <summary>
    /// Dots are handled one at a time in AllColor order. Mixing, jumping and copy dots are skipped,
    /// and each dot's click targets its first DotComplete entry.
    /// </summary>
    private IEnumerator Replay()
    {
        foreach (DotController i in AllColor)
        {
            if (i.isActiveAndEnabled == true && i.ImColorMix == false &&
                i.isJumper == false && !i.isCopy)
            {
                // Fills the same DotClick and isClick fields as _click, and raises replay as well.
                DotClick = i.DotComplete[0];
                isClick = true;
                replay = true;

                // delay 0.02s để Add vào List và Remove các phần tử đã add trước đó
                yield return new WaitForSeconds(0.02f);

                // chờ animation slide kết thúc
                yield return new WaitWhile(() => isClick == true);

                // ktra số phần tử trong List = 1 nghĩa là chỉ còn sót lại Dot cần check
                // Nếu Second Dot trong List có ImColorMix == true thì List > 1
                yield return new WaitWhile(() => i.DotComplete.Count != 1);
            }
        }
    }

    /// <summary>
    /// Fades TwA out after 1 s, waits for GameSetting.isMoved and clears it, then sends each dot
    /// back to its first DotComplete entry while Active hides it; 2 s later TwA fades back in.
    /// </summary>
    private IEnumerator Reset()
    {
        yield return new WaitForSeconds(1f);
        TwA.from = 1;
        TwA.to = 0;
        TwA.delay = 0.6f;
        TwA.duration = 0.1f;
        TwA.ResetToBeginning();
        TwA.PlayForward();

        yield return new WaitWhile(() => GameSetting.instance.isMoved == false);
        GameSetting.instance.isMoved = false;
        foreach (DotController i in AllColor)
        {
            StartCoroutine(Active(i));
            i.ComeBackTo(i.DotComplete[0], false);
        }

        yield return new WaitForSeconds(2f);
        TwA.from = 0;
        TwA.to = 1;
        TwA.duration = 0.1f;
        TwA.ResetToBeginning();
        TwA.PlayForward();
    }

    /// <summary>
    /// Hides the dot and drops its line far back in the sorting order (-18) for 0.5 s, with
    /// dontSetColor blocking color updates. It then restores order -1 and clears flag_Win, so the
    /// _click and replay checks pass again.
    /// </summary>
    private IEnumerator Active(DotController i)
    {
        i.dontSetColor = true;
        i.mLineRenderer.sortingOrder = -18;
        i.Dot_img.color = Color.clear;
        i.gameObject.GetComponent<Image>().color = Color.clear;
        i.DotImg.GetComponent<TweenScale>().style = UITweener.Style.PingPong;
        i.DotImg.GetComponent<TweenScale>().PlayForward();
        i.DotImg.GetComponent<TweenScale>().ResetToBeginning();
        yield return new WaitForSeconds(.5f);
        flag_Win = false;
        i.activeEffectWin = false;
        i.dontSetColor = false;

        i.mLineRenderer.sortingOrder = -1;
    }

    /// <summary>
    /// UI click handler, ignored after a win or while the GetMoreHint panel is open. Every accepted
    /// call stores the selected object in both fields, but isClick is raised only for objects
    /// tagged "0" or with names containing "Again".
    /// </summary>
    public void _click()
    {
        // nếu ko thắng và ko nhấn menu gợi ý
        if (!flag_Win && !UIInGameController.instance.GetMoreHint.activeInHierarchy)
        {
            Dot_click = DotClick = EventSystem.current.currentSelectedGameObject;
            if (DotClick.tag == "0" || DotClick.name.IndexOf("Again") != -1)
            {
                isClick = true;
            }
        }

    }

    public void _click_reset()
    {
        isReset = true;
    }

    IEnumerator WaitingNextLevel()
    {
        // tìm số lớn nhất
        int Max = AllColor[0].DotComplete.Count;
        // delay stays 0 unless the Animal branch runs, and later it chooses the exit animation.
        float delay = 0;

        foreach (DotController i in AllColor)
        {
            if (Max < i.DotComplete.Count)
            {
                Max = i.DotComplete.Count;
            }
        }

        // Waits 0.08 s per entry of the longest DotComplete list: counts of 3, 5 and 2 give 5 ×
        // 0.08 = 0.4 s.
        yield return new WaitForSeconds(Max * 0.08f);

        // In normal mode currentLevel was already incremented in Update, so these checks test the
        // number of the next level.
        if (GameSetting.instance.isClickTaptoPlay && MakeLevel.instance.currentLevel == 16)
        {
            yield return new WaitForSeconds(0.1f);
            MakeLevel.instance.ObjReward.SetActive(true);
        }

        if (GameSetting.instance.isClickTaptoPlay && MakeLevel.instance.currentLevel == 21)
        {
            yield return new WaitForSeconds(0.1f);
            MakeLevel.instance.ObjUnlock.SetActive(true);
        }

        GameSetting.instance.isClickNextLevel = false;
        if (Animal != null)
        {
            RandomBG.instance.SprBG2.sprite2D = RandomBG.instance.RdBG();

            // ani move animal

            TwA_Animal.duration = 2.0f;
            TwA_Animal.delay = 0.0f;
            TwA_Animal.PlayForward();
            TwA_Animal.ResetToBeginning();
            delay = 3.0f;

            // ani background
            RandomBG.instance.TwABG2.duration = 1.8f;
            RandomBG.instance.TwABG2.delay = 0f;
            RandomBG.instance.TwABG2.to = 1;
            RandomBG.instance.TwABG2.from = 0;
            RandomBG.instance.TwABG2.PlayForward();
            RandomBG.instance.TwABG2.ResetToBeginning();

            // The CanvasGroup added here fades everything under this object.
            CanvasGroup cg = gameObject.AddComponent<CanvasGroup>();
            // ani Fade Out
            foreach (DotController i in AllColor)
            {
                if (i.isActiveAndEnabled)
                {
                    // Each active dot's line gets a new TweenAlpha that fades it from 1 to 0 over
                    // 0.75 s.
                    TweenAlpha tr = i.mLineRenderer.gameObject.AddComponent<TweenAlpha>();
                    tr.from = 1;
                    tr.to = 0;
                    tr.duration = 0.75f;
                    tr.ResetToBeginning();
                    tr.PlayForward();
                }
            }
            
            // iTween.FloatUpdate eases alpha toward 0 on each fixed step, and the loop ends once
            // alpha is at or below 0.001.
            while (cg.alpha > 0.001f)
            {
                cg.alpha = iTween.FloatUpdate(cg.alpha, 0, 3f);
                yield return new WaitForFixedUpdate();
            }
            GameSetting.instance.AutoClickNextLevel(12.5f);
        }
        else
        {
            // Without the Animal, the coroutine waits for the reward panel to close and, at level
            // 21, for the unlock panel too. At level 21 it stops early unless isClickTaptoPlay is
            // set, so neither the dialog nor the level load follows.
            GameSetting.instance.AutoClickNextLevel(10f);
            yield return new WaitWhile(() => MakeLevel.instance.ObjReward.activeInHierarchy);
            if (MakeLevel.instance.currentLevel == 21)
            {
                yield return new WaitWhile(() => MakeLevel.instance.ObjUnlock.activeInHierarchy);
                if (!GameSetting.instance.isClickTaptoPlay)
                {
                    yield break;
                }
            }
        }

        yield return new WaitForSeconds(1f);


        // Show Intersitial ADS
        GameServices.instance.Advertisement.ShowIntersitialADS();

        // Winning dialog
        UIInGameController.instance.TwAPass.delay = 0;
        UIInGameController.instance.TwAPass.duration = 0.3f;
        UIInGameController.instance.Pass.SetActive(true);
        UIInGameController.instance.TwAPass.PlayForward();

        yield return new WaitWhile(() => GameSetting.instance.isClickNextLevel == false);

        // Thay sprite
        RandomBG.instance.SprBG1.sprite2D = RandomBG.instance.SprBG2.sprite2D;
        RandomBG.instance.SprBG.sprite2D = RandomBG.instance.SprBG2.sprite2D;

        // Clear màn chơi
      
        GameSetting.instance.flag_NextLevel = true;
        yield return new WaitForSeconds(0.2f);

        // A delay of 0 means the Animal branch did not run, so the map scales from 0.010 to 0.015
        // instead of playing the animal exit.
        if (delay == 0)
        {
            TweenScale tran = MakeLevel.instance.Map.GetComponent<TweenScale>();
            tran.to = Vector3.one * 0.015f;
            tran.from = Vector3.one * 0.010f;
            tran.PlayForward();
            tran.ResetToBeginning();
        }
        else
        {
            TwA_Animal.PlayReverse();

            UIInGameController.instance.TwAPass.delay = 0;
            UIInGameController.instance.TwAPass.duration = 2.5f;
            UIInGameController.instance.TwAPass.PlayReverse();


            yield return new WaitForSeconds(2f);
            // No yield follows, so the background swap and level rebuild below still run in this
            // step after the object is deactivated.
            gameObject.SetActive(false);
            RandomBG.instance.SprBG.sprite2D = RandomBG.instance.SprBG2.sprite2D;
            RandomBG.instance.TwABG2.PlayReverse();

        }

        // The map is rebuilt from whichever counter Update advanced for the active mode.
        if (GameSetting.instance.isClickChanllenger)
        {
            MakeLevel.instance.Make_Level(MakeLevel.instance.currentLevelChallenger);
        }
        else
        {
            MakeLevel.instance.Make_Level(MakeLevel.instance.currentLevel);
        }

    }
}
