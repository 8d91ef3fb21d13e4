using UnityEngine;

/// <summary>
/// One live instance per type T, set in Awake (or by the subclass through SetInstance).
/// </summary>
public class Cyvotor_ComponentSingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance;
    public static T instance
    {
        get
        {
            return m_instance;
        }
    }

    public virtual void Awake()
    {
        SetInstance(this as T);
    }

    public void SetInstance(T setInstance)
    {
        m_instance = setInstance;
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
