using UnityEngine;

// Loader of a guild banner model, handed to the BannerLoaderComplete / JunQiLoaderComplete callbacks.
public class BannerLoader : MonoBehaviour
{
}
