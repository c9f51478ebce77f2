/*
 * Runs a jump dot that teleports a dragged dot's path to a paired location and undoes the jump
 * when asked. When a dot being dragged (its dontMove is true) collides here, WaitCollision sets
 * isStartJump and shows ColorObject at toJumpRect, named after that dot. Update watches ObjNext's
 * JumpComeBack flag, and Wait then rolls ColorObject back and hides it. Wait next rolls ObjNext
 * back and resets this dot and toJumpObj. ColorObject's name "Color Object" marks it as idle, and
 * flag_change chooses which dot ObjNext returns to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JumpDotController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it refers to whichever JumpDotController ran Awake last.
	/// </summary>
	public static JumpDotController instance;
	
	[SerializeField]
	private GameObject ColorObject;
	
	[SerializeField]
	private RectTransform toJumpRect;
	
	[SerializeField]
	private GameObject toJumpObj;
	
	[HideInInspector]
	public bool isStartJump;
	
	[HideInInspector]
	public bool isEndJump;
	
	/// <summary>
	/// The dot that last collided here while no jump was active; its DotController is cached in
	/// ObjNext_DotController.
	/// </summary>
	GameObject ObjNext;
	
	[HideInInspector]
	public DotController ColorObject_DotController;
	
	DotController ObjNext_DotController;
	
	/// <summary>
	/// Set true before each Wait started from Update and cleared inside Wait; when true, Wait rolls
	/// ObjNext back to the clicked dot passed in.
	/// </summary>
	bool flag_change;
	
	/// <summary>
	/// Stops Update from starting ResetFlag again while one is still in its 0.2 s wait.
	/// </summary>
	bool flag;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		ColorObject_DotController = ColorObject.GetComponent<DotController>();
	}
	
	void Update()
	{
		// JumpComeBack is cleared at once, so each signal is handled only once; nothing happens
		// while ColorObject is named "Color Object".
		if (ObjNext != null && ObjNext_DotController.JumpComeBack == true && ColorObject.name != "Color Object")
		{
			ObjNext_DotController.JumpComeBack = false;
			
			// For a clicked dot whose name contains "Again", its tag picks which FixColor color
			// must match this dot's Image: Color1 for "0", Color2 for "1". Any other clicked dot
			// starts Wait with no color check, and a signal matching no branch is dropped.
			if (GameController.instance.DotClick.name.IndexOf("Again") != -1 && GameController.instance.DotClick.tag == "0" && GameController.instance.DotClick.GetComponent<FixColor>().Color1.color == GetComponent<Image>().color)
			{
				flag_change = true;
				StartCoroutine(Wait(GameController.instance.DotClick));
			}
			else if (GameController.instance.DotClick.name.IndexOf("Again") != -1 && GameController.instance.DotClick.tag == "1" && GameController.instance.DotClick.GetComponent<FixColor>().Color2.color == GetComponent<Image>().color)
			{
				flag_change = true;
				StartCoroutine(Wait(GameController.instance.DotClick));
			}
			else if (GameController.instance.DotClick.name.IndexOf("Again") == -1)
			{
				flag_change = true;
				StartCoroutine(Wait(GameController.instance.DotClick));
			}
		}
		// With tag "1" both jump flags are forced off every frame.
		if (tag == "1")
		{
			if (isStartJump == true || isEndJump == true)
			{
				isEndJump = false;
				isStartJump = false;
			}
		}
		else if (tag == "0")
		{
			// Starts a delayed rollback only if a jump has started, ObjNext is no longer dragged,
			// and ObjNext's last path entry is a Jump dot; flag keeps it to one coroutine at a
			// time.
			if (isStartJump == true && flag == false && ObjNext_DotController.dontMove == false && ObjNext_DotController.DotComplete[ObjNext_DotController.DotComplete.Count - 1].name.IndexOf("Jump") != -1)
			{
				StartCoroutine(ResetFlag());
			}
		}
	}
	
	/// <summary>
	/// Rechecks the same conditions after 0.2 s because the drag may resume meanwhile; if they
	/// still hold, ObjNext returns to the entry before the jump dot, which also becomes
	/// GameController's clicked dot.
	/// </summary>
	IEnumerator ResetFlag()
	{
		flag = true;
		yield return new WaitForSeconds(0.2f);
		if (tag == "0" && isStartJump == true && ObjNext_DotController.dontMove == false && ObjNext_DotController.DotComplete[ObjNext_DotController.DotComplete.Count - 1].name.IndexOf("Jump") != -1)
		{
			GameController.instance.DotClick = ObjNext_DotController.DotComplete[ObjNext_DotController.DotComplete.Count - 2];
			ObjNext_DotController.ComeBackTo(GameController.instance.DotClick, false);
		}
		flag = false;
	}
	
	/// <summary>
	/// If ColorObject's path ends on a jump dot, that dot becomes the click target and the
	/// coroutine waits until ColorObject stops being dragged. ColorObject is then rolled back to
	/// its first entry, through WaitColorMixComeBacked when mixing.
	/// </summary>
	IEnumerator Wait(GameObject DotClick)
	{
		if (ColorObject.activeInHierarchy == true && ColorObject_DotController.DotComplete.Count > 0 && ColorObject_DotController.DotComplete[ColorObject_DotController.DotComplete.Count - 1].name.IndexOf("Jump") != -1)
		{
			GameController.instance.DotClick = ColorObject_DotController.DotComplete[ColorObject_DotController.DotComplete.Count - 1];
			GameController.instance.isClick = true;
			yield return new WaitWhile(() => ColorObject_DotController.dontMove == true);
		}
		
		if (ColorObject_DotController.DotComplete.Count > 0)
		{
			if (ColorObject_DotController.flag_Mixing == true)
			{
				ColorObject_DotController.StartCoroutine(ColorObject_DotController.WaitColorMixComeBacked(ColorObject_DotController.DotComplete[0], ColorObject_DotController.ObjMix, false));
			}
			else
			{
				ColorObject_DotController.ComeBackTo(ColorObject_DotController.DotComplete[0], false);
			}
		}
		
		// Blocks until ColorObject's path has shrunk to exactly its starting entry.
		yield return new WaitWhile(() => ColorObject_DotController.DotComplete.Count != 1);
		// This name marks ColorObject as idle for the check in Update.
		ColorObject.name = "Color Object";
		ColorObject.SetActive(false);
		if (ColorObject_DotController.DotComplete.Count > 0)
		{
			// The starting entry gets tag "1" and is removed from both lists, so the path and
			// position lists stay the same length.
			ColorObject_DotController.DotComplete[0].tag = "1";
			ColorObject_DotController.DotComplete.RemoveAt(0);
			ColorObject_DotController.DotPosComplete.RemoveAt(0);
		}
		ColorObject.GetComponent<LineRenderer>().positionCount = 1;		
		GameController.instance.DotCount++;
		
		if (flag_change == false)
		{
			ObjNext_DotController.ComeBackTo(ObjNext_DotController.DotComplete[ObjNext_DotController.DotComplete.Count - 2], false);
			GameObject obj = ObjNext_DotController.DotComplete[ObjNext_DotController.DotComplete.Count - 2];
			// Holds the coroutine until the target dot's CircleCollider2D is disabled before the
			// jump dots are reset.
			yield return new WaitWhile(() => obj.GetComponent<CircleCollider2D>().enabled == true);
		}
		else
		{
			flag_change = false;
			GameController.instance.DotClick = DotClick;
			ObjNext_DotController.ComeBackTo(DotClick, false);
			yield return new WaitWhile(() => DotClick.GetComponent<CircleCollider2D>().enabled == true);
		}
		
		ObjNext_DotController.dontMove = false;
		// Resets the paired jump dot to black, clickable and tag "1", and clears both dots' jump
		// flags so a new jump can start.
		toJumpObj.GetComponent<Image>().color = Color.black;
		toJumpObj.GetComponent<CircleCollider2D>().enabled = true;
		toJumpObj.tag = "1";
		isEndJump = false;
		isStartJump = false;
		toJumpObj.GetComponent<JumpDotController>().isEndJump = false;
		toJumpObj.GetComponent<JumpDotController>().isStartJump = false;	
		ColorObject.GetComponent<LineRenderer>().positionCount = 1;
	}

	void OnCollisionEnter2D(Collision2D Collision)
	{
		// Ignores collisions while a jump is already active on this dot.
		if (isStartJump == false && isEndJump == false)
		{
			ObjNext = Collision.gameObject;
			ObjNext_DotController = ObjNext.GetComponent<DotController>();
			StartCoroutine(WaitCollision(ObjNext));			
		}
	}
	
	/// <summary>
	/// After 0.05 s, a colliding dot still being dragged starts the jump and has its DotImg hidden.
	/// dontSetColor then stays true for 0.2 s after ColorObject appears.
	/// </summary>
	IEnumerator WaitCollision(GameObject obj)
	{
		yield return new WaitForSeconds(0.05f);
		if (isStartJump == false && isEndJump == false && obj.GetComponent<DotController>().dontMove == true)
		{
			isStartJump = true;
			obj.GetComponent<DotController>().DotImg.SetActive(false);
		}
		if (isStartJump == true && isEndJump == false)
		{
			ColorObject_DotController.dontSetColor = true;
			ColorObject.name = obj.name;
			ColorObject.GetComponent<RectTransform>().position = toJumpRect.position;
			ColorObject.SetActive(true);
			yield return new WaitForSeconds(0.2f);
			ColorObject_DotController.dontSetColor = false;
		}
	}
}
