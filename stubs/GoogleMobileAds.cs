// Stand-in for Google Mobile Ads and its demo script, the AdMob object that the menus find in the
// scene. Nothing else of the API is called, so the script stands in the API's namespace.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class GoogleMobileAdsDemoScript : MonoBehaviour
	{
		public void ShowInterstitial() => Debug.Log("GoogleMobileAds: interstitial requested");
	}
}
