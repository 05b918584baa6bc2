using UnityEngine;

// Loader of an effect or sound object, handed to the EffectLoaderComplete / AudioClipLoaderComplete callbacks.
public class EffectLoader : MonoBehaviour
{
}
