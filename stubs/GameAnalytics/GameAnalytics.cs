// Stand-in for the GameAnalytics SDK: each event is recorded as a log line.
using UnityEngine;

namespace GameAnalyticsSDK {
	public static class GA_Design {
		/// <summary>
		/// Only logs; the GameAnalytics SDK sends design events to its servers.
		/// </summary>
		public static void NewEvent(string eventName) {
			Debug.Log("GameAnalytics design: " + eventName);
		}

		public static void NewEvent(string eventName, float eventValue) {
			Debug.Log("GameAnalytics design: " + eventName + " = " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public static class GA_Business {
		public static void NewEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) {
			Debug.Log("GameAnalytics business: " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
		}
	}
}
