/*
 * Generic lazy singleton for managers: the first GetInstance call finds or creates the persistent
 * _MasterGame object, adds a T component to it and calls Begin once, and later calls return the
 * cached instance.
 */
using UnityEngine;

public abstract class MyBaseMananger : MonoBehaviour, IBegin, IStart
{
    public virtual void Begin() { }

    public virtual void Start() { }
}

public class BaseManager<T> : MyBaseMananger where T : MyBaseMananger {

    private static T mInstance;

    public static T GetInstance()
    {
        if (mInstance == null)
        {
            GameObject GM = GameObject.Find("_MasterGame");
            if (GM == null)
            {
                GM = new GameObject("_MasterGame");
                DontDestroyOnLoad(GM);
            }
			mInstance = GM.AddComponent<T>();
           	
			mInstance.Begin();
            
        }

        return mInstance;
    }
}
