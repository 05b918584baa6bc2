namespace TeldeRia.Common
{
    /// <summary>
    /// AudioSource载入失败...
    /// </summary>
    /// <param name="loader"></param>
    /// <param name="go"></param>
    public delegate void AudioClipLoaderComplete(EffectLoader loader, UnityEngine.GameObject go);

    /// <summary>
    /// AudioSource载入完毕...
    /// </summary>
    public delegate void AudioSourceLoaderComplete(UnityEngine.AudioSource aSource,AudioTimeController aTimeContoller, ConfigAudioSourcePlay.EffectAudioData effectItem = null);
}
