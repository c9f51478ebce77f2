using UnityEngine;

public class ComeBackDot : MonoBehaviour
{
    // Ô mà màu đi tới Slide Dot này (DotController gán)
    public GameObject ToDot;

    // Chính ô Slide Dot này
    public GameObject CurrentDot;
}
