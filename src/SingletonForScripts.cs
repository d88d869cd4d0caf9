using UnityEngine;

/// <summary>
/// Base of the scene-wide managers. Instance is the live T in the scene, found once and found again
/// after it is destroyed; when the scene has none, a new object with T is made.
/// </summary>
public class SingletonForScripts<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
