using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using UnityEngine;

namespace TeldeRia.Common
{
    /// <summary>
    /// Loads sound clips from their bundles (url + ".unity3d", through NKAssetBundleLoadMgr),
    /// keeps them by url and plays them. Nothing plays while the chat voice records (IsInRecord)
    /// or while game sound is turned off.
    /// </summary>
    public class AudioResManager
    {
        public static bool IsInRecord;

        private static AudioResManager instance;
        public static AudioResManager Instance { get { return instance ?? (instance = new AudioResManager()); } }

        private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
        private readonly Dictionary<string, Action<AudioClip, string>> waiting = new Dictionary<string, Action<AudioClip, string>>();
        // Clips that stay over a scene change (footsteps of the player's sex).
        private readonly HashSet<string> kept = new HashSet<string>();
        // Drop sounds played in the current batch of dropped goods (cleared per batch).
        public HashSet<string> _DiaoLuoSoundCache = new HashSet<string>();

        /// <summary>The clip of url if it is loaded already, else null.</summary>
        public AudioClip TryGetAudioClip(string url, bool load)
        {
            AudioClip clip;
            if (url != null && clips.TryGetValue(url, out clip) && clip != null)
            {
                return clip;
            }
            if (load && url != null)
            {
                OnRegistCallBack(url, null);
            }
            return null;
        }

        /// <summary>Loads url's clip (once) and calls back with it and its bundle path.</summary>
        public void OnRegistCallBack(string url, Action<AudioClip, string> callBack, bool unload = false)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            AudioClip clip = TryGetAudioClip(url, false);
            if (clip != null)
            {
                if (callBack != null) callBack(clip, url + ".unity3d");
                return;
            }
            bool loading = waiting.ContainsKey(url);
            waiting[url] = loading ? waiting[url] + callBack : callBack;
            if (loading)
            {
                return;
            }
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack(url + ".unity3d", req =>
            {
                AudioClip loaded = req.m_loadObj as AudioClip;
                clips[url] = loaded;
                Action<AudioClip, string> done;
                if (waiting.TryGetValue(url, out done))
                {
                    waiting.Remove(url);
                    if (done != null && loaded != null) done(loaded, req.m_path);
                }
            }, unload);
        }

        /// <summary>Plays url on source; oneShot lays it over what the source plays.</summary>
        public void PlaySound(string url, AudioSource source, bool oneShot = false)
        {
            if (IsInRecord || source == null || string.IsNullOrEmpty(url) || (GameGlobal.Data != null && GameGlobal.Data.SysSetting.CloseGameAudio))
            {
                return;
            }
            OnRegistCallBack(url, (clip, path) =>
            {
                if (source == null || IsInRecord) return;
                if (oneShot)
                {
                    source.PlayOneShot(clip);
                }
                else
                {
                    source.clip = clip;
                    source.Play();
                }
            });
        }

        public void UnloadAudio(string url)
        {
            if (url != null && clips.Remove(url))
            {
                NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(url + ".unity3d");
            }
        }

        /// <summary>Footstep sound urls of a sex (0 male, else female), by step number.</summary>
        public Dictionary<int, string> GetTargetFootSteps(int sex)
        {
            return NDKSporeMgr.Instance.GetMyStep(sex);
        }

        /// <summary>Drops the other sex's footstep clips and keeps this sex's over scene changes.</summary>
        public void ClearFootStepAudio(int sex)
        {
            kept.Clear();
            foreach (string url in GetTargetFootSteps(sex == 0 ? 1 : 0).Values) UnloadAudio(url);
            foreach (string url in GetTargetFootSteps(sex).Values) kept.Add(url);
        }

        /// <summary>Unloads every clip but the kept ones when a scene is left.</summary>
        public void ClearWithScene()
        {
            foreach (string url in new List<string>(clips.Keys))
            {
                if (!kept.Contains(url)) UnloadAudio(url);
            }
        }
    }
}
