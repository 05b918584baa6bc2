using System;

/// <summary>
/// Holds one instance of T, made by Create even through a private constructor.
/// </summary>
public static class UISingleton<T> where T : class
{
    public static T Instance { get; private set; }

    public static void Create()
    {
        Instance = (T)Activator.CreateInstance(typeof(T), true);
    }
}
