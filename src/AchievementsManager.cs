/*
 * Keeps a process-wide gold total that AddGold raises by the given count.
 */
namespace SOLTEREL.Achievements
{
	public static class AchievementsManager
	{
		public static int Gold { get; private set; }

		public static void AddGold(int count)
		{
			Gold += count;
		}
	}
}
