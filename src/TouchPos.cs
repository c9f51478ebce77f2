/*
 * Turns input into world-space touchPos and firstTouchPos each frame for other scripts to read. It
 * uses a single touch when exactly one finger is down, and otherwise the left mouse button. A
 * release writes (99, 99) into both and clears Selected. While isTutorial is true nothing is read,
 * so Test can write the positions instead.
 */
using UnityEngine;

public class TouchPos : MonoBehaviour
{
    public static TouchPos instance;

    [HideInInspector] public bool Selected;
    [HideInInspector] public bool isMove;

    public bool isTutorial;

    public Vector2 touchPos;
    public Vector2 firstTouchPos;

    private bool isMouseHeld;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (!isTutorial)
        {
            // Two or more fingers also fall through to the mouse branch.
            if(Input.touchCount == 1)
            {
                Touch _t = Input.GetTouch(0);

                switch (_t.phase)
                {
                    case TouchPhase.Began:
                        touchPos = Camera.main.ScreenToWorldPoint(_t.position);
                        firstTouchPos = touchPos;
                        break;
                    case TouchPhase.Moved:
                        touchPos = Camera.main.ScreenToWorldPoint(_t.position);

                        break;
                    case TouchPhase.Ended:

                        touchPos = new Vector2(99, 99);
                        firstTouchPos = touchPos;

                        Selected = false;


                        break;
                }
            }
            else
            {
                if(Input.GetMouseButton(0))
                {
                    if (!isMouseHeld)
                    {
                        isMouseHeld = true;
                        touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        firstTouchPos = touchPos;
                    }
                    else
                    {
                        touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    }
                }
                else
                {
                    // Checking x against 99 makes the release reset run once, not on every idle
                    // frame.
                    if (touchPos.x != 99)
                    {
                        isMouseHeld = false;

                        touchPos = new Vector2(99, 99);
                        firstTouchPos = touchPos;
                        Selected = false;

                    }
                }

            }
        }
    }
}
