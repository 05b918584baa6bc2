/*
 * Plays a sound or music clip named by a URL through the object's required AudioSource. It
 * downloads a ".unity3d" bundle file first, then asks AudioResManager for the clip, and waits on a
 * registered callback when the clip is not ready yet. The clip overload of PlayAudio does the
 * actual playing. Volume can be eased toward a target frame by frame, or stepped up on a timer for
 * the global background source. Asset bundle requests are released when a one-shot clip finishes
 * and the game is in low-memory mode.
 */
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;
using System;
using DyFile;
using TeldeRia.Util;
using UnityEngine;
using TeldeRia.Common;

namespace TeldeRia.Common
{
    /// <summary>
    /// Guarantees that GetComponent in Awake finds an AudioSource, so _AudioSource is set before
    /// any other method uses it.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class NetAudioSrc : NKMonoBehaviour
    {
        public string URL;
        public bool LoopAudio;
        public float DelayPlaySecs;
        public AudioSource _AudioSource;
        /// <summary>
        /// 是缓存下载audioclip还是本地有的文件去resume
        /// </summary>
        public bool m_bCaching;

        /// <summary>
        /// Volume to restore when a later PlayAudio call passes the default 1.0. It is overwritten
        /// each time a non-default volume is applied.
        /// </summary>
        private float _proVolume;

        /// <summary>
        /// Bundle path of the playing clip, kept so its load request can be released in low-memory
        /// mode.
        /// </summary>
        private string ABpath;

        /// <summary>
        /// Last clip fetched, reused by playBGAudio to replay background music.
        /// </summary>
        private AudioClip tClip;

        /// <summary>
        /// Fade target and per-frame Lerp factor set by SetFadeVolume and consumed by FadeAway
        /// while IsChange is true.
        /// </summary>
        float TargetVolume;

        float Paraneter;

        bool IsChange = false;

        /// <summary>
        /// Seconds accumulated since the last background replay; playBGAudio resets it to 0.
        /// </summary>
        float timer = 0.0f;

        /// <summary>
        /// Silent gap in seconds added after a background clip's length before it is replayed.
        /// </summary>
        float SpaceTime = 15f;

        public bool IsBG = false;

        /// <summary>
        /// Fraction of full volume added per step by setBackGroundAudio, derived from a percentage
        /// parameter.
        /// </summary>
        float recoverVolumn;
        float currentVolumn;
        float recoverTime;

        void Awake()
        {
            _AudioSource = GetComponent<AudioSource>();
            // Plays any URL set in the inspector. _proVolume is read only afterwards, so it
            // records the source volume after that call returns.
            PlayAudio(URL, LoopAudio);
            _proVolume = _AudioSource.volume;
        }


        public void PlayAudio(string url, bool loop = false, bool force = false, float DelaySecs = 0, float defaultVolume = 1.0f)
        {
            // 强制播放
            if (force)
            {
                // Clearing URL defeats the same-URL-already-playing check below, so the clip
                // restarts.
                URL = null;
            }

            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            if (GameGlobal.Data.SysSetting.CloseGameAudio)
            {
                return;
            }

            if (url == URL && _AudioSource.isPlaying)
            {
                return;
            }

            StopPlay();

            URL = url;
            LoopAudio = loop;
            DelayPlaySecs = DelaySecs;
            // The downloader fetches the bundle file; the clip itself is looked up only after the
            // file is confirmed on disk.
            string tempPath = url + ".unity3d";
            DyResDownloader.instance.Load(tempPath, () =>
            {
                string path = GamePathUtility.GetPersistentPath(tempPath, true);

                if (!System.IO.File.Exists(path))
                {
                    NKDebugTool.LogError("请检查，音效文件没有找到:" + path);
                    // Passing null returns at the empty-URL check, so this only logs and leaves
                    // nothing playing.
                    PlayAudio(null, false, false, 0, 1.0f);
                    return;
                }

                // For example, defaultVolume 0.5 saves the current volume and plays at 0.5; a
                // later call with 1.0 restores the saved value.
                if(defaultVolume != 1.0f)
                {
                    _proVolume = _AudioSource.volume;
                    _AudioSource.volume = defaultVolume;
                }
                else
                {
                    _AudioSource.volume = _proVolume;
                }
               
               tClip = AudioResManager.Instance.TryGetAudioClip(url, false);
                if (null == tClip)
                {
                    // The clip is not loaded yet, so PlayAudio is registered under URL for the
                    // resource manager to call back.
                    AudioResManager.Instance.OnRegistCallBack(URL, PlayAudio, false);
                    return;
                }
                PlayAudio(tClip, null);
            }, null);
        }

        /// <summary>
        /// 播放URL
        /// </summary>
        /// <param name="audioClip">要播放的Clip</param>
        /// <param name="path">AB包路径默认为null</param>
        void PlayAudio(AudioClip audioClip, string path)
        {
            // Unity's overloaded null check is true once the component is destroyed, which can
            // happen before a delayed callback arrives.
            if (this == null)
            {
                return;
            }
            ABpath = path;
            if (_AudioSource != null)
            {
                if (_AudioSource.isPlaying)
                {
                    _AudioSource.Stop();

                    if (GameGlobal.ISLowMemory)
                    {
                        if (!string.IsNullOrEmpty(ABpath))
                        {
                            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpath);
                        }
                    }
                    _AudioSource.clip = null;
                }

                if (null != audioClip)
                {
                    _AudioSource.clip = audioClip;
                    _AudioSource.loop = LoopAudio;
                    // A positive delay also stops Update from treating the stopped source as a
                    // finished one-shot.
                    if (DelayPlaySecs > 0)
                    {
                        _AudioSource.PlayDelayed(DelayPlaySecs);
                    }
                    else
                    {
                        try
                        {
                            _AudioSource.Play();
                        }
                        catch (Exception ex)
                        {
                            Debug.LogError("NetAudio Play:" + ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取NPC的音频原始音量
        /// </summary>
        public float GetNpcAudioVolumn()
        {
            return _AudioSource.volume;
        }

        public bool IsPlaying()
        {
            return _AudioSource.isPlaying;
        }

        public void StopPlay()
        {
            if (null != _AudioSource && _AudioSource.isPlaying)
            {
                _AudioSource.Stop();

                if (GameGlobal.ISLowMemory)
                {
                    if (!string.IsNullOrEmpty(ABpath))
                    {
                        NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpath);
                    }
                }
                _AudioSource.clip = null;
            }
        }

        //暂停播放
        public void PausePlay()
        {
            if (null != _AudioSource)
            {
                _AudioSource.Pause();
            }
        }
        //继续播放
        public void GoOnPlay()
        {
            if (null != _AudioSource)
            {
                _AudioSource.Play();
            }
        }

        //淡入淡出的背景音乐接口
        public void SetFadeVolume(float Target, float Para)
        {
            // Starts the fade that Update applies every frame through FadeAway.
            IsChange = true;

            TargetVolume = Target;

            Paraneter = Para;
        }

        public void FadeAway()
        {
            // Each frame closes a fixed fraction of the gap. From 1.0 toward 0 with factor 0.1 the
            // volume goes 0.9, 0.81 and so on, reaching the 0.05 tolerance after about 29 frames.
            _AudioSource.volume = Mathf.Lerp(_AudioSource.volume, TargetVolume, Paraneter);

            if (Mathf.Abs(_AudioSource.volume - TargetVolume) <= 0.05)
            {
                IsChange = false;
            }
        }

        void Update()
        {
            timer += Time.deltaTime;

            if (IsChange)
            {
                FadeAway();
            }

            // Detects a one-shot clip that has ended. Clearing the clip makes this check fire only
            // once per clip.
            if (!_AudioSource.isPlaying && !_AudioSource.loop && null!=_AudioSource.clip && DelayPlaySecs<=0)
            {
                if (GameGlobal.ISLowMemory)
                {
                    if (!string.IsNullOrEmpty(ABpath))
                    {
                        NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpath);//防止UI和场景AudioClip资源被卸载掉
                    }
                    _AudioSource.clip = null;
                }
            }
        }

        void playBGAudio()
        {
            if (IsBG)
            {
                // The clip is fetched lazily by URL; replay starts on a later call once it exists.
                if (tClip == null)
                {
                    if (URL != null)
                    {
                        tClip = AudioResManager.Instance.TryGetAudioClip(URL, false);
                    }
                }
                else if (timer > tClip.length + SpaceTime && !GameGlobal.Data.SysSetting.CloseGameMusic)
                {
                    timer = 0;

                    // Forcing no loop keeps the SpaceTime gap between repeats instead of seamless
                    // looping.
                    LoopAudio = false;

                    PlayAudio(tClip, ABpath);
                }
            }
        }


        public void SetAudioPitch(float Value)
        {
            _AudioSource.pitch = Value;
        }

        public void PlayAgain()
        {
            if(null == _AudioSource.clip)
            {
                return;
            }

            // Stopping first makes Play restart the clip from the beginning.
            _AudioSource.Stop();
            _AudioSource.Play();
        }

        /// <summary>
        /// 设置当前Audio的音量（0.0~1.0）
        /// </summary>
        /// <param name="value"></param>
        public void SetCurrentSoundScale(float value)
        {
            if (_AudioSource == null)
            {
                return;
            }

            _AudioSource.volume = value;
        }

        private void ReSetOtherAudion()
        {
            if (GameGlobal.NPCAudioPlaying)
            {
                AudioSourceLoader.Instance.PlayAllEnvMusic();
                recoverVolumn = 0;
                currentVolumn = 0;
                // float.Parse throws if either system parameter is not a number. BakMusic is a
                // percentage, so 25 gives a step of 0.25.
                recoverTime = float.Parse(GameGlobal.GetSystemParamByName("BakTime"));
                float recoverValue = float.Parse(GameGlobal.GetSystemParamByName("BakMusic"));
                recoverVolumn = recoverValue / 100;
            }
        }

        void setBackGroundAudio()
        {
            // With step 0.25 the volume is set to 0, 0.25, 0.5, 0.75 and 1.0, one step per
            // recoverTime seconds. At 1.25 it clamps to 1 and stops. A step of 0 keeps
            // rescheduling at volume 0.
            if (currentVolumn <= 1)
            {
                GameGlobal.BackgroundAudio43D.SetCurrentSoundScale(currentVolumn);
                currentVolumn += recoverVolumn;
                // Invoke schedules by method name, so renaming this method breaks the repeat.
                Invoke("setBackGroundAudio", recoverTime);
            }
            else
            {
                currentVolumn = 1;
                GameGlobal.BackgroundAudio43D.SetCurrentSoundScale(currentVolumn);
                // CancelInvoke without arguments cancels every pending Invoke on this component,
                // not only this one.
                CancelInvoke();
            }

        }
    }
}
