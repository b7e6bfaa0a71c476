// Stands in for the AdMob ad service: prints which ad it would show.
using System;

public class AdMobManager : SA.Common.Pattern.Singleton<AdMobManager>
{
	public void bannerShow_1()
	{
		Console.WriteLine("ad banner 1");
	}

	public void bannerShow_2()
	{
		Console.WriteLine("ad banner 2");
	}

	public void ShowInterstitialAd()
	{
		Console.WriteLine("ad interstitial");
	}
}
