/*
 * Holds the background sprites and gives SprBG a random one at Start; it also caches BG1's and
 * BG2's TweenAlpha for other scripts, reached through instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomBG : MonoBehaviour 
{
	public static RandomBG instance;
	
	[SerializeField]
	private List<Sprite> BG;
	
	public GameObject BG1;
	
	public GameObject BG2;
	
	public UI2DSprite SprBG;
	
	public UI2DSprite SprBG1;
	
	public UI2DSprite SprBG2;
	
	public TweenAlpha TwABG1;
	
	public TweenAlpha TwABG2;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		SprBG.sprite2D = RdBG();
		TwABG1 = BG1.GetComponent<TweenAlpha>();
		TwABG2 = BG2.GetComponent<TweenAlpha>();
	}
	
	public Sprite RdBG()
	{
		// The integer Random.Range excludes its upper bound, so any index from 0 to Count - 1 can
		// be chosen; an empty list throws.
		int rd = Random.Range(0, BG.Count);
		return BG[rd];
	}
}
