using System;
using UnityEngine;

public class TimeManager : MonoBehaviourSingleton<TimeManager>
{
	/// <summary>
	/// Seconds of game time, which moves only as frames run.
	/// </summary>
	public float GetGameTime()
	{
		return Time.time;
	}

	/// <summary>
	/// Whole minutes since 1970 UTC, the unit of the chest table's waitTime.
	/// </summary>
	public int GetCurrentTime()
	{
		return (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 60);
	}

	/// <summary>
	/// Seconds left until the next local midnight.
	/// </summary>
	public int GetNextDayRemainTime()
	{
		return (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
	}
}
