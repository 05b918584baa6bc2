/*
 * Plays a timed additive tint on the first SkinnedMeshRenderer under this object, then restores
 * its materials and clears the tint. Play records the renderer and its materials. Update waits
 * m_fPreTime seconds, then Init copies the materials onto the Particles/Additive shader. Update
 * then blends _TintColor from startColor to endColor through a MaterialPropertyBlock for TotalTime
 * seconds before Stop. Like TransferDissolve, the local player's flag in GameGlobal.Data decides
 * whether this effect publishes the follow-up events.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine.UI;
using TeldeRia.Client.Scene;

public class TransparentLightting : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds before Init runs. It has no initializer, so the default is 0, meaning Init
    /// runs on the first Update after Play.
    /// </summary>
    public float m_fPreTime;
    public int m_roleId;
    public float TotalTime = 3f;
    public UnityEngine.Color startColor = UnityEngine.Color.white;
    public UnityEngine.Color endColor = UnityEngine.Color.white;

    Material[] _mats;
    Material[] orignalMaterials;
    private float _currentTime;
    bool _bPre = true; 
    MaterialPropertyBlock _prop;
    /// <summary>
    /// Created on first use, so Update and Stop can use the block whether or not anything set it up
    /// earlier.
    /// </summary>
    public MaterialPropertyBlock Prop
    {
        get
        {
            if(_prop==null)
            {
                _prop = new MaterialPropertyBlock();
            }
            return _prop;
        }
    }
    SkinnedMeshRenderer _render;
    private int _TintColorID;

    /// <summary>
    /// As in TransferDissolve, an object named exactly "Leader(Clone)" loses this component.
    /// </summary>
    void Start()
    {
        if (this.name == "Leader(Clone)")
        {
            GameObject.Destroy(this);
            return;
        }
        _TintColorID = Shader.PropertyToID("_TintColor");
    }

    public void Init()
    {
        if (gameObject == null)
            return;
        
        Shader shader = Shader.Find("Particles/Additive");

        if (orignalMaterials == null)
            return;


        // The copies are made once. Their shader is set again on every Init, which runs after each
        // Play's delay phase.
        if (_mats == null)
        {
            _mats = new Material[orignalMaterials.Length];
            for (int i = 0; i < orignalMaterials.Length; i++)
            {
                _mats[i] = new Material(orignalMaterials[i]);
            }
        }
        for (int i = 0; i < orignalMaterials.Length; i++)
        {
            _mats[i].shader = shader;
        }
        SkinnedMeshRenderer renderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        _render = renderer;
        _render.materials = _mats;
    }
	void Update ()
    {
        // Update reaches Stop on the first frame unless Play has recorded materials; Stop then
        // returns early.
        if(orignalMaterials == null)
        {
            Stop();
             return;
        }


        if(_bPre)
        {
            _currentTime += Time.deltaTime;
            if (_currentTime > m_fPreTime)
            {
                _bPre = false;
                _currentTime = 0f;
                Init();
            }
            return;
        }
        
        if (this.TotalTime > _currentTime)
        {
            _currentTime += Time.deltaTime;
            if (_render != null)
            {
                _render.GetPropertyBlock(Prop);
                for (int i = 0; i < _mats.Length; i++)
                {
                    // Linear blend: with start (1,1,1,1), end (0,0,0,1) and TotalTime 3, at t =
                    // 1.5 the tint is (0.5,0.5,0.5,1).
                    UnityEngine.Color color =  endColor - startColor;
                    UnityEngine.Color lastColor = startColor + (_currentTime / TotalTime * color);

                    Prop.SetColor(_TintColorID, lastColor);
                }
                _render.SetPropertyBlock(Prop);
            }
        }
        else
        {
            this.Stop();
        }
	}

    /// <summary>
    /// Starts the effect. It resets the delay phase and timer and records the renderer's current
    /// materials for Init to copy and Stop to restore.
    /// </summary>
    public void Play()
    {
        _bPre = true;

        this.enabled = true;
        this._currentTime = 0f;

        if (this.m_roleId == WorldSystem.Instance.PlayerSelfId)
        {
            GameGlobal.Data.IsTransparentLighttingPlaying = true;
        }
        SkinnedMeshRenderer renderer;
        renderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        
        // With no renderer, the effect ends at once. The local-player flag is cleared, and events
        // are published unless TransferDissolve is still playing.
        if (renderer == null)
        {
            this.enabled = false;
            if (this.m_roleId == WorldSystem.Instance.PlayerSelfId)
            {
                GameGlobal.Data.IsTransparentLighttingPlaying = false;
                if (GameGlobal.Data.IsWaitChangeModel && !GameGlobal.Data.IsTransDissolvePlaying)
                {
                    GameGlobal.Data.IsWaitChangeModel = false;
                    LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
                }
                if(!GameGlobal.Data.IsTransDissolvePlaying)
                LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.NotifyOPEN_TRANS);
                
            }
            
            return;
        }
        orignalMaterials = renderer.materials;
        _render = renderer;
    }

    public void Stop()
    {
        if (orignalMaterials == null)
            return;

        this._currentTime = 0f;

        if(null== this.gameObject)
        {
            return;
        }
        SkinnedMeshRenderer renderer;
        renderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if(renderer == null)
        {
            return;
        }

        // The original materials go back through sharedMaterials. The property block stays on the
        // renderer, so _TintColor is reset to white below.
        renderer.sharedMaterials = orignalMaterials;

        if (renderer != null)
        {
            renderer.GetPropertyBlock(Prop);
            
            for (int i = 0; i < _mats.Length; i++)
            {
                Prop.SetColor(_TintColorID, UnityEngine.Color.white);
            }
            renderer.SetPropertyBlock(Prop);
        }
        this.enabled = false;
        // If GameGlobal.IsRoleExist() returns false, the component is already off and the flag and
        // events are left untouched.
        if(!GameGlobal.IsRoleExist())
        {
            return;
        }
        // Whichever of the two effects finishes last publishes NotifyOPEN_TRANS, and the lobby
        // event if a model change is waiting.
        if (this.m_roleId == WorldSystem.Instance.PlayerSelfId)
        {
            GameGlobal.Data.IsTransparentLighttingPlaying = false;
            if (GameGlobal.Data.IsWaitChangeModel && !GameGlobal.Data.IsTransDissolvePlaying)
            {
                GameGlobal.Data.IsWaitChangeModel = false;
                LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
            }
            if (!GameGlobal.Data.IsTransDissolvePlaying)
            LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.NotifyOPEN_TRANS);
        }
    }
}
