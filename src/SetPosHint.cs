/*
 * Draws a hint line through the listed RectTransforms in list order. Awake sizes the LineRenderer
 * to the list's count, and Start copies each world position to its matching point.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetPosHint : MonoBehaviour
{
    [SerializeField]private List<RectTransform> PosHint;
    private LineRenderer mLine;



    void Awake()
    {
        mLine = GetComponent<LineRenderer>();
        mLine.positionCount = PosHint.Count;
    }
    // Start is called before the first frame update
    void Start()
    {
        int _indexPos = 0;
        foreach (RectTransform r in PosHint)
        {        
            mLine.SetPosition(_indexPos ++, r.position);
        }
    }
}
