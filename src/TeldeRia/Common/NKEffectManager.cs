using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using GameModule.Impact;
using TeldeRia.Common;
using TeldeRia.Common.Resource;
using TeldeRia.Client.GameObjects;
using GameModule.Skill;
using ImpactSystem;
using MimeRio.ResKernel;

namespace TeldeRia.Common
{
    /// <summary>
    /// Unlike AssetbundleLoaderComplete, this handler also gets an int id.
    /// </summary>
    public delegate void EffectLoaderComplete(EffectLoader loader, UnityEngine.GameObject go,int id);

    /// <summary>
    /// The ABLoaderData is passed by value, so the handler gets its own copy.
    /// </summary>
    public delegate void AssetbundleLoaderComplete(ABLoaderData loader, UnityEngine.GameObject go);

    /// <summary>
    /// This is a struct, so every assignment or argument copies all fields, including both
    /// callbacks; a change made to a copy never reaches the caller's copy.
    /// </summary>
    public struct ABLoaderData
    {
        /// <summary>
        /// 当前载入效果的父亲
        /// </summary>
        public GameObject parent;
        /// <summary>
        /// 当前对象要设置的层
        /// </summary>
        public int ToLayer;
        /// <summary>
        /// 是否要Cache下来...
        /// </summary>
        public bool IsCache;
        /// <summary>
        /// 这个载入器的持有者...
        /// </summary>
        public string OwnerName;
        public int TriggerType;

        /// <summary>
        /// A zeroed struct leaves ParticleScale at 0, IsCache false and loaderOK and loaderComplete
        /// null, so callers set the fields they need.
        /// </summary>
        public float ParticleScale;
        /// <summary>
        /// 强制同步载入...
        /// </summary>
        public bool ForceSyncfLoad;
        /// <summary>
        /// 随生命周期自动销毁
        /// </summary>
        public bool AutoDestroySelf;
        /// <summary>
        /// 是否替换成客户端的特效Shader
        /// </summary>
        public bool ToReplaceEffectShader;

        public NKPoolObject poolObject;
        /// <summary>
        /// 载入完成回调
        /// </summary>
        public AssetbundleLoaderComplete loaderOK;
        /// <summary>
        /// 载入回调完成后的回调..
        /// </summary>
        public AssetbundleLoaderComplete loaderComplete;
    }
    /// <summary>
    /// 通知FLASH当前任务新活动的通知...
    /// </summary>
    /// <param name="type"></param>
    /// <param name="args"></param>
    public delegate void ActivityTipEventHandler(int type, ActivityTipItem args);
}
