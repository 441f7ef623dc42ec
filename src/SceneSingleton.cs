using UnityEngine;

/// <summary>
/// The scene's one object of type T, found on first use and kept until it is destroyed, so a
/// reloaded scene brings a new one. Null when the scene has none.
/// </summary>
public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
            }
            return instance;
        }
    }
}
