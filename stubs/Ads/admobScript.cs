// Stand-in for the interstitial ads component (AdMob): no ad is ever loaded unless a test sets admobScript.testAdAvailable.
using UnityEngine;

public class admobScript : MonoBehaviour
{
	public static bool testAdAvailable;

	public void request_instertitial() {}

	public void check_if_show_instertitial()
	{
		show_instertitial();
	}

	public void show_instertitial()
	{
		if (testAdAvailable) {
			testAdAvailable = false;
			Debug.Log("Interstitial ad shown");
		}
	}
}
