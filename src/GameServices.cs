/*
 * Routes ad, purchase and sharing requests to the ad network, the store and the URL opener, and
 * turns a watched rewarded video or a paid product into hints or ad removal kept in PlayerPrefs.
 * AddHint saves the new count first and then refreshes the in-game UI through
 * UIInGameController.instance.
 */
using UnityEngine;

public class GameServices : MonoBehaviour
{
    public static GameServices instance;

    public Advertisement Advertisement = new Advertisement();

    public InappPurchase InappPurchase = new InappPurchase();

    public Social Social = new Social();

    void Awake()
    {
        instance = this;
    }

    /// <summary> Cộng hint vào PlayerPrefs "countHint" rồi cập nhật giao diện </summary>
    public static void AddHint(int number)
    {
        // A key that was never set reads as 0, so the first purchase of three hints stores 3.
        PlayerPrefs.SetInt("countHint", PlayerPrefs.GetInt("countHint") + number);
        UIInGameController.instance.DoneBuyHint();
    }
}

public class Advertisement
{
    public void ShowIntersitialADS()
    {
        // Interstitials stop once the no-ads product has set removeAds to 1.
        if (PlayerPrefs.GetInt("removeAds") != 1)
        {
            AdNetwork.ShowInterstitial();
        }
    }

    // Xem hết video được 1 hint
    public void ShowRewardedADS()
    {
        AdNetwork.ShowRewardedVideo(() => GameServices.AddHint(1));
    }
}

public class InappPurchase
{
    public void BuyProduct(string productId)
    {
        Store.Purchase(productId, OnPaid);
    }

    public void RestorePurchases()
    {
        Store.Restore(productId =>
        {
            // Only the no-ads product is applied again on restore, so hint packs are not credited
            // a second time.
            if (productId == "game_199_noads")
            {
                OnPaid(productId);
            }
        });
    }

    void OnPaid(string productId)
    {
        // Unknown product ids change nothing.
        if (productId == "game_hint_3_099")
        {
            GameServices.AddHint(3);
        }
        else if (productId == "game_hint_7_199")
        {
            GameServices.AddHint(7);
        }
        else if (productId == "game_199_noads")
        {
            PlayerPrefs.SetInt("removeAds", 1);
        }
    }
}

public class Social
{
    public string StorePage = "market://details?id=com.colordots.connect";

    public string ShareLink = "https://play.google.com/store/apps/details?id=com.colordots.connect";

    public void RateGame()
    {
        Application.OpenURL(StorePage);
    }

    public void ShareGame()
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + ShareLink);
    }
}
