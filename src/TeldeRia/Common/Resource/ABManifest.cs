/*
 * Loads the asset bundle manifest once and shares it through a lazily created singleton. On first
 * access it reads the bundle file named by filelist from a platform-dependent folder into memory,
 * takes the AssetBundleManifest asset from it and unloads the bundle. It also subscribes to scene
 * loading so that AssetbundleLoader.OnSceneLoad runs after every scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

namespace TeldeRia.Common.Resource
{
    public class ABManifest
    {
        public static ABManifest instance
        {
            get
            {
                // The scene-load handler is attached only while the singleton is being created, so
                // it is added once per process and not on every access.
                if( _instance == null )
                {
                    _instance = new ABManifest();
                    _instance.Init();
                    SceneManager.sceneLoaded += ( scene, mode ) => { AssetbundleLoader.OnSceneLoad(); };
                    SceneManager.activeSceneChanged += ( scene, mode ) => { };
                }
                return _instance;
            }
        }

        public AssetBundleManifest manifest;

        public string filelist = "StreamingAssets";
        /// <summary>
        /// Android reads from persistentDataPath, and every other platform, including the default
        /// branch, reads from streamingAssetsPath; the trailing slash lets filelist be appended
        /// directly.
        /// </summary>
        private string ResourceFolder
        {
            get
            {
                switch( Application.platform )
                {
                    case RuntimePlatform.Android:
                        return Application.persistentDataPath + "/";
                    case RuntimePlatform.WindowsEditor:
                        return Application.streamingAssetsPath + "/";
                    case RuntimePlatform.OSXPlayer:
                        return Application.streamingAssetsPath + "/";
                    case RuntimePlatform.IPhonePlayer:
                        return Application.streamingAssetsPath + "/";
                    case RuntimePlatform.OSXEditor:
                        return Application.streamingAssetsPath + "/";
                    default:
                        return Application.streamingAssetsPath + "/";
                }
            }
        }


        public void Init()
        {
            byte[] data = File.ReadAllBytes(ResourceFolder + filelist);
            AssetBundle ab = AssetBundle.LoadFromMemory(data);
            
            manifest = ab.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            // Passing false frees the bundle's data but keeps the already loaded manifest object
            // usable.
            ab.Unload(false);
        }
        private static ABManifest _instance;
    }

}
