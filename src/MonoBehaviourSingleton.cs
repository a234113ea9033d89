using UnityEngine;

/// <summary>
/// A component with one instance: the one in the scene, else a new object that holds it.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance = null;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    public static bool IsInstance()
    {
        return _instance != null || FindObjectOfType<T>() != null;
    }
}
