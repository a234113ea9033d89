using UnityEngine;

/// <summary>
/// A singleton for objects that outlive scene changes (CSVReader, UserDataManager,
/// UIMessageProcess); found or made the same way as MonoBehaviourSingleton.
/// </summary>
public class Immortal<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
{
}
