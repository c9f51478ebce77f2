using UnityEngine;

public class SlideDot : MonoBehaviour
{

    [Tooltip("Vị trí trượt tới")]
    public GameObject SlideTo;

    // Tham chiếu đến dot di chuyển xuống
    public GameObject target;

    // Tham chiếu đến điểm trả về 
    public GameObject combackTo;

    // Tham chiếu đến thành phần của object target
    public DotController targetDotController;

    // Tham chiếu đến component mà dot gắn trên đó
    private CircleCollider2D mcircle;


    // Start is called before the first frame update
    void Start()
    {
        mcircle = GetComponent<CircleCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the clicked dot acts here. The shared flag is cleared at once so it is handled a
        // single time.
        if (GameController.instance.isClickSlide && GameController.instance.DotClick == this.gameObject)
        {
            GameController.instance.isClickSlide = false;

            // DotComplete must not be empty here. Its last entry decides: a name containing "Jump
            // Dot" sets JumpComeBack, otherwise the dot returns to combackTo.
            if (targetDotController.DotComplete[targetDotController.DotComplete.Count - 1].name.IndexOf("Jump Dot") != -1)
            {
                targetDotController.JumpComeBack = true;
            }
            else
            {
                targetDotController.ComeBackTo(combackTo, true);
            }

        }

        // A dot not tagged "0" whose collider was turned off is retagged "1" and its collider is
        // re-enabled.
        if (tag != "0" && mcircle.enabled == false)
        {
            tag = "1";
            mcircle.enabled = true;
        }

    }



    private void OnCollisionEnter2D(Collision2D Collision)
    {
        // Gán tham chiếu target bằng gameobject vừa va chạm
        target = Collision.gameObject;

        // Gán tham chiếu gòm component chứa dotcontroller mà va chạm vào
        targetDotController = target.GetComponent<DotController>();

        // Lấy ra điểm trả về gần nhất của object va chạm
        if (tag != "0")
        {
            // The return point is only recorded for dots not tagged "0".
            combackTo = targetDotController.DotComplete[targetDotController.DotComplete.Count - 1];
        }

    }

}
