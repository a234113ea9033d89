// Stand-in for the analytics service: an event is written to the log instead of being sent.
using UnityEngine;

public class FireBaseHighscore : MonoBehaviourSingleton<FireBaseHighscore>
{
	public void LogEvent(string eventName)
	{
		Debug.Log("LogEvent " + eventName);
	}
}
