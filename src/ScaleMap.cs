using UnityEngine;

public class ScaleMap : MonoBehaviour
{

    public float _aspec;
    public Vector3 mScale;

    // Đặt flag để biết 1 map có y là nhỏ nhất hay không
    [SerializeField] bool isFixPosY;

    private void Awake()
    {
        mScale = transform.localScale;
        _aspec = Camera.main.aspect;
        _scale_BG();
    }

    // Update is called once per frame
    void Update()
    {
        if (_aspec != Camera.main.aspect)
        {
            _aspec = Camera.main.aspect;
            _scale_BG();
        }
    }

    private void _scale_BG()
    {
        // 0.5625 is 9:16. At that aspect the scale stays unchanged, while an aspect of 0.75 gives
        // 0.75 / 0.5625 ≈ 1.33 times the initial scale.
        transform.localScale = mScale * (_aspec / 0.5625f);

        if (isFixPosY) 
        {
        }
    }
}
