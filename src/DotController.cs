/*
 * Drives one coloured dot in a line-drawing puzzle. When the player's first touch lands inside its
 * selection rectangle, the dot follows the touch. It grows a path of visited dots (DotComplete,
 * with positions in DotPosComplete) drawn by its LineRenderer, and takes that path back one dot at
 * a time when a visited dot is tapped or passed over again. Update polls shared state on
 * TouchPos.instance and the GameController (isClick, DotClick, replay, DotCount, flag_Win) and
 * reacts to it. OnCollisionEnter2D decides whether a touched dot is added through NextDot and
 * WaitCopy or removed through RemoveDot and ComeBackStep. Each dot's tag holds a one-digit count
 * of remaining visits, mirrored by GCtrll.DotCount. A dot with a Target forms a pair with that
 * dot's controller and mirrors its moves and retractions, and mixing dots are coordinated through
 * their ColorMixing2Controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DotController : MonoBehaviour
{
    /// <summary>
    /// Offset from this dot's head to its last visited position, written each frame while isCopied;
    /// the partner with isCopy adds it to its own last position, so the two heads move in opposite
    /// directions.
    /// </summary>
    [HideInInspector] public Vector2 DeltaPos = Vector2.zero;

    /// <summary>
    /// Palette picked by SetColor from the colour word found in the GameObject name.
    /// </summary>
    [HideInInspector] public Color32 Red = new Color32(251, 68, 68, 255);
    [HideInInspector] public Color32 Green = new Color32(45, 235, 30, 255);
    [HideInInspector] public Color32 Blue = new Color32(25, 255, 252, 255);
    [HideInInspector] public Color32 Yellow = new Color32(252, 228, 69, 255);
    [HideInInspector] public Color32 Orange = new Color32(254, 124, 53, 255);
    [HideInInspector] public Color32 Pink = new Color32(255, 47, 213, 255);
    /// <summary>
    /// Used only to tint the effect pool of a dot whose name contains Orange, in place of the
    /// Orange palette entry.
    /// </summary>
    private Color32 orangeColor = new Color32(254, 160, 53, 255);

    /// <summary>
    /// Each instance assigns itself here in Awake, so with several dots in a scene this refers to
    /// whichever ran Awake last.
    /// </summary>
    public static DotController instance;

    /// <summary>
    /// When isJumper is set, myParent must be assigned: Update reads myParent.isEndJump every
    /// frame.
    /// </summary>
    public bool isJumper;
    public JumpDotController myParent;

    /// <summary>
    /// Changes how OnCollisionEnter2D treats the first step away from the start dot, while
    /// DotComplete holds one entry.
    /// </summary>
    [HideInInspector] public bool ImColorMix;

    //Khi slidelay update thì sẽ ko nhận lệnh click dot
    [HideInInspector]
    public bool dontMove;
    [HideInInspector] public bool JumpComeBack;
    //Đánh dấu cho phép thằng copí/copied cho diChuyển hay không
    [HideInInspector] public bool isAllowMove;
    /// <summary>
    /// Blocks the per-frame copy of the line's start colour onto the dot images in Update.
    /// </summary>
    [HideInInspector] public bool dontSetColor;
    /// <summary>
    /// Latches the win handling in Update so ActionEffectWin starts only once.
    /// </summary>
    [HideInInspector] public bool activeEffectWin;

    /// <summary>
    /// isCopied marks the dot whose moves are mirrored and isCopy the dot that mirrors them;
    /// ComeBackStep and WaitCopy swap these between the two dots of a pair.
    /// </summary>
    public bool isCopied, isCopy;
    [Tooltip("Đối tượng bị sao chép/sao chép")] public GameObject Target;
    /// <summary>
    /// Visited dots in order, with the start dot at index 0. Many members read the last element
    /// without checking the count, so the list needs at least one entry.
    /// </summary>
    [Tooltip("Đối tượng đã đi tới")] public List<GameObject> DotComplete;
    [Tooltip("Vị trí đối tượng đã đi tới")]
    [HideInInspector] public List<Vector2> DotPosComplete;
    [Tooltip("Effect/Spine")] public GameObject DotImg;
    /// <summary>
    /// Dot_img is the Image on DotImg and mImg the one on this object; both are set in Start.
    /// </summary>
    public Image Dot_img, mImg;
    /// <summary>
    /// Current colour, set by SetColor and later taken from the line's start colour in Update.
    /// </summary>
    Color32 mColor;

    /// <summary>
    /// Last object this dot collided with; Update also tints its Image when the colour changes.
    /// </summary>
    public GameObject ObjNext;
    /// <summary>
    /// World-space corners of the Select rectangle; a first touch strictly between them selects
    /// this dot.
    /// </summary>
    public Vector2 posMin, posMax;
    [Tooltip("Set Pmin, Pmax")] [SerializeField]
    GameObject Select;
    /// <summary>
    /// collisionRect holds the RectTransform of the dot being entered in WaitCopy.
    /// </summary>
    RectTransform mRect, mRectMinMax, collisionRect;
    public LineRenderer mLineRenderer;
    [HideInInspector] public CircleCollider2D mCircleCollider;

    /// <summary>
    /// isCombacking is true while a retraction is running and blocks automatic sliding and NextDot.
    /// </summary>
    public bool isSelect, isComeBacked, isReset;
    /// <summary>
    /// flag turns true at the end of SetColorLine and enables per-frame line drawing and colour
    /// sync. flag_Mixing is set on entering a mixing dot's slot, and isMixing when a mixing dot is
    /// touched during a drag.
    /// </summary>
    public bool isCombacking, flag, flag_Mixing, isMixing;
    public bool isNextingDot;
    public bool AI_Mixing;
    /// <summary>
    /// Mixing dot this dot entered last; WaitColorMixComeBacked uses it to undo the mix.
    /// </summary>
    public GameObject ObjMix;
    string keyColor;

    /// <summary>
    /// Path length seen last frame; a change makes Update run KtraKc.
    /// </summary>
    int countDotComplete;

    /// <summary>
    /// Offset used by the final wait in WaitCopy to compare path lengths within a pair. It rises in
    /// WaitCopy's copy branch and falls in ComeBackStep when a Slide dot is removed, and the
    /// decrement runs only while it is above zero.
    /// </summary>
    int numSlidePass;

    /// <summary>
    /// Filled in Start from Target; every member that reads it checks Target first.
    /// </summary>
    [Tooltip("Mode AI")] public DotController Target_DotController;
    [SerializeField] GameController GCtrll;
    [SerializeField] GameObject EffectPool;
    /// <summary>
    /// Null until InitEffectPool finishes, about 0.22 seconds after Start.
    /// </summary>
    [HideInInspector] public EffectPool EP;

    /// <summary>
    /// Compared with the path length to decide when the two dots of a pair swap roles; ComeBackStep
    /// sets it to 0 on both dots.
    /// </summary>
    int num;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        mRect = GetComponent<RectTransform>();
        // Select must be assigned; its RectTransform defines the touch area used for selection.
        mRectMinMax = Select.GetComponent<RectTransform>();
        mLineRenderer = GetComponent<LineRenderer>();
        // Bounds are computed here so Update's first touch test has valid values.
        SetRectMinMax();
        mLineRenderer.SetPosition(0, mRect.position);
        mCircleCollider = GetComponent<CircleCollider2D>();

        Dot_img = DotImg.GetComponent<Image>();
        mImg = GetComponent<Image>();
        // The collider stays off until WaitActiveCircleCollider turns it on 0.5 seconds later, so
        // no collision is handled during setup.
        mCircleCollider.enabled = false;
        mCircleCollider.radius = 32;
        StartCoroutine(WaitActiveCircleCollider());
        // Colour is applied before DrawLine, and SetColorLine (started inside it) finishes line
        // setup 0.6 seconds later.
        SetColor();
        DrawLine();
        if (Target != null)
        {
            Target_DotController = Target.GetComponent<DotController>();
        }
        // With only the start dot in the path, the start dot is tinted now and the head is placed
        // on it 0.1 seconds later.
        if (DotComplete.Count == 1)
        {
            StartCoroutine(Delay());
            DotComplete[0].GetComponent<Image>().color = mColor;
        }

        StartCoroutine(InitEffectPool());
    }

    /// <summary>
    /// Waits 0.2 seconds, creates the effect pool under the GameController and waits 0.02 seconds
    /// more before reading its component and setting colour and scale. Until then EP is null.
    /// </summary>
    private IEnumerator InitEffectPool()
    {
        yield return new WaitForSeconds(0.2f);
        
        GameObject Obj = Instantiate(EffectPool, GCtrll.transform);
        yield return new WaitForSeconds(0.02f);

        EP = Obj.GetComponent<EffectPool>();
        // A dot whose name contains Orange gets the separate orangeColor tint; every other dot
        // gets mColor.
        EP.SetEffectColor(this.name.IndexOf("Orange") == -1 ? mColor : orangeColor);
        EP.SetScale(GCtrll.transform.localScale.x);
    }

    /// <summary>
    /// Recomputes the selection bounds after 1.6 seconds.
    /// </summary>
    IEnumerator WaitSetRectMinMax()
    {
        yield return new WaitForSeconds(1.6f);
        SetRectMinMax();
    }

    /// <summary>
    /// Places the head on the start dot after 0.1 seconds, used from Start when the path has one
    /// entry.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.1f);
        mRect.position = DotComplete[0].transform.position;
    }

    void Update()
    {
        // After SetColorLine sets flag, the line is redrawn every frame so its last point follows
        // the head.
        if (flag)
        {
            DrawLine();
        }
        // The first frame the parent jump dot has not ended, this marks it ended and makes the dot
        // movable and collidable again with its colour restored.
        if (isJumper && !myParent.isEndJump)
        {
            myParent.isEndJump = true;
            dontMove = false;
            mCircleCollider.enabled = true;
            SetColor();
        }
        // Selection is tested only while no dot holds the touch and this dot is not the mirroring
        // side, or at any time in tutorial mode. The first dot updated in a frame whose rectangle
        // contains the first touch sets Selected, and the others then skip this test.
        if ((!TouchPos.instance.Selected && !isCopy) || TouchPos.instance.isTutorial)
        {
            isSelect = false;
            if (TouchPos.instance.firstTouchPos.x < posMax.x && TouchPos.instance.firstTouchPos.x > posMin.x && TouchPos.instance.firstTouchPos.y < posMax.y
                && TouchPos.instance.firstTouchPos.y > posMin.y && !dontMove)
            {
                TouchPos.instance.Selected = true;
                isSelect = true;
                isNextingDot = false;
                isCombacking = false;
                // Selecting one dot of a pair also marks its partner selected and stops the
                // partner's retraction flag.
                if (Target != null)
                {
                    Target_DotController.isSelect = true;
                    Target_DotController.isCombacking = false;
                }
            }
        }
        if (isSelect && !dontMove)
        {
            // While dragging, the head follows the touch within KcThang / 1.2 of the last visited
            // position, and beyond that it is clamped to that radius. Example: KcThang 1.2 gives
            // radius 1; a touch 3 units right of the last position puts the head 1 unit right of
            // it.
            if (DotPosComplete.Count > 0 && Vector2.Distance(TouchPos.instance.touchPos, DotPosComplete[DotPosComplete.Count - 1]) <= GCtrll.KcThang / 1.2f)
            {
                mRect.position = TouchPos.instance.touchPos;
            }
            else
            {
                if (DotPosComplete.Count > 0)
                {
                    mRect.position = Vector3.MoveTowards(DotPosComplete[DotPosComplete.Count - 1], TouchPos.instance.touchPos, GCtrll.KcThang / 1.2f);
                }
            }
        }
        else if (DotPosComplete.Count > 0 && mRect.position != DotComplete[DotComplete.Count - 1].transform.position)
        {
            if (DotComplete.Count != 1)
            {
                mRect.position = DotComplete[DotComplete.Count - 1].transform.position;
            }
            else
            {
                mRect.position = new Vector3(DotComplete[DotComplete.Count - 1].transform.position.x,
                        DotComplete[DotComplete.Count - 1].transform.position.y, 0);
            }
        }
        // Pair mirroring while the partner is active. The copied dot stores last-minus-head and
        // the copy adds that to its own last position. Example: copied last (0,0), head (1,0)
        // gives DeltaPos (-1,0); a copy whose last is (5,5) moves its head to (4,5). Both stop
        // once the level is won.
        if (Target != null && Target.activeInHierarchy)
        {
            if (isCopied)
            {
                if (DotPosComplete.Count > 0 && !GCtrll.flag_Win)
                {
                    DeltaPos = DotPosComplete[DotPosComplete.Count - 1] - new Vector2(mRect.position.x, mRect.position.y);
                }
            }
            if (isCopy && Target_DotController.isCopied)
            {
                if (DotPosComplete.Count > 0 && !GCtrll.flag_Win)
                {
                    mRect.position = DotPosComplete[DotPosComplete.Count - 1] + Target.GetComponent<DotController>().DeltaPos;
                }
            }
        }

        //rect chấm nút thả
        if ((GCtrll.isClick && Ktra(GCtrll.DotClick, DotComplete) && ((!isCopy && Target == null)
            || ((!isCopied && !isCopy) || isCopied)) && !GCtrll.replay)
            || (GCtrll.isClick && GCtrll.DotClick.name == DotComplete[0].name && //trường hợp chấm di chuyển trên replay
            ((!isCopy && Target == null) || ((!isCopied && !isCopy) || isCopied)) && GCtrll.replay))
        {
            // Reached when the controller reports a click on a dot in this path, or in replay on
            // this dot's start dot, unless this dot has isCopy set without isCopied. A path ending
            // on a Jump Dot only records JumpComeBack.
            if (DotComplete[DotComplete.Count - 1].name.IndexOf("Jump Dot") != -1)
            {
                JumpComeBack = true;
            }
            else if (GCtrll.DotClick.name.IndexOf("Slide Dot") != -1)
            {
                ComeBackDot C = GCtrll.DotClick.GetComponent<ComeBackDot>();
                if (C != null)
                {
                    while (C.ToDot.name.IndexOf("Slide") != -1)
                    {
                        C.ToDot = C.ToDot.GetComponent<ComeBackDot>().ToDot;
                    }
                }

                // isBack and isBack2 take the first and second index where the resolved dot's name
                // appears, and isCur takes the clicked dot's index. Zero also means not found, so
                // a match at index 0 is replaced by the next match.
                int isBack = 0, isBack2 = 0;
                int isCur = 0;
                int index = 0;
                foreach (GameObject Obj in DotComplete)
                {
                    if (isBack == 0 && Obj.name == C.ToDot.name)
                    {
                        isBack = index;
                    }
                    else
                    if (isBack2 == 0 && Obj.name == C.ToDot.name)
                    {
                        isBack2 = index;
                    }

                    if (isCur == 0 && Obj.name == GCtrll.DotClick.name)
                    {
                        isCur = index;
                    }
                    index++;
                }
                // A clicked slide that lies after every recorded occurrence retracts to the last
                // occurrence of its target; otherwise the true flag makes ComeBackStep stop at the
                // first occurrence when the target is an Again Dot.
                if (isCur > isBack2 && isCur > isBack)
                {
                    isCombacking = true;
                    GCtrll.isClick = false;
                    // While this dot is mixing, the mix is undone first by WaitColorMixComeBacked,
                    // which then retracts.
                    if (!isMixing)
                    {
                        StartCoroutine(ComeBackStep(C.ToDot, DotComplete, false));
                        if (isCopied)
                        {
                            AIComeBack(C.ToDot);
                        }
                    }
                    else
                    {
                        StartCoroutine(WaitColorMixComeBacked(C.ToDot, ObjMix, false));
                    }
                }
                else
                {
                    isCombacking = true;
                    GCtrll.isClick = false;
                    if (!isMixing)
                    {
                        StartCoroutine(ComeBackStep(C.ToDot, DotComplete, true));
                        if (isCopied)
                        {
                            AIComeBack(C.ToDot);
                        }
                    }
                    else
                    {
                        StartCoroutine(WaitColorMixComeBacked(C.ToDot, ObjMix, true));
                    }
                }
            }
            else
            if (!flag_Mixing)
            {
                // Plain retraction to the clicked dot; ComeBackTo applies its own colour checks.
                ComeBackTo(GCtrll.DotClick, GCtrll.replay);
            }
            else
               if (GCtrll.DotClick.name.IndexOf("Mixing Dot") == -1 && GCtrll.DotClick.name.IndexOf("Again") == -1)
            {
                flag_Mixing = false;
                StartCoroutine(WaitColorMixComeBacked(GCtrll.DotClick, ObjMix, false));
                GCtrll.isClick = false;
            }
            else if (GCtrll.DotClick.name.IndexOf("Again") != -1)
            {
                // A clicked Again dot counts only if the colour in the slot named by its tag
                // matches this dot, or if it is this dot's start dot during replay.
                if ((GCtrll.DotClick.tag == "0" && GCtrll.DotClick.GetComponent<FixColor>().Color1.color == mColor)
                || (GCtrll.DotClick.tag == "1" && GCtrll.DotClick.GetComponent<FixColor>().Color2.color == mColor)
                || (GCtrll.replay && GCtrll.DotClick.name == DotComplete[0].name))
                {
                    flag_Mixing = false;
                    StartCoroutine(WaitColorMixComeBacked(GCtrll.DotClick, ObjMix, GCtrll.replay));
                    GCtrll.isClick = false;
                }
            }

            // Replay is cleared after any click that reached this block, whether or not a
            // retraction started.
            GCtrll.replay = false;
        }

        // Wait starts on every frame the flag is still set, so several may run until one clears it
        // 0.3 seconds later.
        if (isComeBacked)
        {
            StartCoroutine(Wait());
        }
        if (flag)
        {
            // When the line's start colour has changed, it is copied to both dot images, the
            // line's end and the last touched object.
            if (!dontSetColor && mLineRenderer.startColor != Dot_img.color)
            {
                Dot_img.color = mLineRenderer.startColor;
                mColor = Dot_img.color;
                mImg.color = mColor;
                mLineRenderer.endColor = mLineRenderer.startColor;
                if (ObjNext != null)
                {
                    ObjNext.GetComponent<Image>().color = mColor;
                }
            }
        }
        // Automatic sliding: when the path ends on a Slide Dot and nothing is retracting or
        // already sliding, the dot moves on to that slide's SlideTo. isNextingDot stops this from
        // running again until WaitCopy or a retraction clears it.
        if (DotComplete.Count > 0 && DotComplete[DotComplete.Count - 1].name.IndexOf("Slide Dot") != -1 && !isCombacking && !isNextingDot)
        {
            isNextingDot = true;
            GameObject Obj = DotComplete[DotComplete.Count - 1].GetComponent<SlideDot>().SlideTo;
            // A destination with tag "0" is followed only if it is a Jump dot, and is then moved
            // to by animation rather than added.
            if (Obj != null && Obj.tag != "0" && Obj.name.IndexOf("Jump") == -1)
            {
                // The slide carries the dot on only to White, Again or Slide dots, or to dots
                // whose name contains this dot's name.
                if (Obj.name.IndexOf("White") != -1 || Obj.name.IndexOf("Again") != -1 || Obj.name.IndexOf("Slide") != -1 || Obj.name.IndexOf(this.name) != -1)
                {
                    NextDot(Obj);
                }
            }
            else
            if (Obj != null && Obj.name.IndexOf("Jump") != -1)
            {
                StartCoroutine(MoveSlideToJump(Obj));
            }
        }

        // With no touches the selection bounds are refreshed every frame, so they track the head's
        // current rectangle.
        if (Input.touchCount == 0)
        {
            SetRectMinMax();
        }

        if (countDotComplete != DotComplete.Count)
        {
            countDotComplete = DotComplete.Count;
            // Any change in path length re-checks spacing between consecutive visited positions.
            KtraKc();
        }

        // On win, once per dot: collisions stop, the line is drawn at sorting order -6 and the map
        // canvas moves to -5 when the tap-to-play screen is hidden, and then the win effects play
        // along the path.
        if (GCtrll.flag_Win && !activeEffectWin)
        {
            activeEffectWin = true;
            mCircleCollider.enabled = false;
            if (GameSetting.instance.taptoplay.activeInHierarchy == false)
            {
                MakeLevel.instance.CanvasMap.sortingOrder = -5;
            }
            mLineRenderer.sortingOrder = -6;

            StartCoroutine(ActionEffectWin());
        }
    }

    /// <summary>
    /// Moves the dot toward a jump target with growing steps of 0.2, 0.4, 0.6… until the next step
    /// would reach KcThang. Example: with KcThang 0.7 it moves up to 0.2 + 0.4 + 0.6 = 1.2 units
    /// over three iterations. MoveTowards stops at the target, so it does not go past it.
    /// </summary>
    IEnumerator MoveSlideToJump(GameObject obj)
    {
        float step = 0.2f;
        isSelect = true;
        while (step < GCtrll.KcThang)
        {
            transform.position = Vector3.MoveTowards(transform.position, obj.transform.position, step);
            step += 0.2f;
            yield return new WaitForSeconds(0.005f);
        }
    }

    /// <summary>
    /// Plays both win effects on each visited dot, 0.08 seconds apart. id keeps its last value, so
    /// dots after an Again dot also use 2 until a Mix dot switches it to 3.
    /// </summary>
    IEnumerator ActionEffectWin()
    {
        int id = 1;
        foreach (GameObject Obj in DotComplete)
        {
            if (Obj.name.IndexOf("Again") != -1)
            {
                id = 2;
            }
            else
            if (Obj.name.IndexOf("Mix") != -1)
            {
                id = 3;
            }
            EP.ActiveEffectWin(Obj.transform);
            EP.ActiveEffectWin2(Obj.transform, id);
            yield return new WaitForSeconds(0.08f);
        }
    }

    /// <summary>
    /// Turns the collider on after 0.5 seconds, then after 0.1 seconds more rewrites the first
    /// stored position from the start dot with z 0.
    /// </summary>
    IEnumerator WaitActiveCircleCollider()
    {
        yield return new WaitForSeconds(0.5f);
        mCircleCollider.enabled = true;
        yield return new WaitForSeconds(0.1f);
        DotPosComplete[0] = new Vector3(DotComplete[0].transform.position.x, DotComplete[0].transform.position.y, 0);
    }

    /// <summary>
    /// Maps a colour key to the palette and returns Green for any key it does not list.
    /// </summary>
    Color32 GetColor(string keyColor)
    {
        if (keyColor == "Red ")
            return Red;
        if (keyColor == "Green ")
            return Green;
        if (keyColor == "Blue ")
            return Blue;
        if (keyColor == "Yellow ")
            return Yellow;
        if (keyColor == "Orange ")
            return Orange;
        if (keyColor == "Pink ")
            return Pink;
        return Green;
    }

    /// <summary>
    /// Picks the colour from the first colour word found in the GameObject name, checked in the
    /// order Red, Green, Blue, Yellow, Orange, Pink; a name with "Pink Red" gets Red. A name with
    /// none of them leaves mColor as it was. The line colour follows through SetColorLine.
    /// </summary>
    public void SetColor()
    {
        if (name.IndexOf("Red") != -1)
        {
            mColor = Red;
            keyColor = "Red";
        }
        else
        if (name.IndexOf("Green") != -1)
        {
            mColor = Green;
            keyColor = "Green";
        }
        else
        if (name.IndexOf("Blue") != -1)
        {
            mColor = Blue;
            keyColor = "Blue";
        }
        else
        if (name.IndexOf("Yellow") != -1)
        {
            mColor = Yellow;
            keyColor = "Yellow";
        }
        else
        if (name.IndexOf("Orange") != -1)
        {
            mColor = Orange;
            keyColor = "Orange";
        }
        else
        if (name.IndexOf("Pink") != -1)
        {
            mColor = Pink;
            keyColor = "Pink";
        }
        StartCoroutine(SetColorLine());
        mImg.color = mColor;
        Dot_img.color = mColor;
    }

    /// <summary>
    /// Tints the DotImg after 0.005 seconds. After 0.6 seconds more it collapses the first two line
    /// points onto the start position, colours the line and sets flag so Update begins redrawing
    /// it.
    /// </summary>
    IEnumerator SetColorLine()
    {
        yield return new WaitForSeconds(0.005f);
        DotImg.GetComponent<Image>().color = mColor;
        yield return new WaitForSeconds(0.6f);
        if (DotPosComplete.Count > 0)
        {
            mLineRenderer.SetPosition(0, DotPosComplete[0]);
            mLineRenderer.SetPosition(1, DotPosComplete[0]);
            mLineRenderer.endColor = mColor;
            mLineRenderer.startColor = mColor;
        }
        flag = true;
    }

    /// <summary>
    /// Makes the mirroring partner retract to the same path position. i becomes the 1-based index
    /// of thamchieu in this path, or the path length if it is absent. Example: path [A, B, C, D]
    /// with thamchieu C gives i = 3, so the partner returns to its own DotComplete[2]. If the
    /// partner is mixing and its mixing dot's tag is "0", the partner undoes the mix first. The
    /// clicked-dot field is cleared after either call.
    /// </summary>
    public void AIComeBack(GameObject thamchieu)
    {
        if (isCopied)
        {
            int i = 0;
            foreach (GameObject Obj in DotComplete)
            {
                i++;
                if (Obj == thamchieu)
                    break;
            }
            if ((isCopied && !Target_DotController.flag_Mixing) || Target_DotController.ObjMix.tag != "0")
            {
                if (Target_DotController.DotComplete.Count >= i)
                {
                    Target_DotController.ComeBackTo(Target_DotController.DotComplete[i - 1], true);
                    GCtrll.Dot_click = null;
                }
            }
            else
            if (isCopied && Target_DotController.flag_Mixing)
            {
                //trường hợp target_dotcontroller đang dk trộn màu thì chờ cho nó trộn màu xong
                if (Target_DotController.DotComplete.Count >= i)
                {
                    Target_DotController.StartCoroutine(Target_DotController.WaitColorMixComeBacked(Target_DotController.DotComplete[i - 1], Target_DotController.ObjMix, true));
                    GCtrll.Dot_click = null;
                }
            }
        }
    }

    /// <summary>
    /// Starts a retraction to toObj only if it is the clicked dot or already shows this dot's
    /// colour. Non-Again dots, Again dots with visits left and an exhausted Again start dot go
    /// straight back. Other Again dots need a colour slot that matches: Color1, or Color2 for the
    /// copied side, or either slot for the copy side.
    /// </summary>
    public void ComeBackTo(GameObject toObj, bool isComebackFirstAgainDot)
    {
        if (toObj == GCtrll.DotClick || toObj.GetComponent<Image>().color == mColor)
        {
            if (toObj.name.IndexOf("Again") == -1 || (toObj.tag != "0") || (toObj.name.IndexOf("Again") != -1 && toObj.tag == "0" && toObj.name == DotComplete[0].name))
            {
                isCombacking = true;
                GCtrll.isClick = false;
                StartCoroutine(ComeBackStep(toObj, DotComplete, isComebackFirstAgainDot));
                if (isCopied)
                {
                    AIComeBack(toObj);
                }
            }
            else
            if ((toObj.GetComponent<FixColor>().Color1.color == mColor) || (isCopied && toObj.GetComponent<FixColor>().Color2.color == mColor))
            {
                isCombacking = true;
                GCtrll.isClick = false;
                StartCoroutine(ComeBackStep(toObj, DotComplete, isComebackFirstAgainDot));
                if (isCopied)
                {
                    AIComeBack(toObj);
                }
            }
            else
            if (isCopy)
            {
                if ((toObj.GetComponent<FixColor>().Color1.color == mColor) || (toObj.GetComponent<FixColor>().Color2.color == mColor))
                {
                    isCombacking = true;
                    GCtrll.isClick = false;
                    StartCoroutine(ComeBackStep(toObj, DotComplete, isComebackFirstAgainDot));
                }
            }
        }
    }

    /// <summary>
    /// Checks each pair of consecutive stored positions. A gap wider than KcThang + 0.2 retracts to
    /// the earlier dot through ComeBackTo, whose colour checks still apply. Example: KcThang 1 and
    /// positions (0,0), (1,0), (3,0) give a gap of 2 &gt; 1.2, so the target is DotComplete[1].
    /// </summary>
    void KtraKc()
    {
        if (DotPosComplete.Count > 1)
        {
            for (int i = 0; i < DotPosComplete.Count - 1; i++)
                if (Vector2.Distance(DotPosComplete[i], DotPosComplete[i + 1]) > GCtrll.KcThang + 0.2f)
                {
                    ComeBackTo(DotComplete[i], false);
                }
        }
    }

    /// <summary>
    /// Membership by name, not by reference, so two different objects with the same name count as
    /// the same dot.
    /// </summary>
    public bool Ktra(GameObject Obj, List<GameObject> list)
    {
        foreach (GameObject A in list)
        {
            if (A.name == Obj.name) return true;
        }
        return false;
    }

    /// <summary>
    /// Undoes a colour mix before retracting to Obj. If the mixed dot's path ends on a Jump dot, it
    /// fakes a click there and waits until that dot's tag is no longer "0". Then it fakes a click
    /// on the mixing dot, makes the mixed dot retract to this dot's last visited dot and waits
    /// until that path is back to one entry. Last, it frees this dot's slot and retracts to Obj.
    /// </summary>
    public IEnumerator WaitColorMixComeBacked(GameObject Obj, GameObject Obj_Mix, bool isFirstAgain)
    {
        GameObject colorMix = Obj_Mix.GetComponent<ColorMixing2Controller>().ColorMix;

        DotController colorMix_Dotcontroller = colorMix != null ? colorMix.GetComponent<DotController>() : null;

        if (colorMix_Dotcontroller != null && colorMix_Dotcontroller.DotComplete.Count > 0)
        {
            GameObject JumpObj = colorMix_Dotcontroller.DotComplete[colorMix_Dotcontroller.DotComplete.Count - 1];
            if (JumpObj.name.IndexOf("Jump") != -1)
            {
                GCtrll.Dot_click = GCtrll.DotClick = JumpObj;
                yield return new WaitForFixedUpdate();
                GCtrll.isClick = true;
                yield return new WaitWhile(() => JumpObj.tag == "0");
            }
        }

        if (colorMix != null && colorMix.activeInHierarchy)
        {
            GCtrll.Dot_click = GCtrll.DotClick = Obj_Mix;
            colorMix_Dotcontroller.ComeBackTo(DotComplete[DotComplete.Count - 1], isFirstAgain);

            yield return new WaitWhile(() => colorMix_Dotcontroller.DotComplete.Count != 1);

            ColorMixing2Controller ColorMixing2_Controller = Obj_Mix.GetComponent<ColorMixing2Controller>();

            // Leaving Color2 moves Color1 into Color2, so an occupied slot stays in Color2.
            // Leaving Color1 just clears it.
            if (ColorMixing2_Controller.Color2 == this.name)
            {
                ColorMixing2_Controller.Color2 = ColorMixing2_Controller.Color1;
                ColorMixing2_Controller.Color1 = string.Empty;

                ColorMixing2_Controller.ObjColor2 = ColorMixing2_Controller.ObjColor1;
                ColorMixing2_Controller.ObjColor1 = null;
            }
            else
            if (ColorMixing2_Controller.Color1 == this.name)
            {
                ColorMixing2_Controller.Color1 = string.Empty;
                ColorMixing2_Controller.ObjColor1 = null;
            }
            isMixing = false;
            flag_Mixing = false;
            // The DotImg is shown again only for a dot outside a pair.
            if (!isCopy && !isCopied)
            {
                DotImg.SetActive(true);
            }
            GetComponent<Image>().color = mColor;
            GCtrll.Dot_click = GCtrll.DotClick = Obj;
            ComeBackTo(Obj, isFirstAgain);
        }
        else
        {
            // Without an active mixed dot the retraction waits a frame and targets Obj when the
            // clicked dot is a Slide dot, otherwise the clicked dot.
            yield return new WaitForSeconds(0.0f);
            ComeBackTo(GCtrll.DotClick.name.IndexOf("Slide") != -1 ? Obj : GCtrll.DotClick, isFirstAgain);
        }

    }

    /// <summary>
    /// Converts the Select rectangle's local corners to world space; z is dropped by the Vector2
    /// fields.
    /// </summary>
    void SetRectMinMax()
    {
        posMin = mRectMinMax.TransformPoint(mRectMinMax.rect.min);
        posMax = mRectMinMax.TransformPoint(mRectMinMax.rect.max);
    }

    /// <summary>
    /// Runs 0.3 seconds after a retraction finishes: clears both reset flags, refreshes the bounds
    /// and redraws the line.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.3f);
        GCtrll.isReset = false;
        isComeBacked = false;

        posMin = mRectMinMax.TransformPoint(mRectMinMax.rect.min);
        posMax = mRectMinMax.TransformPoint(mRectMinMax.rect.max);
        DrawLine();
    }
    /// <summary>
    /// Removes visited dots from the end of list every 0.02 seconds and returns visits to them.
    /// Callers pass DotComplete, so DotPosComplete shrinks in step. The collider is off during the
    /// retraction and comes back at the end.
    /// </summary>
    IEnumerator ComeBackStep(GameObject obj, List<GameObject> list, bool isComebackFirstAgainDot)
    {
        float timeStart = Time.time;
        int index = 0, timeOut = 0;
        int id = 1; //icon

        mCircleCollider.enabled = false;

        // With isComebackFirstAgainDot set and an Again Dot target, index becomes the 1-based
        // position of the first entry with that name, and the loop stops when the path holds that
        // many entries. Example: [S, A, B, Again, C, D] gives index 4, so D and C are removed.
        if (isComebackFirstAgainDot && obj.name.IndexOf("Again Dot") != -1)
        {
            foreach (GameObject Obj in list)
            {
                index++;
                if (Obj.name == obj.name)
                {
                    break;
                }
            }
            // timeOut caps the loop at 2000 removals. It is also set to 2000 when fewer than two
            // positions remain, which ends the loop and skips the flag reset after it.
            while (list.Count > index && timeOut < 2000)
            {
                yield return new WaitForSeconds(0.02f);
                if (DotPosComplete.Count > 1)
                {
                    if (GameSetting.instance.taptoplay.activeInHierarchy == false)
                    {
                        MusicAndSoundsController.instance.isSoundOutDot = true;
                    }
                    float value;
                    // The head slides between the last two positions along y if they share an x,
                    // otherwise along x. t counts from the coroutine start over 0.1 seconds, so
                    // after the first 0.1 seconds it sits on the earlier position.
                    if (DotPosComplete[DotPosComplete.Count - 1].x == DotPosComplete[DotPosComplete.Count - 2].x)
                    {
                        value = Mathf.Lerp(DotPosComplete[DotPosComplete.Count - 1].y, DotPosComplete[DotPosComplete.Count - 2].y, (Time.time - timeStart) / 0.1f);
                        mRect.position = new Vector3(DotPosComplete[DotPosComplete.Count - 1].x, value, 0);
                    }
                    else
                    {
                        value = Mathf.Lerp(DotPosComplete[DotPosComplete.Count - 1].x, DotPosComplete[DotPosComplete.Count - 2].x, (Time.time - timeStart) / 0.1f);
                        mRect.position = new Vector3(value, DotPosComplete[DotPosComplete.Count - 1].y, 0);
                    }
                    // The line loses its last point, and the new last point is set equal to the
                    // point before it.
                    mLineRenderer.positionCount--;
                    if (mLineRenderer.positionCount > 1)
                    {
                        mLineRenderer.SetPosition(mLineRenderer.positionCount - 1, mLineRenderer.GetPosition(mLineRenderer.positionCount - 2));
                    }
                    // Tags are numeric visit counters: a removal gives one visit back to the dot
                    // and to GCtrll.DotCount. int.Parse needs a numeric tag here.
                    list[list.Count - 1].tag = string.Empty + (int.Parse(list[list.Count - 1].tag) + 1);
                    GCtrll.DotCount++;

                    // When num equals the path length minus one, this dot becomes the copied side
                    // and its partner the copy, both counters reset, and a pending click is passed
                    // on to the partner.
                    if (isCopied == false)
                    {
                        if (num == DotComplete.Count - 1)
                        {
                            if (Target != null)
                            {
                                isCopied = true;
                                Target_DotController.isCopy = true;
                                Target_DotController.mCircleCollider.enabled = true;
                                num = 0;
                                Target_DotController.num = 0;

                                if (GCtrll.Dot_click != null)
                                {
                                    AIComeBack(GCtrll.Dot_click);
                                }
                            }
                        }
                    }

                    // Again dots drop this colour from the slot named by their tag. id picks the
                    // exit effect: 2 Again, 3 Mix, 1 otherwise.
                    if (list[list.Count - 1].name.IndexOf("Again") != -1)
                    {
                        list[list.Count - 1].GetComponent<FixColor>().RemoveColor(list[list.Count - 1].tag, mColor);
                        id = 2;
                    }
                    else
                    if (list[list.Count - 1].name.IndexOf("Mix") != -1)
                    {
                        id = 3;
                    }
                    else
                    {
                        id = 1;
                    }

                    {
                        EP.ActiveEffectOut(list[list.Count - 1].transform, id);
                    }
                    if (numSlidePass > 0 && list[list.Count - 1].name.IndexOf("Slide") != -1)
                    {
                        numSlidePass--;
                    }

                    // The dot leaves both lists in the same step, which keeps them parallel.
                    list.RemoveAt(list.Count - 1);
                    DotPosComplete.RemoveAt(DotPosComplete.Count - 1);
                    // A jumper that is back to one entry clears its state here, before the loop
                    // ends.
                    if (isJumper && list.Count == 1)
                    {
                        isComeBacked = true;
                        dontMove = false;
                        isCombacking = false;
                        isMixing = false;
                        flag_Mixing = false;
                        isNextingDot = false;
                        DotImg.SetActive(true);
                    }
                    SetRectMinMax();
                    DrawLine();
                    timeOut++;
                }
                else
                {
                    timeOut = 2000;
                }
            }
        }
        else
        {
            // Default mode: removes dots until the last entry has obj's name, so a target missing
            // from the path empties the list down to one position and then ends through timeOut.
            while (list.Count > 0 && (list[list.Count - 1].name != obj.name && timeOut < 2000))
            {
                yield return new WaitForSeconds(0.02f);
                // Same per-step work as the Again-dot branch above: head animation, line point
                // removal, tag and DotCount restore, role swap, effect and removal from both
                // lists.
                if (DotPosComplete.Count > 1)
                {
                    if (GameSetting.instance.taptoplay.activeInHierarchy == false)
                    {
                        MusicAndSoundsController.instance.isSoundOutDot = true;
                    }
                    float value;
                    if (DotPosComplete[DotPosComplete.Count - 1].x == DotPosComplete[DotPosComplete.Count - 2].x)
                    {
                        value = Mathf.Lerp(DotPosComplete[DotPosComplete.Count - 1].y, DotPosComplete[DotPosComplete.Count - 2].y, (Time.time - timeStart) / 0.1f);
                        mRect.position = new Vector3(DotPosComplete[DotPosComplete.Count - 1].x, value, 0);
                    }
                    else
                    {
                        value = Mathf.Lerp(DotPosComplete[DotPosComplete.Count - 1].x, DotPosComplete[DotPosComplete.Count - 2].x, (Time.time - timeStart) / 0.1f);
                        mRect.position = new Vector3(value, DotPosComplete[DotPosComplete.Count - 1].y, 0);
                    }
                    mLineRenderer.positionCount--;
                    if (mLineRenderer.positionCount > 1)
                    {
                        mLineRenderer.SetPosition(mLineRenderer.positionCount - 1, mLineRenderer.GetPosition(mLineRenderer.positionCount - 2));
                    }
                    list[list.Count - 1].tag = string.Empty + (int.Parse(list[list.Count - 1].tag) + 1);
                    GCtrll.DotCount++;

                    if (isCopied == false)
                    {
                        if (num == DotComplete.Count - 1)
                        {
                            if (Target != null)
                            {
                                isCopied = true;
                                Target_DotController.isCopy = true;
                                Target_DotController.mCircleCollider.enabled = true;
                                num = 0;
                                Target_DotController.num = 0;

                                if (GCtrll.Dot_click != null)
                                {
                                    AIComeBack(GCtrll.Dot_click);
                                }
                            }
                        }
                    }
                    if (list[list.Count - 1].name.IndexOf("Again") != -1)
                    {
                        list[list.Count - 1].GetComponent<FixColor>().RemoveColor(list[list.Count - 1].tag, mColor);
                        id = 2;
                    }
                    else
                    if (list[list.Count - 1].name.IndexOf("Mix") != -1)
                    {
                        id = 3;
                    }
                    else
                    {
                        id = 1;
                    }

                    {
                        EP.ActiveEffectOut(list[list.Count - 1].transform, id);
                    }

                    if (numSlidePass > 0 && list[list.Count - 1].name.IndexOf("Slide") != -1)
                    {
                        numSlidePass--;
                    }

                    list.RemoveAt(list.Count - 1);
                    DotPosComplete.RemoveAt(DotPosComplete.Count - 1);
                    if (isJumper && list.Count == 1)
                    {
                        isComeBacked = true;
                        dontMove = false;
                        isCombacking = false;
                        isMixing = false;
                        flag_Mixing = false;
                        isNextingDot = false;
                        DotImg.SetActive(true);
                    }
                    SetRectMinMax();
                    DrawLine();
                    timeOut++;
                }
                else
                {
                    timeOut = 2000;
                }
            }
        }

        // State is reset only when the loop ended without reaching timeOut 2000.
        if (timeOut < 2000)
        {
            isComeBacked = true;
            dontMove = false;
            isCombacking = false;
            isMixing = false;
            flag_Mixing = false;
            isNextingDot = false;
        }

        // A copy dot keeps its DotImg hidden.
        if (!isCopy)
        {
            DotImg.SetActive(true);
        }

        if (DotComplete.Count == 1)
            dontMove = false;

        // Waits while the head sits exactly on the last visited dot, so colour and collider return
        // only once it has moved off that position.
        yield return new WaitWhile(() => mRect.position == DotComplete[DotComplete.Count - 1].GetComponent<RectTransform>().position);
        mImg.color = mColor;
        mCircleCollider.enabled = true;

    }

    /// <summary>
    /// Sets every line point except the last from the visited dots, rounded to 3 decimals through a
    /// string round trip (1.23456 becomes 1.235). DotComplete must hold at least positionCount - 1
    /// entries.
    /// </summary>
    void DrawLine()
    {
        float x = 0, y = 0;
        for (int i = 0; i < mLineRenderer.positionCount - 1; i++)
        {
            x = float.Parse(System.Math.Round(System.Convert.ToDouble(DotComplete[i].transform.position.x.ToString()), 3).ToString());
            y = float.Parse(System.Math.Round(System.Convert.ToDouble(DotComplete[i].transform.position.y.ToString()), 3).ToString());
            mLineRenderer.SetPosition(i, new Vector3(x, y, 0));
        }
        // The last point follows the head while dragging, in tutorial or for a jumper, unless
        // mixing. Otherwise it repeats the last rounded point, which is (0,0) when the line has a
        // single point.
        if (!flag_Mixing && (isSelect || GCtrll.isTutorial || isJumper))
        {
            mLineRenderer.SetPosition(mLineRenderer.positionCount - 1, mRect.position);
        }
        else
        {
            mLineRenderer.SetPosition(mLineRenderer.positionCount - 1, new Vector3(x, y, 0));
        }
    }

    /// <summary>
    /// Decides whether touching Obj moves forward or back. An Again Dot that is already the
    /// second-to-last entry counts as stepping back rather than being visited again.
    /// </summary>
    void NextDot(GameObject Obj)
    {
        if (!isCombacking)
        {
            bool AgainIsSlidePass = Obj.name.IndexOf("Again Dot") != -1;
            if (AgainIsSlidePass)
            {
                if (DotComplete.Count > 1)
                {
                    if (DotComplete[DotComplete.Count - 2] != Obj)
                    {
                        AgainIsSlidePass = false;
                    }
                }
                else
                {
                    AgainIsSlidePass = false;
                }
            }
            // Moves forward only onto a dot with a one-digit tag other than "0" that is not the
            // current last entry. With an active partner, WaitCopy is delayed 0.02 seconds and the
            // partner's isAllowMove is set first.
            if (Obj.tag.Length == 1 && Obj.tag != "0" && !AgainIsSlidePass
                && (DotComplete.Count == 0 || DotComplete[DotComplete.Count - 1] != Obj))
            {
                if (Target != null && Target.activeInHierarchy)
                {
                    Target_DotController.isAllowMove = true;
                }

                if (Target != null && Target.activeInHierarchy && (isCopy || isCopied))
                {
                    StartCoroutine(WaitCopy(Obj, 0.02f));
                }
                else
                {
                    StartCoroutine(WaitCopy(Obj, 0.0f));
                }
            }
            else
            if (Obj.name.IndexOf("Slide") == -1)
            {
                if (Target != null)
                {
                    if (isCopied)
                    {
                        RemoveDot(Obj);

                    }
                    else
                    if (!AI_Mixing || ObjMix.tag != "0")
                    {
                        RemoveDot(Obj);
                    }
                    else
                    {
                        StartCoroutine(WaitColorMixComeBacked(Obj, ObjMix, true));
                    }
                }
                else
                {
                    RemoveDot(Obj);
                }

            }
        }
    }

    /// <summary>
    /// Retracts only when Obj is the second-to-last visited dot, which is a single step back; any
    /// other Obj is ignored.
    /// </summary>
    void RemoveDot(GameObject Obj)
    {
        if (DotComplete.Count > 1 && DotComplete[DotComplete.Count - 2] == Obj)
        {
            isCombacking = true;
            StartCoroutine(ComeBackStep(Obj, DotComplete, false));
        }
    }

    /// <summary>
    /// Handles each dot the head touches. isNext is true when the part of the other name before its
    /// first space appears in this name; colliding with "Red 2" checks whether this name contains
    /// "Red".
    /// </summary>
    private void OnCollisionEnter2D(Collision2D Collision)
    {
        bool isNext = false;
        ObjNext = Collision.gameObject;
        if (ObjNext.name.IndexOf(" ") != -1)
        {
            isNext = name.IndexOf(ObjNext.name.Remove(ObjNext.name.IndexOf(" "))) != -1;
        }
        // A mixing dot's tag is the number of free slots. At "2" this dot takes Color2 and at "1"
        // Color1; either way the dot's images are hidden and the mixing dot is remembered in
        // ObjMix. A full mixing dot touched with exactly two path entries is stepped back from.
        if (ObjNext.name.IndexOf("Mixing Dot") != -1)
        {
            ColorMixing2Controller ColorMix_Controller = ObjNext.GetComponent<ColorMixing2Controller>();
            if (ObjNext.tag == "2")
            {
                isNext = true;
                if (ObjNext.tag == "2")
                {
                    ColorMix_Controller.Color2 = this.name;
                    ColorMix_Controller.ObjColor2 = this.gameObject.GetComponent<DotController>();
                }
                flag_Mixing = true;
                DotImg.SetActive(false);
                GetComponent<Image>().color = Color.clear;
                ObjMix = ObjNext;
            }
            else
            if (ObjNext.tag == "1")
            {
                isNext = true;
                ColorMix_Controller.Color1 = this.name;
                ColorMix_Controller.ObjColor1 = this.gameObject.GetComponent<DotController>();
                flag_Mixing = true;
                DotImg.SetActive(false);
                GetComponent<Image>().color = Color.clear;
                ObjMix = ObjNext;
            }
            else if (ObjNext.tag == "0" && DotComplete.Count == 2)
            {
                RemoveDot(ObjNext);
            }
        }

        if (ObjNext.name.IndexOf("Slide Dot") != -1 && Ktra(ObjNext, DotComplete) &&
              ObjNext.name == DotComplete[DotComplete.Count - 2].name)
        {
            ComeBackDot ComebackDo = ObjNext.GetComponent<ComeBackDot>();
            if (ComebackDo != null)
            {
                if (ObjNext == ComebackDo.CurrentDot && ObjNext.tag == "0")
                {
                    ObjNext = ComebackDo.ToDot;

                    while (ObjNext.name.IndexOf("Slide") != -1)
                    {
                        ObjNext = ObjNext.GetComponent<ComeBackDot>().ToDot;
                    }
                }
            }
            isSelect = false;
            isCombacking = true;
            GCtrll.isClick = false;
            StartCoroutine(ComeBackStep(ObjNext, DotComplete, true));
            if (isCopied)
            {
                AIComeBack(ObjNext);
            }
        }
        else
        if (ObjNext.name.IndexOf("White Dot") != -1 || ObjNext.name.IndexOf("Again Dot") != -1 ||
          (ObjNext.name.IndexOf("Slide Dot") != -1 && DotImg.activeInHierarchy
          || (ObjNext.name.IndexOf("Jump Dot") != -1 || ObjNext.name.IndexOf(name) != -1 || (ImColorMix && DotComplete.Count == 1 && ObjNext.tag.Length == 1))
          || isNext))//dotimg la bong
        {
            // Other reachable dots are handled only while dragging or for a jumper. A Jump Dot
            // whose jump has neither started nor ended freezes the dot and recolours the jump's
            // effect pool.
            if (isSelect || isJumper)
            {
                if (ObjNext.name.IndexOf("Jump Dot") != -1 && !ObjNext.GetComponent<JumpDotController>().isStartJump && !ObjNext.GetComponent<JumpDotController>().isEndJump)
                {
                    dontMove = true;
                    StartCoroutine(FixEffectColor(ObjNext, 2));
                }

                // Entering a slide ends the drag. If the slide's destination is not already the
                // last entry, the dot moves on when the slide has visits left and no slide is in
                // progress, or when the path already ends on a slide.
                if (ObjNext.name.IndexOf("Slide Dot") != -1)
                {
                    isSelect = false;
                    SlideDot SlideDo = ObjNext.GetComponent<SlideDot>();
                    ComeBackDot ComebackDo = ObjNext.GetComponent<ComeBackDot>();
                    {
                        if (DotComplete[DotComplete.Count - 1] != SlideDo.SlideTo)
                        {
                            if (ObjNext.tag != "0" && !isNextingDot || DotComplete[DotComplete.Count - 1].name.IndexOf("Slide") != -1)
                            {
                                NextDot(ObjNext);
                            }
                        }
                        else if (ImColorMix && DotComplete.Count == 1)
                        {
                            if (ComebackDo != null)
                            {
                                if (ObjNext.tag == "0")
                                {
                                    ObjNext = ComebackDo.ToDot;
                                    while (ObjNext.name.IndexOf("Slide") != -1)
                                    {
                                        ObjNext = ObjNext.GetComponent<ComeBackDot>().ToDot;
                                    }
                                }
                            }
                            isCombacking = true;
                            GCtrll.isClick = true;
                            GCtrll.Dot_click = GCtrll.DotClick = ObjNext;
                        }
                    }
                }
                else
                {
                    // Continues unless both mixing flags are set. Touching a Mixing Dot sets
                    // isMixing for the steps that follow.
                    if (!flag_Mixing || !isMixing)
                    {
                        if (ObjNext.name.IndexOf("Mixing Dot") != -1)
                        {
                            isMixing = true;
                        }
                        if (!ImColorMix || DotComplete.Count > 1)
                        {
                            NextDot(ObjNext);
                        }
                        else
                        if (ImColorMix && DotComplete.Count == 1 && ObjNext.name.IndexOf("Mix") == -1)
                        {
                            // On the first step of an ImColorMix dot, a dot with visits left is
                            // entered if it matches this colour or is White, Again, Slide or Jump.
                            // A dot with none left becomes the clicked dot instead, stopping the
                            // drag and collisions.
                            if (ObjNext.tag.Length == 1 && int.Parse(ObjNext.tag) > 0)
                            {
                                if (ObjNext.name.IndexOf(name) != -1 || ObjNext.name.IndexOf("White") != -1 || ObjNext.name.IndexOf("Again") != -1 ||
                                ObjNext.name.IndexOf("Slide") != -1 ||
                                  ObjNext.name.IndexOf("Jump") != -1)
                                {
                                    NextDot(ObjNext);
                                }
                            }
                            else
                            {
                                if (!GCtrll.isClick)
                                {
                                    GCtrll.isClick = true;
                                    GCtrll.Dot_click = GCtrll.DotClick = ObjNext;
                                    mCircleCollider.enabled = false;
                                    isSelect = false;
                                }
                            }
                        }
                    }
                    else
               if (DotComplete.Count > 1 && ObjNext.name == DotComplete[DotComplete.Count - 2].name)
                    {
                        isMixing = false;
                        flag_Mixing = false;
                        GCtrll.Dot_click = GCtrll.DotClick = ObjNext;

                        if (!AI_Mixing || ObjMix.tag != "0")
                        {
                            ComeBackTo(ObjNext, false);
                        }
                        else
                        {
                            StartCoroutine(WaitColorMixComeBacked(ObjNext, ObjMix, false));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds Obj to the path after duration seconds. It proceeds when both dots of a pair allow
    /// movement, when the dot is not in a pair, when a jumper's path is empty, or when this copied
    /// dot's partner is mixing.
    /// </summary>
    IEnumerator WaitCopy(GameObject Obj, float duration)
    {
        int id = 1; //icon effect
        collisionRect = Obj.GetComponent<RectTransform>();
        yield return new WaitForSeconds(duration);

        if ((isAllowMove && Target_DotController.isAllowMove) || !isCopy && !isCopied ||
          isJumper && DotComplete.Count == 0 || (isCopied && Target_DotController.flag_Mixing))
        {

            mRect.position = new Vector3(collisionRect.position.x, collisionRect.position.y, 0);

            // Sound choice, played only while the tap-to-play screen is hidden: Again dots with
            // tag "1" and Mix dots with tag "1" raise the special flag, and the Mix case also
            // recolours the mix effect. The plain flag can be raised alongside it by the other
            // branch.
            if (Obj.name.IndexOf("Again") == -1 && Obj.name.IndexOf("Mix") == -1)
            {
                if (GameSetting.instance.taptoplay.activeInHierarchy == false)
                {
                    MusicAndSoundsController.instance.isSoundInDot = true;
                }
            }
            else
            {
                if (Obj.name.IndexOf("Again") != -1 && Obj.tag == "1")
                {
                    if (GameSetting.instance.taptoplay.activeInHierarchy == false)
                    {
                        MusicAndSoundsController.instance.isSoundInDotSpecial = true;
                    }
                }
                else
                {
                    if (GameSetting.instance.taptoplay.activeInHierarchy == false)
                    {
                        MusicAndSoundsController.instance.isSoundInDot = true;
                    }
                }

                if (Obj.name.IndexOf("Mix") != -1 && (Obj.tag == "1"))
                {
                    if (GameSetting.instance.taptoplay.activeInHierarchy == false)
                    {
                        MusicAndSoundsController.instance.isSoundInDotSpecial = true;
                        StartCoroutine(FixEffectColor(Obj, 1));
                    }
                }
                else
                {
                    if (GameSetting.instance.taptoplay.activeInHierarchy == false)
                    {
                        MusicAndSoundsController.instance.isSoundInDot = true;
                    }
                }
            }
            // A non-Again dot is added only if not already in the path. Again dots can appear
            // several times and record this colour in the slot named by their tag. Entry effects
            // skip the first entry.
            if (Obj.name.IndexOf("Again") == -1)
            {
                if (!DotComplete.Contains(Obj))
                {
                    mLineRenderer.positionCount++;
                    mLineRenderer.SetPosition(mLineRenderer.positionCount - 1, collisionRect.position);

                    DotComplete.Add(Obj);
                    DotPosComplete.Add(new Vector3(Obj.transform.position.x, Obj.transform.position.y, 0));

                    if (DotComplete.Count > 1)
                    {
                        if (Obj.name.IndexOf("Mix") != -1)
                        {
                            id = 3;
                        }
                        else
                        {
                            id = 1;
                        }
                        EP.ActiveEffectIn(Obj.transform, id);
                    }
                }
            }
            else
            {
                mLineRenderer.positionCount++;
                mLineRenderer.SetPosition(mLineRenderer.positionCount - 1, collisionRect.position);

                DotComplete.Add(Obj);
                DotPosComplete.Add(new Vector3(Obj.transform.position.x, Obj.transform.position.y, 0));

                if (DotComplete.Count > 1)
                {
                    Obj.GetComponent<FixColor>().AddColor(Obj.tag, mColor);
                    EP.ActiveEffectIn(Obj.transform, 2);
                }
            }

            if (Obj.name.IndexOf("Slide Dot") != -1)
            {
                Obj.GetComponent<ComeBackDot>().ToDot = DotComplete[DotComplete.Count - 2];
            }
            SetRectMinMax();

            Obj.GetComponent<Image>().color = mColor;
            // Uses up one visit of Obj and of GCtrll.DotCount. The copied side gives up its role
            // when num + 1 equals the path length, and the dot stops moving once DotCount reaches
            // zero.
            if (Obj.tag.Length == 1 && int.Parse(Obj.tag) > 0)
            {
                Obj.tag = string.Empty + (int.Parse(Obj.tag) - 1);

                GCtrll.DotCount--;
                if (isCopied == true)
                {
                    if (num + 1 == DotComplete.Count)
                    {
                        isCopied = false;
                        Target_DotController.isCopy = false;
                        Target_DotController.mCircleCollider.enabled = false;
                    }
                }
                if (GCtrll.DotCount <= 0)
                {
                    dontMove = true;
                }

            }
            // Each accepted step sets the controller's Ktra flag.
            GCtrll.Ktra = true;
        }

        // A copy that is not being dragged also adds Obj here if it is missing. Visits used up in
        // this branch raise numSlidePass, unlike the branch above.
        if (Target != null && Target.activeInHierarchy)
        {
            if (Target != null && isCopy && !isSelect && !DotComplete.Contains(Obj))
            {
                mLineRenderer.positionCount++;
                mLineRenderer.SetPosition(mLineRenderer.positionCount - 1, collisionRect.position);

                DotComplete.Add(Obj);
                DotPosComplete.Add(new Vector3(Obj.transform.position.x, Obj.transform.position.y, 0));

                if (DotComplete.Count > 1)
                {
                    if (Obj.name.IndexOf("Mix") != -1)
                    {
                        id = 3;
                    }
                    else if (Obj.name.IndexOf("Again") != -1)
                    {
                        id = 2;
                    }
                    else
                    {
                        id = 1;
                    }
                    EP.ActiveEffectIn(Obj.transform, id);
                    
                }

                if (Obj.name.IndexOf("Slide Dot") != -1)
                {
                    Obj.GetComponent<ComeBackDot>().ToDot = DotComplete[DotComplete.Count - 2];
                }
                Obj.GetComponent<Image>().color = mColor;

                if (Obj.tag.Length == 1 && int.Parse(Obj.tag) > 0)
                {
                    Obj.tag = string.Empty + (int.Parse(Obj.tag) - 1);

                    GCtrll.DotCount--;
                    if (isCopied == true)
                    {
                        if (num + 1 == DotComplete.Count)
                        {
                            isCopied = false;
                            Target_DotController.isCopy = false;
                            Target_DotController.mCircleCollider.enabled = false;
                        }
                    }
                    numSlidePass++;
                    if (GCtrll.DotCount <= 0)
                    {
                        dontMove = true;
                    }
                }
                GCtrll.Ktra = true;
            }
            // Holds until both dots of the pair have equal path lengths after subtracting
            // numSlidePass. Example: a partner with 5 entries and numSlidePass 1 matches this dot
            // at 4 entries and 0.
            yield return new WaitWhile(() => Target_DotController.DotComplete.Count - Target_DotController.numSlidePass != DotComplete.Count - numSlidePass);
        }
        // Clearing these lets the pair take its next step and lets Update start the next automatic
        // slide.
        isAllowMove = false;
        isNextingDot = false;
    }

    /// <summary>
    /// After 0.1 seconds, gives the effect pool of the dot linked to obj its owner's colour: the
    /// mix result for id 1 or the jump's colour object for id 2. Nothing happens if that pool is
    /// not created yet.
    /// </summary>
    IEnumerator FixEffectColor(GameObject obj, int id)
    {
        if (id == 1)
        {
            EffectPool ep = obj.GetComponent<ColorMixing2Controller>().colorMix_DotController.EP;
            if (ep != null)
            {
                yield return new WaitForSeconds(0.1f);
                ep.SetEffectColor(obj.GetComponent<ColorMixing2Controller>().colorMix_DotController.mColor);
            }
        }
        else
        if (id == 2)
        {
            EffectPool ep = obj.GetComponent<JumpDotController>().ColorObject_DotController.EP;
            if (ep != null)
            {
                yield return new WaitForSeconds(0.1f);
                ep.SetEffectColor(obj.GetComponent<JumpDotController>().ColorObject_DotController.mColor);
            }
        }
    }

}
