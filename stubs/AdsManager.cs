// Stand-in for the ad service: no ads are shown; each interstitial is counted and printed.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour {
	public static AdsManager Instance;
	public int interstitials;

	void Awake () {
		Instance = this;
	}

	public void ShowInterstitial () {
		interstitials++;
		Console.WriteLine ("[ads] interstitial shown");
	}
}
