/*
 * Builds levels from two serialized prefab lists, one for normal play and one for challenge mode,
 * chosen by GameSetting.isClickChanllenger; level n uses element n - 1. Make_Level instantiates
 * straight away when no Map exists, and otherwise hands off to DelayDestroy, which hides the old
 * Map, builds the new one and destroys the old one after the intro tween. A level past the end of
 * the list plays the coming-soon fade and hides the hint button. Progress and how often each tip
 * has been shown are kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MakeLevel : MonoBehaviour
{
	public static MakeLevel instance = null;
	
	public static int numTipsAgain;
	
	public static int numTipsMix;
	
	public static int numTipsSlide;
	
	public static int numTipsJump;
	
	public static int resetChallenge;
	
	public static int resetPlay;
	
	/// <summary>
	/// True from a Make_Level call until a level is built; while true, a new call stops the pending
	/// DelayDestroy.
	/// </summary>
	public bool flag_makeLevel;
	
	public bool flagReset;
	
	public int currentLevel;
	
	public int highLevel;
	
	public int currentLevelChallenger;
	
	public int highLevelChallenger;
	
	public GameObject ObjReward;
	
	public GameObject ObjUnlock;

	[SerializeField]
	private List<Attacks> list_Attack;
	
	[SerializeField]
	private List<Attacks> list_AttackChallenger;
	
	Attacks attacks;
	
	/// <summary>
	/// Handle of the running DelayDestroy, kept so a later Make_Level can stop it.
	/// </summary>
	Coroutine delayDestroy;
	
	public GameObject Map;
	
	public Canvas CanvasMap;

	public TweenAlpha TwATips;
	
	public TweenAlpha TwAComingSoon;
	
	[SerializeField]
    private Transform TipsTrsf;
    
	[SerializeField]
    private UILabel TipsText;
    
    [SerializeField]
    private UISprite TipsSprite;
    
    /// <summary>
    /// Sprite names given to TipsSprite.spriteName, one per tip type.
    /// </summary>
    string Again_Spr = "Hoa";
    
	string Slide_Spr = "Truot";
    
    string Mix_Spr = "tron mau";
    
    string Jump_Spr = "ho den";
    
    [SerializeField]
    private UILabel mLevel;
    
    [SerializeField]
    private Text Level;
    
    /// <summary>
    /// In-memory copies of the PlayerPrefs tip counters; both are raised together, so each tip
    /// stops appearing once its count reaches 3.
    /// </summary>
    int current_numTipsAgain;
    
    int current_numTipsMix;
    
    int current_numTipsSlide;
    
    int current_numTipsJump;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with both progress
		// values at 0.
		currentLevel = highLevel = PlayerPrefs.GetInt("Level");
		currentLevelChallenger = highLevelChallenger = PlayerPrefs.GetInt("LevelChallenger");		
		
		current_numTipsAgain = PlayerPrefs.GetInt("numTipsAgain");
		current_numTipsMix = PlayerPrefs.GetInt("numTipsMix");
		current_numTipsSlide = PlayerPrefs.GetInt("numTipsSlide");
		current_numTipsJump = PlayerPrefs.GetInt("numTipsJump");

		UIInGameController.instance.UnlockChallenge();
	}
	
	void Update()
	{
		// A and D step the active mode's level down or up, clamp it to 1..list count, rebuild it
		// and save it. For example, D on level 30 of a 30-entry list stays at 30. R rebuilds the
		// level, H requests a hint, B reloads GamePlay with a fade, Q resets both progress values
		// to 1, and Y and U change the camera size by 0.1.
		if (Input.GetKeyDown(KeyCode.A))
		{
			if (GameSetting.instance.isClickChanllenger == false)
			{
				--currentLevel;
				if (currentLevel < 1)
				{
					currentLevel = 1;
				}
				Make_Level(currentLevel);
				PlayerPrefs.SetInt("Level", currentLevel);
			}
			else
			{
				--currentLevelChallenger;
				if (currentLevelChallenger < 1)
				{
					currentLevelChallenger = 1;
				}
				Make_Level(currentLevelChallenger);
				PlayerPrefs.SetInt("LevelChallenger", currentLevelChallenger);				
			}		
		}
		else if (Input.GetKeyDown(KeyCode.D))
		{
			if (GameSetting.instance.isClickChanllenger == false)
			{			
				++currentLevel;
				if (currentLevel > list_Attack.Count)
				{
					currentLevel = list_Attack.Count;
				}
				Make_Level(currentLevel);
				PlayerPrefs.SetInt("Level", currentLevel);				
			}
			else
			{
				++currentLevelChallenger;
				if (currentLevelChallenger > list_AttackChallenger.Count)
				{
					currentLevelChallenger = list_AttackChallenger.Count;
				}
				Make_Level(currentLevelChallenger);
				PlayerPrefs.SetInt("LevelChallenger", currentLevelChallenger);				
			}
		}
		else if (Input.GetKeyDown(KeyCode.R))
		{
			if (GameSetting.instance.isClickChanllenger == false)
			{			
				Make_Level(currentLevel);
			}
			else
			{
				Make_Level(currentLevelChallenger);				
			}
		}
		else if (Input.GetKeyDown(KeyCode.H))
		{
			GameSetting.instance.isClickHint = true;	
		}
		else if (Input.GetKeyDown(KeyCode.B))
		{
			MusicAndSoundsController.instance.isSoundButton = true;
			AutoFade.LoadLevel("GamePlay", 0.5f, 0.5f, Color.clear);
		}
		else if (Input.GetKeyDown(KeyCode.Q))
		{
			MusicAndSoundsController.instance.isSoundButton = true;
			currentLevel = highLevel = 1;
			PlayerPrefs.SetInt("Level", 1);
			currentLevelChallenger = highLevelChallenger = 1;
			PlayerPrefs.SetInt("LevelChallenger", 1);
		}
		else if (Input.GetKeyDown(KeyCode.Y))
		{
			Camera.main.orthographicSize += 0.1f;
		}
		else if (Input.GetKeyDown(KeyCode.U))
		{
			Camera.main.orthographicSize -= 0.1f;
		}
	}
	
	public void Make_Level(int level)
	{
		// Cancels a DelayDestroy still in progress, so only the newest request goes on to build a
		// level.
		if (flag_makeLevel == true && delayDestroy != null)
		{
			StopCoroutine(delayDestroy);
		}
		flag_makeLevel = true;
		if (Map != null)
		{
			delayDestroy = StartCoroutine(DelayDestroy(Map, level));
		}
		else
		{
			bool isComingSoon = false;
			if (GameSetting.instance.isClickChanllenger == false)
			{
				// Count >= level means the 1-based level has an entry; with 120 entries, level 121
				// takes the coming-soon branch.
				if (list_Attack.Count >= level)
				{
					Map = Instantiate(list_Attack[level - 1].Level, list_Attack[level - 1].Level.transform.position, Quaternion.identity);
				}
				else
				{
					isComingSoon = true;
				}
			}
			else
			{
				if (list_AttackChallenger.Count >= level)
				{
					Map = Instantiate(list_AttackChallenger[level - 1].Level, list_AttackChallenger[level - 1].Level.transform.position, Quaternion.identity);
				}
				else
				{
					isComingSoon = true;
				}
			}
			
			if (isComingSoon == false)
			{			
				Map.SetActive(true);
				mLevel.text = "LEVEL " + level;
				// The new map scales from zero up to 0.01 and rotates from 180 to 0 degrees over
				// 0.5 s.
				TweenScale TwS = Map.GetComponent<TweenScale>();
				TwS.to = Vector3.one * 0.01f;
				TwS.from = Vector3.zero * 0.006f;
				TwS.duration = 0.5f;
				TweenRotation TwR = Map.GetComponent<TweenRotation>();
				TwR.to.z = 0f;
				TwR.from.z = 180f;
				TwR.duration = 0.5f;
				CanvasMap = Map.GetComponent<Canvas>();
				flag_makeLevel = false;
				Tips(level);
			}
			else
			{
				// PlayForward followed by ResetToBeginning replays the coming-soon fade from its
				// start.
				TwAComingSoon.PlayForward();
				TwAComingSoon.ResetToBeginning();
				mLevel.text = "LEVEL " + level;
				UIInGameController.instance.ButtonHint.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// After 0.4 s the old map is hidden, and after another 0.1 s the new one is built and tweened.
	/// The old map is destroyed 0.5 s later, once the tween ends, and only then is the tip chosen.
	/// </summary>
	IEnumerator DelayDestroy(GameObject Obj, int level)
	{
		bool isComingSoon = false;
		yield return new WaitForSeconds(0.4f);
		Obj.SetActive(false);
		yield return new WaitForSeconds(0.1f);		
		if (GameSetting.instance.isClickChanllenger == false)
		{
			if (list_Attack.Count >= level)
			{
				Map = Instantiate(list_Attack[level - 1].Level, list_Attack[level - 1].Level.transform.position, Quaternion.identity);
			}
			else
			{
				isComingSoon = true;
			}
		}
		else
		{
			if (list_AttackChallenger.Count >= level)
			{
				Map = Instantiate(list_AttackChallenger[level - 1].Level, list_AttackChallenger[level - 1].Level.transform.position, Quaternion.identity);
			}
			else
			{
				isComingSoon = true;
			}
		}
		
		if (isComingSoon == false)
		{		
			CanvasMap = Map.GetComponent<Canvas>();
			TweenScale TwS = Map.GetComponent<TweenScale>();
			TwS.to = Vector3.one * 0.01f;
			TwS.from = Vector3.zero * 0.006f;
			TwS.duration = 0.5f;
			TweenRotation TwR = Map.GetComponent<TweenRotation>();
			TwR.to.z = 0f;
			TwR.from.z = 180f;
			TwR.duration = 0.5f;
			Map.SetActive(true);
			mLevel.text = "LEVEL " + level;
			flag_makeLevel = false;
			UIInGameController.instance.ButtonHint.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			DestroyImmediate(Obj);
			Tips(level);
		}
		else
		{
			TwAComingSoon.PlayForward();
			TwAComingSoon.ResetToBeginning();
			mLevel.text = "LEVEL " + level;
			UIInGameController.instance.ButtonHint.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows at most one tip, taken from the first branch that matches. When isClickTaptoPlay is
	/// true the level ranges are 28-30, 72-74, 93-95 and 112-114; otherwise they are up to 3, 4-6,
	/// 7-9 and 18-20. For example, level 5 with a mix count of 2 shows the mix tip and raises the
	/// count to 3, so it is not shown again.
	/// </summary>
	void Tips(int level)
	{
		if (GameSetting.instance.isClickTaptoPlay == true)
		{
			if (current_numTipsAgain < 3 && (level >= 28 && level <= 30))
		    {
		        TipsTrsf.position = new Vector3(-0.29f, -19.3f , 0);
		        TwATips.PlayForward();
		        TipsText.text = "Let's go through it 2 times";
		        TipsSprite.spriteName = Again_Spr;
		        PlayerPrefs.SetInt("numTipsAgain",PlayerPrefs.GetInt("numTipsAgain")+1);
		        current_numTipsAgain+=1;
		    }
		    else if (current_numTipsMix < 3 && (level >= 72 && level <= 74))
		    {
		        TipsTrsf.position = new Vector3(-0.34f, -19.3f , 0);
		        TwATips.PlayForward();
		        TipsText.text = "Mix 2 colors to create new color";
		        TipsSprite.spriteName = Mix_Spr;
		        PlayerPrefs.SetInt("numTipsMix",PlayerPrefs.GetInt("numTipsMix")+1);
		        current_numTipsMix+=1;
		    }
		    else if (current_numTipsSlide < 3 && (level >= 93 && level <= 95))
		    {
		        TipsTrsf.position = new Vector3(-0.36f, -19.3f , 0);
		        TwATips.PlayForward();
		        TipsText.text = "Slide in the direction of the arrow";
		        TipsSprite.spriteName = Slide_Spr;
		        PlayerPrefs.SetInt("numTipsSlide",PlayerPrefs.GetInt("numTipsSlide")+1);
		        current_numTipsSlide+=1;
		    }
		    else if (current_numTipsJump < 3 && ( level >= 112 && level <= 114))
		    {
		        TipsTrsf.position = new Vector3(-0.25f, -19.3f , 0);
		        TwATips.PlayForward();
		        TipsText.text = "Move to another location";
		        TipsSprite.spriteName = Jump_Spr;
		        PlayerPrefs.SetInt("numTipsJump",PlayerPrefs.GetInt("numTipsJump")+1);
		        current_numTipsJump+=1;
		    }
		}
		else
		{
			if (current_numTipsAgain < 3 && level <= 3)
		    {
		        TipsTrsf.position = new Vector3(-0.29f, -19.3f , 0);
		        TwATips.PlayForward();
		        TipsText.text = "Let's go through it 2 times";
		        TipsSprite.spriteName = Again_Spr;
		        PlayerPrefs.SetInt("numTipsAgain",PlayerPrefs.GetInt("numTipsAgain")+1);
		        current_numTipsAgain+=1;
		    }
		    else if (current_numTipsMix < 3 && (level >= 4 && level <= 6))
		    {
		        TipsTrsf.position = new Vector3(-0.34f, -19.3f , 0);
		        TwATips.PlayForward();
		        TipsText.text = "Mix 2 colors to create new color";
		        TipsSprite.spriteName = Mix_Spr;
		        PlayerPrefs.SetInt("numTipsMix",PlayerPrefs.GetInt("numTipsMix")+1);
		        current_numTipsMix+=1;
		    }
		    else if (current_numTipsSlide < 3 && (level >= 7 && level <= 9))
		    {
		        TipsTrsf.position = new Vector3(-0.36f, -19.3f , 0);
		        TwATips.PlayForward();
		        TipsText.text = "Slide in the direction of the arrow";
		        TipsSprite.spriteName = Slide_Spr;
		        PlayerPrefs.SetInt("numTipsSlide",PlayerPrefs.GetInt("numTipsSlide")+1);
		        current_numTipsSlide+=1;
		    }
		    else if (current_numTipsJump < 3 && ( level >= 18 && level <= 20))
		    {
		        TipsTrsf.position = new Vector3(-0.25f, -19.3f , 0);
		        TwATips.PlayForward();
		        TipsText.text = "Move to another location";
		        TipsSprite.spriteName = Jump_Spr;
		        PlayerPrefs.SetInt("numTipsJump",PlayerPrefs.GetInt("numTipsJump")+1);
		        current_numTipsJump+=1;
		    }
		}
	    
	}
	
	public void _click_PlayLevel()
	{
		// int.Parse throws if Level's text is not a whole number; both progress values are set
		// because the mode is not checked here.
		int level_index = int.Parse(Level.text);
		currentLevel = level_index;
		currentLevelChallenger = level_index;
		Make_Level(level_index);
	}
	
	/// <summary>
	/// Resets only the active mode's progress to 1, stores that mode's reset flag in PlayerPrefs,
	/// and rebuilds level 1 after 1 s.
	/// </summary>
	public void _click_Reset()
	{
		MusicAndSoundsController.instance.isSoundButton = true;
		TwAComingSoon.PlayReverse();
		if (GameSetting.instance.isClickChanllenger == false)
		{
			PlayerPrefs.SetInt("resetPlay", 1);
			currentLevel = highLevel = 1;
			PlayerPrefs.SetInt("Level", 1);
			StartCoroutine(MakeLevel1());
		}
		else
		{
			PlayerPrefs.SetInt("resetChallenge", 1);
			currentLevelChallenger = highLevelChallenger = 1;
			PlayerPrefs.SetInt("LevelChallenger", 1);
			StartCoroutine(MakeLevel1());
		}
	}
	
	IEnumerator MakeLevel1()
	{
		yield return new WaitForSeconds(1f);
		Make_Level(1);
	}
}
