/*
 * Keeps a dot's collider, color and tag in step with the DotController that last collided with it.
 * Awake derives SecondTag from the name: "2" for names containing "Again Dot", otherwise "1".
 * Awake also sets keyColor from the color word in the name. Start records the starting color and
 * tag for Update to restore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaveNamePass : MonoBehaviour 
{
	public static SaveNamePass instance;
	
	public string SecondTag;
	
	CircleCollider2D mcircleCollider2D;
	
	GameObject targetObj;
	
	DotController targetDot;
	
	[SerializeField]
	private Image ObjColor;
	
	[SerializeField]
	private Image ObjColor1;
	
	string keyColor;
	
	string mTag;
	
	Image mImg;
	
	public Color32 mColor;
	
	void Awake()
	{
		instance = this;
		
		// SecondTag only holds this value until the first Update where the tag differs.
		if (name.IndexOf("Again Dot") == -1)
		{
			SecondTag = "1";
		}
		else
		{
			SecondTag = "2";
		}
		if (name.IndexOf("Red") != -1)
		{
			keyColor = "Red ";
		}
		else if (name.IndexOf("Green") != -1)
		{
			keyColor = "Green ";
		}
		else if (name.IndexOf("Blue") != -1)
		{
			keyColor = "Blue ";
		}
		else if (name.IndexOf("Yellow") != -1)
		{
			keyColor = "Yellow ";
		}
		else if (name.IndexOf("Orange") != -1)
		{
			keyColor = "Orange ";
		}
		else
		{
			keyColor = "   ";
		}
	}
	
	void Start()
	{
		mcircleCollider2D = GetComponent<CircleCollider2D>();
		mImg = GetComponent<Image>();
		mColor = mImg.color;
		mTag = tag;
	}
	
	void Update()
	{		
		// targetObj is set only on collision, so until then the collider is left unchanged.
		if (targetObj != null && targetDot.DotComplete.Count > 0)
		{			
			// The dot turns its collider off while it is the last entry in the path with tag "0";
			// otherwise it turns it back on, unless the name contains "Slide Dot".
			if (targetDot.DotComplete[targetDot.DotComplete.Count - 1].name == name && tag == "0")
			{
				mcircleCollider2D.enabled = false;
			} 
			else
			{
				if (name.IndexOf("Slide Dot") == -1)
				{
					mcircleCollider2D.enabled = true;
				}
			}
		}
		if (SecondTag != tag)
		{
			SecondTag = tag;
		}
		// While the tag is back at its value from Start, any change to the image's color is undone
		// each frame.
		if (mTag == tag)
		{
			if (mImg.color != mColor)
			{
				mImg.color = mColor;
			}	
		}
		// The name test runs first, so only White Dot tags are parsed; int.Parse throws on a
		// non-numeric tag, and a tag such as "2" is reset to "1".
		if (name.IndexOf("White Dot") != -1 && int.Parse(tag) > 1)
		{
			tag = "1";
		}
		
	}
	
	void OnCollisionEnter2D(Collision2D Collision)
	{
		targetObj = Collision.gameObject;
		targetDot = targetObj.GetComponent<DotController>();
	}
	
	IEnumerator Wait(GameObject Obj)
	{
		yield return new WaitForSeconds(0.1f);
		if (SecondTag != tag)
		{
			targetObj = Obj;
			targetDot = targetObj.GetComponent<DotController>();
		}
	}
}
