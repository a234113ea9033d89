using UnityEngine;

/// <summary>
/// A short scale pulse: grows to 1.2 times and back over duration seconds.
/// </summary>
public class TweenCurveScale : MonoBehaviour
{
	[SerializeField] float duration = 0.2f;
	float time = 0.0f;
	bool playing = false;

	public void Play(bool forward)
	{
		time = 0.0f;
		playing = true;
	}

	public void Stop(bool reset)
	{
		playing = false;
		if (reset)
			transform.localScale = Vector3.one;
	}

	void Update()
	{
		if (playing == false)
			return;

		time += Time.deltaTime;
		float rate = time < duration ? time / duration : 1.0f;
		float scale = 1.0f + 0.2f * (rate < 0.5f ? rate * 2.0f : (1.0f - rate) * 2.0f);
		transform.localScale = new Vector3(scale, scale, 1.0f);
		if (rate >= 1.0f)
			playing = false;
	}
}
