// Stand-in for the Prime31 Etcetera Android plug-in: prints what it would show.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void cancelAllNotifications() {}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Debug.Log("E-mail to " + toAddress + ": " + subject + "\n" + text);
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("Alert: " + title + ": " + message + " [" + positiveButton + "]");
	}
}
