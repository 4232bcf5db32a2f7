// Stand-in for the Etcetera Android plugin, which can't be had here: a native dialog is not rebuilt, so each call
// writes through Debug.Log all that the device would show.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("Alert: " + title + "\n" + message + "\n[" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("Review prompt after " + launchesUntilPrompt + " launches, " + hoursUntilFirstPrompt + " hours until the first, " + hoursBetweenPrompts
			+ " hours between, isAmazonAppStore " + isAmazonAppStore + ": " + title + "\n" + message);
	}
}
