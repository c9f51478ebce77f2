/*
 * Stretches the SpriteRenderer to fill the main orthographic camera's view, and redoes it whenever
 * the camera's aspect ratio changes.
 */
using UnityEngine;

public class ScaleBG : MonoBehaviour 
{
	float _aspec;
	
	void Awake()
	{
		_aspec = Camera.main.aspect;
	}
	
	// Use this for initialization
	void Start () 
	{
		_scale_BG();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_aspec != Camera.main.aspect)
		{
			_aspec = Camera.main.aspect;
			_scale_BG();
		}
	}
	
	/// <summary>
	/// The scale is reset to one first so bounds give the unscaled sprite size; y is then 2 ×
	/// orthographicSize ÷ height and x is the view width ÷ width. For example, size 5 on a
	/// 1080×1920 screen gives a 5.625×10 view, so a 2×4 sprite scales to 2.8125 by 2.5.
	/// </summary>
	void _scale_BG()
	{
		SpriteRenderer mSprite = GetComponent<SpriteRenderer>();
		if (transform.localScale != Vector3.one)
		{
			transform.localScale = Vector3.one;
		}
		Vector3 scale = transform.localScale;
	    float height = mSprite.bounds.size.y;
		float width = mSprite.bounds.size.x;
	    float mOrtho = Camera.main.orthographicSize * 2;
	    float mWidth = mOrtho * Screen.width / Screen.height;
	    scale.y = mOrtho / height;
		scale.x = mWidth / width;
	    transform.localScale = scale;
	}
}
