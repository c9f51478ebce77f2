/*
 * Plays the tutorial. This object moves along named iTween paths while TouchPos, in tutorial mode,
 * takes its position as the touch, and the tut tween slides the tutorial strip 1000 units per
 * step. Each finished slide advances index and starts the next path through Next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    public static Test instance;

    [SerializeField] GameObject tut;
    [SerializeField] List<GameObject> objTut;

    public bool isStop;

    TweenPosition TwpTut;

    public int index = -1;
    public int indexMove = 1;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        TwpTut = tut.GetComponent<TweenPosition>();
        TwpTut.AddOnFinished(() => { OnFinishedTut(); });
    }

    private void OnFinishedTut()
    {
        gameObject.transform.position = new Vector3(5, 5, 0);
        GameSetting.instance.isMoved = true;
        // index runs 0, 1, 2 for the paths "thuong", "cheo" and "again", and is reset to -1 after
        // the third.
        index++;
        if(index == 0)
        {
            StartCoroutine(Next(index, "thuong"));
        }
        else if(index == 1)
        {
            StartCoroutine(Next(index, "cheo"));
        }
        else if(index == 2)
        {
            StartCoroutine(Next(index - 0.5f, "again"));
            index = -1;
        }
        if (TwpTut.to.x == 2500)
        {
            MoveTut(-1, true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.B))
        {
            if (objTut[0].activeInHierarchy)
            {
                iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("New Path 1"), "time", 3, "easeType", iTween.EaseType.linear));
            }
            else if(objTut[1].activeInHierarchy)
            {
                iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("New Path 2"), "time", 3, "easeType", iTween.EaseType.linear));
            }
            else if (objTut[2].activeInHierarchy)
            {
                iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath("New Path 3"), "time", 4, "easeType", iTween.EaseType.linear));
            }
        }

        if(isStop)
        {
            isStop = false;
            iTween.Stop(gameObject);
        }

        // Writes this object's position as both touchPos and firstTouchPos, so gameplay sees a
        // drag that starts at the hand.
        if(TouchPos.instance.isTutorial)
        {
            TouchPos.instance.touchPos = transform.position;
            TouchPos.instance.firstTouchPos = transform.position;
        }

        

    }

    IEnumerator Next(float x, string key)
    {
        yield return new WaitForSeconds(0.5f);
        GameSetting.instance.isMoved = false;
        TouchPos.instance.isTutorial = true;
        iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(key), "time", 3, "easeType", iTween.EaseType.easeInOutQuad));
        yield return new WaitForSeconds(4);
        TouchPos.instance.isTutorial = false;
        // Uses the field index, not x. After the third step index is -1, so objTut[0] is activated
        // again.
        objTut[index + 1].SetActive(true);      
        MoveTut(x, key != "again");
    }

    /// <summary>
    /// Trace: x=0 slides 0 to 1000 and x=1 slides 1000 to 2000. The third step (x=1.5, flag false)
    /// slides 2000 to 2500 and lowers index to -2. The next finish therefore only returns the
    /// strip, through MoveTut(-1) from -1000 to 0, before index reaches 0 again.
    /// </summary>
    private void MoveTut(float x, bool flag)
    {
        TwpTut.to = Vector3.right * 1000 * (x + 1);
        TwpTut.from = Vector3.zero + Vector3.right * 1000 * (flag ? x : x + 0.5f);

        TwpTut.PlayForward();
        TwpTut.ResetToBeginning();
        if (TwpTut.to.x == 2500)
        {
            index--;
        }
    }

}
