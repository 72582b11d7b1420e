/*
 * Generic base that publishes the most recently awakened instance of T through a static Instance
 * property.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance;

    public static T Instance
    {
        get
        {
            return m_instance;
        }
    }

    protected Singleton() { }

    protected virtual void Awake()
    {
        // Each Awake overwrites the reference, and it stays null until one has run.
        m_instance = this as T;
    }
}
