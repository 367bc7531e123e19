// Stand-in for AdMob (banners, interstitials, reward videos): nothing is ever shown, a reward video is never ready and reports ERROR.
using System;

namespace JaltaBex.Platform
{
	public class JaltaBexAdManager
	{
		private static JaltaBexAdManager instance = new JaltaBexAdManager();

		public static JaltaBexAdManager getInstance() {
			return instance;
		}

		public void initAdmobAd(Android.Views.View view, string appId, string bigBannerId, string smallBannerId, string interstitialId) {
			JaltaBexConsole.writeLine("JaltaBexAdManager.initAdmobAd", appId, bigBannerId, smallBannerId, interstitialId);
		}

		public void showInterstitial() {
			JaltaBexConsole.writeLine("JaltaBexAdManager.showInterstitial");
		}

		public void showBanner(bool show) {
			JaltaBexConsole.writeLine("JaltaBexAdManager.showBanner", show);
		}

		public void hideBanner() {
			JaltaBexConsole.writeLine("JaltaBexAdManager.hideBanner");
		}

		public bool isRewardVideoAdsReady() {
			return false;
		}

		/// <summary>
		/// Unlike AdMob, whose reward video plays and reports later, the callback here gets ERROR
		/// at once, before this returns.
		/// </summary>
		public void showRewardVideoAds(Action<JaltaBexRewardVideoEvent> callback) {
			JaltaBexConsole.writeLine("JaltaBexAdManager.showRewardVideoAds", JaltaBexRewardVideoState.ERROR);
			JaltaBexRewardVideoEvent e = new JaltaBexRewardVideoEvent();
			e.setData(JaltaBexRewardVideoState.ERROR);
			callback(e);
		}
	}
}
