using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// The T of the loaded scene, or, where the scene has none, a new object holding one.
    /// </summary>
    public static T Instance
    {
        get
        {
            T instance = FindObjectOfType<T>();
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
