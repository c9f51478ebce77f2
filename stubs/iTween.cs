// Stand-in for the iTween plug-in (not here): MoveTo along a path of points, Stop, FloatUpdate,
// and iTweenPath, a named list of points on an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad }

    Vector3[] path;
    float time = 1, elapsed;
    EaseType easeType = EaseType.linear;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Stop(target);
        iTween tween = target.AddComponent<iTween>();
        tween.path = (Vector3[])args["path"];
        if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("easeType")) tween.easeType = (EaseType)args["easeType"];
        tween.transform.position = tween.path[0];
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) DestroyImmediate(tween);
    }

    /// <summary> Eases a value toward a target by speed times the frame's time. </summary>
    public static float FloatUpdate(float current, float target, float speed) => current + (target - current) * Mathf.Clamp01(speed * Time.deltaTime);

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / time);
        if (easeType == EaseType.easeInOutQuad) t = t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
        transform.position = PointAt(t);
        if (elapsed >= time) DestroyImmediate(this);
    }

    /// <summary> The point a fraction of the way along the path, by length. </summary>
    Vector3 PointAt(float t)
    {
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float left = t * total;
        for (int i = 1; i < path.Length; i++)
        {
            float d = Vector3.Distance(path[i - 1], path[i]);
            if (left <= d && d > 0) return Vector3.Lerp(path[i - 1], path[i], left / d);
            left -= d;
        }
        return path[path.Length - 1];
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName) =>
        Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<iTweenPath>())
            .First(p => string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase)).nodes.ToArray();
}
