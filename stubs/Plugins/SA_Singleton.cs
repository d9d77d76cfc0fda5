// Stand-in for the billing/SMS plug-in's singleton bases: a MonoBehaviour with a static Instance,
// found in the scene or else created on a new GameObject that survives scene loads.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}

public abstract class ISN_Singleton<T> : SA_Singleton<T> where T : MonoBehaviour
{
}
