// Stand-in for the NGUI plug-in (not here): widgets, tweens that play over time and call their
// finished callbacks, UICenterOnChild, UIButton (the inspector's click wiring) and UICamera, the
// event camera that passes a tap to a button while its object is active and its BoxCollider enabled.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get => color.a; set => color.a = value; }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1;
    public float tweenFactor;
    float amountPerDelta = 1;
    bool started;
    float startTime;
    readonly List<Action> onFinished = new List<Action>();

    float AmountPerDelta => duration == 0 ? 1000 : Math.Abs(1 / duration) * Math.Sign(amountPerDelta);

    public void AddOnFinished(Action callback) { onFinished.Add(callback); }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    void Play(bool forward)
    {
        amountPerDelta = forward ? Math.Abs(AmountPerDelta) : -Math.Abs(AmountPerDelta);
        if (!enabled)
        {
            enabled = true;
            started = false;
        }
        Update();
    }

    public void ResetToBeginning()
    {
        started = false;
        tweenFactor = AmountPerDelta < 0 ? 1 : 0;
        OnUpdate(tweenFactor);
    }

    void Update()
    {
        float delta = Time.deltaTime;
        if (!started)
        {
            delta = 0;
            started = true;
            startTime = Time.time + delay;
        }
        if (Time.time < startTime) return;
        tweenFactor += duration == 0 ? 1 : AmountPerDelta * delta;
        if (style == Style.Loop && tweenFactor > 1)
        {
            tweenFactor -= (float)Math.Floor(tweenFactor);
        }
        else if (style == Style.PingPong && (tweenFactor > 1 || tweenFactor < 0))
        {
            tweenFactor = tweenFactor > 1 ? 2 - tweenFactor : -tweenFactor;
            amountPerDelta = -amountPerDelta;
        }
        if (style == Style.Once && (duration == 0 || tweenFactor > 1 || tweenFactor < 0))
        {
            tweenFactor = Mathf.Clamp01(tweenFactor);
            OnUpdate(tweenFactor);
            enabled = false;
            foreach (Action callback in onFinished.ToList()) callback();
        }
        else
        {
            OnUpdate(tweenFactor);
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    public float value;

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = value;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}

/// <summary> Centres the child of a scroll view nearest the view's centre. </summary>
public class UICenterOnChild : MonoBehaviour
{
    public static UICenterOnChild instance;

    public GameObject centeredObject
    {
        get
        {
            Vector3 centre = transform.parent != null ? transform.parent.position : transform.position;
            return Enumerable.Range(0, transform.childCount).Select(transform.GetChild).Where(c => c.gameObject.activeInHierarchy)
                .OrderBy(c => Vector3.Distance(c.position, centre)).Select(c => c.gameObject).FirstOrDefault();
        }
    }

    void Awake()
    {
        instance = this;
    }
}

/// <summary> A button's click handler, as NGUI's inspector wires it: a method of a script. </summary>
public class UIButton : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
}

/// <summary> NGUI's event camera: a tap reaches the buttons of an active object whose BoxCollider, if any, is enabled. </summary>
public class UICamera : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    public bool Tap(GameObject target)
    {
        BoxCollider box = target.GetComponent<BoxCollider>();
        if (!target.activeInHierarchy || (box != null && !box.enabled)) return false;
        if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(target);
        foreach (UIButton button in target.GetComponents<UIButton>())
        {
            Host.Invoke(button.target, button.method);
        }
        return true;
    }
}
