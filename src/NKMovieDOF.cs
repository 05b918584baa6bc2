/*
 * Animates depth of field on the FxPro component of this GameObject. The first enable caches the
 * component's DOF values as maxima and sets the bloom values; every enable turns FxPro on. After
 * m_fPreTime seconds, for m_fHoldTime seconds, the three DOF parameters ramp as a fraction of
 * those maxima, reversing direction each step of m_fStepTime. Afterwards both this component and
 * FxPro are disabled.
 */
using UnityEngine;

public class NKMovieDOF : MonoBehaviour
{
    private enum MovieDOFState
    {
        Pre,
        Run,
        Stop,
    }

    /// <summary>
    /// Added to the ramp fraction: with 0.1 each step runs between 0.1 and 1.1 of the cached
    /// maxima.
    /// </summary>
    public float m_fStartPercent = 0.1f;
    public float m_fPreTime = 0.0f;
    public float m_fStepTime =  0.0f;
    public float m_fHoldTime =  0.0f;
    public float m_fRandStepTimeOffset = 0.0f;

    /// <summary>
    /// Ramp direction, where positive means up; it is not reset on enable.
    /// </summary>
    private float _fForValue = 1.0f;
    private float _currTime  = 0.0f;
    private float _currStepTime  = 0.0f;

    private FxPro _fxpro = null;
    private float _maxforcalLengthMulti  = 0.0f;
    private float _maxDOFStrength  = 0.0f;
    private float _maxDepthCompression = 0.0f;
    private float _currforcalLengthMulti = 0.0f;
    private float _currDOFStrength = 0.0f;
    private float _currDepthCompression = 0.0f;
    private bool _bFirstStep = false;

    private MovieDOFState _state;

    void OnEnable()
    {
        OnReset();
    }

    void OnReset()
    {
        // The maxima are read only once, before any ramp has written to these parameters.
        if(_fxpro == null)
        {
            _fxpro = this.gameObject.GetComponent<FxPro>();
            _fxpro.BloomParams.BloomIntensity = 1.5f;
            _fxpro.BloomParams.BloomSoftness = 0.5f;
            _fxpro.BloomParams.BloomThreshold = 0.8f;

            _maxforcalLengthMulti = _fxpro.DOFParams.FocalLengthMultiplier;
            _maxDOFStrength = _fxpro.DOFParams.DOFBlurSize;
            _maxDepthCompression = _fxpro.DOFParams.DepthCompression;
        }
        _fxpro.enabled = true;

        OnResetStep();

        _state = MovieDOFState.Pre;
    }
	// Update is called once per frame
	void Update () 
    {
        if(_state == MovieDOFState.Pre)
        {
            _currTime += Time.deltaTime;
            if(_currTime > m_fPreTime)
            {
                // The timer restarts so the hold is measured from the start of Run.
                _state = MovieDOFState.Run;
                _currTime = 0.0f;
            }
        }
        else if(_state == MovieDOFState.Run)
        {
            _currTime += Time.deltaTime;
            if(_currTime > m_fHoldTime)
            {
                _state = MovieDOFState.Stop;
                // Re-enabling runs OnReset again and restarts the whole sequence.
                this.enabled = false;
                if(_fxpro != null)
                {
                    _fxpro.enabled = false;
                }
            }
            else
            {
                UpdateStep();
            }
        }
	}
    
    

    void UpdateStep()
    {
        _currStepTime += Time.deltaTime;
        if(_currStepTime > m_fStepTime)
        {
            OnResetStep();
        }
        else
        {
            float _fPercent = 0.0f;
            if(_fForValue > 0)
            {
                // Example: m_fStepTime 2 with 0.5 seconds elapsed gives 0.25 going up or 0.75
                // going down, and 0.35 or 0.85 after adding m_fStartPercent 0.1.
                _fPercent = _currStepTime / m_fStepTime;
            }
            else
            {
                _fPercent = 1.0f - _currStepTime / m_fStepTime;
            }

            _fPercent += m_fStartPercent;
            _currDepthCompression = _fPercent * _maxDepthCompression;
            _currDOFStrength = _fPercent * _maxDOFStrength;
            _currforcalLengthMulti = _fPercent * _maxforcalLengthMulti;

            _fxpro.DOFParams.FocalLengthMultiplier = _currforcalLengthMulti;
            _fxpro.DOFParams.DOFBlurSize = _currDOFStrength;
            _fxpro.DOFParams.DepthCompression = _currDepthCompression;
        }
    }

    void OnResetStep()
    {
        _currStepTime = 0.0f;
        if(_bFirstStep)
        {
            _fForValue = -1.0f;
        }
        else
        {
            // Since _fForValue starts at 1, the first ramp after the first enable runs downward.
            // Later enables continue from the sign left behind.
            _fForValue = -_fForValue;
        }

        // A negative offset lengthens the step and a positive one shortens it. Example: offset 0.3
        // starts the timer between -0.3 and 0.3.
        _currStepTime += Random.Range(-m_fRandStepTimeOffset,m_fRandStepTimeOffset);
    }
}
