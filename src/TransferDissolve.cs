/*
 * Plays a timed dissolve on the first SkinnedMeshRenderer under this object and then puts its
 * materials back. Play records the renderer's materials and turns the component on. Update waits
 * m_fPreTime seconds and then calls Init, which copies those materials onto the
 * ApcShader/DissolveEffect shader. Update then raises _DissolveThreshold through a
 * MaterialPropertyBlock until TotalTime passes, and calls Stop to restore the materials. For the
 * local player, the IsTransDissolvePlaying flag in GameGlobal.Data is shared with
 * TransparentLightting, so only the effect that finishes last publishes the follow-up events.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using UnityEngine.UI;
using TeldeRia.Client.Scene;

public class TransferDissolve : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of the delay phase that Update counts after Play, before Init swaps in the
    /// dissolve materials.
    /// </summary>
    public float m_fPreTime = 3f;
    public float TotalTime = 5f;
    public int m_RoleId;
    public string m_strTexPath = "xuehua2";
    public UnityEngine.Color m_colorDiffuse = UnityEngine.Color.white;
    public UnityEngine.Color m_colorDissolve = UnityEngine.Color.white;
    public UnityEngine.Color m_colorDissolveEdge = UnityEngine.Color.white;
    public float m_fDissolveThreshold = 0f;
    public float m_fColorFactor = 0.5f;
    public float m_fDissolveEdge = 0.6f;

    /// <summary>
    /// Seconds added to the elapsed time before it is scaled by 1/TotalTime, so a dissolve can
    /// start part-way. With TotalTime 5 and a value of 1, the threshold starts at 0.2.
    /// </summary>
    public float m_fBeginDissolveThreshold;

    Material[] _mats;
    /// <summary>
    /// Filled only by Play. Init and Stop treat null as "Play never succeeded" and just turn the
    /// component off.
    /// </summary>
    Material[] orignalMaterials;
    private float _currentTime;
    /// <summary>
    /// True while Update is counting m_fPreTime; Play sets it back to true.
    /// </summary>
    bool _bPre = true;

    /// <summary>
    /// Property IDs cached by Start. Update only uses _DissolveThresholdID, and the other values
    /// are set by name in Init.
    /// </summary>
    MaterialPropertyBlock _prop;
    private int _DiffuseId;
    private int _DissolveColorId;
    private int _DissolveEdgeColorId;
    private int _ColorFactorId;
    private int _DissolveEdgeId;
    private int _DissolveMapId;
    private int _DissolveThresholdID;

    void Start()
    {
        // An object named exactly "Leader(Clone)" loses this component at once, so no dissolve
        // ever runs on it.
        if (this.name == "Leader(Clone)")
        {
            GameObject.Destroy(this);
            return;
        }

        _prop = new MaterialPropertyBlock();
        _DiffuseId = Shader.PropertyToID("_Diffuse");
        _DissolveColorId = Shader.PropertyToID("_DissolveColor");
        _DissolveEdgeColorId = Shader.PropertyToID("_DissolveEdgeColor");
        _ColorFactorId = Shader.PropertyToID("_ColorFactor");
        _DissolveEdgeId = Shader.PropertyToID("_DissolveEdge");
        _DissolveMapId = Shader.PropertyToID("_DissolveMap");
        _DissolveThresholdID = Shader.PropertyToID("_DissolveThreshold");
    }

    /// <summary>
    /// Builds the dissolve materials and puts them on the renderer. It reads reciprocalOfTotalTime,
    /// so Play must run first, and Play must have found a renderer so that orignalMaterials is set.
    /// </summary>
    public void Init()
    {
        if (gameObject == null)
            return;
        
        if (orignalMaterials == null)
        {
            this.enabled = false;
            return;
        }

        Shader shader = Shader.Find("ApcShader/DissolveEffect");

        // The copies are made only on the first Init; later calls reuse them and only refresh
        // their colours, factors and texture.
        if(_mats==null)
        {
            _mats = new Material[orignalMaterials.Length];
            for (int i = 0; i < orignalMaterials.Length; i++)
            {
                _mats[i] = new Material(orignalMaterials[i]);
                _mats[i].shader = shader;
            }
        }
        for (int i = 0; i < orignalMaterials.Length; i++)
        {
            _mats[i].SetColor("_Diffuse", this.m_colorDiffuse);
            _mats[i].SetColor("_DissolveColor", this.m_colorDissolve);
            _mats[i].SetColor("_DissolveEdgeColor", this.m_colorDissolveEdge);
            _mats[i].SetFloat("_ColorFactor", this.m_fColorFactor);
            _mats[i].SetFloat("_DissolveEdge", this.m_fDissolveEdge);
            // The dissolve texture is loaded from Resources once and kept on NKFxproMgr.Instance,
            // and later Init calls reuse it.
            if(NKFxproMgr.Instance.m_transferTexture==null)
            {
                NKFxproMgr.Instance.m_transferTexture = Resources.Load<Texture>(m_strTexPath);  
            }

            _mats[i].SetTexture("_DissolveMap", NKFxproMgr.Instance.m_transferTexture);
        }
        for (int i = 0; i < _mats.Length; i++)
        {
            // Sets the starting threshold for the current time. With defaults 0 and TotalTime 5,
            // reciprocalOfTotalTime is 0.2, so the value is 0 here because _currentTime was just
            // reset.
            float value = m_fDissolveThreshold+ (_currentTime + m_fBeginDissolveThreshold)*reciprocalOfTotalTime;
            _mats[i].SetFloat("_DissolveThreshold",value);
        }

        SkinnedMeshRenderer skinRenderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        skinRenderer.materials = _mats;
    }

    void Update()
    {
        // The delay phase reuses _currentTime and resets it to 0 before Init, so the dissolve
        // phase times from zero.
        if (_bPre)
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


        // Init never ran or returned early, so there is nothing to animate.
        if (_mats == null)
        {
            this.enabled = false;
            return;
        }

        SkinnedMeshRenderer shader = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if(shader.materials!=_mats)
        {
            shader.materials = _mats;
        }
        
        // Dissolve phase: threshold = m_fDissolveThreshold + (t + begin) / TotalTime. With
        // TotalTime 5, at t = 2.5 it is 0.5, and at t = 5 it reaches 1, after which Stop runs.
        if (this.TotalTime > _currentTime)
        {
            _currentTime += Time.deltaTime;
            if (_mats != null)
            {
                // The renderer's existing block is read first so other per-renderer overrides
                // survive. The threshold is written to the block, not to the material copies.
                shader.GetPropertyBlock(_prop);
                for (int i = 0; i < _mats.Length; i++)
                {
                    if (_mats[i] != null)
                    {
                       
                        float value = m_fDissolveThreshold + (this._currentTime + m_fBeginDissolveThreshold) * reciprocalOfTotalTime;
                        _prop.SetFloat(_DissolveThresholdID, value);
                    }
                    
                }
                
                shader.SetPropertyBlock(_prop);
                
                
            }
        }
        else
        {
            this.Stop();
        }
    }

    /// <summary>
    /// Starts the effect. It resets the timer and the delay phase and records the current materials
    /// for Init to copy and Stop to restore.
    /// </summary>
    public void Play()
    {
        this.enabled = true;
        this._currentTime = 0;
        _bPre = true;

        if (this.m_RoleId == WorldSystem.Instance.PlayerSelfId)
        {
            GameGlobal.Data.IsTransDissolvePlaying = true;
        }
    
        SkinnedMeshRenderer shader;
        shader = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        
        // With no renderer, the effect ends at once. The local-player flag and events are handled
        // here the same way Stop handles them.
        if (shader == null)
        {
            this.enabled = false;

            if (this.m_RoleId == WorldSystem.Instance.PlayerSelfId)
            {
                GameGlobal.Data.IsTransDissolvePlaying = false;
                if (GameGlobal.Data.IsWaitChangeModel && !GameGlobal.Data.IsTransparentLighttingPlaying)
                {
                    GameGlobal.Data.IsWaitChangeModel = false;
                    LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
                }
                if (!GameGlobal.Data.IsTransparentLighttingPlaying)
                LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.NotifyOPEN_TRANS);
            }
          
            
            return;
        }
        // Cached for Init and Update. A TotalTime of 0 gives infinity here.
        reciprocalOfTotalTime = 1.0f / TotalTime;

        orignalMaterials = shader.materials;
    }
    float reciprocalOfTotalTime;
    /// <summary>
    /// Restores the normal materials, turns the component off and, for the local player, clears the
    /// shared flag.
    /// </summary>
    public void Stop()
    {
        if (orignalMaterials == null)
        {
            this.enabled = false;
            return;
        }
        this._currentTime = 0;

        SkinnedMeshRenderer renderer;
      
       
        renderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        
        if (renderer == null)
        {
            NKDebugTool.LogError("prefab내의 mesh, material 정보가 잘못되었습니다 - ");
            return;
        }

        // Materials recorded by CharBeHitEffect on the same object take priority over the ones
        // captured by Play.
        CharBeHitEffect charEffect = this.gameObject.GetComponent<CharBeHitEffect>();
        if (charEffect != null && charEffect.orignalMaterials != null)
        {
            renderer.sharedMaterials = charEffect.orignalMaterials;
        }
        else if (orignalMaterials != null)
        {
            renderer.sharedMaterials = orignalMaterials;
        }
        this.enabled = false;
        // Publishes NotifyOPEN_TRANS, and the lobby event when a model change is waiting, only if
        // TransparentLightting is not still playing. Whichever effect ends last sends them.
        if (this.m_RoleId == WorldSystem.Instance.PlayerSelfId)
        {
            GameGlobal.Data.IsTransDissolvePlaying = false;
            if (GameGlobal.Data.IsWaitChangeModel && !GameGlobal.Data.IsTransparentLighttingPlaying)
            {
                GameGlobal.Data.IsWaitChangeModel = false;
                LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
            }
            if (!GameGlobal.Data.IsTransparentLighttingPlaying)
            LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.NotifyOPEN_TRANS);
        }
    }
}
