using System;
using UnityEngine;

/// <summary>
/// Moves the target from From to To over duration seconds, then calls the stop callback.
/// </summary>
public class TweenCurvePosition : MonoBehaviour
{
	public Vector3 From;
	public Vector3 To;
	[SerializeField] float duration = 0.5f;
	Transform target = null;
	Action stopCallback = null;
	float time = 0.0f;
	bool playing = false;

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	public void SetStopCallback(Action callback)
	{
		stopCallback = callback;
	}

	public void Play(bool forward)
	{
		time = 0.0f;
		playing = true;
	}

	void Update()
	{
		if (playing == false)
			return;

		time += Time.deltaTime;
		float rate = time < duration ? time / duration : 1.0f;
		target.position = From + (To - From) * rate;
		if (rate >= 1.0f)
		{
			playing = false;
			if (stopCallback != null)
				stopCallback();
		}
	}
}
