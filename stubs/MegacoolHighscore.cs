// Stand-in for the screen-recording share service: there is no recorder here, so it is not ready
// (a test may set ready), and a share is only written to the log.
using UnityEngine;

public class MegacoolHighscore : MonoBehaviourSingleton<MegacoolHighscore>
{
	public bool ready = false;

	public bool IsReady()
	{
		return ready;
	}

	public void Share()
	{
		Debug.Log("Share");
	}
}
