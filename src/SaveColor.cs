/*
 * When isSetColor is raised, the Image's current color is stored in Color1 for tag "1" or Color0
 * for tag "0", together with Color_str. Each frame, tag "2" forces the image and both stored
 * colors to white. With tag "1", the image shows whichever stored color RemoveColor does not name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveColor : MonoBehaviour 
{
	public static SaveColor instance;
	
	public Color32 Color0;
	
	public Color32 Color1;
	
	public bool isSetColor;
	
	public string Color_str = string.Empty;
	
	public string RemoveColor = string.Empty;
	
	private string Color0_str = string.Empty;
	
	private string Color1_str = string.Empty;
	
	Image mImg;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		mImg = GetComponent<Image>();	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isSetColor == true)
		{
			// Cleared at once, so each request stores the color only once.
			isSetColor = false;
			if (tag == "1")
			{
				Color1 = GetComponent<Image>().color;
				Color1_str = Color_str;
			}
			else if (tag == "0")
			{
				Color0 = GetComponent<Image>().color;
				Color0_str = Color_str;
			}
		}
		
		if (mImg.color != Color.white && tag == "2")
		{
			mImg.color = Color.white;
			Color0 = Color.white;
			Color1 = Color.white;
		}
		// RemoveColor equal to Color0_str restores Color1, and equal to Color1_str shows Color0;
		// any other value leaves the image as it is.
		if (mImg.color != Color1 && tag == "1")
		{
			if (RemoveColor == Color0_str)
			{
				mImg.color = Color1;
			}
			else if (RemoveColor == Color1_str)
			{
				mImg.color = Color0;
			}
		}
	}
}
