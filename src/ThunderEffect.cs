/*
 * Lightning flash sequencer kept as a lazily created singleton. It is a plain class, so something
 * else must call its Update each frame. OpenPlay stores the rain root, takes its audio source,
 * creates a downward directional light once and arms a random wait. Update counts down and calls
 * refreshState when time runs out, which toggles the light, counts flashes and, after the last
 * one, rearms the wait and plays thunder. During each flash, _SpecIntensity is lowered on the rain
 * material found by GetNonBarrerMaterial, and ClosePlay restores it and destroys the light.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TeldeRia.Common;
using TeldeRia.Common.Data;
public class ThunderEffect
{
    private static ThunderEffect share = null;
    Light _lightObj;
    //计时器
    float _time = 0;
    bool useThunder = true;
    NetAudioSrc _audio = null;
    //当前闪电阶段索引
    private int _curIntensityIndex = 0;
    //当前应有闪电总阶段
    private int _curEffectCount = 0;
    //参数（可调）
    public bool PlayAudio = true;
    //持续时长（空中亮的时长）
    private float m_ThunderDuration = 0.1f;
    //最小间隔/最大间隔
    private float m_MinInterval = 6;
    private float m_MaxInterval = 9;
    //光的颜色
    Color m_EffectColor = Color.white;
    //各阶段光的强度
    private List<float> m_LightIntensitys = new List<float>() { 0.5f, 0.2f, 0.4f, 0.3f};
    /// <summary>
    /// Default used until GetNonBarrerMaterial reads the material's real value; it is restored
    /// after each flash.
    /// </summary>
    float oldIntensity = 0.25f;
    GameObject _rainRoot = null;
    // <summary>
    // 场景材质
    // </summary>
    Material material = null;
    //是否激活
    private bool _bAlive = false;
    private ThunderEffect() {}

    public static ThunderEffect Share
    {
        get
        {
            if (share == null)
            {
                share = new ThunderEffect();
            }

            return share;
        }
    }

    public void OpenPlay(GameObject go)
    {
        if(!useThunder)
        {
            return; 
        }
      
        _rainRoot = go;
        initThunder();
        reset();
    }

    public void ClosePlay()
    {
        if (!useThunder)
        {
            return;
        }
        // A zero timer makes Update return early, so the sequence stays halted until OpenPlay
        // rearms it.
        _time = 0;
        _curIntensityIndex = 0;
        if (material != null)
        {
            material.SetFloat("_SpecIntensity", oldIntensity);
        }
       
        if (_lightObj != null)
        {
            // Once destroyed, _lightObj compares equal to null, so the next OpenPlay builds a new
            // light.
            GameObject.Destroy(_lightObj.gameObject);
        }
    }

    public void Update()
    {
        if(!useThunder)
        {
            return;
        }
        // Zero means stopped; checking again after the subtraction fires refreshState once, on the
        // frame the timer crosses zero.
        if (_time <=0)
        {
            return;
        }
        _time -= Time.deltaTime;

        if (_time <= 0)
            refreshState();

    }


    //获取雨滴场景材质
    public void GetNonBarrerMaterial()
    {
        //得到所有的runvf
       var ary = GameObject.FindGameObjectsWithTag("RainVf");
        if (ary == null || ary.Length == 0)
        {
            return;
        }
        for (int i = 0; i < ary.Length; i++)
        {
            GameObject one = ary[i];
            var renderer = one.GetComponent<MeshRenderer>();
            if(renderer != null)
            {
                // Renderers with another shader are skipped, and the first match ends the search.
                if(renderer.sharedMaterial.shader.name != "NiKGame/Scene/RainVF")
                { continue; }
                material = renderer.sharedMaterial;
                // The saved value is what reset, ClosePlay and each flash's end write back.
                oldIntensity =material.GetFloat("_SpecIntensity");
                return;
            }
            
        }
    }

    public void CameraRain(bool isOpen)
    {
        if (isOpen)
        {
            if (null != GameGlobal.MainCamera)
            {
                // Closing uses plain GetComponent, so turning rain off never adds the component.
                var render = GameGlobal.MainCamera.TryGetComponent<MergeRayMarch>(true);
                if (render != null)


                    render.enabled = true;
            }
        }
        else
        {
            if (null != GameGlobal.MainCamera)
            {
                var render = GameGlobal.MainCamera.GetComponent<MergeRayMarch>();
                if (render != null)
                    render.enabled = false;

            }
        }
    }

    void initThunder()
    {

        _audio = _rainRoot.transform.TryGetComponent<NetAudioSrc>(true);
        //初始化光对象

        if (_lightObj == null)
        {
            var obj = new GameObject("ThunderObj");
            _lightObj = obj.AddComponent<Light>();
            _lightObj.type = LightType.Directional;
            // A 90-degree pitch points the light straight down.
            _lightObj.transform.rotation = Quaternion.Euler(90, 0, 0);
        }

    }

    void reset()
    {
        if (_lightObj == null)
        {
            return;
        }
        _curIntensityIndex = 0;
        if (material != null)
        {
            material.SetFloat("_SpecIntensity", oldIntensity);
        }
      
        _lightObj.gameObject.SetActive(false);
        _bAlive = false;
        // The float overload includes both ends, giving a wait between 6 and 9 seconds.
        _time = UnityEngine.Random.Range(m_MinInterval, m_MaxInterval);
        // The int overload excludes its upper bound, so this is 3.
        _curEffectCount = UnityEngine.Random.Range(3, 4);
        NKDebugTool.Log("-------------------------ThunderEffect:_curEffectCount:" + _curEffectCount);
    }

    void refreshState()
    {
        if (_lightObj == null)
        {
            return;
        }
        // With a count of 3, expiries go on, off (1), on, off (2), on, off (3), and the next
        // expiry rearms and plays thunder 0.1 s after the last flash ends.
        if(_curIntensityIndex >= _curEffectCount)
        {
            reset();
            //播放雷声
            playAudio();
        }
        else
        {
            if(_bAlive)
            {

                _curIntensityIndex+= 1;
                // Gaps between flashes last the full duration, while each flash lasts half to all
                // of it.
                _time = m_ThunderDuration;
                _lightObj.gameObject.SetActive(false);
                if (material != null)
                {
                    material.SetFloat("_SpecIntensity", oldIntensity);
                }
                NKDebugTool.Log("-------------------------ThunderEffect:material.SetFloat:"  + oldIntensity);
                _bAlive = false;
            }
            else
            {
                _time = m_ThunderDuration * UnityEngine.Random.Range(0.5f, 1);
                _lightObj.gameObject.SetActive(true);
                _bAlive = true;

                float tintensity = UnityEngine.Random.Range(0.0f, 0.03f);
                // The int overload excludes its upper bound, so the index runs from 0 to Count -
                // 2, which is 0 to 2 here.
                int index = UnityEngine.Random.Range(0, m_LightIntensitys.Count - 1);
                _lightObj.intensity = m_LightIntensitys[index];

                if (material != null)
                {
                    // Lowered to between 0 and 0.03 while the flash is lit.
                    material.SetFloat("_SpecIntensity", tintensity);
                }
                NKDebugTool.Log("-------------------------ThunderEffect:material.SetFloat:" + tintensity);
            }
        }
    }
    void playAudio()
    {
        // The global music setting silences thunder regardless of PlayAudio.
        if(GameGlobal.Data.SysSetting.CloseGameMusic)
        {
            return;
        }
        if(PlayAudio)
        {

            if (_audio != null)
            {
                // Played at fixed volume 1, not from a saved setting.
                _audio.PlayAudio("gamemusic/effect/thunderaudio.mp3", false, false, 0, 1);
                NKDebugTool.Log("-------------------------打雷了：gamemusic / effect / thunderaudio.mp3" );


            }

        }
    }

    public void StopAudio()
    {
        if(null != _audio)
        {
            // Stops whatever the rain root's audio source is playing, not only thunder.
            _audio.StopPlay();
        }
    }
}
