using UnityEngine;

public class ColorMixing2Controller : MonoBehaviour
{
    // Tên 2 màu đã vào (DotController gán)
    [HideInInspector] public string Color1 = string.Empty;
    [HideInInspector] public string Color2 = string.Empty;

    [HideInInspector] public DotController ObjColor1;
    [HideInInspector] public DotController ObjColor2;

    // Chấm màu trộn, hiện ra khi đủ 2 màu
    public GameObject ColorMix;

    [HideInInspector] public DotController colorMix_DotController;

    void Awake()
    {
        colorMix_DotController = ColorMix.GetComponent<DotController>();
    }

    void Update()
    {
        // Đủ 2 màu thì hiện màu trộn, 1 màu ra thì ẩn đi
        if (tag == "0" && !ColorMix.activeSelf)
        {
            ColorMix.SetActive(true);
            // Hiện lại: ComeBackStep bị cắt khi ẩn nên collider còn tắt (lần đầu Start chưa chạy)
            if (colorMix_DotController.mCircleCollider != null)
            {
                colorMix_DotController.mCircleCollider.enabled = true;
            }
        }
        else if (tag != "0" && ColorMix.activeSelf)
        {
            ColorMix.SetActive(false);
        }
    }
}
