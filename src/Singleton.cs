using System;
using UnityEngine;
using UnityEngine.UI;

/**
 * Generic Singleton class for creating singleton game objects that can be easily
 * accessed, e.g., SceneSpecificObject.SharedInstance().someMethod().
 * 
 * Lazy implementation: Only instantiates GO when needed.
 * */
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    /// <summary>
    /// Set by OnDestroy of any instance and never cleared here, so from then on SharedInstance
    /// returns null for this T.
    /// </summary>
    public static bool isQuitting;
    public static object isLocked = new object();

    public static T SharedInstance()
    {
        // Destroying GO for this singleton set isQuitting flag to true.
        // If Singleton<T> is accessed during destruction (when scene changes)
        // this will not allow creation of new instance
        if (isQuitting)
        {
            return null;
        }

        lock (Singleton<T>.isLocked)
        {
            // Unity's bool check also treats a destroyed object as missing.
            if (!instance)
            {
                // search for existing GO for singleton
                instance = FindObjectOfType(typeof(T)) as T;

                // if not found instantiate new object of type T
                if (!instance)
                {
                    // create new and set through GO
                    GameObject singleton = new GameObject();
                    instance = singleton.AddComponent<T>();

                    singleton.name = typeof(T).ToString();
                    AddSingletonToParent(singleton);
                    Debug.Log("Singleton: " + singleton.name + " created");
                }
            }
            return instance;
        }

    }

    public static void AddSingletonToParent(GameObject singleton)
    {
        // GameObject.Find only sees active objects, so an inactive "Singletons" object leads to a
        // second one.
        GameObject singletons = GameObject.Find("Singletons");
        if(singletons == null)
        {
            singletons = new GameObject();
            // Children of this parent survive scene loads with it.
            DontDestroyOnLoad(singletons);
            singletons.name = "Singletons";
        }
        
        singleton.transform.parent = singletons.transform;
    }

    public void OnDestroy()
    {
        // set flag while destruction of singelton GO
        isQuitting = true;
    }
}
