// Stand-in for the LeadBolt ad service: no ad is shown; each interstitial request is logged and counted.
using UnityEngine;

public static class LeadBoltWrapper {

	public static int InterstitialsRequested;

	public static void LoadInterstitial () {
		InterstitialsRequested++;
		Debug.Log ("LeadBolt: interstitial requested, no ad shown");
	}
}
