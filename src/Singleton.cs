/*
 * Gives a component type one shared instance, found lazily in the scene and cached, and removes
 * later duplicates when they wake.
 */
using System;
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    [Header("Singleton settings")]
    [SerializeField]
    protected bool dontDestroyOnLoad = false;

    [NonSerialized]
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogWarning("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        // The first lookup caches whichever object FindObjectOfType returns; any other copy that
        // wakes destroys its whole GameObject.
        if ((Instance != null) && (Instance != this))
        {
            Destroy(gameObject);
        }
        else
        {
            if (dontDestroyOnLoad)
                DontDestroyOnLoad(this);
        }
    }
}
