/*
 * Reacts to successful shop purchases while the component is enabled: it subscribes to
 * Shop.onBuySuccess, routes each bought item by its id to a gold grant or a week-long ad removal,
 * and logs the purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using SOLTEREL.Achievements;

public class ShopListener : MonoBehaviour
{
    static Dictionary<string, int> purchaseCounts;

    protected virtual void OnEnable() => Shop.onBuySuccess += OnBuySuccess;
    protected virtual void OnDisable() => Shop.onBuySuccess -= OnBuySuccess;
    /// <summary>
    /// Removing a handler that is not subscribed does nothing, so repeating this after OnDisable
    /// has no effect.
    /// </summary>
    protected virtual void OnDestroy() => Shop.onBuySuccess -= OnBuySuccess;

    protected virtual void OnBuySuccess(ShopItem item)
	{
        // Ids not listed here cause nothing but the log line below.
        switch (item.id)
		{
            // Each Gold tier passes its own buyCount as the gold amount.
            case "Gold1": AchievementsManager.AddGold(item.buyCount); break;
			case "Gold2": AchievementsManager.AddGold(item.buyCount); break;
			case "Gold3": AchievementsManager.AddGold(item.buyCount); break;
			case "Gold4": AchievementsManager.AddGold(item.buyCount); break;
			case "Gold5": AchievementsManager.AddGold(item.buyCount); break;

            case "RemoveBannerAdsWeek": AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Week); break;
            case "RemoveInterstitialAdsWeek": AdsManager.Instance.DisableAds(AdsManager.AdType.Interstitial, AdsManager.PeriodType.Week); break;
        }

        print($"[ShopListener] Was bought {item.buyCount} {item.name}. Current count of {item.name} - {item.CurrentCount} / {item.maxCount}");
    }
}
