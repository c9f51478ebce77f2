using UnityEngine;
using UnityEngine.UI;

public class SetColorHint : MonoBehaviour
{
    [SerializeField] private Image colorHint;

    private LineRenderer mline;

    // Start is called before the first frame update
    void Start()
    {
        mline = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the hint image colour to both ends of the line, writing only when it has changed.
        if(mline.startColor != colorHint.color)
        {
            mline.startColor = colorHint.color;
            mline.endColor = colorHint.color;
        }
    }
}
