// Stand-in for the AdMob plug-in's manager. No ad is shown here: a reward video reports that it opened and was
// watched to its end to gameManager, and an interstitial is only logged.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
	public static AdMobManager instanceAdmobManager;
	public GameObject gameManager;

	void Awake ()
	{
		if (instanceAdmobManager != null && instanceAdmobManager != this) {
			Destroy(gameObject);
			return;
		}
		instanceAdmobManager = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowRewardBasedVideoAd ()
	{
		gameManager.SendMessage("VideoRewardOpend", SendMessageOptions.DontRequireReceiver);
		gameManager.SendMessage("CompleteVideoRewarded", SendMessageOptions.DontRequireReceiver);
	}

	public void CheckAdmobValue ()
	{
		Debug.Log("AdMob: interstitial ad");
	}
}
