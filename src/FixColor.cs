/*
 * Manages a dot's two overlay Images, Color1 and Color2, which show the colors added to the dot;
 * AddColor and RemoveColor pick the layer from a tag string. Update forces the dot's own Image
 * back to white for tag "1" dots named with "Again Dot" and for tag "2" dots.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixColor : MonoBehaviour
{
    [Tooltip("Color1: Vào sau")]
    public Image Color1;

    [Tooltip("Color2: Vào trước")]
    public Image Color2;

    private Image mColor;

    private void Start()
    {
        mColor = GetComponent<Image>();
        GetComponent<CircleCollider2D>().radius = 1;
    }

    private void Update()
    {
        if (name.IndexOf("Again Dot") != -1 && tag == "1" && mColor.color != Color.white)
        {
            mColor.color = Color.white;
            Color1.color = Color.clear;
        }

        if (tag == "2" && mColor.color != Color.white)
        {
            mColor.color = Color.white;
        }
    }

    /// <summary>
    /// Here tag is the parameter, which hides the component's own tag; "2" fills Color2, "1" fills
    /// Color1, and any other value is ignored.
    /// </summary>
    public void AddColor(string tag, Color32 _color)
    {
        if (tag == "2")
        {
            Color2.color = _color;
        }
        else if (tag == "1")
        {
            Color1.color = _color;
        }
    }

    public void RemoveColor(string tag, Color32 _color)
    {
        if (tag == "2")
        {
            Color1.color = Color.clear;
            Color2.color = Color.white;
        }
        else if (tag == "1")
        {
            // A tag "1" removal clears whichever layer holds the color; when that layer is Color2,
            // Color1's color moves down into Color2 first.
            if (_color == Color1.color)
            {
                Color1.color = Color.clear;
            }
            else if (_color == Color2.color)
            {
                Color2.color = Color1.color;
                Color1.color = Color.clear;
            }
        }
    }
}
