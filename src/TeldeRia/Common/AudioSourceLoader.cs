/*
 * Turns environment sound bundles into playing sources: AddEffectAudios reads the map's entries
 * and hands each to LoadAudioSource, whose load callback builds an object with an AudioSource and
 * an AudioTimeController. Every source created is kept in one list, which the pause, play and
 * clear calls then walk together. One lazily created instance holds that list.
 */
using System.Collections.Generic;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using UnityEngine;

namespace TeldeRia.Common
{
    /// <summary>
    /// Loads the scene's environment sounds (weather, the map's effect sounds), each on an object of
    /// its own, and pauses, resumes or drops them all together.
    /// </summary>
    public class AudioSourceLoader
    {
        private static AudioSourceLoader _instance;
        /// <summary>
        /// Entries go null once their object is destroyed elsewhere, so every walk skips nulls;
        /// only Clear empties the list.
        /// </summary>
        private readonly List<AudioSource> _sources = new List<AudioSource>();

        public static AudioSourceLoader Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AudioSourceLoader();
                }
                return _instance;
            }
        }

        /// <summary>Loads the sound bundle at path onto a new object under parent at pos and hands its source over.</summary>
        public void LoadAudioSource(int sourceID, string path, Vector3 pos, GameObject parent, AudioSourceLoaderComplete complete, ConfigAudioSourcePlay.EffectAudioData effectItem)
        {
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, req =>
            {
                AudioClip clip = req.m_loadObj as AudioClip;
                // A bundle without a clip creates no object, and complete is never called for it.
                if (clip == null)
                {
                    return;
                }
                GameObject go = new GameObject("EnvAudio_" + sourceID);
                if (parent != null)
                {
                    // With worldPositionStays false, pos below is local to the parent; with no
                    // parent it is a world position.
                    go.transform.SetParent(parent.transform, false);
                }
                go.transform.localPosition = pos;
                AudioSource source = go.AddComponent<AudioSource>();
                source.clip = clip;
                AudioTimeController timer = go.AddComponent<AudioTimeController>();
                // With no effectItem, duration stays 0 and the timer lets the sound play without
                // pauses.
                if (effectItem != null)
                {
                    timer.duration = effectItem.dutaion;
                    timer.intervalTime = effectItem.intervalTime;
                }
                _sources.Add(source);
                if (complete != null)
                {
                    // complete runs before Play, so settings such as loop and the distances
                    // already hold when the sound starts.
                    complete(source, timer, effectItem);
                }
                source.Play();
            });
        }

        /// <summary>Starts the effect sounds that the map's AudioSourcePlay entries place in the scene.</summary>
        public void AddEffectAudios(int mapCode)
        {
            foreach (ConfigAudioSourcePlay.EffectAudioData data in DataTableManager.Get<ConfigAudioSourcePlay>().GetEffectAudioDatas(mapCode))
            {
                // A parent name that finds nothing gives null, and the sound is placed at the
                // scene root.
                GameObject parent = string.IsNullOrEmpty(data.parent) ? null : GameObject.Find(data.parent);
                LoadAudioSource(data.sourceID, string.Format("gamemusic/env/{0}.unity3d", data.sound), data.position, parent, (source, timer, item) =>
                {
                    source.loop = item.isLoopPlay;
                    source.priority = item.priority;
                    source.minDistance = item.minDistance;
                    source.maxDistance = item.maxDistance;
                }, data);
            }
        }

        /// <summary>Pauses every environment sound (stops them when pause is false).</summary>
        public void PuaseAllEnvMusic(bool pause)
        {
            foreach (AudioSource source in _sources)
            {
                if (source == null) continue;
                // A stopped source restarts from its beginning when PlayAllEnvMusic plays it
                // again.
                if (pause) source.Pause(); else source.Stop();
            }
        }

        public void PlayAllEnvMusic()
        {
            foreach (AudioSource source in _sources)
            {
                if (source != null) source.Play();
            }
        }

        public void Clear()
        {
            foreach (AudioSource source in _sources)
            {
                // Destroying the object also removes its AudioTimeController, so nothing plays the
                // sound again.
                if (source != null) Object.Destroy(source.gameObject);
            }
            _sources.Clear();
        }
    }
}
