// Stand-in for the ads service, which can't be had here: it shows no ads and keeps until when each type is off.
using System;
using System.Collections.Generic;
public class AdsManager
{
	public enum AdType { Banner, Interstitial }
	public enum PeriodType { Week }
	public static readonly AdsManager Instance = new AdsManager();
	public readonly Dictionary<AdType, DateTime> disabledUntil = new Dictionary<AdType, DateTime>();
	public void DisableAds(AdType adType, PeriodType period) => disabledUntil[adType] = DateTime.Now.AddDays(7);
}
