using UnityEngine;

/// <summary>
/// A component that is reached through the static Instance. Subclasses set themselves up in Init,
/// which runs from Awake once Instance is assigned.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// The live T: the last one that woke, or the one found in the scene when none has woken yet.
    /// </summary>
    public static T Instance
    {
        get
        {
            if(instance == null)
                instance = FindObjectOfType<T>();
            return instance;
        }
    }

    private void Awake()
    {
        instance = this as T;
        Init();
    }

    protected virtual void Init(){}
}
