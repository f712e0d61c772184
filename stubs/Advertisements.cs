// Stand-in for Unity Ads: there is no ad network here, so no ad is ever ready.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string gameId) => Debug.Log($"Advertisement.Initialize: {gameId}");
		public static bool IsReady() => false;
		public static void Show() => Debug.Log("Advertisement.Show");
	}
}
