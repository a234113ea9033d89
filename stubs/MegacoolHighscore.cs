// Stand-in for the screen-recording share service: there is no recorder here, so it is never
// ready, and a share is only written to the log.
using UnityEngine;

public class MegacoolHighscore : MonoBehaviourSingleton<MegacoolHighscore>
{
	public bool IsReady()
	{
		return false;
	}

	public void Share()
	{
		Debug.Log("Share");
	}
}
