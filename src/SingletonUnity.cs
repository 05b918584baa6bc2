/*
 * Keeps one lazily created shared component per type T, building a new GameObject named after T on
 * first access; SingletonDestroy removes that stored component.
 */
using UnityEngine;
using System;

/// <summary>
/// U3d的单例类
/// </summary>
public class SingletonUnity<T> : MonoBehaviour where T : Component,new()
{

   private static T _instance;

    public static T Instance
    {
        get
        {
            if (null == _instance)
            {
                // The field is only set here, so a T already in the scene is never picked up.
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }

    }
    static System.Object lockObj = new System.Object();

    public void SingletonDestroy()
    {
        // In the editor, removal happens at once instead of at frame end.
        if(Application.isEditor)
        {
            DestroyImmediate(SingletonUnity<T>._instance);
        }
        else
        {
            Destroy(SingletonUnity<T>._instance);
        }
        
        
    }

}
