/*
 * Manages the in-game hint counter and its panels. The count lives in countHint and is saved to
 * PlayerPrefs under "countHint" on every change, and the BGTextHint badge is shown whenever the
 * count is positive. Pressing hint spends one hint when the badge is up and otherwise opens the
 * GetMoreHint panel. Hints come from a rewarded ad, a purchase through GameServices, or the 1- and
 * 3-hint rewards. UnlockChallenge separately enables the challenge button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIInGameController : MonoBehaviour
{

    public static UIInGameController instance;


    [SerializeField] private GameObject BGTextHint;
    [SerializeField] private GameObject TipsUnlockChallenge;
    [SerializeField] private BoxCollider BoxChallenge;
    [SerializeField] private UILabel TextHint;
    [SerializeField] private UILabel Challenge1, TextWatchVideo;
    [SerializeField] private UISprite Challenge2;

    public GameObject GetMoreHint;
    public GameObject Pass;
    public GameObject ButtonHint;
    public GameObject UIGamePlay;
    public UILabel TextPass;

    [SerializeField] private List<UI2DSprite> ReActiveFreeHint;

    [HideInInspector] public TweenAlpha TwAPass;
    private TweenScale TwSGetMoreHint;

    private int countHint;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        TwAPass = Pass.GetComponent<TweenAlpha>();
        TwSGetMoreHint = GetMoreHint.GetComponent<TweenScale>();

        countHint = PlayerPrefs.GetInt("countHint");


        if (countHint > 0)
        {
            BGTextHint.SetActive(true);
            TextHint.text = countHint + "";
        }
    }

    // Xem có mở khóa challagence chưa
    public void UnlockChallenge()
    {

        // && binds tighter than ||. This unlocks when the collider is off and highLevel is above
        // 20, or when either reset key is 1; for example, highLevel 5 still unlocks if "resetPlay"
        // is 1.
        if (BoxChallenge.enabled == false && MakeLevel.instance.highLevel > 20 || PlayerPrefs.GetInt("resetChallenge") == 1 || PlayerPrefs.GetInt("resetPlay") == 1)
        {
            Challenge1.color = Challenge2.color = Color.white;
            BoxChallenge.enabled = true;
            TipsUnlockChallenge.SetActive(false);


        }


    }

    /// <summary>
    /// Reloads the count from PlayerPrefs rather than trusting the field, then closes the panel.
    /// The coroutine's own badge refresh runs 0.3 s later with the reloaded value.
    /// </summary>
    public void DoneBuyHint()
    {
        StartCoroutine(ExitGetMoreHint());

        countHint = PlayerPrefs.GetInt("countHint");
        if (countHint > 0)
        {
            BGTextHint.SetActive(true);
            TextHint.text = countHint + "";
        }
    }
    #region Function



    /// <summary>
    /// Bật tắt đồ họa của get more hint
    /// </summary>
    public void _click_ExitHint()
    {
        MusicAndSoundsController.instance.isSoundButton = true;
        StartCoroutine(ExitGetMoreHint());
    }


    public void _click_FreeHint()
    {
        MusicAndSoundsController.instance.isSoundButton = true;

        GameServices.instance.Advertisement.ShowRewardedADS();
    }


    /// <summary>
    /// Mua hint bằng tiền thật
    /// </summary>
    public void _click_BuyHint1()
    {
        MusicAndSoundsController.instance.isSoundButton = true;

        GameServices.instance.InappPurchase.BuyProduct("game_hint_3_099");
    }
    /// <summary>
    /// Mua hint bằng tiền thật
    /// </summary>
    public void _click_BuyHint2()
    {
        MusicAndSoundsController.instance.isSoundButton = true;


        GameServices.instance.InappPurchase.BuyProduct("game_hint_7_199");
    }

    /// <summary>
    /// Click hint
    /// </summary>
    public void _click_Hint()
    {
        MusicAndSoundsController.instance.isSoundButton = true;
        // Badge visibility stands in for having hints. A hidden badge opens the GetMoreHint panel
        // and hides the gameplay UI; a shown badge spends one hint.
        if (!BGTextHint.activeInHierarchy)
        {


            TwSGetMoreHint.PlayForward();
            TwSGetMoreHint.ResetToBeginning();
            GetMoreHint.SetActive(true);
            UIGamePlay.SetActive(false);
        }
        else
        {

            GameSetting.instance.isClickHint = true;
            countHint--;
            PlayerPrefs.SetInt("countHint", countHint);
            // Hiding the badge at zero makes the next press open the panel instead of taking the
            // count below zero.
            if (countHint < 1) { BGTextHint.SetActive(false); }
            TextHint.text = countHint + "";
        }

    }

    /// <summary>
    /// Chấp nhận nhận thêm Hint
    /// </summary>
	public void _click_Accept()
    {
        Debug.Log("_click_Accept");
        MusicAndSoundsController.instance.isSoundButton = true;
        
        
        MakeLevel.instance.ObjReward.SetActive(false);

        // Adds one hint and saves it at once. _click_x3Hint does the same with three, and both
        // hide MakeLevel's reward object.
        countHint += 1;
        TextHint.text = countHint + "";

        BGTextHint.SetActive(true);
        PlayerPrefs.SetInt("countHint", countHint);


        
    }

    public void _click_x3Hint()
    {

        Debug.Log("_click_x3Hint");
        MusicAndSoundsController.instance.isSoundButton = true;
        
        MakeLevel.instance.ObjReward.SetActive(false);
        countHint += 3;
        TextHint.text = countHint + "";
        BGTextHint.SetActive(true);
        PlayerPrefs.SetInt("countHint", countHint);

        
    }

    IEnumerator ExitGetMoreHint()
    {
        // The panel plays its scale tween in reverse for 0.3 s before it is deactivated and the
        // gameplay UI returns.
        TwSGetMoreHint.PlayReverse();
        yield return new WaitForSeconds(0.3f);
        GetMoreHint.SetActive(false);
        UIGamePlay.SetActive(true);

        if (countHint > 0)
        {
            BGTextHint.SetActive(true);
            TextHint.text = countHint + "";
        }
    }


    #endregion
}
