/*
 * Marks an asset bundle load request as an effect load, passing construction straight to the base
 * request.
 */
using UnityEngine;

/// <summary>
/// 处理特效加载的逻辑
/// </summary>
public class NKEffectLoadRequest : TeldeRia.Common.Resource.NKAssetBundleLoadRequest
{
    /// <summary>
    /// The constructor does not set this; the caller assigns it separately.
    /// </summary>
    public EffectLoadComplete Complete;

    public NKEffectLoadRequest(string path, TeldeRia.Common.Resource.NKAssetBundleLoadRequest.loadDoneFunc callback, bool cachePersisent = false) : base(path,callback, cachePersisent)
    {

    }
}
