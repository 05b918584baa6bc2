// Stand-in for the Kolmich Game Framework's KGFUtility: the helpers the game calls.
using System.Collections.Generic;
using UnityEngine;

public static class KGFUtility
{
    // Every object under go (not go itself), at any depth, turned on or off.
    public static void SetChildrenActiveRecursively(GameObject go, bool active)
    {
        foreach (Transform child in go.transform)
        {
            child.gameObject.SetActive(active);
            SetChildrenActiveRecursively(child.gameObject, active);
        }
    }

    public static List<T> ToDynList<T>(T[] array) { return new List<T>(array); }
}
