/*
 * Keeps a dot and a linked image in step according to the dot's tag. While the dot is tagged "0",
 * the image copies the dot's colour. Once it is tagged "1", the image is cleared and the dot
 * returns to the colour it had in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetWhiteDotColor : MonoBehaviour
{
    [SerializeField] private Image ImgColor;
    private Image mColor;
    private Color originColor = Color.white;


    // Start is called before the first frame update
    void Start()
    {
        mColor = GetComponent<Image>();
        originColor = mColor.color;

        GetComponent<CircleCollider2D>().radius = 1;

    }

    // Update is called once per frame
    void Update()
    {
        if (tag == "0")
        {
            if (ImgColor.color != mColor.color)
                ImgColor.color = mColor.color;
        }
        else if(tag =="1")
        {
            if (ImgColor.color != Color.clear || mColor.color != originColor)
            {
                ImgColor.color = Color.clear;
                mColor.color = originColor;
            }
        }
    }
}
