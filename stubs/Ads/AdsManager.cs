// Stands in for the ad service: a video is always ready and none is ever played.
using UnityEngine;

public class AdsManager : GFramework.Singleton<AdsManager> {
	public bool IsReadyVideo() {
		return true;
	}

	public void PlayeVideo() {
		Debug.Log("AdsManager is a stand-in: no video played");
	}
}
