// Stand-in for the rewarded-video ad service: no ad network is reached here. Every video counts as
// watched to the end (1) at once; a test may set videoResult to 0 for a skipped video.
using System;

public class AdManager : MonoBehaviourSingleton<AdManager>
{
	public int videoResult = 1;

	public void ShowRewardVideo(AdsType type, Action<int> callback)
	{
		callback(videoResult);
	}
}
