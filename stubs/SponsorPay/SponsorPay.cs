// Stand-in for the SponsorPay (Fyber) Unity plug-in: no rewarded video is ever available unless a test sets SponsorPayPlugin.testVideoAvailable.
using UnityEngine;

public class SponsorPayPluginMonoBehaviour : PluginHost<SponsorPayPluginMonoBehaviour>
{
	SponsorPay.SponsorPayPlugin plugin = new SponsorPay.SponsorPayPlugin();

	public static SponsorPay.SponsorPayPlugin PluginInstance { get { return get.plugin; } }
}

namespace SponsorPay
{
	public delegate void BrandEngageRequestResponseReceivedHandler(bool offersAvailable);
	public delegate void BrandEngageRequestErrorReceivedHandler(string message);
	public delegate void NativeExceptionHandler(string message);
	public delegate void BrandEngageResultHandler(string message);

	public class SponsorPayPlugin
	{
		public static bool testVideoAvailable;
		bool offer;

		public BrandEngageRequestResponseReceivedHandler OnBrandEngageRequestResponseReceived;
		public BrandEngageRequestErrorReceivedHandler OnBrandEngageRequestErrorReceived;
		public NativeExceptionHandler OnNativeExceptionReceived;
		public BrandEngageResultHandler OnBrandEngageResultReceived;

		public string Start(string appId, string userId, string securityToken)
		{
			return appId + "-" + userId;
		}

		public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
		{
			SponsorPayPluginMonoBehaviour.later(() => {
				offer = testVideoAvailable;
				if (OnBrandEngageRequestResponseReceived != null) OnBrandEngageRequestResponseReceived(offer);
			});
		}

		/// <summary>
		/// No video plays and only CLOSE_FINISHED or ERROR is reported; the SponsorPay plug-in
		/// plays the offer before reporting its result.
		/// </summary>
		public void StartBrandEngage()
		{
			string result = "ERROR";
			if (offer) {
				offer = false;
				testVideoAvailable = false;
				Debug.Log("Rewarded video shown");
				result = "CLOSE_FINISHED";
			}
			SponsorPayPluginMonoBehaviour.later(() => { if (OnBrandEngageResultReceived != null) OnBrandEngageResultReceived(result); });
		}
	}
}
