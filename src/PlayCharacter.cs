using UnityEngine;

/// <summary>
/// A character in a match; the AI actions hold it.
/// </summary>
public class PlayCharacter : MonoBehaviour
{
}
