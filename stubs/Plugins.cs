// Stand-ins for plug-ins that are not here: AutoFade (fades and loads a scene), the ad SDK's types
// that src/AnimationOrTween/tag.cs names (empty: the ad SDK is not rebuilt), the ad network
// (shows nothing, reports a rewarded video as watched) and the app store (answers every purchase
// and restore unpaid; only a test's own MarkPaid makes a product paid).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoFade : MonoBehaviour
{
    public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color)
    {
        var fade = new GameObject("AutoFade").AddComponent<AutoFade>();
        fade.StartCoroutine(fade.Fade(level, fadeOutTime));
    }

    IEnumerator Fade(string level, float fadeOutTime)
    {
        yield return new WaitForSeconds(fadeOutTime);
        Host.RequestLoad(level);
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}

public static class AdNetwork
{
    public static int InterstitialsShown;

    public static void ShowInterstitial() { InterstitialsShown++; }

    public static void ShowRewardedVideo(Action onWatched) { onWatched(); }
}

public static class Store
{
    static readonly HashSet<string> paid = new HashSet<string>();

    /// <summary> For a test only: the store will answer this product paid. </summary>
    public static void MarkPaid(string productId) { paid.Add(productId); }

    /// <summary> For tests only: forgets every mark, so each test starts with the store unpaid. </summary>
    public static void ForgetPaid() { paid.Clear(); }

    public static void Purchase(string productId, Action<string> onPaid)
    {
        if (paid.Contains(productId)) onPaid(productId);
    }

    public static void Restore(Action<string> onRestored)
    {
        foreach (string productId in paid) onRestored(productId);
    }
}
