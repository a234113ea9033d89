using UnityEngine;

/// <summary>
/// Plays the model's clips by index.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
	[SerializeField] string[] clipName = { "Idle" };

	public void Play(int index, float speed)
	{
		Animation animation = GetComponent<Animation>();
		animation[clipName[index]].speed = speed;
		animation.Play(clipName[index]);
	}
}
