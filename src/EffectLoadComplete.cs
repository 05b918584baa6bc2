using UnityEngine;

/// <summary>
/// Called when an effect load ends; go is null when nothing could be loaded.
/// </summary>
public delegate void EffectLoadComplete(NKEffectLoadRequest loader, GameObject go, int id);
