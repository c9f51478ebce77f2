/*
 * Each frame snaps this object to the object that UICenterOnChild.instance reports as centered,
 * and resets the sprite to white only when the position actually changes.
 */
using UnityEngine;

public class FixPosKhungChon : MonoBehaviour
{
    private UISprite UI_Sprite;

    private void Start()
    {
        UI_Sprite = GetComponent<UISprite>();
    }

    private void Update()
    {
        if (transform.position != UICenterOnChild.instance.centeredObject.transform.position)
        {
            transform.position = UICenterOnChild.instance.centeredObject.transform.position;

            UI_Sprite.color = Color.white;
        }
    }
}
