// Stand-in for the store's billing service, which can't be had here: a purchase stays unpaid and raises nothing;
// only a test may set it paid.
using System;
public class ShopItem
{
	public string id;
	public string name;
	public int buyCount = 1;
	public int maxCount = 1;
	public int CurrentCount;
}
public static class Shop
{
	internal static bool paid;
	public static event Action<ShopItem> onBuySuccess;
	public static void Buy(ShopItem item)
	{
		if (!paid)
		{
			Console.WriteLine($"[Shop] {item.id}: unpaid, nothing is granted");
			return;
		}
		item.CurrentCount = Math.Min(item.CurrentCount + item.buyCount, item.maxCount);
		onBuySuccess?.Invoke(item);
	}
}
