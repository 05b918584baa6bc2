/*
 * Sources are kept in one list per type on a single instance made on first use. Add appends to its
 * type's list, creating the list if needed. StopType and StopAll only stop sources and keep them
 * listed; only ClearAll destroys their objects and empties the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the sound sources a drama plays, grouped by the type the drama gives them, so one type or
/// all of them can be stopped and dropped.
/// </summary>
public class AudioSourceManager
{
    private static AudioSourceManager _instance;
    private readonly Dictionary<int, List<AudioSource>> _sources = new Dictionary<int, List<AudioSource>>();

    public static AudioSourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AudioSourceManager();
            }
            return _instance;
        }
    }

    public void Add(int type, AudioSource source)
    {
        List<AudioSource> list;
        // The first Add of a type creates its list. Later Adds append without checking, so a
        // source added twice is listed twice.
        if (!_sources.TryGetValue(type, out list))
        {
            _sources[type] = list = new List<AudioSource>();
        }
        list.Add(source);
    }

    public void StopType(int type)
    {
        List<AudioSource> list;
        if (_sources.TryGetValue(type, out list))
        {
            foreach (AudioSource source in list)
            {
                // A source whose object was already destroyed compares equal to null in Unity, so
                // it is skipped here but stays in the list.
                if (source != null) source.Stop();
            }
        }
    }

    public void StopAll()
    {
        foreach (int type in _sources.Keys)
        {
            StopType(type);
        }
    }

    public void ClearAll()
    {
        foreach (List<AudioSource> list in _sources.Values)
        {
            foreach (AudioSource source in list)
            {
                // Destroys the whole object carrying the source, not just the component.
                if (source != null) Object.Destroy(source.gameObject);
            }
        }
        _sources.Clear();
    }
}
